/*
 * Draws a card made of three purple texture slices behind a coloured tab image chosen by car
 * colour and a centred number text. Draw places the left, middle and right slices each frame, and
 * then base.Draw renders the tab image and number on top.
 */
using GameOfLife.Life.UI;
using Microsoft.Xna.Framework;
using System.Windows;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameOfLife.Life.Templates {
public class LTITemplate : Element {
    private readonly Texture2D left;
    private readonly Texture2D middle;
    private readonly Text numStr;

    private readonly Texture2D right;
    /// <summary>
    /// Each *Rec rectangle is rebuilt on every Draw from its *RecOrg offset plus the element and
    /// parent positions, and only the X and Y values change. Slices sit at x 0, 40 and 240, which
    /// makes a strip 280 wide, and all of them start 50 pixels below the element top.
    /// </summary>
    private Rectangle m_leftRec = new Rectangle(0, 0, 40, 366);
    private Rectangle m_leftRecOrg = new Rectangle(0, 50, 40, 366);
    private Rectangle m_midRec = new Rectangle(0, 0, 200, 366);
    private Rectangle m_midRecOrg = new Rectangle(40, 50, 200, 366);
    private Rectangle m_rightRec = new Rectangle(0, 0, 40, 366);
    private Rectangle m_rightRecOrg = new Rectangle(240, 50, 40, 366);

    public LTITemplate(Vector2 pos, Vector2 size, Car.Color color, int num) : base(pos, size)
    {
        ContentManager c = ((App)Application.Current).Content;

        left = c.Load<Texture2D>("ui/cardLeftPurple");
        middle = c.Load<Texture2D>("ui/cardMidPurple");
        right = c.Load<Texture2D>("ui/cardRightPurple");
        numStr = new Text(new Vector2(25, 114), new Vector2(240, 240), Color.White, "",
        Text.eTextStyle.shadow, Text.eTextAligment.centerHV, "georgiaBold");
        //get card image based on the color
        string guiImage = "";
        // Only these four car colours choose a tab image, and YELLOW uses the orange tab.
        switch (color) {
            case Car.Color.BLUE:
                guiImage = "wagerTabBlue";
                break;
            case Car.Color.GREEN:
                guiImage = "wagerTabGreen";
                break;
            case Car.Color.RED:
                guiImage = "wagerTabRed";
                break;
            case Car.Color.YELLOW:
                guiImage = "wagerTabOrange";
                break;
        }
        AddChild(new Image(new Vector2(25, 118), new Vector2(240, 240),
            "ui/" + guiImage, Image.eImageStyle.normal));
        AddChild(numStr);
        // A num of 0 or less skips SetNumber, so the text stays empty.
        if (num > 0) {
            SetNumber(num);
        }
    }

    public void SetNumber(int num)
    {
        // Shows the value one above its argument, so passing 2 shows "3".
        numStr.SetText((num + 1).ToString());
    }

    public override void Draw(SpriteBatch spriteBatch, Vector2 parentPos)
    {
        // For example, with m_pos (10,20) and parentPos (100,0), the left slice is drawn at
        // (110,70) and the middle slice at (150,70).
        m_leftRec.X = (int)m_pos.X + m_leftRecOrg.X + (int)parentPos.X;
        m_leftRec.Y = (int)m_pos.Y + m_leftRecOrg.Y + (int)parentPos.Y;
        m_midRec.X = (int)m_pos.X + m_midRecOrg.X + (int)parentPos.X;
        m_midRec.Y = (int)m_pos.Y + m_midRecOrg.Y + (int)parentPos.Y;
        m_rightRec.X = (int)m_pos.X + m_rightRecOrg.X + (int)parentPos.X;
        m_rightRec.Y = (int)m_pos.Y + m_rightRecOrg.Y + (int)parentPos.Y;
        // The slices are drawn before base.Draw so the child image and text appear over them.
        spriteBatch.Draw(left, m_leftRec, Color.White);
        spriteBatch.Draw(middle, m_midRec, Color.White);
        spriteBatch.Draw(right, m_rightRec, Color.White);
        base.Draw(spriteBatch, parentPos);
    }
}
}
