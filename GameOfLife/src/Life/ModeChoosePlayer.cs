/*
 * Lets players be set up for a game and lets one player be picked during play, reporting each
 * outcome to LifeEngine through SetHackVal before popping the mode with FGModeManager. The
 * constructor reads the engine's init parameters and calls one of two init overloads: three
 * entries start the PNP setup, where a player count is chosen and then each seat picks a color and
 * a character, while four entries carry a player index and SituationFlags bits. selectAScreen
 * turns the decoded flags and m_currState into a visible panel, the button handlers and
 * OnBackKeyPress move m_currState between the kState values, and OnUpdate polls the quit popup
 * each frame. The page reaches the screen by being rendered into a texture that a SpriteBatch
 * draws on the shared graphics device.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using Microsoft.Phone.Controls;
using System.Windows.Input;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace GameOfLife.Life
{
	public partial class ModeChoosePlayer : LifeMode
	{
		
		protected const int kCarCursorWidth = 34;
		protected const int kCarCursorHeight = 34;
		protected const int kCarCursorRightOffset = 24;
		protected const int kCarCursorDownOffset = 24;
		
		protected const int kFramedPortraitCursorXOffset = -3;
		protected const int kFramedPortraitCursorYOffset = -3;
		protected const int kFramedPortraitCursorRightOffset = 20;
		protected const int kFramedPortraitCursorDownOffset = 28;
		
		/// <summary>
		/// Values of m_currState; the first three are setup screens, the rest are in-play screens
		/// built by initChooseCharacterInPlay.
		/// </summary>
		protected const int kStateChooseColor = 0;
		protected const int kStateChoosePlayer = 1;
		protected const int kStateChooseNumPlayers = 2;
		protected const int kStateShowOpponents = 3;
		protected const int kStateSelectVictim = 4;
		protected const int kStateSelectPlayerStatus = 5;
		protected const int kStateSelectPayVictim = 6;
		
		protected const int kMinimumTitleYOffset = 2;
		
		/// <summary>
		/// Result passed to SetHackVal once the last PNP seat has chosen its character, telling the
		/// caller setup may go on.
		/// </summary>
		public const int kOkToProceed = 10;
		
		/// <summary>
		/// Bit flags passed as the fourth init parameter; each is a power of two so they combine
		/// with OR, e.g. kSF_HidePlayer | kSF_NoChoice = 64 | 1 = 65, and the four-argument init
		/// tests each bit with a mask.
		/// </summary>
		public enum SituationFlags
		{
			kSF_NOFLAGS			= 0,
			kSF_NoChoice		= 1,
			kSF_ChooseColors	= 2,
			kSF_DoLawsuit		= 4,
			kSF_StealLife		= 8,
			kSF_WasPaused		= 16,
			kSF_ChoosePayVictim	= 32,
			kSF_HidePlayer		= 64,
			kSF_IsPNP			= 128
		};

		/// <summary>
		/// Cleared on every navigation to the page and set once selectAScreen shows a setup screen.
		/// </summary>
		private bool loaded;

		protected int			m_InvestStatus;
		protected bool			m_askingToQuit;
		protected bool			m_boardDrawPending;
		protected int			m_boxHeight;
		protected int			m_boxWidth;
		protected bool			m_changedMind;
		protected bool			m_chooseColors;
		protected bool			m_choosePayVictim;
		/// <summary>
		/// Last character and color tapped; setupPlayers uses them as indexes and buttonPly_Click
		/// packs them into tempResult.
		/// </summary>
		protected int			m_currCharacter;
		protected int			m_currColor;
		/// <summary>
		/// Seat index of the PNP player now choosing; character buttons advance it, the back key
		/// steps it down, and it indexes m_pPlayerInfo's choice arrays.
		/// </summary>
		private int				m_currPlayer;
		protected int			m_currSel;
		/// <summary>
		/// One of the kState constants; it decides what OnBackKeyPress does and whether
		/// PlayerCharacter_Tap reacts at all.
		/// </summary>
		protected int			m_currState;
		protected bool			m_doLawsuit;
		protected bool			m_hidePlayer;
		protected bool			m_isPNP;
		protected bool			m_isStealLife;
		protected bool			m_noChoice;
		protected int			m_numPlayers;
		/// <summary>
		/// Player count picked on the number screen, 2 to 4; the PNP init presets it to 2.
		/// </summary>
		protected int			m_numSelPlayers;
		protected Hud			m_pHud;
		protected int[]			m_pInvestNums;
		/// <summary>
		/// In PNP a 1 in m_colorsTaken marks a color taken by an earlier seat; initCommon clears
		/// both arrays to 0.
		/// </summary>
		protected int[]			m_charactersTaken = new int[4];
		protected int[]			m_colorsTaken = new int[4];
		/// <summary>
		/// Maps each packed slot of m_pPlayers back to the caller's player index, e.g. if players 0
		/// and 2 were left out, slot 1 maps to 3.
		/// </summary>
		protected int[]			m_originalIdx = new int[4];
		/// <summary>
		/// Players shown on the page, packed from slot 0 with m_numPlayers entries, in the order of
		/// the caller's array.
		/// </summary>
		protected Player[]		m_pPlayers = new Player[4];
		/// <summary>
		/// Seat order built by setupPlayers: the human in seat 0 and randomly ordered others after
		/// it; handed to the engine and then fed back into init.
		/// </summary>
		private Player[] m_pTempPlayers;
		private PNPPlayerInfo	m_pPlayerInfo;
		protected int			m_playerIdx;
		protected int			m_portraitHeight;
		protected int			m_portraitWidth;
		protected string		m_title;
		protected bool			m_wasPaused;
		/// <summary>
		/// Packed setup choices from buttonPly_Click, reported again by selectAScreen on the
		/// opponents screen.
		/// </summary>
		private int tempResult;
		/// <summary>
		/// When set, OnNavigatedTo clears it and turns the page into a life-steal pick.
		/// </summary>
		private bool wasSelecting;

		/// <summary>
		/// renderer draws this page into an 800 by 480 texture that spriteBatch copies to the
		/// screen on each Draw tick.
		/// </summary>
		private readonly SpriteBatch spriteBatch;
		public UIElementRenderer renderer;
		
		public ModeChoosePlayer()
		{
			InitializeComponent();

			// Sharing mode lets XNA draw on the device while this page is shown; OnNavigatedFrom
			// turns it off again.
			GraphicsDeviceExtensions.SetSharingMode(SharedGraphicsDeviceManager.Current.GraphicsDevice, true);

			renderer = new UIElementRenderer(this, 800, 480);
			spriteBatch = new SpriteBatch(SharedGraphicsDeviceManager.Current.GraphicsDevice);

			// Four entries mean players, Hud, player index and SituationFlags bits; fewer mean
			// players, Hud and a PNPPlayerInfo. The casts throw if an entry has another type.
			List<object> initParams = LifeEngine.Instance.GetInitParams();
			if (initParams.Count > 3)
			{
				init( (Player[])initParams[0], (Hud)initParams[1], (int)initParams[2], (int)initParams[3] );
			}
			else
			{
				init( (Player[])initParams[0], (Hud)initParams[1], (PNPPlayerInfo)initParams[2] );
			}

			// Both handlers run off the page's game timer: Update polls the quit popup, Draw puts
			// the page on screen.
			timer.Update += new EventHandler<GameTimerEventArgs>(OnUpdate);
			timer.Draw += timer_Draw;

			// Registers this page with the running game so the game can reach it.
			LifeEngine.Instance.Game.m_choosePlayer = this;

		}

		/// <summary>
		/// Renders the UI tree into the texture first, then draws that texture untinted at the
		/// top-left corner; drawing before rendering would show the previous frame.
		/// </summary>
		private void timer_Draw(object sender, GameTimerEventArgs e)
		{
			// render
			renderer.Render();

			// show our content
			spriteBatch.Begin();
			spriteBatch.Draw(renderer.Texture, Vector2.Zero, Microsoft.Xna.Framework.Color.White);
			spriteBatch.End();
		}
		
		/// <summary>
		/// Sharing is re-enabled on each return because OnNavigatedFrom turns it off; activate then
		/// settles open questions and shows the right panel.
		/// </summary>
		protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
		{
			GraphicsDeviceExtensions.SetSharingMode(SharedGraphicsDeviceManager.Current.GraphicsDevice, true);
			loaded = false;
			base.OnNavigatedTo(e);

			// A pending selection becomes a life-steal pick, which selectAScreen checks before
			// every other case.
			if (wasSelecting)
			{
				wasSelecting = false;
				m_isStealLife = true;
			}

			activate();
		}

		protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
		{
			GraphicsDeviceExtensions.SetSharingMode(SharedGraphicsDeviceManager.Current.GraphicsDevice, false);
			base.OnNavigatedFrom(e);
		}

		/// <summary>
		/// Runs the common per-frame update, then finishes a quit question begun in OnBackKeyPress.
		/// The popup collapsing is taken as the answer being given: yes reports -3 and pops the
		/// mode, any other answer just drops the question.
		/// </summary>
		protected void OnUpdate(object sender, GameTimerEventArgs e)
		{
			// Generic update logic
			OnUpdate();
			if (m_askingToQuit)
			{
				if (PopupYesNo.Visibility == System.Windows.Visibility.Collapsed)
				{
					ModeYesNo.State state = LifeEngine.Instance.getYesNoState();
					if (ModeYesNo.State.kYes == state)
					{
						LifeEngine.Instance.SetHackVal(-3);
						FGModeManager.Instance.popMode();
						m_askingToQuit = false;
					}
					else
					{
						// forget it.  we don't need no stinkin' quit.
						m_askingToQuit = false;
					}
				}
			}
		}
		
		/// <summary>
		/// Starts the PNP setup: the four caller players are copied as they are, the number screen
		/// is shown with 2 players preselected, and every seat's record in pPlayerInfo is reset to
		/// kInvalidCharacter and color -1. ppPlayers must hold at least four entries.
		/// </summary>
		private void init(Player[] ppPlayers, 
						 Hud pHud, 
						 PNPPlayerInfo pPlayerInfo)
		{
			m_noChoice						= false;
			m_chooseColors					= false;
			m_doLawsuit						= false;
			m_isStealLife					= false;
			m_choosePayVictim				= false;
			m_hidePlayer					= false;
			m_isPNP							= true;
			m_askingToQuit					= false;
			m_changedMind					= false;
			m_currPlayer					= 0;

			int	xx = 0;

			for (xx = 0; xx < 4; xx++)
			{
				m_pPlayers[xx] = ppPlayers[xx];
			}

			// initCommon sets m_currState to kStateChooseColor because m_hidePlayer is false here,
			// so the state is overwritten right after.
			initCommon();

			m_currState = kStateChooseNumPlayers;
			m_numSelPlayers = 2;
			ShowPlayerNumChooseScreen();
			
			// is pnox
			m_pPlayerInfo =  pPlayerInfo;
			m_chooseColors = true;

			// Counts the slots copied above; the number of seats actually playing is
			// m_numSelPlayers.
			m_numPlayers = 4;

			// initCommon already cleared both taken arrays; this loop also resets the caller's
			// choice record.
			for (int xi = 0; xi < 4; ++xi)
			{
				m_colorsTaken[xi] = 0;
				m_charactersTaken[xi] = 0;
				pPlayerInfo.m_characterChoices[xi] = Player.Character.kInvalidCharacter;
				pPlayerInfo.m_colorChoices[xi] = -1;
			}
		}
    
		/// <summary>
		/// Decodes SituationFlag into the boolean fields, e.g. 65 sets m_hidePlayer and m_noChoice
		/// and clears the rest, then fills m_pPlayers from ppPlayers with a filter chosen by the
		/// flags. With kSF_IsPNP it defers to initPNP and shows a screen at once; otherwise the
		/// screen is shown later by activate.
		/// </summary>
		private void init(Player[] ppPlayers, 
						 Hud pHud, 
						 int plyrIdx,
						 int SituationFlag)
		{
			int	xx = 0;

			m_pHud = pHud;
			m_playerIdx = plyrIdx;
			m_askingToQuit = false;
			m_changedMind = false;

			m_pInvestNums = null;

			if ((SituationFlag & (int)SituationFlags.kSF_NoChoice) == (int)SituationFlags.kSF_NoChoice)
			{
				m_noChoice = true;
			}
			else
			{
				m_noChoice = false;
			}

			if ((SituationFlag & (int)SituationFlags.kSF_ChooseColors) == (int)SituationFlags.kSF_ChooseColors)
			{
				m_chooseColors = true;
			}
			else
			{
				m_chooseColors = false;
			}

			if ((SituationFlag & (int)SituationFlags.kSF_DoLawsuit) == (int)SituationFlags.kSF_DoLawsuit)
			{
				m_doLawsuit = true;
			}
			else
			{
				m_doLawsuit = false;
			}

			if ((SituationFlag & (int)SituationFlags.kSF_StealLife) == (int)SituationFlags.kSF_StealLife)
			{
				m_isStealLife = true;
			}
			else
			{
				m_isStealLife = false;
			}

			if ((SituationFlag & (int)SituationFlags.kSF_ChoosePayVictim) == (int)SituationFlags.kSF_ChoosePayVictim)
			{
				m_choosePayVictim = true;
			}
			else
			{
				m_choosePayVictim = false;
			}

			if ((SituationFlag & (int)SituationFlags.kSF_HidePlayer) == (int)SituationFlags.kSF_HidePlayer)
			{
				m_hidePlayer = true;
			}
			else
			{
				m_hidePlayer = false;
			}

			if ((SituationFlag & (int)SituationFlags.kSF_IsPNP) == (int)SituationFlags.kSF_IsPNP)
			{
				m_isPNP = true;
			}
			else
			{
				m_isPNP = false;
			}

			// Reset so the filters below append from slot 0.
			m_numPlayers	= 0;

			if (m_isPNP)
			{
				initPNP(ppPlayers, plyrIdx);

				// choose color screen
				selectAScreen();

				return;
			}

			// Only AI players are listed here; a non-AI player found is stored as m_playerIdx, the
			// last one winning if there are several.
			if (m_hidePlayer)
			{
				// don't include human players
				// don't include non-active players
				for (xx = 0; xx < 4; xx++)
				{
					if (ppPlayers[xx] != null)
					{
						bool include;
						// m_hidePlayer is always true inside this branch, so the test turns on
						// m_chooseColors: without it every AI player is listed, with it only AI
						// players still in the game.
						if (m_hidePlayer && !m_chooseColors)
						{
							include = ppPlayers[xx].isAI();
						}
						else
						{
							include = (ppPlayers[xx].isAI() && ppPlayers[xx].inGame());
						}

						if (include)
						{
							bool okGo = true;

							// For a life steal, a player whose getLifeCards returns null is left
							// out.
							if (m_isStealLife && ppPlayers[xx].getLifeCards() == null)
							{
								okGo = false;
							}

							if (okGo)
							{
								m_pPlayers[m_numPlayers] = ppPlayers[xx];
								m_pPlayers[m_numPlayers].setPortrait(Player.kFramed);
								m_originalIdx[m_numPlayers] = xx;
								m_numPlayers++;
							}
						}
						else
						{
							if (!ppPlayers[xx].isAI())
							{
								m_playerIdx = xx;
							}
						}
					}
				}
			}
			else
			{
				// Without kSF_HidePlayer every non-null player is listed, human and out-of-game
				// players included.
				for (xx = 0; xx < 4; xx++)
				{
					if (ppPlayers[xx] != null)
					{
						m_pPlayers[m_numPlayers] = ppPlayers[xx];
						m_pPlayers[m_numPlayers].setPortrait(Player.kFramed);
						m_originalIdx[m_numPlayers] = xx;
						m_numPlayers++;
					}
				}
			}

			// With kSF_HidePlayer m_currState is kept; otherwise it returns to kStateChooseColor.
			initCommon();
		}

		/// <summary>
		/// Builds the seat order for a non-PNP game: the human's character value picks which of the
		/// four m_pPlayers slots becomes the human, each other slot gets a random unused color and
		/// character, and m_numSelPlayers - 1 of those are drawn at random behind the human.
		/// Returns at once for PNP or when initial is true. All four slots must be filled on entry
		/// and all end up null.
		/// </summary>
		protected virtual void setupPlayers(bool initial)
		{
			if (m_isPNP)
			{
				return;
			}

			if (initial)
			{
				return;
			}

			LifeEngine.Instance.GetHackVal();

			int tempColor = m_currColor;
			int tempChar = m_currCharacter;

			m_numPlayers = m_numSelPlayers;
			m_pTempPlayers = new Player[4];

			// The chosen character's value is used as the slot index, so the human takes over
			// whichever player sits at that index.
			m_pPlayers[tempChar].setCharacter((Player.Character)tempChar);
			m_pPlayers[tempChar].setAI(false);
			m_pPlayers[tempChar].setColor(tempColor);
			m_pPlayers[tempChar].setNameAndSex((Player.Character)tempChar);
			m_pPlayers[tempChar].spawnInitialPegs();

			m_pPlayers[tempChar].setColor(tempColor);
			if (m_pPlayers[tempChar].isRetired())
			{
				// unhide car game piece when reassigned to HI
				m_pPlayers[tempChar].getCar().Fade(true);
			}
			
			m_pTempPlayers[0] = m_pPlayers[tempChar];
			m_pPlayers[tempChar] = null;

			// In these arrays 1 means free and 0 means taken, the reverse of m_colorsTaken; the
			// human's color and character start as taken.
			int[] colorsTakenArray = new int[4];
			int[] charsTakenArray = new int[4];

			for (int xi = 0; xi < 4; ++xi)
			{
				colorsTakenArray[xi] = 1;
				charsTakenArray[xi] = 1;
			}

			colorsTakenArray[tempColor] = 0;
			charsTakenArray[tempChar] = 0;

			// rand() % 4 is redrawn until it hits a free entry; three slots remain and three
			// values of each kind are free, so each loop ends. Example: human color 1 and
			// character 2 leave colors 0, 2, 3 and characters 0, 1, 3 for the other three slots.
			for (int xi = 0; xi < 4; ++xi)
			{
				if (xi != m_currCharacter)
				{
					tempColor = LifeEngine.Instance.rand() % 4;
					while (0 == colorsTakenArray[tempColor])
					{
						tempColor = LifeEngine.Instance.rand() % 4;
					}
					colorsTakenArray[tempColor] = 0;

					tempChar = LifeEngine.Instance.rand() % 4;
					while (0 == charsTakenArray[tempChar])
					{
						tempChar = LifeEngine.Instance.rand() % 4;
					}
					charsTakenArray[tempChar] = 0;

					m_pPlayers[xi].setNameAndSex((Player.Character)tempChar);
					m_pPlayers[xi].spawnInitialPegs();

					m_pPlayers[xi].setColor(tempColor);
					if (m_pPlayers[xi].isRetired())
					{
						m_pPlayers[xi].getCar().Fade(true);
					}

					m_pPlayers[xi].setCharacter((Player.Character)tempChar);
				}
			}

			// Fills seats 1 to m_numSelPlayers - 1 by drawing random slots until a non-null one
			// comes up and then nulling it, so no player is taken twice. Example: with 3 players,
			// two of the three computer slots become seats 1 and 2 and seat 3 stays null.
			for (int xi = 1; xi < m_numPlayers; ++xi)
			{
				int rnd = LifeEngine.Instance.rand() % 4;
				while (null == m_pPlayers[rnd])
				{
					rnd = LifeEngine.Instance.rand() % 4;
				}
				m_pTempPlayers[xi] = m_pPlayers[rnd];
				m_pPlayers[rnd] = null;
			}

			// Players not drawn are dropped; m_pPlayers is refilled when init runs on
			// m_pTempPlayers.
			for (int xi = 0; xi < 4; ++xi)
			{
				m_pPlayers[xi] = null;
			}

			LifeEngine.Instance.SetTempPlayers(m_pTempPlayers);
		}

		/// <summary>
		/// Stores investment numbers and status; the four-argument init resets the numbers to null.
		/// </summary>
		private void setInvestInfo(int[] pInvestNums, int investStatus)
		{
			m_pInvestNums = pInvestNums;
			m_InvestStatus = investStatus;
		}

		/// <summary>
		/// Marks the page as the opponents display and sets its localized title.
		/// </summary>
		private void setNoChoice()
		{
			m_noChoice = true;
			m_title = Localization.Instance.GetString("S_YOUR_OPP");
		}

		private void setLawsuit()
		{
			m_doLawsuit = true;
		}

		/// <summary>
		/// Settles a yes/no question left open when the page was left, then shows a screen for
		/// non-PNP use; PNP setup screens are driven by the click handlers instead.
		/// </summary>
		private void activate()
		{
			// A quit question that did not end in yes is dropped; after a yes the flag stays set.
			if (m_askingToQuit)
			{
				ModeYesNo.State state = LifeEngine.Instance.getYesNoState();
				if (ModeYesNo.State.kYes != state)
				{
					m_askingToQuit = false;
				}
			}
			else if (m_changedMind)
			{
				ModeYesNo.State noState = LifeEngine.Instance.getYesNoState();
				m_changedMind = false;
			}

			if (!m_isPNP)
			{
				// choose color screen
				selectAScreen();
			}
		}

		/// <summary>
		/// Picks the panel in a fixed priority: life steal first, then any hidden-player or
		/// no-color case by m_noChoice, m_doLawsuit and m_choosePayVictim, then PNP, and last a
		/// setup screen chosen by m_currState. The in-play branches set m_currState, which
		/// PlayerCharacter_Tap and OnBackKeyPress check.
		/// </summary>
		private void selectAScreen()
		{
			if (m_isStealLife)
			{
				m_title = Localization.Instance.GetString("S_HUM_CHOOSE_TOK");
				initChooseCharacterInPlay("S_HUM_CHOOSE_TOK", true, true);
				m_currState = kStateSelectVictim;
			}

			// three-player game, or steal a life or draw card, choose one
			else if (m_hidePlayer || !m_chooseColors)
			{
				// Right after setup, tempResult still holds the packed choices, so they are
				// reported again while the opponents are listed; this is the only in-play screen
				// with the OK button shown.
				if (m_noChoice)
				{
					// assignment and life--human chooses AI opponent, to show
					// how many tokens non-human is assigned to
					LifeEngine.Instance.SetHackVal(tempResult);
					initChooseCharacterInPlay("S_YOUR_OPP", false, false);
					m_currState = kStateShowOpponents;
				}
				else if (m_doLawsuit)
				{
					// Lawsuit, pay-victim and status screens hide the OK button, so the choice is
					// made by tapping a character image.
					initChooseCharacterInPlay("S_CHS_PLYR", true, true);
					m_currState = kStateSelectVictim;
				}
				else if (m_choosePayVictim)
				{
					initChooseCharacterInPlay("S_CHS_PLYR", false, true);
					m_currState = kStateSelectPayVictim;
				}
				else
				{
					initChooseCharacterInPlay("S_CHS_PLYR", false, true);
					m_currState = kStateSelectPlayerStatus;
				}
			}
			else if (m_isPNP) // pnox
			{
				ShowPlayerNumChooseScreen();
                m_currState = kStateChooseNumPlayers;
			}
			else
			{
				// draw the character/color selection screen
				switch (m_currState)
				{
				case kStateChooseColor:
					ShowColorChooseScreen();
					break;
				case kStateChoosePlayer:
					ShowPlayerChooseScreen();
					break;
				case kStateChooseNumPlayers:
					ShowPlayerNumChooseScreen();
                    break;
				}

				loaded = true;
			}
		}
		
		/// <summary>
		/// Resets the selection and both taken arrays and moves to the color state unless players
		/// are hidden, so a caller needing another state sets it after this call.
		/// </summary>
		private void initCommon()
		{
			m_currSel			= 0;
			m_boardDrawPending	= true;

			if (!m_hidePlayer)
			{
				m_currState = kStateChooseColor;
			}

			for (int xi = 0; xi < 4; ++xi)
			{
				m_colorsTaken[xi] = 0;
				m_charactersTaken[xi] = 0;
			}
		}

		private void handleKeyChooseNumPlayers(int key)
		{
		}

		private void handleNumPlayersFire()
		{
			
		}

		private void handleChooseCharacterFire()
		{
		}
		
		private bool invalidSelection()
		{
			return false;
		}
		
		/// <summary>
		/// Lists every in-game player except the one at plyrIdx, keeping original indexes in
		/// m_originalIdx; the caller must reset m_numPlayers first.
		/// </summary>
		private void initPNP(Player[] ppPlayers, int plyrIdx)
		{
			m_playerIdx = plyrIdx;

			for (int xx = 0; xx < 4; xx++)
			{
				if (ppPlayers[xx] != null)
				{
					if ((xx != plyrIdx) && ppPlayers[xx].inGame())
					{
						m_pPlayers[m_numPlayers] = ppPlayers[xx];
						m_pPlayers[m_numPlayers].setPortrait(Player.kFramed);
						m_originalIdx[m_numPlayers] = xx;
						m_numPlayers++;
					}
				}
			}

			initCommon();
		}

		/// <summary>
		/// Fills the in-play cards from the first m_numPlayers slots of m_pPlayers, card i showing
		/// slot i so a tap maps back through m_originalIdx, then swaps the setup panels for
		/// PlayersInPlayPanel and binds both titles to the localized key pageTitle. hideOKBtn
		/// collapses the OK button.
		/// </summary>
		private void initChooseCharacterInPlay(string pageTitle, bool hideBackBtn, bool hideOKBtn)
		{
			if (hideOKBtn)
			{
				buttonOK.Visibility = System.Windows.Visibility.Collapsed;
			}
			else
			{
				buttonOK.Visibility = System.Windows.Visibility.Visible;
			}

			darkBar.Visibility = System.Windows.Visibility.Visible;

			// The car color indexes colorNames and the character value indexes the two name
			// tables, so both must lie in 0 to 3.
			string[] colorNames = { "TabBgGreen", "TabBgYellow", "TabBgBlue", "TabBgRed" };
			string[] characterNames = { "TabBob", "TabRachel", "TabJohn", "TabMary" };
			string[] characterLocalizedNames = { "S_PLYR_BOB", "S_PLYR_RACHEL", "S_PLYR_JOHN", "S_PLYR_MARY" };

			// Null slots are skipped and their card keeps its earlier state.
			for (int i = 0; i < m_numPlayers; i++)
			{
				if (m_pPlayers[i] != null)
				{
					string name = Localization.Instance.GetString(characterLocalizedNames[(int)m_pPlayers[i].getCharacter()]);
					BitmapImage image = new BitmapImage(new Uri("/GameOfLife;component/Images/" + colorNames[m_pPlayers[i].getCarColor()] + ".png", UriKind.Relative));
					BitmapImage image2 = new BitmapImage(new Uri("/GameOfLife;component/Images/" + characterNames[(int)m_pPlayers[i].getCharacter()] + ".png", UriKind.Relative));
					BitmapImage manIcon = new BitmapImage(new Uri("/GameOfLife;component/Images/man.png", UriKind.Relative));
					BitmapImage womanIcon = new BitmapImage(new Uri("/GameOfLife;component/Images/woman.png", UriKind.Relative));
					int lifeCards = m_pPlayers[i].getNumLifeCards();
					string moneyString = getMoneyString(m_pPlayers[i].getCash());

					switch (i)
					{
						case 0:
							// show player on the page
							player0.Visibility = System.Windows.Visibility.Visible;
							Player0Name.Text = name;
							Player0Image.Source = image;
							Player0Character.Source = image2;

							// show life cards and money
							Life0LifeCards.Text = "x" + lifeCards.ToString();
							if (m_pPlayers[0].getSex() == Player.kFemale)
							{
								player0gender.Source = womanIcon;
							}
							else
							{
								player0gender.Source = manIcon;
							}
							Player0Money.Text = moneyString;
							break;
						case 1:
							// show player on the page
							player1.Visibility = System.Windows.Visibility.Visible;
							Player1Name.Text = name;
							Player1Image.Source = image;
							Player1Character.Source = image2;

							// show life cards and money
							Life1LifeCards.Text = "x" + lifeCards.ToString();
							if (m_pPlayers[1].getSex() == Player.kFemale)
							{
								player1gender.Source = womanIcon;
							}
							else
							{
								player1gender.Source = manIcon;
							}
							Player1Money.Text = moneyString;
							break;
						case 2:
							// show player on the page
							player2.Visibility = System.Windows.Visibility.Visible;
							Player2Name.Text = name;
							Player2Image.Source = image;
							Player2Character.Source = image2;

							// show life cards and money
							Life2LifeCards.Text = "x" + lifeCards.ToString();
							if (m_pPlayers[2].getSex() == Player.kFemale)
							{
								player2gender.Source = womanIcon;
							}
							else
							{
								player2gender.Source = manIcon;
							}
							Player2Money.Text = moneyString;
							break;
						case 3:
							// show player on the page
							player3.Visibility = System.Windows.Visibility.Visible;
							Player3Name.Text = name;
							Player3Image.Source = image;
							Player3Character.Source = image2;

							// show life cards and money
							Life3LifeCards.Text = "x" + lifeCards.ToString();
							if (m_pPlayers[3].getSex() == Player.kFemale)
							{
								player3gender.Source = womanIcon;
							}
							else
							{
								player3gender.Source = manIcon;
							}
							Player3Money.Text = moneyString;
							break;
					}
				}
			}

			PlayersPanel.Visibility = System.Windows.Visibility.Collapsed;
			NumPlayersPanel.Visibility = System.Windows.Visibility.Collapsed;
			ColorsPanel.Visibility = System.Windows.Visibility.Collapsed;

			PlayersInPlayPanel.Visibility = System.Windows.Visibility.Visible;

			// update page title
			Binding binding = new Binding("LocalizedResources." + pageTitle);
			binding.Source = new LocalizedStrings();
			BindingOperations.SetBinding(PanelTitle, TextBlock.TextProperty, binding);
			BindingOperations.SetBinding(PanelTitleShadow, TextBlock.TextProperty, binding);

		}
		
		/// <summary>
		/// Formats a cash amount by putting its digits into the localized currency pattern at the
		/// backslash-zero marker. A negative amount gets a minus before the whole string, so -1500
		/// with a dollar pattern gives -$1,500 under a culture grouping with commas.
		/// </summary>
		public static string getMoneyString(int value)
		{
			string currencyPattern = Localization.Instance.GetString("S_CURRENCY");
			// Canada forces the plain dollar pattern whatever the localized string says.
			if (LifeEngine.Instance.IsCanada())
			{
				currencyPattern = "$\\0"; // no localization suffix for two dollar types
			}
			// The R$ pattern has its space removed.
			if (currencyPattern.Equals("R$ \\0"))
			{
				currencyPattern = "R$\\0";
			}

			string localSep = Localization.Instance.GetString("S_1000_SEP");

			// Only the magnitude is formatted; the sign is added back at the end.
			bool bNeg = (value < 0);
			if (bNeg)
			{
				value = -value;
			}

			int magnitude = 0;

			int divisor = value;
			divisor /= 1000;
			while (0 != divisor)
			{
				magnitude++;
				divisor /= 1000;
			}

			string digits;

			// Zero is special-cased; amounts of 100 and up use the current culture's group
			// separator, e.g. 1500 becomes 1,500 under en-US.
			if (0 == value)
			{
				digits = "0";
			}
			else if (value < 100)
			{
				digits = string.Format("{0:0##}", value);
			}
			else
			{
				digits = string.Format("{0:0,0##}", value);
			}

			string formatted = currencyPattern.Replace("\\0", digits);
			string result = "";

			if (bNeg)
			{
				result = "-";
			}

			result += formatted;

			return result;
		}

		/// <summary>
		/// The OK button is visible only on the opponents screen, so closing here leaves the packed
		/// setup value reported by selectAScreen as the last result set by this page.
		/// </summary>
		private void NextBtn_Click(object sender, RoutedEventArgs e)
		{
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect, false);
			buttonOK.Visibility = System.Windows.Visibility.Collapsed;
			FGModeManager.Instance.popMode();
		}

		/// <summary>
		/// Character buttons share one pattern: in PNP the choice is stored for the current seat
		/// and that character's button is hidden for later seats; once m_numSelPlayers seats have
		/// chosen, kOkToProceed is reported and the mode pops, otherwise the next seat returns to
		/// the color screen. Outside PNP the number screen follows.
		/// </summary>
		private void buttonMary_Click(object sender, RoutedEventArgs e)
		{
			m_currCharacter = (int)Player.Character.kMary;
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eMenuOpen, false);
			m_currState = kStateChooseNumPlayers;

			if (m_isPNP)
			{
				m_pPlayerInfo.m_characterChoices[m_currPlayer] = Player.Character.kMary;
				m_currPlayer++;

				// if OK...else
				if (m_currPlayer >= m_numSelPlayers)
				{
					PlayersPanel.Visibility = System.Windows.Visibility.Collapsed;
					LifeEngine.Instance.SetHackVal(kOkToProceed);
					FGModeManager.Instance.popMode();
				}
				else
				{
					m_currState = kStateChooseColor;
					ShowColorChooseScreen();
				}

				PlayersPanel_Mary.Visibility = System.Windows.Visibility.Collapsed;
			}
			else
			{
				ShowPlayerNumChooseScreen();
			}
		}

		/// <summary>
		/// Same flow as buttonMary_Click, for John.
		/// </summary>
		private void buttonJohn_Click(object sender, RoutedEventArgs e)
		{
			m_currCharacter = (int)Player.Character.kJohn;
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eMenuOpen, false);
			m_currState = kStateChooseNumPlayers;
			
			if (m_isPNP)
			{
				m_pPlayerInfo.m_characterChoices[m_currPlayer] = Player.Character.kJohn;
				m_currPlayer++;

				// if OK...else
				if (m_currPlayer >= m_numSelPlayers)
				{
					PlayersPanel.Visibility = System.Windows.Visibility.Collapsed;
					LifeEngine.Instance.SetHackVal(kOkToProceed);
					FGModeManager.Instance.popMode();
				}
				else
				{
					m_currState = kStateChooseColor;
					ShowColorChooseScreen();
				}

				PlayersPanel_John.Visibility = System.Windows.Visibility.Collapsed;
			}
			else
			{
				ShowPlayerNumChooseScreen();
			}
		}

		/// <summary>
		/// Same flow as buttonMary_Click, for Rachel.
		/// </summary>
		private void buttonRachel_Click(object sender, RoutedEventArgs e)
		{
			m_currCharacter = (int)Player.Character.kRachel;
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eMenuOpen, false);
			m_currState = kStateChooseNumPlayers;

			if (m_isPNP)
			{
				m_pPlayerInfo.m_characterChoices[m_currPlayer] = Player.Character.kRachel;
				m_currPlayer++;

				// if OK...else
				if (m_currPlayer >= m_numSelPlayers)
				{
					PlayersPanel.Visibility = System.Windows.Visibility.Collapsed;
					LifeEngine.Instance.SetHackVal(kOkToProceed);
					FGModeManager.Instance.popMode();
				}
				else
				{
					m_currState = kStateChooseColor;
					ShowColorChooseScreen();
				}

				PlayersPanel_Rachel.Visibility = System.Windows.Visibility.Collapsed;
			}
			else
			{
				ShowPlayerNumChooseScreen();
			}
		}

		/// <summary>
		/// Same flow as buttonMary_Click, for Bob.
		/// </summary>
		private void buttonBob_Click(object sender, RoutedEventArgs e)
		{
			m_currCharacter = (int)Player.Character.kBob;
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eMenuOpen, false);
			m_currState = kStateChooseNumPlayers;

			if (m_isPNP) 
			{
				m_pPlayerInfo.m_characterChoices[m_currPlayer] = Player.Character.kBob;
				m_currPlayer++;

				// if OK...else
				if (m_currPlayer >= m_numSelPlayers)
				{
					PlayersPanel.Visibility = System.Windows.Visibility.Collapsed;
					LifeEngine.Instance.SetHackVal(kOkToProceed);
					FGModeManager.Instance.popMode();
				} 
				else 
				{
					m_currState = kStateChooseColor;
					ShowColorChooseScreen();
				}
				
				PlayersPanel_Bob.Visibility = System.Windows.Visibility.Collapsed;
			}
			else
			{
				ShowPlayerNumChooseScreen();
			}
		}

		/// <summary>
		/// Shared handler for the four color buttons; the tapped color's button is hidden so later
		/// PNP seats cannot take it, and the character screen follows. An unknown sender keeps the
		/// previous m_currColor.
		/// </summary>
		private void buttonColor_Click(object sender, RoutedEventArgs e)
		{
			Button selectedButton = sender as Button;
			if (selectedButton == buttonGreen)
			{
				m_currColor = (int)Car.Color.GREEN;
				ColorsPanel_Green.Visibility = System.Windows.Visibility.Collapsed;
			}
			else if (selectedButton == buttonRed)
			{
				m_currColor = (int)Car.Color.RED;
				ColorsPanel_Red.Visibility = System.Windows.Visibility.Collapsed;
			}
			else if (selectedButton == buttonYellow)
			{
				m_currColor = (int)Car.Color.YELLOW;
				ColorsPanel_Yellow.Visibility = System.Windows.Visibility.Collapsed;
			}
			else if (selectedButton == buttonBlue)
			{
				m_currColor = (int)Car.Color.BLUE;
				ColorsPanel_Blue.Visibility = System.Windows.Visibility.Collapsed;
			}

			SoundManager.Instance.PlaySound(SoundManager.Sounds.eMenuOpen, false);
			PlayersPanel.Visibility = System.Windows.Visibility.Visible;
			NumPlayersPanel.Visibility = System.Windows.Visibility.Collapsed;
			ColorsPanel.Visibility = System.Windows.Visibility.Collapsed;

			if (m_isPNP)
			{
				m_pPlayerInfo.m_colorChoices[m_currPlayer] = m_currColor;
				m_colorsTaken[m_currColor] = 1;
			}

			PanelTitle.Text = Localization.Instance.GetString("S_CHS_PLYR");
			PanelTitleShadow.Text = Localization.Instance.GetString("S_CHS_PLYR");
			m_currState = kStateChoosePlayer;
		}

		/// <summary>
		/// Stores the player count and reports tempResult, with color from bit 16 up, character in
		/// bits 8 to 15 and count in the low byte: color 2, character 1 and 3 players give 131072 +
		/// 256 + 3 = 131331.
		/// </summary>
		private void buttonPly_Click(object sender, RoutedEventArgs e)
		{
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eMenuOpen, false);

			Button selectedButton = sender as Button;
			if (selectedButton == button2Ply)
			{
				m_numSelPlayers = 2;
			}
			else if (selectedButton == button3Ply)
			{
				m_numSelPlayers = 3;
			}
			else if (selectedButton == button4Ply)
			{
				m_numSelPlayers = 4;
			}

			tempResult = (((m_currColor << 16) | (m_currCharacter << 8) | m_numSelPlayers));
			LifeEngine.Instance.SetHackVal(tempResult);

			// PNP then starts seat 0 on the color screen; otherwise setupPlayers builds the seats
			// and init reads them back to show the opponents.
			if (m_isPNP)
			{
				m_pPlayerInfo.m_numPlayers = m_numSelPlayers;
				m_currState = kStateChooseColor;
				ShowColorChooseScreen();
			}
			else
			{
				setupPlayers(false);
				// A null Hud and index -1 are passed; the non-AI human in seat 0 then sets
				// m_playerIdx during the hidden-player filter.
				init(m_pTempPlayers, null, -1, (int)SituationFlags.kSF_HidePlayer | (int)SituationFlags.kSF_NoChoice);
				activate();
			}
		}

		/// <summary>
		/// Takes over the hardware back key, never letting it navigate away, and steps back one
		/// screen according to m_currState.
		/// </summary>
		protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
		{
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendBack, false);

			e.Cancel = true;

			// Re-enables the spinner during the power-bar state; PlayerCharacter_Tap disables it.
			if (LifeEngine.Instance.Game.m_currState == ModeGame.State.kStatePowerBar)
			{
				Spinner.Instance.SetEnable(true);
			}

			// don't let them start over or do anything till they choose
			if (PopupYesNo.Visibility == System.Windows.Visibility.Visible && m_askingToQuit)
			{
				PopupYesNo.Visibility = System.Windows.Visibility.Collapsed;
				m_askingToQuit = false;
			}
			else
			{
				// In PNP, backing out of a seat's color screen returns to the previous seat's
				// character choice and re-shows the character it had taken; from seat 0 it returns
				// to the number screen. Outside PNP these are the first and last screens, so back
				// asks to quit.
				if (m_currState == kStateChooseColor || 
					m_currState == kStateShowOpponents)
				{
					if (m_isPNP)
					{
						if (m_currPlayer > 0)
						{
							--m_currPlayer;
							switch (m_pPlayerInfo.m_characterChoices[m_currPlayer])
							{
								case Player.Character.kBob:
									PlayersPanel_Bob.Visibility = System.Windows.Visibility.Visible;
									break;
								case Player.Character.kJohn:
									PlayersPanel_John.Visibility = System.Windows.Visibility.Visible;
									break;
								case Player.Character.kMary:
									PlayersPanel_Mary.Visibility = System.Windows.Visibility.Visible;
									break;
								case Player.Character.kRachel:
									PlayersPanel_Rachel.Visibility = System.Windows.Visibility.Visible;
									break;
							}
							PanelTitle.Text = Localization.Instance.GetString("S_CHS_PLYR");
							PanelTitleShadow.Text = Localization.Instance.GetString("S_CHS_PLYR");
							PlayersPanel.Visibility = System.Windows.Visibility.Visible;
							ColorsPanel.Visibility = System.Windows.Visibility.Collapsed;
							m_currState = kStateChoosePlayer;
						}
						else
						{
							NumPlayersPanel.Visibility = System.Windows.Visibility.Visible;
							PlayersPanel.Visibility = System.Windows.Visibility.Collapsed;
							ColorsPanel.Visibility = System.Windows.Visibility.Collapsed;
							PanelTitle.Text = Localization.Instance.GetString("S_NUM_PLY");
							PanelTitleShadow.Text = Localization.Instance.GetString("S_NUM_PLY");
							m_currState = kStateChooseNumPlayers;
						}

					}
					else
					{
						// ask if they really want to quit
						m_askingToQuit = true;
						PopupYesNo.init("S_CONFIRM_QUIT", null, null, null, false, false);

						PopupYesNo.Visibility = System.Windows.Visibility.Visible;
					}
				}
				else if (m_currState == kStateChoosePlayer)
				{
					PlayersPanel.Visibility = System.Windows.Visibility.Collapsed;
					ColorsPanel.Visibility = System.Windows.Visibility.Visible;
					m_currState = kStateChooseColor;

					PanelTitle.Text = Localization.Instance.GetString("S_CHS_COLOR");
					PanelTitleShadow.Text = Localization.Instance.GetString("S_CHS_COLOR");

					// PNP re-shows only the color this seat took, since colors of earlier seats
					// stay hidden.
					if (m_isPNP)
					{
						switch ((Car.Color)m_pPlayerInfo.m_colorChoices[m_currPlayer])
						{
							case Car.Color.BLUE:
								ColorsPanel_Blue.Visibility = System.Windows.Visibility.Visible;
								break;
							case Car.Color.GREEN:
								ColorsPanel_Green.Visibility = System.Windows.Visibility.Visible;
								break;
							case Car.Color.RED:
								ColorsPanel_Red.Visibility = System.Windows.Visibility.Visible;
								break;
							case Car.Color.YELLOW:
								ColorsPanel_Yellow.Visibility = System.Windows.Visibility.Visible;
								break;
						}
					}
					else
					{
						ColorsPanel_Blue.Visibility = System.Windows.Visibility.Visible;
						ColorsPanel_Green.Visibility = System.Windows.Visibility.Visible;
						ColorsPanel_Red.Visibility = System.Windows.Visibility.Visible;
						ColorsPanel_Yellow.Visibility = System.Windows.Visibility.Visible;
					}
				}
				else if (m_currState == kStateChooseNumPlayers)
				{
					// The number screen comes first in PNP, so back asks to quit; outside PNP it
					// comes after the character screen, so back returns there with all four
					// characters shown.
					if (m_isPNP)
					{
						// ask if they really want to quit
						m_askingToQuit = true;
						SoundManager.Instance.PlaySound(SoundManager.Sounds.eMenuOpen, false);
						PopupYesNo.init("S_CONFIRM_QUIT", null, null, null, false, false);

						PopupYesNo.Visibility = System.Windows.Visibility.Visible;
					}
					else
					{
						PlayersPanel.Visibility = System.Windows.Visibility.Visible;
						NumPlayersPanel.Visibility = System.Windows.Visibility.Collapsed;
						m_currState = kStateChoosePlayer;
						PlayersPanel_Bob.Visibility = System.Windows.Visibility.Visible;
						PlayersPanel_John.Visibility = System.Windows.Visibility.Visible;
						PlayersPanel_Mary.Visibility = System.Windows.Visibility.Visible;
						PlayersPanel_Rachel.Visibility = System.Windows.Visibility.Visible;

						PanelTitle.Text = Localization.Instance.GetString("S_CHS_PLYR");
						PanelTitleShadow.Text = Localization.Instance.GetString("S_CHS_PLYR");
					}
				}
				else if (m_currState == kStateSelectPlayerStatus)
				{
					LifeEngine.Instance.SetHackVal(-4);
					FGModeManager.Instance.popMode();
				}
			}
		}

		/// <summary>
		/// Acts only on the three selection screens: reports the caller's index for the tapped card
		/// through m_originalIdx, disables the spinner and pops. A sender matching no card leaves
		/// the result unchanged but still pops.
		/// </summary>
		private void PlayerCharacter_Tap(object sender, GestureEventArgs e)
		{
			if (m_currState == kStateSelectPlayerStatus || 
				m_currState == kStateSelectPayVictim ||
				m_currState == kStateSelectVictim)
			{
				SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect, false);

				Image selectedCharacterImage = sender as Image;
				if (selectedCharacterImage == Player0Character)
				{
					LifeEngine.Instance.SetHackVal(m_originalIdx[0]);
				}
				else if (selectedCharacterImage == Player1Character)
				{
					LifeEngine.Instance.SetHackVal(m_originalIdx[1]);
				}
				else if (selectedCharacterImage == Player2Character)
				{
					LifeEngine.Instance.SetHackVal(m_originalIdx[2]);
				}
				else if (selectedCharacterImage == Player3Character)
				{
					LifeEngine.Instance.SetHackVal(m_originalIdx[3]);
				}

				Spinner.Instance.SetEnable(false);
				FGModeManager.Instance.popMode();
			}
		}

		/// <summary>
		/// Each Show helper shows one of the three setup panels, sets m_title and binds both title
		/// blocks to the matching localized key.
		/// </summary>
		private void ShowColorChooseScreen()
		{
			PlayersPanel.Visibility = System.Windows.Visibility.Collapsed;
			NumPlayersPanel.Visibility = System.Windows.Visibility.Collapsed;
			ColorsPanel.Visibility = System.Windows.Visibility.Visible;

			m_title = Localization.Instance.GetString("S_CHS_COLOR");

			// update page title
			Binding binding = new Binding("LocalizedResources.S_CHS_COLOR");
			binding.Source = new LocalizedStrings();
			BindingOperations.SetBinding(PanelTitle, TextBlock.TextProperty, binding);
			BindingOperations.SetBinding(PanelTitleShadow, TextBlock.TextProperty, binding);
		}

		/// <summary>
		/// Character screen; buttons hidden by earlier PNP seats stay hidden.
		/// </summary>
		private void ShowPlayerChooseScreen()
		{
			PlayersPanel.Visibility = System.Windows.Visibility.Visible;
			NumPlayersPanel.Visibility = System.Windows.Visibility.Collapsed;
			ColorsPanel.Visibility = System.Windows.Visibility.Collapsed;

			m_title = Localization.Instance.GetString("S_CHS_PLYR");

			// update page title
			Binding binding = new Binding("LocalizedResources.S_CHS_PLYR");
			binding.Source = new LocalizedStrings();
			BindingOperations.SetBinding(PanelTitle, TextBlock.TextProperty, binding);
			BindingOperations.SetBinding(PanelTitleShadow, TextBlock.TextProperty, binding);
		}

		/// <summary>
		/// Number-of-players screen, the first PNP screen and the last non-PNP setup screen.
		/// </summary>
		private void ShowPlayerNumChooseScreen()
		{
			PlayersPanel.Visibility = System.Windows.Visibility.Collapsed;
			NumPlayersPanel.Visibility = System.Windows.Visibility.Visible;
			ColorsPanel.Visibility = System.Windows.Visibility.Collapsed;

			m_title = Localization.Instance.GetString("S_NUM_PLY");

			// update page title
			Binding binding = new Binding("LocalizedResources.S_NUM_PLY");
			binding.Source = new LocalizedStrings();
			BindingOperations.SetBinding(PanelTitle, TextBlock.TextProperty, binding);
			BindingOperations.SetBinding(PanelTitleShadow, TextBlock.TextProperty, binding);
		}
		
	}	// of class ModeChoosePlayer

} // of namespace GameOfLife
