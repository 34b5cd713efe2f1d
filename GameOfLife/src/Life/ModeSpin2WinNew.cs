/*
 * Runs the spin-to-win wager screen: the player optionally picks a bonus card from a horizontal
 * carousel, then taps one or more numbers on two strips of five, then sets a stake before it is
 * handed to the player object. A single ModeState field drives which panel is visible, how Update
 * reads gestures and what the back key does. The card carousel, the number picker and the amount
 * popup are all built once in the constructor, and init then shows the right one for the current
 * player. One FGTimer is shared between tap debouncing, the stake animation and gating the final
 * OK. The result is posted to LifeEngine.SetHackVal as -2 on confirm or -1 on an agreed quit,
 * after which the mode animates down.
 */
using System;
using System.Collections.Generic;
using GameOfLife.Life.Templates;
using GameOfLife.Life.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Image = GameOfLife.Life.UI.Image;

namespace GameOfLife.Life
{
	/// <summary>
	/// Every panel is a child of m_mainLayout, and moving between steps only toggles their
	/// visibility. init must run before Update or Draw, because it sets the player, the card list
	/// and the choice tab.
	/// </summary>
	public class ModeSpin2WinNew : LifeModeNew
	{
		private const int kWagerInterpolateTime = 1000;
		private const int kWagerIncAmount = 5000;
		/// <summary>
		/// Stakes run from kMinBet to kMaxBet in kWagerIncAmount steps, so there are ten levels:
		/// 5000, 10000 and so on up to 50000.
		/// </summary>
		private const int kMaxBet = 50000;
		private const int kMinBet = 5000;
		private const int kShowLTITime = 3000; // 3 seconds
		private const int kSpinToWinCancel = 11;
		private const int kSpinToWinOK = 12;
		private const int kSpinToWinWagerUp = 1;
		private const int kSpinToWinWagerDown = 2;
		private const int kInterpolateAmount = 683;
		private const int kNumButtons = 10;
		
		private enum ModeState
		{
			kStateChooseNumber = 0,
			kStateChooseAmount,
			kStateChooseCard,
			kStateShowingLTI,
		};
		
		private enum Switch
		{
			kDontSwitchPage = 0,
			kSwitchtoSpinToWinSelectPage,
			kSwitchtoInvestmentSelectPage,
			kNumSwitchtoOptions
		};
		
		private readonly LifeScreenBG bgrnd;
		private readonly Button buttonUseCard;
		private Text amount;
		private Element amountElem;
		private Button buttonLess;
		private Button buttonMore;
		private Button buttonS2WOK;
		private Text choiceAmount;
		private Image choiceTab;
		/// <summary>
		/// Holds the picked numbers 0..9, packed from index 0, with -1 in the free slots. Four
		/// slots match the largest pick count a card grants.
		/// </summary>
		private readonly int[] m_choices = new int[4];
		private readonly ContentManager content;
		private bool m_autoScroll;
		private int m_autoScrollOffset;
		private List<ShareTheWealthCard> m_cards;
		private bool m_confirmingQuit;
		/// <summary>
		/// m_currAmount is the real stake, and m_displayAmount trails it so the shown figure can
		/// animate towards it.
		/// </summary>
		private int m_currAmount;
		private int m_currSel;
		private ModeState m_currState;
		private int m_displayAmount;
		private bool m_isLTI;
		private int m_numChoices;
		private int m_numSelected;
		private Card m_pCardUsed;
		private Player m_pPlayer;
		private Texture2D m_playerTexture;
		private readonly ModeYesNoNew m_quitPopup;
		private readonly Scroll scroll;
		private int m_selectedCard;
		/// <summary>
		/// The same timer debounces number taps, paces the stake animation and blocks the amount OK
		/// until it has run out.
		/// </summary>
		private readonly FGTimer m_timer;
		/// <summary>
		/// One slot per cell of the top strip (m_wagers1, numbers 0..4) and the bottom strip
		/// (m_wagers2, numbers 5..9). A non-null entry means the cell is picked, and it also holds
		/// the texture Draw puts there.
		/// </summary>
		private readonly Texture2D[] m_wagers1 = new Texture2D[5];
		private readonly Texture2D[] m_wagers2 = new Texture2D[5];
		private Element s2wElem;
		private SpriteBatch spriteBatch;
		/// <summary>
		/// Reused by Draw for every tab marker; only X and Y are rewritten each time, and the size
		/// stays 32x32.
		/// </summary>
		private Rectangle tempRect = new Rectangle(0, 285, 32, 32);
		
