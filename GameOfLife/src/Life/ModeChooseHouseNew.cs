/*
 * Presents house cards in a horizontal carousel over a background, with a title, the player's cash
 * and a buy button. init fills the carousel from every card in a pile and stores the player and
 * the pile. The buy button uses them to take the selected card out of the pile, give it to the
 * player and return the board to free movement. ShowHouse instead shows one card with the buy
 * button hidden. Both can start a timer, and once the mode is activated, Update slides the mode
 * away when that timer runs out and advances the scroll every frame.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;

using GameOfLife.Life.UI;
using GameOfLife.Life.Templates;

namespace GameOfLife.Life
{
	// Lets the player choose a house to buy, or shows a single house
	public class ModeChooseHouseNew : LifeModeNew
	{
		UI.Button 	buttonBuy;
		UI.Text 	cashText;
		
		private List<HouseCard> 		m_ppCards;			// house cards currently offered
		private int 			m_numCards;						// how many cards are offered
		private Player 			m_pPlayer;						// Current player
		public FGTimer 			m_timer;
		private bool 			m_isTimer;
		private CardPile 		m_pCardPile;
		private int 			m_currSelect;
		private bool 			m_showHouse;
		
		private bool m_bIsActiveMode;
		private UI.Text m_title;
		private string m_currency;
		private string m_thousandSep;
		
		private UI.Scroll scroll;
		
		private bool m_autoScroll;
		private int m_autoScrollOffset;
		
		public ModeChooseHouseNew()
		{
			m_pos = new Vector2(0f,480f);
			
			m_timer = new FGTimer();
			
			m_mainLayout = new Element(Vector2.Zero,Vector2.Zero);
			
			const int TILE_WIDTH = 800;
			
			scroll = new Scroll(new Vector2(0, 35.0f), new Vector2(TILE_WIDTH, 256), true, Scroll.ScrollMode.eHorizontal);
			// Each carousel element is 800 - 280 = 520 wide, which matches the width of the
			// HouseCardTemplate frames built in init.
			scroll.SetElemSize(new Vector2((float)TILE_WIDTH - 280.0f , 256.0f));
			scroll.SetElemOffset(new Vector2(30.0f, 0.0f));
			
			m_mainLayout.AddChild(new LifeScreenBG(true));
			
			buttonBuy = new UI.Button(new Vector2(302, 390), new Vector2(196, 96), Color.White, Color.White, Localization.Instance.GetString("S_BUY_I3D"), "ui/button", "", UI.Image.eImageStyle.normal, Text.eTextStyle.normal,Text.eTextAligment.center, "georgia");
			buttonBuy.SetTextOffset(new Vector2(0.0f, 30.0f));
			
			buttonBuy.SetOnClick(buttonBuy_Click);
			
			cashText = new UI.Text(new Vector2(10, 410), new Vector2(800, 50), Color.Black, "", Text.eTextStyle.border, Text.eTextAligment.left, "Funhouse", 0, false);
			m_title = new UI.Text(new Vector2(0, 30), new Vector2(800, 50), Color.White, "", Text.eTextStyle.orangeBorderAndShadow, Text.eTextAligment.center, "georgiaBold", 0, false);
			m_mainLayout.AddChild(m_title);
			
			m_mainLayout.AddChild(cashText);
			m_mainLayout.AddChild(scroll);
			m_mainLayout.AddChild(buttonBuy);
			
			
			m_ppCards = new List<HouseCard>();
		}

		private void buttonBuy_Click()
		{
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect, false);
			StartAnimDown();			
			// The scroll's selected index picks from m_ppCards, so m_ppCards must stay in the same
			// order as the frames in the scroll; init adds both in one loop. The card is then
			// removed from the stored pile by matching id. ShowHouse leaves m_ppCards empty and
			// hides this button.
			m_pPlayer.buyHouse((HouseCard)(m_pCardPile.drawThisCard(m_ppCards[scroll.GetCurrSelect()])));
			Board.Instance.setCurrState(Board.State.kFreeMove);
		}
	
				
		public void init( CardPile pCardPile, Player pPlayer, int duration)
		{
			// The timer is started whatever the duration, but it only acts as a deadline once a
			// positive duration sets m_isTimer below.
			m_timer.start(duration);
			m_isTimer = false;
			
			m_showHouse = false;
			buttonBuy.SetVisible( true );
			
			string text = ModeChoosePlayer.getMoneyString( pPlayer.getCash());
			cashText.SetText(text);
			
			if( pPlayer.getHouse() != null )
			{
				m_title.SetText(Localization.Instance.GetString("S_BTRHM"));
			}
			else
			{
				m_title.SetText(Localization.Instance.GetString("S_BUY_STRTR"));
			}
			
			if(duration>0)
			{
				m_timer.start(duration);
				m_isTimer = true;
			}
			
			List<Card> ppCards = pCardPile.getCards();
			
			m_ppCards.Clear();
			
			scroll.Clear();
			for(int i=0; i< ppCards.Count; i++)
			{
				HouseCard p = (HouseCard)ppCards[i];
				
				HouseCardTemplate pFrame = new HouseCardTemplate(new Vector2(9f,0),new Vector2(520,366));
				
				// A card needs a loan only when its price is above the player's cash, e.g. a price
				// of 100000 against 80000 cash; an equal amount needs no loan.
				bool loanNeeded = p.m_price > pPlayer.getCash();
			
				PopulateCardFrame(p, pFrame, i, loanNeeded);
				
				scroll.AddToScroll(pFrame);
				
				m_ppCards.Add(p);
			}		
			
			// The carousel opens on the first card.
			scroll.CenterOnElement(0);
			
			scroll.SetupCarousel();
			
			m_numCards = pCardPile.getNumCards();
			
			m_currency = Localization.Instance.GetString("S_CURRENCY");
			m_thousandSep = Localization.Instance.GetString("S_1000_SEP");
			
			// The player and pile are stored only at the end of init, and buttonBuy_Click relies
			// on them, so the button must not act before init has run.
			m_pPlayer = pPlayer;
			m_pCardPile = pCardPile;
			
 		    base.init();
		}


		/// <summary>
		/// Unlike init, this does not change the title, the cash text, m_pPlayer or m_pCardPile.
		/// With a duration of zero it also leaves m_isTimer as it was.
		/// </summary>
		public void ShowHouse(Card pCard, int duration, Player pPlayer)
		{
			scroll.Clear();
			m_ppCards.Clear();
			
			HouseCard p = (HouseCard)pCard;
			
			HouseCardTemplate pFrame = new HouseCardTemplate(new Vector2(80f,0),new Vector2(500,366));
				
			bool loanNeeded = p.m_price > pPlayer.getCash();
		
			PopulateCardFrame(p, pFrame, 0, loanNeeded);
			scroll.AddToScroll(pFrame);

			buttonBuy.SetVisible( false );
			
			m_showHouse = true;
			
			if(duration>0)
			{
				m_timer.start(duration);
				m_isTimer = true;
			}
			
			base.init();	
		}
		
		private void PopulateCardFrame(HouseCard pCard, HouseCardTemplate pFrame, int index, bool loanNeeded)
		{
			// A sale price of -1 means no sale line. Any other value adds a localized S_SL4 line
			// showing that sale price.
			if(  pCard.m_salePrice == -1)
			{
				pFrame.SetupCard("ui/"+pCard.m_pGuiImage, Localization.Instance.GetString( pCard.m_pTitle ), ModeChoosePlayer.getMoneyString(pCard.m_price), "", loanNeeded );
			}
			else
			{
				pFrame.SetupCard("ui/" + pCard.m_pGuiImage, Localization.Instance.GetString( pCard.m_pTitle ), ModeChoosePlayer.getMoneyString(pCard.m_price), Localization.Instance.GetString("S_SL4")+" "+ModeChoosePlayer.getMoneyString(pCard.m_salePrice), loanNeeded );
			}
		}
		

		public override void Update(int dt, List<GestureSample> gestures)
		{
			if(m_activated == false )
			{
				return;
			}
					
			// m_isTimer is cleared first so that the exit animation starts only once per timeout.
			if(m_isTimer && m_timer.isOver() == true)
			{
				m_isTimer = false;
				StartAnimDown();
			}
			
			TouchCollection touches = TouchManager.Instance.GetTouches();		
			TouchLocation touchLocation = new TouchLocation();

			if(touches.Count>0)
			{
				touchLocation = touches[0];
			}
						
			scroll.UpdateScroll(dt);
			
			base.Update(dt, gestures);
		
		}
		
		public override bool OnBackKey()
		{
			LifeEngine.Instance.Game.buttonPause_Click();
				
			return false;
		}
	}
}
