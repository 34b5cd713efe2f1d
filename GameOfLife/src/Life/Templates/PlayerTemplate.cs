/*
 * Builds a player tab as a UI element from a car colour and a character. A coloured tab background
 * is added first, then the character's portrait and localized name. Every image shares one
 * position and size, so the layers line up exactly.
 */
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameOfLife.Life.UI;

namespace GameOfLife.Life.Templates
{
    public class PlayerTemplate : Element
    {
        public PlayerTemplate(Vector2 pos, Vector2 size, Car.Color color, Player.Character character)
            : base(pos,size)
        {
            // Each background sits at (0,112) and is 256 by 256, matching the portrait below; a
            // colour outside these four cases adds no background.
            switch (color)
            {
                case Car.Color.BLUE:
                    this.AddChild(new Image(new Vector2(0, 112), new Vector2(256, 256), "ui/TabBgBlue", Image.eImageStyle.normal));
                    break;
                case Car.Color.GREEN:
                    this.AddChild(new Image(new Vector2(0, 112), new Vector2(256, 256), "ui/TabBgGreen", Image.eImageStyle.normal));
                    break;
                case Car.Color.RED:
                    this.AddChild(new Image(new Vector2(0, 112), new Vector2(256, 256), "ui/TabBgRed", Image.eImageStyle.normal));
                    break;
                case Car.Color.YELLOW:
                    this.AddChild(new Image(new Vector2(0, 112), new Vector2(256, 256), "ui/TabBgYellow", Image.eImageStyle.normal));
                    break;
            }
            // The name text starts at y 302, 190 below the top of the images, and is centred in
            // white georgia. A character outside these four cases adds neither portrait nor name.
            switch (character)
            {
                case Player.Character.kBob:
                    this.AddChild(new Image(new Vector2(0, 112), new Vector2(256, 256), "ui/TabBob", Image.eImageStyle.normal));
                    this.AddChild(new Text(new Vector2(0, 302), new Vector2(256, 256), Color.White,Localization.Instance.GetString("S_PLYR_BOB"), Text.eTextStyle.normal, Text.eTextAligment.center,"georgia",0,false));
                    break;
                case Player.Character.kJohn:
                    this.AddChild(new Image(new Vector2(0, 112), new Vector2(256, 256), "ui/TabJohn", Image.eImageStyle.normal));
                    this.AddChild(new Text(new Vector2(0, 302), new Vector2(256, 256), Color.White, Localization.Instance.GetString("S_PLYR_JOHN"), Text.eTextStyle.normal, Text.eTextAligment.center, "georgia", 0, false));
                    break;
                case Player.Character.kMary:
                    this.AddChild(new Image(new Vector2(0, 112), new Vector2(256, 256), "ui/TabMary", Image.eImageStyle.normal));
                    this.AddChild(new Text(new Vector2(0, 302), new Vector2(256, 256), Color.White, Localization.Instance.GetString("S_PLYR_MARY"), Text.eTextStyle.normal, Text.eTextAligment.center, "georgia", 0, false));
                    break;
                case Player.Character.kRachel:
                    this.AddChild(new Image(new Vector2(0, 112), new Vector2(256, 256), "ui/TabRachel", Image.eImageStyle.normal));
                    this.AddChild(new Text(new Vector2(0, 302), new Vector2(256, 256), Color.White, Localization.Instance.GetString("S_PLYR_RACHEL"), Text.eTextStyle.normal, Text.eTextAligment.center, "georgia", 0, false));
                    break;
            }

        }


    }
}