		public ModeSpin2WinNew()
		{
			m_pos = new Vector2(0, 480);
			m_mainLayout = new Element(Vector2.Zero, Vector2.Zero);
			
			const string kButtonFont = "georgia";
			
			content = (System.Windows.Application.Current as App).Content;
			m_timer = new FGTimer();
			
			// The scroll is 800 wide, but each card slot is 500 wide with a 70 offset, which lays
			// the carousel out around a single current card.
			scroll = new Scroll(new Vector2(0.0f, 35), new Vector2(800.0f, 256.0f), false, Scroll.ScrollMode.eHorizontal);
			scroll.SetElemSize(new Vector2(500.0f, 256.0f));
			scroll.SetElemOffset(new Vector2(70.0f, 0));
			
			bgrnd = new LifeScreenBG(true);
			
			buttonUseCard = new Button(new Vector2(302.0f, 370.0f), new Vector2(196.0f, 96.0f), Color.White, Color.White, Localization.Instance.GetString("S_OK"), "ui/button", "", Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.center, kButtonFont);
			buttonUseCard.SetTextOffset(new Vector2(0.0f, 30));
			buttonUseCard.SetOnClick(buttonUseCard_Click);
			
			m_mainLayout.AddChild(bgrnd);
			m_mainLayout.AddChild(scroll);
			m_mainLayout.AddChild(buttonUseCard);
			
			// createS2TElem must run before createAmountElem, because it assigns the buttonS2WOK
			// field that Update and the click handlers show and hide.
			createS2TElem();
			createAmountElem();
			
			m_currAmount = kMinBet;
			m_quitPopup = new ModeYesNoNew();
		}
		
