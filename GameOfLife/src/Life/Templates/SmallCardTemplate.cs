/*
 * A card element that draws a card-back texture with a localized logo strip across its top, and
 * shifts itself 30 pixels out of its row when touched. The constructors load the textures and size
 * the rectangles once. Draw recomputes their screen positions each frame, and Update hit-tests
 * against the rectangle placed by the last Draw, so a touch before the first Draw is tested at the
 * origin.
 */
using System;
using System.Threading;
using GameOfLife.Life.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameOfLife.Life.Templates
{
	public class SmallCardTemplate : Element
	{
		//Textures
		Texture2D bg;
		Texture2D lifeImg;

		//Rectangles
		Rectangle m_cardRect = new Rectangle(0,0,128, 256);
		Rectangle m_lifeRect = new Rectangle(0,0, 128, 32);
		Rectangle m_lifeRectOrg = new Rectangle(0, 10, 128, 32);

		//Misc
		public bool m_pressed = false;
		
		public SmallCardTemplate(Vector2 pos) : base(pos, new Vector2(128, 256))
		{
			init(new Vector2(128, 256));
		}

		public SmallCardTemplate(Vector2 pos, Vector2 size) : base(pos, size)
		{
			init(size);
		}
		
		private void init(Vector2 size)
		{
			//Load Textures
			var Content = (System.Windows.Application.Current as GameOfLife.App).Content;
			
			bg = Content.Load<Texture2D>("ui/careerCardBack");
			
			// Cope with ISO language codes.
			string lifeImgPath = "ui/LogoTitle";
			// Unlisted languages fall back to the US logo; for example "fr" loads
			// "ui/LogoTitleFrench".
			switch (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
			{
				case "fr":
					lifeImgPath += "French";
					break;
				case "de":
					lifeImgPath += "German";
					break;
				case "es":
					lifeImgPath += "Spain";
					break;
				case "ko":
					lifeImgPath += "Korean";
					break;
				case "ru":
					lifeImgPath += "Russian";
					break;
				default:
					lifeImgPath += "US";
					break;
			}
			lifeImg = Content.Load<Texture2D>(lifeImgPath);
			
			//set sizes

			m_lifeRect.Width = (int)size.X;
			// The logo keeps a 4:1 shape from the width passed in: 128 wide gives 32 high.
			m_lifeRect.Height = (int)size.X/4;
			
			m_lifeRectOrg.Width = m_lifeRect.Width;
			m_lifeRectOrg.Height = m_lifeRect.Height;
			
			// The card rectangle takes the base class's m_size, not the size argument.
			m_cardRect.Width = (int)m_size.X;
			m_cardRect.Height = (int)m_size.Y;
		}
		
		public override void Draw (SpriteBatch spriteBatch, Vector2 parentPos)
		{
			//update rectangles
			m_lifeRect.X = m_lifeRectOrg.X + (int)m_pos.X + (int)parentPos.X;
			// The logo sits 10 pixels below the card's top edge, from m_lifeRectOrg.
			m_lifeRect.Y = m_lifeRectOrg.Y + (int)m_pos.Y + (int)parentPos.Y;
			
			m_cardRect.X = (int)(parentPos.X + m_pos.X);
			m_cardRect.Y = (int)(parentPos.Y + m_pos.Y);
			
			//draw
			spriteBatch.Draw(bg, m_cardRect, Color.White);
			spriteBatch.Draw(lifeImg, m_lifeRect, Color.White);
			
			base.Draw (spriteBatch, parentPos);
		}
		
		public void Update(Vector2 touchPosition, Vector2 parentPos, bool isTopRow)
		{
			if (!m_visible)
				return;
			
			if (m_cardRect.Contains((int)touchPosition.X, (int)touchPosition.Y))
			{
					// Each touch inside the card toggles it. A top-row card moves up 30 on the
					// first touch and back down on the next, and a bottom-row card does the
					// opposite.
					if (m_pressed)
					{
						if (isTopRow)
							m_pos.Y += 30;
						else
							m_pos.Y -= 30;
						
						m_pressed = false;
					}else
					{
						if (isTopRow)
							m_pos.Y -= 30;
						else
							m_pos.Y += 30;
						
						m_pressed = true;
				}
			}
		}
	}
}
