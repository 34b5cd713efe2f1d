/*
 * Draws a house card panel from three orange textures (a left edge, a middle and a right edge)
 * placed side by side. When a house is given, the panel also gets the house picture and its
 * localized title as child elements. Draw recomputes each piece's screen rectangle every frame
 * from fixed offsets, then lets the base class draw the children over the frame.
 */
using System.Windows;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameOfLife.Life.UI;

namespace GameOfLife.Life.Templates
{
    public class HouseCardStatus : Element
    {
        private readonly Texture2D left;
        private readonly Texture2D middle;
        private readonly Texture2D right;
        /// <summary>
        /// Each ...Rec is the destination rectangle rewritten in Draw, and the matching ...RecOrg
        /// holds its fixed offset. The X offsets 0, 40 and 240 with widths 40, 200 and 40 join into
        /// a 280-wide strip that starts 50 pixels down.
        /// </summary>
        private Rectangle m_leftRec = new Rectangle(0, 0, 40, 366);
        private Rectangle m_leftRecOrg = new Rectangle(0, 50, 40, 366);
        private Rectangle m_midRec = new Rectangle(0, 0, 200, 366);
        private Rectangle m_midRecOrg = new Rectangle(40, 50, 200, 366);
        private Rectangle m_rightRec = new Rectangle(0, 0, 40, 366);
        private Rectangle m_rightRecOrg = new Rectangle(240, 50, 40, 366);

        public HouseCardStatus(Vector2 pos, Vector2 size, HouseCard house)
            :base(pos,size)
        {
            var content = (Application.Current as App).Content;
            this.left = content.Load<Texture2D>("ui/cardLeftOrange");
            this.middle = content.Load<Texture2D>("ui/cardMidOrange");
            this.right = content.Load<Texture2D>("ui/cardRightOrange");

            // A null house gives an empty frame with no picture or title.
            if (house != null)
            {
                this.AddChild(new Image(new Vector2(40, 70), new Vector2(196, 196), "ui/" + house.m_pGuiImage, Image.eImageStyle.normal));
                this.AddChild(new Text(new Vector2(10, 256), new Vector2(260, 80), Color.FromNonPremultiplied(246,146,34,255), Localization.Instance.GetString(house.m_pTitle), Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall"));
            }
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 parentPos)
        {
            // Screen position is element position plus piece offset plus parent position. For
            // example, m_pos (10,0) and parent (100,20) put the middle piece at (150,70).
            m_leftRec.X = (int)m_pos.X + m_leftRecOrg.X + (int)parentPos.X;
            m_leftRec.Y = (int)m_pos.Y + m_leftRecOrg.Y + (int)parentPos.Y;
            m_midRec.X = (int)m_pos.X + m_midRecOrg.X + (int)parentPos.X;
            m_midRec.Y = (int)m_pos.Y + m_midRecOrg.Y + (int)parentPos.Y;
            m_rightRec.X = (int)m_pos.X + m_rightRecOrg.X + (int)parentPos.X;
            m_rightRec.Y = (int)m_pos.Y + m_rightRecOrg.Y + (int)parentPos.Y;

            spriteBatch.Draw(left, m_leftRec, Color.White);
            spriteBatch.Draw(middle, m_midRec, Color.White);
            spriteBatch.Draw(right, m_rightRec, Color.White);
            // Children are drawn after the three textures, so the picture and title appear on top
            // of the frame.
            base.Draw(spriteBatch, parentPos);
        }
    }
}