		/// <summary>
		/// Builds the stake popup as a nine-piece frame, where edges and the middle are sized from
		/// popWidth and popHeight so they meet the corners. With popWidth 580, the top edge is 444
		/// wide and runs from x 178 to 622, where the right corner starts.
		/// </summary>
		private void createAmountElem()
		{
			amountElem = new Element(Vector2.Zero, new Vector2(800, 480));
			
			var startPos = new Vector2(110, 80);
			var popWidth = 580;
			var popHeight = 320;
			
			amountElem.AddChild(new Image(startPos, new Vector2(68), "ui/ChoosePopupLeftTop", Image.eImageStyle.normal));
			amountElem.AddChild(new Image(startPos + new Vector2(68, 0), new Vector2(popWidth - 136, 68), "ui/ChoosePopupTop", Image.eImageStyle.normal));
			amountElem.AddChild(new Image(startPos + new Vector2(popWidth - 68, 0), new Vector2(68), "ui/ChoosePopupRightTop", Image.eImageStyle.normal));
			
			amountElem.AddChild(new Image(startPos + new Vector2(0, 68), new Vector2(21, popHeight - 114), "ui/ChoosePopupLeft", Image.eImageStyle.normal));
			amountElem.AddChild(new Image(startPos + new Vector2(0, popHeight - 56), new Vector2(56), "ui/ChoosePopupLeftBottom", Image.eImageStyle.normal));
			
			amountElem.AddChild(new Image(startPos + new Vector2(popWidth - 32, 68), new Vector2(32, popHeight - 114), "ui/ChoosePopupRight", Image.eImageStyle.normal));
			amountElem.AddChild(new Image(startPos + new Vector2(popWidth - 56, popHeight - 56), new Vector2(56), "ui/ChoosePopupRightBottom", Image.eImageStyle.normal));
			
			amountElem.AddChild(new Image(startPos + new Vector2(56, popHeight - 56), new Vector2(popWidth - 112, 56), "ui/ChoosePopupBottom", Image.eImageStyle.normal));
			
			amountElem.AddChild(new Image(startPos + new Vector2(21, 68), new Vector2(popWidth - 53, popHeight - 124), "ui/ChoosePopupMid", Image.eImageStyle.normal));
			amountElem.AddChild(new Image(startPos + new Vector2(17, 40), new Vector2(popWidth - 43, 45), "ui/ChoosePopupHeaderBackground", Image.eImageStyle.normal));
			
			amountElem.AddChild(new Text(new Vector2(0, 110), new Vector2(800, 50), Color.White, Localization.Instance.GetString("SS2"), Text.eTextStyle.orangeBorderAndShadow, Text.eTextAligment.centerHV, "georgia"));
			amountElem.AddChild(new Text(new Vector2(0, 175), new Vector2(800, 50), Color.Purple, Localization.Instance.GetString("S_CHS_AMT"), Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall"));
			
			// This local shadows the field of the same name. It is a separate OK button that
			// confirms the stake, while the field stays on the number-pick OK.
			var buttonS2WOK = new Button(new Vector2(690.0f, 440.0f), new Vector2(160.0f, 40.0f), Color.Black, Color.White, "", "ui/UIokButtonUK", "", Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.center, "georgia");
			buttonS2WOK.SetTextOffset(new Vector2(0.0f, 30));
			buttonS2WOK.SetOnClick(buttonAmountOK_Click);
			
			// The stake starts at kMinBet, so the decrease button starts hidden.
			buttonLess = new Button(new Vector2(112, 220), new Vector2(192, 96), Color.Black, Color.White, "", "ui/wagerLess", "", Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall");
			buttonLess.SetOnClick(amountDecrease);
			buttonLess.SetVisible(false);
			
			buttonMore = new Button(new Vector2(512, 220), new Vector2(192, 96), Color.Black, Color.White, "", "ui/wagerMore", "", Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall");
			buttonMore.SetOnClick(amountIncrease);
			
			amountElem.AddChild(new Image(new Vector2(252, 220), new Vector2(320, 96), "ui/wagerMid", Image.eImageStyle.normal));
			amount = new Text(new Vector2(250, 250), new Vector2(320, 96), Color.Black, ModeChoosePlayer.getMoneyString(kMinBet), Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall");
			
			amountElem.AddChild(amount);
			amountElem.AddChild(buttonS2WOK);
			amountElem.AddChild(buttonLess);
			amountElem.AddChild(buttonMore);
			
			amountElem.SetVisible(false);
			m_mainLayout.AddChild(amountElem);
		}
		
		/// <summary>
		/// Builds the number-pick popup with the same nine-piece frame. The two strip images at y
		/// 242 and 325 are the targets that Update hit-tests.
		/// </summary>
		private void createS2TElem()
		{
			s2wElem = new Element(Vector2.Zero, new Vector2(800, 480));
			
			var startPos = new Vector2(195, 25);
			var popWidth = 410;
			var popHeight = 450;
			
			s2wElem.AddChild(new Image(startPos, new Vector2(68), "ui/ChoosePopupLeftTop", Image.eImageStyle.normal));
			s2wElem.AddChild(new Image(startPos + new Vector2(68, 0), new Vector2(popWidth - 136, 68), "ui/ChoosePopupTop", Image.eImageStyle.normal));
			s2wElem.AddChild(new Image(startPos + new Vector2(popWidth - 68, 0), new Vector2(68), "ui/ChoosePopupRightTop", Image.eImageStyle.normal));
			
			s2wElem.AddChild(new Image(startPos + new Vector2(0, 68), new Vector2(21, popHeight - 114), "ui/ChoosePopupLeft", Image.eImageStyle.normal));
			s2wElem.AddChild(new Image(startPos + new Vector2(0, popHeight - 56), new Vector2(56), "ui/ChoosePopupLeftBottom", Image.eImageStyle.normal));
			
			s2wElem.AddChild(new Image(startPos + new Vector2(popWidth - 32, 68), new Vector2(32, popHeight - 114), "ui/ChoosePopupRight", Image.eImageStyle.normal));
			s2wElem.AddChild(new Image(startPos + new Vector2(popWidth - 56, popHeight - 56), new Vector2(56), "ui/ChoosePopupRightBottom", Image.eImageStyle.normal));
			
			s2wElem.AddChild(new Image(startPos + new Vector2(56, popHeight - 56), new Vector2(popWidth - 112, 56), "ui/ChoosePopupBottom", Image.eImageStyle.normal));
			
			s2wElem.AddChild(new Image(startPos + new Vector2(21, 68), new Vector2(popWidth - 53, popHeight - 124), "ui/ChoosePopupMid", Image.eImageStyle.normal));
			s2wElem.AddChild(new Image(startPos + new Vector2(17, 40), new Vector2(popWidth - 43, 48), "ui/ChoosePopupHeaderBackground", Image.eImageStyle.normal));

			s2wElem.AddChild(new Text(new Vector2(200, 35), new Vector2(400, 85), Color.White, Localization.Instance.GetString("SS2"),  Text.eTextStyle.orangeBorderAndShadow, Text.eTextAligment.centerHV, "georgia"));
			s2wElem.AddChild(new Text(new Vector2(200, 135), new Vector2(310, 100), Color.Purple, Localization.Instance.GetString("S_STW_SELNUMBER"), Text.eTextStyle.normal, Text.eTextAligment.centerHV, "font_hud"));
			s2wElem.AddChild(new Image(new Vector2(272, 242), new Vector2(256, 128), "ui/wagerStrip_1-5", Image.eImageStyle.normal));
			s2wElem.AddChild(new Image(new Vector2(272, 325), new Vector2(256, 128), "ui/wagerStrip_6-10", Image.eImageStyle.normal));
			
			buttonS2WOK = new Button(new Vector2(690.0f, 440.0f), new Vector2(160.0f, 40.0f), Color.Black, Color.White, "", "ui/UIokButtonUK", "", Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.center, "georgia");
			buttonS2WOK.SetTextOffset(new Vector2(0.0f, 30));
			// Hidden until as many numbers as m_numChoices have been picked.
			buttonS2WOK.SetVisible(false);
			buttonS2WOK.SetOnClick(buttonS2TOK_Click);
			s2wElem.AddChild(buttonS2WOK);
			
			m_mainLayout.AddChild(s2wElem);
			s2wElem.SetVisible(false);
		}
		
		/// <summary>
		/// Resets all picks and the stake, then chooses the first step: the card carousel when the
		/// player owns any spin-to-win card, otherwise the number picker with one pick.
		/// </summary>
		public void init(Hud pHud, Player pPlayer)
		{
			spriteBatch = new SpriteBatch(SharedGraphicsDeviceManager.Current.GraphicsDevice);
			
			for (int i = 0; i < 5; ++i)
			{
				m_wagers1[i] = null;
				m_wagers2[i] = null;
			}
			m_isLTI = false;
			
			m_currState = ModeState.kStateChooseNumber;
			m_cards = new List<ShareTheWealthCard>();
			
			initCommon();
			
			// Now setup everything for our new mode
			m_numChoices = 1;
			m_currAmount = kMinBet;
			m_displayAmount = 0;
			m_numSelected = 0;
			m_pPlayer = pPlayer;
			m_pCardUsed = null;
			
			s2wElem.SetVisible(false);
			amountElem.SetVisible(false);
			scroll.SetVisible(false);
			buttonUseCard.SetVisible(false);
			buttonLess.SetVisible(false);
			buttonMore.SetVisible(true);

			
			// Owning a spin-to-win card (kSpin2WinAny) opens the card carousel first. Otherwise the player goes
			// straight to a single pick.
			if (pPlayer.hasSTWCard((int)ShareTheWealthCard.ShareTheWealth.kSpin2WinAny))
			{
				m_currState = ModeState.kStateChooseCard;
				// initCards reads m_pPlayer, so it relies on the assignment above having already
				// happened.
				initCards();
				scroll.SetVisible(true);
				buttonUseCard.SetVisible(true);
			}
			else
			{
				scroll.SetVisible(false);
				buttonUseCard.SetVisible(false);
				s2wElem.SetVisible(true);
				
				m_numChoices = 1;
				// setupChoiceBoxes leaves the state at kStateChooseCard, so the assignment to
				// kStateChooseNumber has to come after it.
				setupChoiceBoxes();
				m_currState = ModeState.kStateChooseNumber;
			}
			
			base.init();
		}
		
		private void initCommon()
		{
			m_numSelected = 0;
			for (var i = 0; i < 4; ++i)
			{
				m_choices[i] = -1;
			}
			
			m_currSel = 0;
		}
		
		/// <summary>
		/// Card order matters: buttonUseCard_Click uses the scroll's current index straight into
		/// m_cards, so both lists must be filled in the same order. The don't-use entry is always
		/// added, so the list is never empty.
		/// </summary>
		private void initCards()
		{
			m_cards.Clear();
			scroll.Clear();
			
			if (m_pPlayer.hasSTWCard((int)ShareTheWealthCard.ShareTheWealth.kSpin2Win2))
				addCarouselCard(ShareTheWealthCard.ShareTheWealth.kSpin2Win2);
			
			if (m_pPlayer.hasSTWCard((int)ShareTheWealthCard.ShareTheWealth.kSpin2Win4))
				addCarouselCard(ShareTheWealthCard.ShareTheWealth.kSpin2Win4);
			
			addCarouselCard(ShareTheWealthCard.ShareTheWealth.kSpin2WinDontUseCard);
		}

		private void addCarouselCard(ShareTheWealthCard.ShareTheWealth newCardID)
		{
			ShareTheWealthCard shareCard = ShareTheWealthCard.create((int)newCardID);
			m_cards.Add(shareCard);
			
			var cardFrame = new STWCardTemplateNew(new Vector2(150.0f, 0.0f));
			ModeShowShareTheWealthNew.PopulateCardFrame(shareCard, cardFrame);
			scroll.AddToScroll(cardFrame);
		}
		
		/// <summary>
		/// Removes a number by moving the last picked number into its slot. For example, with
		/// [3,7,1,-1] and three picked, removing 3 gives [1,7,-1,-1] with two picked. A choice that
		/// isn't found still lowers the count.
		/// </summary>
		private void removeChoice(int choice)
		{
			var removed = Array.IndexOf(m_choices, choice);
			m_numSelected--;
			if (removed >= 0 && removed < m_numSelected)
				m_choices[removed] = m_choices[m_numSelected];
			m_choices[m_numSelected] = -1;
		}
		
		public override void Update(int dt, List<GestureSample> gestures)
		{
			// Nothing updates while the mode is inactive, including the scroll and the popup.
			if (!m_activated) return;
			scroll.UpdateScroll(dt);
			
			m_quitPopup.Update(dt, gestures);
			
			// The popup result is read only once it has finished closing. A yes selection
			// means the player agreed to leave, so the value -1 is posted to the engine and this
			// mode animates down. Any other selection just dismisses the popup.
			if (m_confirmingQuit && !m_quitPopup.IsActivated())
			{
				if ((m_quitPopup.GetCurrSelect() == ModeYesNoNew.State.kYes))
				{
					m_confirmingQuit = false;
					LifeEngine.Instance.SetHackVal(-1);
					m_quitPopup.StartAnimDown();
					StartAnimDown();
				}
				else
				{
					m_confirmingQuit = false;
					m_quitPopup.StartAnimDown();
				}
			}
			
			if (m_currState == ModeState.kStateChooseNumber)
			{
				// A 250 wait after each tap stops a single touch from toggling a cell more than
				// once.
				if (!m_timer.isOver())
					return;
				
				foreach (var gesture in gestures)
				{
					if (gesture.Position.X > (272) && gesture.Position.X < (530))
					{
						// Cells are 50 wide from x 272, and the index is clamped to 0..4. For
						// example, x 400 gives 128 / 50 = 2, and x 529 gives 257 / 50 = 5, which
						// is clamped to 4.
						var idx = (int)(gesture.Position.X - (272)) / (50);
						if (idx < 0)
							idx = 0;
						if (idx > 4)
							idx = 4;
						
						if ((gesture.Position.Y > 252) && (gesture.Position.Y < 335))
						{
							// A tap on a free cell adds a pick only while picks remain, and a tap
							// on a picked cell always removes it. Top-strip cells store idx, and
							// bottom-strip cells store idx + 5.
							if (m_wagers1[idx] == null && m_numSelected < m_numChoices)
							{
								m_choices[m_numSelected] = idx;
								m_numSelected++;
								
								m_wagers1[idx] = m_playerTexture;
								if (m_numSelected == m_numChoices)
								{
									SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect);
									buttonS2WOK.SetVisible(true);
								}
							}
							else if (m_wagers1[idx] != null)
							{
								removeChoice(idx);
								
								m_wagers1[idx] = null;
								
								// Any removal leaves fewer picks than required, so the OK button
								// goes away again.
								buttonS2WOK.SetVisible(false);
							}
						}
						else if ((gesture.Position.Y > 335) && (gesture.Position.Y < 420))
						{
							if (m_wagers2[idx] == null && m_numSelected < m_numChoices)
							{
								m_choices[m_numSelected] = idx + 5;
								m_numSelected++;
								
								m_wagers2[idx] = m_playerTexture;
								if (m_numSelected == m_numChoices)
								{
									SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect);
									buttonS2WOK.SetVisible(true);
								}
							}
							else if (m_wagers2[idx] != null)
							{
								removeChoice(idx + 5);
								
								m_wagers2[idx] = null;
								
								buttonS2WOK.SetVisible(false);
							}
						}
						
						// Shows the picks still left, and restarts the debounce for any tap inside
						// the strips' x range, even one that misses both rows.
						choiceAmount.SetText("x" + (m_numChoices - m_numSelected));
						m_timer.start(250);
					}
				}
			}
			else if (m_currState == ModeState.kStateChooseAmount)
			{
				if (m_displayAmount != m_currAmount)
				{
					if (m_timer.isOver())
						m_displayAmount = m_currAmount;
					else
					{
						try
						{
							// Moves the shown stake by a share of the gap that grows as the timer
							// runs. For example, going from 5000 to 10000 at elapsed 250 divides
							// by 1000 / 250 = 4, so the figure becomes 6250. Integer division
							// makes the divisor 0 once elapsed passes 1000; the exception is
							// caught and the value holds until the timer ends and snaps it.
							if (m_timer.elapsedTime() != 0)
								m_displayAmount += (m_currAmount - m_displayAmount) / (kWagerInterpolateTime / m_timer.elapsedTime());
							else
								m_displayAmount = m_currAmount;
						}
						catch (DivideByZeroException)
						{
						}
					}
					
					var str = ModeChoosePlayer.getMoneyString(m_displayAmount);
					amount.SetText(str);
				}																  
			}
			
			base.Update(dt, gestures);
		}
		
		/// <summary>
		/// Draws the layout, then the tab markers for picked cells, then the quit popup last.
		/// </summary>
		public override void Draw(SpriteBatch spriteBatch)
		{
			if (IsActivated())
			{
				base.Draw(spriteBatch);
				
				if (m_currState == ModeState.kStateChooseNumber)
				{
					for (var i = 0; i < 5; ++i)
					{
						// Markers are spaced 48 apart from x 285, at y 273 on the top strip and y
						// 356 on the bottom strip.
						tempRect.X = 285 + 48 * i;
						
						if (m_wagers1[i] != null)
						{
							tempRect.Y = 273;
							spriteBatch.Draw(m_wagers1[i], tempRect, Color.White);
						}

						if (m_wagers2[i] != null)
						{
							tempRect.Y = 356;
							spriteBatch.Draw(m_wagers2[i], tempRect, Color.White);
						}
					}
				}
				m_quitPopup.Draw(spriteBatch);
			}
		}
		
		/// <summary>
		/// Ignored while the quit popup is up. Each card sets the pick count: 1 for the don't-use
		/// entry, 2 or 4 for the bonus cards. The chosen entry, whichever it is, is kept in
		/// m_pCardUsed for buttonAmountOK_Click.
		/// </summary>
		private void buttonUseCard_Click()
		{
			if (!m_quitPopup.IsActivated())
			{
				ShareTheWealthCard card = null;
				card = m_cards[scroll.GetCurrSelect()];
				
				if (card != null)
				{
					if (card.m_id == (int)ShareTheWealthCard.ShareTheWealth.kSpin2WinDontUseCard)
					{
						m_numChoices = 1;
					}
					else if (card.m_id == (int)ShareTheWealthCard.ShareTheWealth.kSpin2Win2)
					{
						m_numChoices = 2;
					}
					else if (card.m_id == (int)ShareTheWealthCard.ShareTheWealth.kSpin2Win4)
					{
						m_numChoices = 4;
					}
					
					m_pCardUsed = card;
					setupChoiceBoxes();
					
					m_currState = ModeState.kStateChooseNumber;
					s2wElem.SetVisible(true);
					buttonS2WOK.SetVisible(false);
					scroll.SetVisible(false);
					buttonUseCard.SetVisible(false);
				}
			}	
		}
		
		/// <summary>
		/// Replaces the previous tab image and counter in s2wElem with new ones, and loads the tab
		/// texture matching the player's car colour. A colour outside the four listed leaves the
		/// name as just "ui/".
		/// </summary>
		private void setupChoiceBoxes()
		{
			var textureName = ""; 
			
			switch ((Car.Color)m_pPlayer.getCarColor())
			{
				case Car.Color.BLUE:		textureName = "wagerTabBlue";	break;
				case Car.Color.GREEN:		textureName = "wagerTabGreen";	break;
				case Car.Color.RED:			textureName = "wagerTabRed";	break;
				case Car.Color.YELLOW:		textureName = "wagerTabOrange";	break;
			}
			
			if (choiceTab != null)
				s2wElem.children.Remove(choiceTab);
			if (choiceAmount != null)
				s2wElem.children.Remove(choiceAmount);
			
			choiceTab = new Image(new Vector2(510, 130), new Vector2(75, 75), "ui/" + textureName, Image.eImageStyle.normal);
			s2wElem.AddChild(choiceTab);
			choiceAmount = new Text(new Vector2(508, 150), new Vector2(75, 64), Color.Black, "x" + m_numChoices,  Text.eTextStyle.border, Text.eTextAligment.center, "funhouse_hud", 0, false);
			s2wElem.AddChild(choiceAmount);
			
			// The texture loaded here is what picked cells draw and what marks them as taken in
			// m_wagers1 and m_wagers2.
			m_playerTexture = content.Load<Texture2D>("ui/" + textureName);
			m_currState = ModeState.kStateChooseCard;
		}
		
		/// <summary>
		/// Switches to the stake popup at the minimum stake. The 500 timer keeps the amount OK from
		/// responding straight away.
		/// </summary>
		private void buttonS2TOK_Click()
		{
			if (!m_quitPopup.IsActivated())
			{
				s2wElem.SetVisible(false);
				amountElem.SetVisible(true);
				
				m_timer.start(500);
				m_currState = ModeState.kStateChooseAmount;
				
				m_currAmount = kMinBet;
				buttonLess.SetVisible(false);
				buttonMore.SetVisible(true);
			}
		}
		
		private void amountIncrease()
		{
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect);
			// Each press moves the stake one step and restarts the 1000 animation. For example,
			// 45000 becomes 50000, which reaches kMaxBet, so it is clamped and the increase button
			// is hidden.
			m_currAmount += kWagerIncAmount;
			buttonLess.SetVisible(true);
			
			if (m_currAmount >= kMaxBet)
			{
				m_currAmount = kMaxBet;
				buttonMore.SetVisible(false);
			}
			
			m_timer.start(kWagerInterpolateTime);
		}
		
		private void amountDecrease()
		{
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendBack);     
			// This mirrors amountIncrease. For example, 10000 becomes 5000, which reaches kMinBet,
			// so the decrease button is hidden.
			m_currAmount -= kWagerIncAmount;
			buttonMore.SetVisible(true);
			
			if (m_currAmount <= kMinBet)
			{
				m_currAmount = kMinBet;
				buttonLess.SetVisible(false);
			}
			
			m_timer.start(kWagerInterpolateTime);
		}
		
		private void buttonAmountOK_Click()
		{
			// Confirm and set coins
			if (m_timer.isOver())
			{
				SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect);
				
				if (m_pCardUsed != null)
					m_pPlayer.useSTWCard(m_pCardUsed.m_id);
				
				m_pPlayer.setSpin2Win(m_choices, m_numChoices, m_currAmount);
				
				LifeEngine.Instance.SetHackVal(-2);
				StartAnimDown();
			}
		}
		
