/*
 * Draws a fixed background of four 160 by 256 boxes, coloured green, yellow, yellow, green, at x
 * 32, 224, 416 and 608 and y 112, with divider lines at x 0, 192, 384, 576 and 768. Textures load
 * once in the constructor from the application's content manager. Each Draw offsets every piece by
 * the element position plus the parent position, then draws child elements relative to that.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace GameOfLife.Life.UI
{
    public class LifeScreenBG : Element
    {

        private readonly Texture2D greenBox;
        private Rectangle green1Rect;
        /// <summary>
        /// Draw-time copies whose width and height stay 160 by 256; only X and Y are rewritten each
        /// frame.
        /// </summary>
        private Rectangle green1RectFinal = new Rectangle(0, 0, 160, 256);
        private Rectangle green2Rect;
        private Rectangle green2RectFinal = new Rectangle(0, 0, 160, 256);
        private Rectangle yellow1Rect;
        private Rectangle yellow1RectFinal = new Rectangle(0, 0, 160, 256);
        private Rectangle yellow2Rect;
        private Rectangle yellow2RectFinal = new Rectangle(0, 0, 160, 256);
        private readonly Texture2D yellowBox;
        private readonly Texture2D yellowGreenLine;
        private readonly Texture2D yellowLine;

        public LifeScreenBG(bool tab = true)
            : base(Vector2.Zero, Vector2.Zero)
        {
            ContentManager Content = (System.Windows.Application.Current as App).Content;
            yellowGreenLine = Content.Load<Texture2D>("ui/boxYellowGreenLine");
            yellowLine = Content.Load<Texture2D>("ui/boxYellowLine");
            greenBox = Content.Load<Texture2D>("ui/boxGreen");
            yellowBox = Content.Load<Texture2D>("ui/boxYellow");
            // Positions relative to the element's own origin, added to the offsets in Draw.
            green1Rect = new Rectangle(32, 112, 160, 256);
            green2Rect = new Rectangle(608, 112, 160, 256);
            yellow1Rect = new Rectangle(224, 112, 160, 256);
            yellow2Rect = new Rectangle(416, 112, 160, 256);
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 parentPos)
        {
            // A hidden element draws nothing, its children included.
            if (!m_visible)
            {
                return;
            }

            // Each term is truncated to int separately, so fractions are dropped. Example: m_pos
            // (10, 0) and parentPos (0, 20) put the first green box at (42, 132).
            green1RectFinal.X = green1Rect.X + (int)m_pos.X + (int)parentPos.X;
            green1RectFinal.Y = green1Rect.Y + (int)m_pos.Y + (int)parentPos.Y;

            green2RectFinal.X = green2Rect.X + (int)m_pos.X + (int)parentPos.X;
            green2RectFinal.Y = green2Rect.Y + (int)m_pos.Y + (int)parentPos.Y;

            yellow1RectFinal.X = yellow1Rect.X + (int)m_pos.X + (int)parentPos.X;
            yellow1RectFinal.Y = yellow1Rect.Y + (int)m_pos.Y + (int)parentPos.Y;

            yellow2RectFinal.X = yellow2Rect.X + (int)m_pos.X + (int)parentPos.X;
            yellow2RectFinal.Y = yellow2Rect.Y + (int)m_pos.Y + (int)parentPos.Y;

            spriteBatch.Draw(yellowGreenLine, new Vector2(0, 112) + m_pos + parentPos, Color.White);
            spriteBatch.Draw(greenBox, green1RectFinal, Color.White);
            // The flipped copies sit where the green box is to the line's left (x 192 and 768).
            // The unflipped copies at x 0 and 576 have the green box to their right.
            spriteBatch.Draw(yellowGreenLine, new Vector2(192, 112) + m_pos + parentPos, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
            spriteBatch.Draw(yellowBox, yellow1RectFinal, Color.White);
            // The plain yellow line separates the two yellow boxes.
            spriteBatch.Draw(yellowLine, new Vector2(384, 112) + m_pos + parentPos, Color.White);
            spriteBatch.Draw(yellowBox, yellow2RectFinal, Color.White);
            spriteBatch.Draw(yellowGreenLine, new Vector2(576, 112) + m_pos + parentPos, Color.White);
            spriteBatch.Draw(greenBox, green2RectFinal, Color.White);
            spriteBatch.Draw(yellowGreenLine, new Vector2(768, 112) + m_pos + parentPos, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
            // Children are drawn after the background, positioned from this element's absolute
            // position.
            base.Draw(spriteBatch, parentPos + m_pos);
        }
    }
}
