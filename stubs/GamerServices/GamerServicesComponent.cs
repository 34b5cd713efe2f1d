// Stand-in for Microsoft.Xna.Framework.GamerServices.GamerServicesComponent, the component that
// pumps XNA's sign-in and Live services. There are no such services here, so it only joins the
// game's component list.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}