		/// <summary>
		/// Returns to number picking with the current picks kept.
		/// </summary>
		private void buttonAmountBack_Click()
		{
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendBack);
			m_currState = ModeState.kStateChooseNumber;
			s2wElem.SetVisible(true);
			amountElem.SetVisible(false);
		}
		
		/// <summary>
		/// With a spin-to-win card this goes back to the carousel and resets the card and pick
		/// count, otherwise it asks to quit.
		/// </summary>
		private void buttonS2TBack_Click()
		{
			if (m_pPlayer.hasSTWCard((int)ShareTheWealthCard.ShareTheWealth.kSpin2WinAny))
			{
				SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendBack);
				m_currState = ModeState.kStateChooseCard;
				m_pCardUsed = null;
				m_numChoices = 1;
				
				s2wElem.SetVisible(false);
				scroll.SetVisible(true);
				buttonUseCard.SetVisible(true);
			}
			else
			{
				confirmQuit();
			}
		}
		
		private void confirmQuit()
		{
			confirmQuit("S_QUIT_S2W");
		}
		
		/// <summary>
		/// Sets m_confirmingQuit so that Update reads the popup result once the popup has closed.
		/// </summary>
		private void confirmQuit(String inText)
		{
			m_confirmingQuit = true;
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendBack);
			m_quitPopup.init(inText, "", "", null, false, false);
			m_quitPopup.StartAnimUp();
		}
		
		/// <summary>
		/// Always returns true. Back closes an open quit popup first, otherwise it steps back one
		/// stage: from the stake to the numbers, from the numbers to the carousel (clearing all
		/// picks) when a card is owned, and otherwise to a quit prompt.
		/// </summary>
		public override bool OnBackKey()
		{
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendBack);
			
			if (m_quitPopup.IsActivated())
			{
				m_quitPopup.StartAnimDown();
				m_confirmingQuit = false;
			}
			else if (m_currState == ModeState.kStateChooseCard)
			{
				confirmQuit();
			}
			else if (m_currState == ModeState.kStateChooseNumber)
			{
				if (m_pPlayer.hasSTWCard((int)ShareTheWealthCard.ShareTheWealth.kSpin2WinAny))
				{
					m_currState = ModeState.kStateChooseCard;
					m_pCardUsed = null;
					m_numSelected = 0;
					
					s2wElem.SetVisible(false);
					scroll.SetVisible(true);
					buttonUseCard.SetVisible(true);
					
					for (var i = 0; i < 5; ++i)
					{
						m_wagers1[i] = null;
						m_wagers2[i] = null;
					}
					
					for (var i = 0; i < 4; ++i)
						m_choices[i] = -1;
				}
				else
				{
					confirmQuit();
				}
			}
			else if (m_currState == ModeState.kStateChooseAmount)
			{
				m_currState = ModeState.kStateChooseNumber;
				s2wElem.SetVisible(true);
				amountElem.SetVisible(false);
			}
			
			return true;
		}
	}
}
