// Stand-in for Microsoft.Xna.Framework.GamerServices.Guide (XNA's system guide: trial state and the
// marketplace). There is no store here: the game stays a trial and the marketplace buys nothing.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        private static bool isTrialMode = true;

        /// <summary>
        /// True (unpaid) unless a test sets it; no program code sets it.
        /// </summary>
        public static bool IsTrialMode
        {
            get { return isTrialMode; }
            internal set { isTrialMode = value; }
        }

        /// <summary>
        /// Would open the store page for the player's profile; here nothing is offered or bought,
        /// so IsTrialMode is unchanged.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Marketplace stand-in: no store here, nothing bought (player " + player + ").");
        }
    }
}
