/*
 * Draws a five-column background of two green side panels, two divider strips and a yellow middle,
 * then the element's children on top. The constructor loads the textures from the application's
 * content manager and stores each panel's offset in a local rectangle. Each Draw adds the
 * element's and the parent's positions to those offsets and writes the result into the fixed-size
 * final rectangles before drawing.
 */
using System.Windows;
using GameOfLife.Life;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameOfLife.Life.UI
{
    /// <summary>
    /// The base position of (0, -50) plus each panel's Y offset of 75 puts the panels' top edge at
    /// Y 25 relative to the parent.
    /// </summary>
    public class LifeScreenBGYesNo : Element
    {
        Texture2D yellowLine = null;
        readonly Texture2D greenBox;
        readonly Texture2D yellowBox;
        readonly Texture2D yellowGreenLine;


        /// <summary>
        /// Final rectangles keep fixed sizes; Draw only rewrites X and Y every frame, so no
        /// allocation per frame.
        /// </summary>
        Rectangle green1RectFinal = new Rectangle(0, 0, 150, 400);
        Rectangle green2RectFinal = new Rectangle(0, 0, 150, 400);
        Rectangle line1RectFinal = new Rectangle(0, 0, 32, 400);
        Rectangle line2RectFinal = new Rectangle(0, 0, 32, 400);
        Rectangle yellowRectFinal = new Rectangle(0, 0, 436, 400);

        /// <summary>
        /// These local rectangles hold each panel's offset from this element. They are set once in
        /// the constructor and only read by Draw, so moving the element needs no change here.
        /// </summary>
        Rectangle green1Rect;
        Rectangle green2Rect;
        Rectangle yellowRect;
        Rectangle line1Rect;
        Rectangle line2Rect;

        //************************************************************************
        public LifeScreenBGYesNo(bool tab = true)
            : base(new Vector2(0, -50), Vector2.Zero)
        {

            // Load contents
            Microsoft.Xna.Framework.Content.ContentManager cm = (Application.Current as GameOfLife.App).Content;
            // The application object is cast and then used directly, so it must be a
            // GameOfLife.App whose content manager can load these textures.
            yellowGreenLine = cm.Load<Texture2D>("ui/boxYellowGreenLine");
            yellowLine = cm.Load<Texture2D>("ui/boxYellowLine");
            greenBox = cm.Load<Texture2D>("ui/boxGreen");
            yellowBox = cm.Load<Texture2D>("ui/boxYellow");

            // Columns across 800 pixels: green 0-150, line 150-182, yellow 182-618, line 618-650,
            // green 650-800.
            green1Rect = new Rectangle(0, 75, 150, 400);
            green2Rect = new Rectangle(650, 75, 150, 400);
            yellowRect = new Rectangle(182, 75, 436, 400);
            line1Rect = new Rectangle(150, 75, 32, 400);
            line2Rect = new Rectangle(618, 75, 32, 400);
        }


        //************************************************************************
        public override void Draw(SpriteBatch spriteBatch, Vector2 parentPos)
        {
            // A hidden element skips both its panels and its children.
            if (!m_visible)
                return;

            // Screen position is local offset plus own and parent position, cast to int for
            // Rectangle.
            green1RectFinal.X = green1Rect.X + (int)m_pos.X + (int)parentPos.X;
            green1RectFinal.Y = green1Rect.Y + (int)m_pos.Y + (int)parentPos.Y;            
            green2RectFinal.X = green2Rect.X + (int)m_pos.X + (int)parentPos.X;
            green2RectFinal.Y = green2Rect.Y + (int)m_pos.Y + (int)parentPos.Y;
            yellowRectFinal.X = yellowRect.X + (int)m_pos.X + (int)parentPos.X;
            yellowRectFinal.Y = yellowRect.Y + (int)m_pos.Y + (int)parentPos.Y;
            line1RectFinal.X = line1Rect.X + (int)m_pos.X + (int)parentPos.X;
            line1RectFinal.Y = line1Rect.Y + (int)m_pos.Y + (int)parentPos.Y;
            line2RectFinal.X = line2Rect.X + (int)m_pos.X + (int)parentPos.X;
            line2RectFinal.Y = line2Rect.Y + (int)m_pos.Y + (int)parentPos.Y;

            // The panels sit side by side without overlapping, so drawing them in this order only
            // puts them all beneath the children.
            spriteBatch.Draw(greenBox, green1RectFinal, Color.White);
            // The left divider is the same texture mirrored so both borders face the yellow
            // middle.
            spriteBatch.Draw(
                                yellowGreenLine,
                                line1RectFinal,
                                null,
                                Color.White, 0f,
                                Vector2.Zero,
                                Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally, 0f);
            spriteBatch.Draw(yellowBox, yellowRectFinal, Color.White);
            // The right divider uses the texture unflipped, the mirror of the left one, with the
            // same plain white tint.
            spriteBatch.Draw(yellowGreenLine, line2RectFinal, null, Color.White, 0f, Vector2.Zero, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0f);
            spriteBatch.Draw(greenBox, green2RectFinal, Color.White);


            

            // Children draw after the panels, offset by this element's position.
            base.Draw(spriteBatch, parentPos + m_pos);
        }
    }
}
