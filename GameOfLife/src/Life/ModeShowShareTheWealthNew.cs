/*
 * Shows a list of Share the Wealth cards in a horizontal scroll with an OK button. The init
 * overloads store the cards and a card count, then initCards activates the mode, animates it in
 * and rebuilds the scroll with one card template per card. Pressing OK animates the mode out. When
 * m_isPNP is false and more than one card was counted, it also moves the game into the second
 * tutorial state.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

using GameOfLife.Life.UI;
using GameOfLife.Life.Templates;


namespace GameOfLife.Life
{
	public class ModeShowShareTheWealthNew : LifeModeNew
	{
		#region Member Vars
	
		LifeScreenBG bgrnd;
		Button buttonOk;
		int m_numCards;
		List<ShareTheWealthCard> m_ppCards;
		Scroll scroll;

		#endregion


		public ModeShowShareTheWealthNew()
		{
			// set up UI
			m_pos = new Vector2(0, 480);
			m_mainLayout = new Element(Vector2.Zero, Vector2.Zero);

            // Each 500-pixel-wide card sits 70 pixels in, inside an 800-wide horizontal strip 35
            // pixels from the top.
            scroll = new Scroll(new Vector2(0f, 35f), new Vector2(800f, 256f), false, Scroll.ScrollMode.eHorizontal);
			scroll.SetElemSize(new Vector2(500, 256));
			scroll.SetElemOffset(new Vector2(70, 0));

			bgrnd = new LifeScreenBG(true);
			buttonOk = new Button(new Vector2(302, 370), new Vector2(196, 96), Color.White, Color.White,
			                      Localization.Instance.GetString("S_OK"), "ui/button", "");
            buttonOk.SetTextOffset(new Vector2(0, 30));
			buttonOk.SetOnClick(OnButtonOkClick);
			
			m_mainLayout.AddChild(bgrnd);
			m_mainLayout.AddChild(scroll);
			m_mainLayout.AddChild(buttonOk);
		}

		public override void Update(int dt, List<GestureSample> gestures)
		{
			// Nothing updates until initCards sets m_activated.
			if (!m_activated)
				return;
			
			scroll.UpdateScroll(dt);
			base.Update(dt, gestures);
		}

		private void OnButtonOkClick()
		{
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect);
			
			StartAnimDown();

			if( !LifeEngine.Instance.Game.m_isPNP && m_numCards > 1)
			{
				LifeEngine.Instance.Game.showTutorial2();
				LifeEngine.Instance.Game.m_currState = ModeGame.State.kStateShowingTutorial2;
			}
		}

				
		public void init(List<ShareTheWealthCard> pCard,int duration)
		{
			m_ppCards = pCard;
			// Counts as one card whatever the list holds, so OK never starts the tutorial after
			// this overload.
			m_numCards = 1;
			initCards();
		}
		
		
		public void init(List<ShareTheWealthCard> pCardList)
		{
			m_ppCards = pCardList;
			m_numCards = m_ppCards.Count;
			initCards();
		}

	
		public void init(List<ShareTheWealthCard> pCardList, bool _drawTitleBar, bool _dontLoop, bool _drawBackground, bool drawPrompt)
		{
			init(pCardList);
		}
		
		void initCards()
		{
			m_activated = true; 
			
			StartAnimUp();
			
			// Removes earlier templates so a repeated init does not add to the old cards.
			scroll.Clear();
			
		    for (int i = 0; i < m_ppCards.Count; ++i)
            {
				STWCardTemplateNew stw = new STWCardTemplateNew(new Vector2(150, 0));
				PopulateCardFrame(m_ppCards[i], stw);
				scroll.AddToScroll(stw);
            }
			
			scroll.CenterOnElement(0);
		} 		
			
		public static void PopulateCardFrame(ShareTheWealthCard pCard, STWCardTemplateNew pFrame)
		{
			// A null card leaves the template as created. The raw text key is passed alongside its
			// localized string.
			if (pCard != null) 
            {
				pFrame.SetupCard(Localization.Instance.GetString(pCard.m_title), Localization.Instance.GetString(pCard.m_text), pCard.m_text);
			}
		}
			
		public override bool OnBackKey()
		{
				LifeEngine.Instance.Game.buttonPause_Click();
				
				return false;
		}
	};
}
