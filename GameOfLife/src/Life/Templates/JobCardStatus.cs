/*
 * Draws a blue job card frame from three textures loaded through the application's ContentManager,
 * with the career's picture and localized title added as children. Draw recomputes the frame
 * rectangles from the element and parent positions on every call, so moving either moves the
 * frame.
 */
using GameOfLife;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GameOfLife.Life.Templates
{
	public class JobCardStatus : UI.Element
	{
		private readonly Texture2D	left;
		private readonly Texture2D	middle;
		private readonly Texture2D	right;

        /// <summary>
        /// The three pieces sit side by side, 40 + 200 + 40 = 280 wide and 366 tall, 50 pixels
        /// below the element's top; the Org rectangles hold these offsets and the others are reused
        /// each frame for screen positions.
        /// </summary>
        private Rectangle m_leftRecOrg = new Rectangle(0, 50, 40, 366);
        private Rectangle m_midRecOrg = new Rectangle(40, 50, 200, 366);
        private Rectangle m_rightRecOrg= new Rectangle(240, 50, 40, 366);

        private Rectangle m_leftRec = new Rectangle(0, 0, 40, 366);
        private Rectangle m_midRec = new Rectangle(0, 0, 200, 366);
        private Rectangle m_rightRec = new Rectangle(0, 0, 40, 366);

		public JobCardStatus(Vector2 pos, Vector2 size, CareerCard career) : base(pos, size)
		{
            ContentManager cManager = (System.Windows.Application.Current as GameOfLife.App).Content;
			left = cManager.Load<Texture2D>("ui/cardLeftBlue");
			middle = cManager.Load<Texture2D>("ui/cardMidBlue");
			right = cManager.Load<Texture2D>("ui/cardRightBlue");

            // A null career draws the frame alone.
            if (career != null)
            {
               AddChild( new UI.Image(new Vector2(40, 95), new Vector2(196, 162), "ui/" + career.m_pGuiImage, UI.Image.eImageStyle.normal));
               AddChild( new UI.Text(new Vector2(0, 260), new Vector2(280, 50), new Color(2, 151, 215, 255), Localization.Instance.GetString(career.m_pTitle), UI.Text.eTextStyle.normal, UI.Text.eTextAligment.center, "georgiaSmall"));
            }
		}

        public override void Draw(SpriteBatch spriteBatch, Vector2 parentPos)
		{
            // Example: m_pos (100, 20) under a parent at (0, 0) puts the left piece at (100, 70),
            // the middle at (140, 70) and the right at (340, 70); sizes stay as initialised.
            m_leftRec.X = (int)m_pos.X + m_leftRecOrg.X + (int)parentPos.X;
            m_leftRec.Y = (int)m_pos.Y + m_leftRecOrg.Y + (int)parentPos.Y;

            m_midRec.X = (int)m_pos.X + m_midRecOrg.X + (int)parentPos.X;
            m_midRec.Y = (int)m_pos.Y + m_midRecOrg.Y + (int)parentPos.Y;

            m_rightRec.X = (int)m_pos.X + m_rightRecOrg.X + (int)parentPos.X;
            m_rightRec.Y = (int)m_pos.Y + m_rightRecOrg.Y + (int)parentPos.Y;

            spriteBatch.Draw(left, m_leftRec, Color.White);
            spriteBatch.Draw(middle, m_midRec, Color.White);
            spriteBatch.Draw(right, m_rightRec, Color.White);

            base.Draw(spriteBatch, parentPos);
		}
	}
}
