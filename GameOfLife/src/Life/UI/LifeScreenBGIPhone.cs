/*
 * A background element built from five vertical strips and an optional header tab, laid out across
 * an 800-pixel-wide row. The constructor loads the textures once. Draw then shifts each piece's
 * rectangle by its own offset plus this element's and the parent's position, and draws the pieces
 * in order.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace GameOfLife.Life.UI
{
    public class LifeScreenBGIPhone : Element
    {
        private Rectangle leftImgRec = new Rectangle(0, 0, 110, 354);
        private Rectangle leftImgRecOrg = new Rectangle(0, 30, 110, 354);
        private Rectangle leftLineImgRec = new Rectangle(0, 0, 32, 354);
        private Rectangle leftLineImgRecOrg = new Rectangle(110, 30, 32, 354);
        private Rectangle midImgRec = new Rectangle(0, 0, 516, 354);
        private Rectangle midImgRecOrg = new Rectangle(142, 30, 516, 354);
        private Rectangle rightImgRec = new Rectangle(0, 0, 110, 354);
        private Rectangle rightImgRecOrg = new Rectangle(690, 30, 110, 354);
        private Rectangle rightLineImgRec = new Rectangle(0, 0, 32, 354);
        private Rectangle rightLineImgRecOrg = new Rectangle(658, 30, 32, 354);
        /// <summary>
        /// The 540 by 90 tab spans y = 0-90 at x = 145, so the strips overlap its lower 60 pixels.
        /// </summary>
        private Rectangle tabImgRec = new Rectangle(0, 0, 540, 90);
        private Rectangle tabImgRecOrg = new Rectangle(145, 0, 540, 90);

        private readonly Texture2D leftImg;
        private readonly Texture2D leftLineImg;
        private readonly Texture2D midImg;
        private readonly Texture2D rightImg;
        private readonly Texture2D rightLineImg;
        private readonly Texture2D tabImg;

        /// <summary>
        /// The parameter order puts both line images between the middle and side images. The tab
        /// texture path is fixed, and the tab is skipped when tab is false.
        /// </summary>
        public LifeScreenBGIPhone(string leftImgName, string leftLineImgName, string midImgName, string rightLineImgName,
                                  string rightImgName, bool tab = true)
            : base(Vector2.Zero, Vector2.Zero)
        {
            var Content = (System.Windows.Application.Current as GameOfLife.App).Content;

            leftImg = Content.Load<Texture2D>(leftImgName);
            leftLineImg = Content.Load<Texture2D>(leftLineImgName);
            midImg = Content.Load<Texture2D>(midImgName);
            rightLineImg = Content.Load<Texture2D>(rightLineImgName);
            rightImg = Content.Load<Texture2D>(rightImgName);
            if (tab)
                tabImg = Content.Load<Texture2D>("ui/headerTab");
            else
                tabImg = null;
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 parentPos)
        {
            if (!m_visible)
                return;
            // The Org rectangles hold fixed offsets, and the working rectangles are overwritten
            // from them on every Draw.
            leftImgRec.X = leftImgRecOrg.X + (int) m_pos.X + (int) parentPos.X;
            leftImgRec.Y = leftImgRecOrg.Y + (int) m_pos.Y + (int) parentPos.Y;

            leftLineImgRec.X = leftLineImgRecOrg.X + (int) m_pos.X + (int) parentPos.X;
            leftLineImgRec.Y = leftLineImgRecOrg.Y + (int) m_pos.Y + (int) parentPos.Y;

            midImgRec.X = midImgRecOrg.X + (int) m_pos.X + (int) parentPos.X;
            midImgRec.Y = midImgRecOrg.Y + (int) m_pos.Y + (int) parentPos.Y;

            rightLineImgRec.X = rightLineImgRecOrg.X + (int) m_pos.X + (int) parentPos.X;
            rightLineImgRec.Y = rightLineImgRecOrg.Y + (int) m_pos.Y + (int) parentPos.Y;

            rightImgRec.X = rightImgRecOrg.X + (int) m_pos.X + (int) parentPos.X;
            rightImgRec.Y = rightImgRecOrg.Y + (int) m_pos.Y + (int) parentPos.Y;

            tabImgRec.X = tabImgRecOrg.X + (int) m_pos.X + (int) parentPos.X;
            tabImgRec.Y = tabImgRecOrg.Y + (int) m_pos.Y + (int) parentPos.Y;

            // The tab is drawn first so the strips cover its overlapping part.
            if (tabImg != null)
                spriteBatch.Draw(tabImg, tabImgRec, Color.White);

            spriteBatch.Draw(leftImg, leftImgRec, Color.White);
            spriteBatch.Draw(leftLineImg, leftLineImgRec, Color.White);
            spriteBatch.Draw(midImg, midImgRec, Color.White);
            // The right line is mirrored horizontally, with the whole texture as source.
            spriteBatch.Draw(rightLineImg, rightLineImgRec, null, Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
            spriteBatch.Draw(rightImg, rightImgRec, Color.White);

            // Children are positioned relative to this element.
            base.Draw(spriteBatch, parentPos + m_pos);
        }
    }
}
