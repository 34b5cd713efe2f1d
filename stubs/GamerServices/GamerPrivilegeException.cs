// Stand-in for Microsoft.Xna.Framework.GamerServices.GamerPrivilegeException, thrown when the
// signed-in profile may not do what was asked (e.g. buy from the marketplace).
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerPrivilegeException : Exception
    {
        public GamerPrivilegeException()
        {
        }

        public GamerPrivilegeException(string message)
            : base(message)
        {
        }
    }
}
