/*
 * Draws a card panel from three texture strips laid side by side, with one child image on top. The
 * constructor loads the textures and adds the image once. Draw recomputes the strip positions
 * every frame from the element and parent positions, then lets the base element draw the children.
 */
using GameOfLife.Life.UI;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace GameOfLife.Life.Templates
{
    public class STWStatusCard : Element
    {
        Microsoft.Xna.Framework.Graphics.Texture2D left, middle, right;
        /// <summary>
        /// Only X and Y of the ...Org rectangles are read, as each strip's offset inside the
        /// element. The drawn sizes come from m_leftRec, m_midRec and m_rightRec, and SpriteBatch
        /// stretches each texture to fill its rectangle. The offsets abut: 0+40=40 and 40+200=240,
        /// so the card is 280 wide.
        /// </summary>
        Microsoft.Xna.Framework.Rectangle m_leftRecOrg = new Rectangle(0, 50, 40, 366);
        Microsoft.Xna.Framework.Rectangle m_midRecOrg = new Rectangle(40, 50, 200, 366);
        Microsoft.Xna.Framework.Rectangle m_rightRecOrg = new Rectangle(240, 50, 40, 366);
        Microsoft.Xna.Framework.Rectangle m_leftRec = new Rectangle(0, 0, 40, 366);
        Microsoft.Xna.Framework.Rectangle m_midRec = new Rectangle(0, 0, 200, 366);
        Microsoft.Xna.Framework.Rectangle m_rightRec = new Rectangle(0, 0, 40, 366);

        public STWStatusCard(Vector2 pos, Vector2 size)
            : base(pos, size)
        {
            // The running application must be GameOfLife.App, otherwise the as-cast yields null
            // and reading Content throws.
            ContentManager content = (System.Windows.Application.Current as GameOfLife.App).Content;

            left = content.Load<Texture2D>("ui/cardLeftGreen");
            middle = content.Load<Texture2D>("ui/cardMidGreen");
            right = content.Load<Texture2D>("ui/cardRightGreen");

            AddChild(new GameOfLife.Life.UI.Image(new Vector2(15, 108), new Vector2(256, 256),
                "ui/stwCardPay", UI.Image.eImageStyle.normal));
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 parentPos)
        {
            // Example: m_pos (10,20) and parentPos (100,0) put the strips at x 110, 150 and 350,
            // all at y 70. Each float is truncated to int separately.
            m_leftRec.X = (int)m_pos.X + m_leftRecOrg.X + (int)parentPos.X;
            m_leftRec.Y = (int)m_pos.Y + m_leftRecOrg.Y + (int)parentPos.Y;
            m_midRec.X = (int)m_pos.X + m_midRecOrg.X + (int)parentPos.X;
            m_midRec.Y = (int)m_pos.Y + m_midRecOrg.Y + (int)parentPos.Y;
            m_rightRec.X = (int)m_pos.X + m_rightRecOrg.X + (int)parentPos.X;
            m_rightRec.Y = (int)m_pos.Y + m_rightRecOrg.Y + (int)parentPos.Y;

            spriteBatch.Draw(left, m_leftRec, Color.White);
            spriteBatch.Draw(middle, m_midRec, Color.White);
            spriteBatch.Draw(right, m_rightRec, Color.White);

            // This is called last so the child image is submitted to the batch after the three
            // strips.
            base.Draw(spriteBatch, parentPos);
        }
    }
}
