/*
 * Runs the main screen of a Windows Phone board game with spinners, careers, weddings, pensions
 * and retirement. It mixes a Silverlight page with XNA drawing on the shared graphics device. A
 * GameTimer calls OnUpdate, which steps tick, and OnDraw, which draws the 3D board, then the
 * active sub-mode, the event popup, the HUD and the page's own XAML layer as a texture. tick reads
 * touch gestures and advances cars, camera, spinner, board and HUD, then steps a state machine
 * kept in m_currState; every transition should go through setCurrState so each state's entry
 * effects run. Turns move through nextPlayer, announceCurrPlayer and doNextPlayer, and each has a
 * pass-and-play variant chosen by m_isPNP. Most transitions call saveGame, whose binary write
 * order loadGame must mirror, and pushed screens (pause, player choice, end game, map) report back
 * through LifeEngine's hack value, which activate and setupPlayers read.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Resources;
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

using System.Reflection;
using Microsoft.Xna.Framework.GamerServices;

namespace GameOfLife.Life
{
	public partial class ModeGame : LifeMode
	{
		#region members
		/// <summary>
		/// Number of tick calls that m_FastForwardTicks counts down after each fast-forward toggle;
		/// tick decrements it once per update while it is above zero.
		/// </summary>
		private const int FAST_FORWARD_TICK_PAD = 5;

		/// <summary>
		/// Retirement home ids compared with m_retireHome; only kMillionEstates triggers the
		/// life-token grab and the retire popup in the Retire_ steps.
		/// </summary>
		public const int kMillionEstates = 0;
		public const int kCountryside = 1;

		/// <summary>
		/// Durations in milliseconds passed to FGTimer.start: kAnnounceTime for turn announcements
		/// and lost-turn waits, kShowAIJobTime for info popups and AI career display,
		/// kShowInvestmentTime for an AI investment notice.
		/// </summary>
		public const int kAnnounceTime = 2500;
		public const int kShowAIJobTime = 3000;
		public const int kShowInvestmentTime = 3000;

		/// <summary>
		/// Upper bound for every per-player array below; slots at or beyond m_numPlayers are set to
		/// null once turn order is settled.
		/// </summary>
		public const int kMaxNumPlayers = 4;
		/// <summary>
		/// Renders this page's XAML content into an 800x480 texture each frame so OnDraw can draw
		/// it over the XNA scene.
		/// </summary>
		private readonly UIElementRenderer renderer;
		public const int NUM_CARS = 4;

		/// <summary>
		/// An investment is charged through transactCash(-kInvestmentCost); wedding gifts pay
		/// kWeddingGiftLarge for spinner values 8 to 10 and kWeddingGiftSmall for 5 to 7.
		/// </summary>
		public const int kInvestmentCost = 10000;
		public const int kWeddingGiftLarge = 10000;
		public const int kWeddingGiftSmall = 5000;

		/// <summary>
		/// FPS counter: OnDraw increments frameCounter, and tick copies it into frameRate and
		/// resets it each time m_elapsedTime passes one second.
		/// </summary>
		private static int frameRate;
		private static int frameCounter;
		private static TimeSpan m_elapsedTime = TimeSpan.Zero;
		private readonly ContentManager contentManager;
		public Hud HUD;
		private CheatList cheats;
		private List<GestureSample> gestureList;
		public string m_1X;
		public string m_2X;
		public uint m_CurrentSubPageHash;
		/// <summary>
		/// Fast-forward toggle; GetTimeDistortionFactor returns 4 only while this is set and the
		/// current player is AI.
		/// </summary>
		public bool m_FastForward;
		public uint m_FastForwardTicks;
		/// <summary>
		/// State that kStateWait moves to once m_timer is over; startWaitState stores it as an int
		/// and tick casts it back to State.
		/// </summary>
		public int m_NextState;
		/// <summary>
		/// Sub-mode that gets Update and Draw every frame and the first chance at the back key;
		/// null when no sub-mode is shown.
		/// </summary>
		public LifeModeNew m_activeMode;
		private bool m_canRender;
		public ModeChoosePlayer m_choosePlayer;
		/// <summary>
		/// True during the first round, when each player picks college or career; nextPlayer clears
		/// it when the turn index wraps back to 0.
		/// </summary>
		public bool m_choosingPaths;
		public int m_currOrder;
		/// <summary>
		/// m_currPlayer indexes the player whose turn it is; m_currRoller indexes the player
		/// spinning for turn order while m_rollingForFirst is set, and several methods pick between
		/// the two on that flag.
		/// </summary>
		public int m_currPlayer;
		public int m_currRoller;
		/// <summary>
		/// Current step of the tick state machine; assign it through setCurrState so entry effects
		/// run. It is saved as an int, so the enum's explicit numbers are part of the save format.
		/// </summary>
		public State m_currState;
		public int m_displayedSpace;
		public EventPopup m_eventPopup;
		public bool m_firstFreeLook;
		public bool m_hidePopupPending;
		/// <summary>
		/// Index of the local human player in m_pPlayers, recomputed after turn order is settled
		/// and passed to the board.
		/// </summary>
		public int m_humanIdx;
		/// <summary>
		/// While set, tick hides or advances the HUD popup when m_infoPopupTimer ends, and
		/// Popup_Click ignores taps so the timed popup cannot be dismissed early.
		/// </summary>
		public bool m_infoPopupIsOnTimer;
		private bool m_initialized;
		/// <summary>
		/// Pass-and-play flag; most turn-flow methods test it first and hand off to their PNP
		/// counterpart.
		/// </summary>
		public bool m_isPNP;
		public bool m_loading;
		/// <summary>
		/// Set while a pause or player-choice screen is pushed on top; activate clears it on return
		/// and then acts on the LifeEngine hack value.
		/// </summary>
		public bool m_megaPaused;
		public ModeBranchNew m_modeBranch;
		public ModeChooseCareerNew m_modeChooseCareer;
		public ModeChooseHouseNew m_modeChooseHouse;
		public ModeChoosePathNew m_modeChoosePath;
		public ModeChooseShareTheWealthCards m_modeChooseSTW;
		public ModeChooseSmallCardsNew m_modeChooseSmallCard;
		public ModeInvestmentNew m_modeInvestment;
		public ModeShowShareTheWealthNew m_modeShowSTW;
		public ModeSpin2WinNew m_modeSpin2Win;
		public ModeStatusNew m_modeStatus;
		public ModeYesNoNew m_modeYesNo;
		public int m_numPlayers;
		public Board m_pBoard;
		public CardPile m_pCareerCards;
		public CardPile m_pCollegeCareerCards;
		public CardPile m_pLifeCardPile;
		public SaveGame m_pSaveGame;
		public CardPile m_pShareTheWealthCardPile;
		public int m_playerColor;
		public int m_powerBarPos;
		public EStateRetire m_retireState;
		public bool m_rollingForFirst;
		private bool m_saveCompleted;
		public string m_scratch;
		public string m_scratchStr;
		public string m_scratchStr1;
		private bool m_showStatus;
		public SkipRaport m_skipRaport;
		public bool m_spinningForPension;
		public bool m_spinningForWedding;
		public string m_tempStr;
		public bool m_timerStarted;
		public string m_turns;
		private SpriteBatch spriteBatch;
		private Texture2D texture;
		protected bool m_bIsActiveMode;
		private int m_oldState;
		private PNPPlayerInfo m_playerInfo;
		private bool m_showingPlayerId;
		private bool m_waitForAnim;
		private int updateWithNoDraw;
		private readonly FGTimer m_retireTimer;
		private SpriteFont OutputFont;
		private bool cheatVisible;
		private bool m_endGame;
		private Hud.HudMode m_lastHUDMode;
		private bool m_popupNextWaiting;
		private string m_popupNextWaitingMsg;
		protected bool m_retireFadeStarted;
		public int m_retireHome;
		protected bool m_retireTookLifeToken;
		public bool m_spaceInfoPopupCompleted;
		private bool m_wait4Purchase;
		/// <summary>
		/// Set once the final player list is in place (setupPlayers or a loaded game);
		/// ShowCorrectAIOverlay reads m_pPlayers when it is set and m_pTempPlayers before.
		/// </summary>
		private bool setUped;

		public FGTimer m_chooseCareerTimer = new FGTimer();
		public FGTimer m_infoPopupTimer = new FGTimer();
		/// <summary>
		/// Ten investment slots; each holds 4 when free (newGame fills all ten with 4) or the car
		/// color of the player who bought it. AI purchases pick only among indices 0 to 8.
		/// </summary>
		public int[] m_investNums = new int[10];
		public Player[] m_pPlayers = new Player[kMaxNumPlayers];
		/// <summary>
		/// Players chosen on the selection screen before turn order is spun; the spin-for-first
		/// code moves them into m_pPlayers in descending spin order and nulls each moved slot.
		/// </summary>
		public Player[] m_pTempPlayers = new Player[kMaxNumPlayers];
		public Car[] m_ppCars = new Car[NUM_CARS];
		/// <summary>
		/// Spinner result per roller while spinning for first; -1 marks an empty slot or one
		/// already placed in the order.
		/// </summary>
		public int[] m_rollOrder = new int[kMaxNumPlayers];
		public FGTimer m_spinTimer = new FGTimer();
		public FGTimer m_timer = new FGTimer();
		/// <summary>
		/// Per-roller progress through the PNP opening (choose cards, show cards, done), advanced
		/// by doSpinForFirstStuffPNP.
		/// </summary>
		private readonly ShowSTWStatus[] m_showingInitialSTWCards = new ShowSTWStatus[kMaxNumPlayers];
		/// <summary>
		/// Hold-time bounds in milliseconds for doSpin, which clamps the spin timer into 250 to
		/// 2000 before turning it into a percent.
		/// </summary>
		protected int kMaxSpinTime = 2000;
		protected int kMinSpinTime = 250;
		protected int kPensionAmount = 10000;
		protected int kPowerBarMax = 100;
		protected int kPowerBarMaxTimes2 = 200;
		protected int kPowerBarSpeed = 185;
		#endregion

		#region implementation

		/// <summary>
		/// Constructor
		/// </summary>
		public ModeGame()
		{
			setUped = false;
			InitializeComponent();
            System.GC.Collect();

			contentManager = ((App)Application.Current).Content;

			// OnUpdate and OnDraw run from this timer, which OnNavigatedTo starts and
			// OnNavigatedFrom stops.
			timer.Update += OnUpdate;
			timer.Draw += OnDraw;
			m_spaceInfoPopupCompleted = true;
			m_showStatus = false;
			m_saveCompleted = true;
			m_canRender = false;
			m_retireTimer = new FGTimer();
			m_pBoard = null;
			m_numPlayers = 0;
			for (int i = 0; i < kMaxNumPlayers; i++)
			{
				m_pPlayers[i] = null;
				m_pTempPlayers[i] = null;
			}
			m_pLifeCardPile = null;
			m_pCareerCards = null;
			m_pCollegeCareerCards = null;
			m_pShareTheWealthCardPile = null;
			m_infoPopupIsOnTimer = false;
			for (int c = 0; c < NUM_CARS; c++)
			{
				m_ppCars[c] = null;
			}
			m_pSaveGame = null;
			m_CurrentSubPageHash = 0;
			m_firstFreeLook = false;
			m_FastForward = false;
			m_FastForwardTicks = 0;

			// LifeEngine hands over the page's start parameters; only a two-item list, read as
			// loading flag then pass-and-play flag, starts a game here. With any other count
			// m_initialized stays false and OnNavigatedTo skips activate.
			List<object> list = LifeEngine.Instance.GetInitParams();
			if (list.Count == 2)
				init((bool)list[0], (bool)list[1]);

			// Registers this page as the engine's current game; OnDraw reads m_choosePlayer back
			// through this reference.
			LifeEngine.Instance.Game = this;
			LifeEngine.Instance.TrialEnded = false;
			renderer = new UIElementRenderer(this, 800, 480);
		}

		/// <summary>
		/// Finalizer only drops references to the board, players, card piles and save game.
		/// </summary>
		~ModeGame()
		{
			m_pBoard = null;
			for (int i = 0; i < kMaxNumPlayers; i++)
			{
				m_pPlayers[i] = null;
			}

			m_pLifeCardPile = null;
			m_pCareerCards = null;
			m_pCollegeCareerCards = null;
			m_pShareTheWealthCardPile = null;
			m_pSaveGame = null;
		}

		/// <summary>
		/// Turns on XNA drawing for the shared graphics device, creates the SpriteBatch used by
		/// OnDraw and starts the frame timer. activate runs only after init has completed, which
		/// covers coming back from a pushed pause or choice page.
		/// </summary>
		protected override void OnNavigatedTo(NavigationEventArgs e)
		{
			GraphicsDeviceExtensions.SetSharingMode(SharedGraphicsDeviceManager.Current.GraphicsDevice, true);
			btnCheat.Visibility = System.Windows.Visibility.Collapsed;
			spriteBatch = new SpriteBatch(SharedGraphicsDeviceManager.Current.GraphicsDevice);
			timer.Start();
			if (m_initialized)
			{
				activate();
			}
			btnCheat.Visibility = System.Windows.Visibility.Collapsed;
        	base.OnNavigatedTo(e);
		}

		/// <summary>
		/// Stops frame updates and hands the graphics device back to Silverlight rendering before
		/// leaving the page.
		/// </summary>
		protected override void OnNavigatedFrom(NavigationEventArgs e)
		{
			timer.Stop();
			GraphicsDeviceExtensions.SetSharingMode(SharedGraphicsDeviceManager.Current.GraphicsDevice, false);
			base.OnNavigatedFrom(e);
		}

		/// <summary>
		/// Game logic steps only while the engine is not obscured; the step passed on is
		/// e.ElapsedTime.Milliseconds, the milliseconds component of the frame interval.
		/// </summary>
		protected void OnUpdate(object sender, GameTimerEventArgs e)
		{
			OnUpdate();
			if (!LifeEngine.Instance.IsObscured)
				tick(e.ElapsedTime.Milliseconds);
		}

        protected void OnDraw(object sender, GameTimerEventArgs e)
        {
			// Counting here rather than in tick makes frameRate measure drawn frames.
			frameCounter++;
			updateWithNoDraw = 0;

			// The XAML layer is rendered to a texture before the scene so it can be composited
			// last, on top of everything.
			renderer.Render();

			// Until the board is ready (m_canRender false) only a black screen is drawn, with the
			// choose-player screen's texture over it when that screen exists and the game is not
			// ending.
			if (!m_canRender)
			{
				SharedGraphicsDeviceManager.Current.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);
                if (LifeEngine.Instance.Game.m_choosePlayer != null
                     && LifeEngine.Instance.Game.m_choosePlayer.renderer != null
                     && !m_endGame)
                {
                    spriteBatch.Begin();
                    spriteBatch.Draw(LifeEngine.Instance.Game.m_choosePlayer.renderer.Texture, Vector2.Zero, Color.White);
                    spriteBatch.End();
                }
				return;
			}

            SharedGraphicsDeviceManager.Current.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.DeepSkyBlue, 1.0f, 0);
			timerSkip = 0;

			BoundingFrustum frustum = Camera.Instance.GetFrustum();

			// The 3D board draws first using the camera frustum; the rest is 2D inside one
			// SpriteBatch pass in draw order: sub-mode, event popup, HUD, optional FPS text, then
			// the XAML texture.
			m_pBoard.draw(frustum, SharedGraphicsDeviceManager.Current.GraphicsDevice, spriteBatch);

			spriteBatch.Begin();

			if (m_activeMode != null)
				m_activeMode.Draw(spriteBatch);

			m_eventPopup.Draw(spriteBatch);

			if (HUD != null)
				HUD.Draw(spriteBatch);

			// Debug FPS readout, shown while the page's checkBox1 is ticked.
			if (this.checkBox1.IsChecked.Value)
				spriteBatch.DrawString(OutputFont, 
					string.Format("FPS: {0}", frameRate.ToString("000")), 
					new Vector2(670, 10),
					Color.Red);

			spriteBatch.Draw(renderer.Texture, Vector2.Zero, Color.White);

			spriteBatch.End();

            // SpriteBatch leaves its own rasterizer, blend, depth and sampler states on the
            // device; these lines put back 3D states so the next frame's board draw starts from a
            // known setup.
            SharedGraphicsDeviceManager.Current.GraphicsDevice.RasterizerState = RasterizerState.CullNone;
			SharedGraphicsDeviceManager.Current.GraphicsDevice.BlendState = BlendState.Opaque;
			SharedGraphicsDeviceManager.Current.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            SharedGraphicsDeviceManager.Current.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
        }

		/// <summary>
		/// Picks HUD overlays and the fast-forward and skip buttons for the current turn. The AI
		/// overlay shows only for a single-device AI player who already has a job, with the
		/// fast-forward variant following m_FastForward. The FF and Skip buttons show for an AI
		/// current player once setUped is true, or before that for an AI entry in m_pTempPlayers
		/// outside the tutorial and initial card states.
		/// </summary>
		private void ShowCorrectAIOverlay()
		{
			// do we show the normal ff or the special 
			if (m_pPlayers[m_currPlayer].isAI() && m_pPlayers[m_currPlayer].getJob() != null
				&& !m_isPNP)
			{
				if (m_FastForward)
				{
					HUD.ShowFFOverlay();
					HUD.ShowAIOverlay(true);
				}
				else
				{
					HUD.ShowAIOverlay(false);
					HUD.HideFFOverlay();
				}
			}
			else
			{
				HUD.HideAIOverlay();
				HUD.HideFFOverlay();
			}

			if (setUped == true 
				&& m_pPlayers[m_currPlayer].isAI() == true)
			{
				HUD.buttonFF.SetVisible(true);
				HUD.buttonSkip.SetVisible(true);
			}
			else if (setUped == false 
				&& m_pTempPlayers != null
				&& m_pTempPlayers[m_currPlayer] != null
				&& m_pTempPlayers[m_currPlayer].isAI() == true 
				&& m_currState != State.kStateShowingTutorial
				&& m_currState != State.kStateChooseInitialSTW)
			{
				HUD.buttonFF.SetVisible(true);
				HUD.buttonSkip.SetVisible(true);
			}
			else
			{
				HUD.buttonFF.SetVisible(false);
				HUD.buttonSkip.SetVisible(false);
			}
		}

		/// <summary>
		/// Arms the check in tick that waits for the yes/no dialog to close, then quits, opening
		/// the marketplace first when option 0 was chosen.
		/// </summary>
		public void WaitForPurchase() { this.m_wait4Purchase = true; }

		/// <summary>
		/// Adds the samples as floats; an empty array gives 0.
		/// </summary>
		private float Sum(int[] Samples)
		{
			float accum = 0;

			for (int i = 0; i < Samples.Length; ++i)
				accum += (float)Samples[i];

			return accum;
		}

		/// <summary>
		/// Speed factor for cars, camera and spinner: 4 while fast-forward is on and the current
		/// player is AI, else 1. Callers that cast it to int get exactly 4 or 1.
		/// </summary>
		public float GetTimeDistortionFactor()
		{
			if (this.m_FastForward == true && m_pPlayers[m_currPlayer].isAI())
				return 4.0f;

			return 1.0f;
		}

		/// <summary>
		/// Starts a fresh game: deletes any save file, marks all ten investment slots free with 4,
		/// creates and initializes the four card piles, and fills all four player slots with
		/// default characters bound to the cars at the same index. The board is initialized with 0
		/// players because turn order is not set yet, and the flow begins at kStateInit, where
		/// activate opens the player choice screen.
		/// </summary>
		protected void newGame()
		{
			SaveGame.deleteSaveFile();

			m_currPlayer = 0;
			m_choosingPaths = true;

			for (int i = 0; i < 10; i++)
				m_investNums[i] = 4;

			m_pCareerCards = new CareerCardPile();
			m_pCareerCards.init();

			m_pCollegeCareerCards = new CollegeCareerCardPile();
			m_pCollegeCareerCards.init();

			m_pLifeCardPile = new LifeCardPile();
			m_pLifeCardPile.init();

			m_pShareTheWealthCardPile = new ShareTheWealthCardPile();
			m_pShareTheWealthCardPile.init();

			m_pPlayers[0] = new Player();
			m_pPlayers[0].init(0, Localization.Instance.GetString("S_PLYR_BOB"), 0, true, false, ref m_ppCars[0], Player.Character.kBob);

			m_pPlayers[1] = new Player();
			m_pPlayers[1].init(2, Localization.Instance.GetString("S_PLYR_RACHEL"), 1, true, false, ref m_ppCars[1], Player.Character.kRachel);

			// The choice screen later replaces this default list through setupPlayers.
			m_numPlayers = 4;

			m_pPlayers[2] = new Player();
			m_pPlayers[2].init(3, Localization.Instance.GetString("S_PLYR_JOHN"), 0, true, false, ref m_ppCars[2], Player.Character.kJohn);

			m_pPlayers[3] = new Player();
			m_pPlayers[3].init(1, Localization.Instance.GetString("S_PLYR_MARY"), 1, true, false, ref m_ppCars[3], Player.Character.kMary);


			Camera.Instance.init(SharedGraphicsDeviceManager.Current.GraphicsDevice.Viewport.AspectRatio);

			m_pBoard = Board.Instance;
			m_pBoard.init(m_pPlayers, m_pLifeCardPile, m_pCareerCards, m_pCollegeCareerCards, m_pShareTheWealthCardPile, 0, HUD, contentManager);
			Spinner.Instance.init(contentManager);
			configureHudOverlay();

			setCurrState(State.kStateInit);
			m_rollingForFirst = false;
		}

		/// <summary>
		/// Restores a saved game. Reads must follow the order saveGame writes: current player, path
		/// flag, ten investment slots, the four card piles, player count and players, board, state,
		/// roller data, human index, then the pass-and-play extra. m_isPNP must already match the
		/// save, since it decides whether that last boolean is read.
		/// </summary>
		protected void loadGame()
		{
			// A loaded game skips the opening screens, so rendering starts at once.
			m_canRender = true;
			m_pSaveGame.readFromDisk();
			BinaryReader pReader = m_pSaveGame.getDataReader();
			m_currPlayer = pReader.ReadInt32();
			m_choosingPaths = pReader.ReadBoolean();
			for (int i = 0; i < 10; i++)
				m_investNums[i] = pReader.ReadInt32();
			m_pCareerCards = new CareerCardPile();
			m_pCareerCards.load(pReader);

			m_pCollegeCareerCards = new CollegeCareerCardPile();
			m_pCollegeCareerCards.load(pReader);

			m_pLifeCardPile = new LifeCardPile();
			m_pLifeCardPile.load(pReader);

			m_pShareTheWealthCardPile = new ShareTheWealthCardPile();
			m_pShareTheWealthCardPile.load(pReader);

			m_numPlayers = pReader.ReadInt32();
			for (int i = 0; i < m_numPlayers; i++)
			{
				m_pPlayers[i] = new Player();
				// Each player binds to the car at its own index; init creates the cars before
				// calling loadGame, so they exist here.
				m_pPlayers[i].load(pReader, m_ppCars[i]);
				setCarAndPortrait(m_pPlayers[i], m_pPlayers[i].getCarColor(), m_pPlayers[i].getCharacter());
				m_pPlayers[i].setPortrait(0);
			}

			Camera.Instance.init(SharedGraphicsDeviceManager.Current.GraphicsDevice.Viewport.AspectRatio);

			m_pBoard = Board.Instance;
			m_pBoard.init(m_pPlayers, m_pLifeCardPile, m_pCareerCards, m_pCollegeCareerCards, m_pShareTheWealthCardPile, m_numPlayers, HUD, contentManager);
			m_pBoard.load(pReader);

			Spinner.Instance.init(contentManager);

			// The state comes back from its int value; m_loading makes activate re-enter it
			// through setCurrState later so its entry effects run.
			m_currState = (State)pReader.ReadInt32();
			m_rollingForFirst = pReader.ReadBoolean();
			m_currRoller = pReader.ReadInt32();
			m_humanIdx = pReader.ReadInt32();
			m_pBoard.setHumanIndex(m_humanIdx);
			m_loading = true;

			HUD.SetupPlayerOrder(m_pPlayers, m_numPlayers);

			// These states need their turn announcement rebuilt after loading.
			if (m_currState == State.kStateMoving || m_currState == State.kStateShowJob
				|| (m_currState == State.kStatePowerBar && m_isPNP))
				announceCurrPlayer();

			configureHudOverlay();

			loadSpecific(pReader);
			m_pBoard.setCurrPlayer(m_currPlayer);
			HUD.SetCurrPlayer(m_pPlayers[m_currPlayer].getCharacter(), true);
			HUD.SetHudMode(Hud.HudMode.kHudNormal);

			pReader.Close();

			setUped = true;

			// States whose UI lives in a sub-mode are rebuilt: the job card picker reopens, and a
			// saved free-look announcement becomes a plain spin prompt with the spinner enabled.
			if (m_currState == State.kShowingJobCards)
			{
				m_modeChooseSmallCard.init(CareerCard.CareerType.eNormalCareer, m_pCareerCards.getNumCards(), false);
				m_activeMode = m_modeChooseSmallCard;
			}
			else if (m_currState == State.kAnnouncingFreeLook)
			{
				setCurrState(State.kStatePowerBar);
				Spinner.Instance.SetEnable(true);
			}
		}

		/// <summary>
		/// Writes the game in the order loadGame reads it. Nothing is written unless
		/// CheckLoadingStates accepts the current state, and the data reaches disk only through
		/// flushToDisk when m_pSaveGame exists.
		/// </summary>
		public void saveGame()
		{
			m_saveCompleted = false;
			if (CheckLoadingStates() == false)
				return;

			BinaryWriter pWriter = m_pSaveGame.getDataWriter();
			pWriter.Write(m_currPlayer);
			pWriter.Write(m_choosingPaths);
			for (int i = 0; i < 10; i++)
				pWriter.Write(m_investNums[i]);

			m_pCareerCards.save(pWriter);
			m_pCollegeCareerCards.save(pWriter);
			m_pLifeCardPile.save(pWriter);
			m_pShareTheWealthCardPile.save(pWriter);

			pWriter.Write(m_numPlayers);
			for (int i = 0; i < m_numPlayers; i++)
			{
				m_pPlayers[i].save(pWriter);
			}
			m_pBoard.save(pWriter);

			pWriter.Write((int)m_currState);
			pWriter.Write(m_rollingForFirst);
			pWriter.Write(m_currRoller);
			pWriter.Write(m_humanIdx);
			saveSpecific(pWriter);

			if (m_pSaveGame != null)
				m_pSaveGame.flushToDisk();
			m_saveCompleted = true;
		}

		/// <summary>
		/// Creates the save file handle, telling it whether this is a pass-and-play save.
		/// </summary>
		protected virtual void setupSaveGame()
		{
			m_pSaveGame = new SaveGame();
			if (m_isPNP)
				m_pSaveGame.init(true);
			else
				m_pSaveGame.init(false);
		}

		/// <summary>
		/// Marks the game and board as pass-and-play and starts every player's opening card status
		/// at kChooseSTWCards.
		/// </summary>
		private void initPNP(bool loading)
		{
			m_isPNP = true;

			m_pBoard.setIsPNP();

			m_playerInfo = new PNPPlayerInfo();
			for (int i = 0; i < kMaxNumPlayers; i++)
			{
				m_showingInitialSTWCards[i] = ShowSTWStatus.kChooseSTWCards;
			}
		}

		/// <summary>
		/// Builds the whole game: font and music, HUD with its button callbacks, every sub-mode,
		/// default flags, the save file, four cars, then either loadGame or newGame. Cars must
		/// exist before those calls because players take them by index. Afterwards each active
		/// player's car loads its color, the board splines are loaded, and m_initialized lets
		/// OnNavigatedTo call activate.
		/// </summary>
		protected virtual void init(bool loading, bool passNPlay)
		{
			OutputFont = contentManager.Load<SpriteFont>("fonts/font");

			if (MediaPlayer.State == MediaState.Playing && SoundManager.Instance.IsIngameSong(MediaPlayer.Queue.ActiveSong))
				SoundManager.Instance.PlayBackgroundMusicIngame();

			// Touch gestures stay off until play begins; a loaded game turns them on right away, a
			// new game does so later in the opening states.
			TouchPanel.EnabledGestures = GestureType.None;

			SkipManager.Instance.Clear();

			HUD = new Hud();
			HUD.init();
			HUD.buttonSpin.SetOnClick(SpinBtn_Click);
			HUD.buttonMap.SetOnClick(buttonExplore_Click);
			HUD.buttonFF.SetOnClick(buttonFastForward_Click);
			HUD.buttonSkip.SetOnClick(buttonSkip_Click);
			HUD.popup.SetOnClick(Popup_Click);
			HUD.tutorialPopup.SetOnClick(Popup_Click);
			HUD.buttonPause.SetOnClick(buttonPause_Click);
			HUD.plyButton.SetOnClick(OnPlayerPortrait);
			HUD.buttonSTW.SetOnClick(OnHUDSTW);
			HUD.buttonInvest.SetOnClick(onHUDInvestment);

			m_activeMode = null;

			m_modeChooseSTW = new ModeChooseShareTheWealthCards();
			m_modeShowSTW = new ModeShowShareTheWealthNew();

			m_modeChoosePath = new ModeChoosePathNew();
			m_modeChooseSmallCard = new ModeChooseSmallCardsNew();
			m_modeChooseCareer = new ModeChooseCareerNew();
			m_modeChooseHouse = new ModeChooseHouseNew();
			m_modeYesNo = new ModeYesNoNew();
			m_modeBranch = new ModeBranchNew();
			m_modeSpin2Win = new ModeSpin2WinNew();
			m_modeStatus = new ModeStatusNew();
			m_modeInvestment = new ModeInvestmentNew();
			m_eventPopup = new EventPopup();
			m_skipRaport = new SkipRaport();
			m_endGame = false;

			m_hidePopupPending = false;

			m_isPNP = passNPlay;

			m_FastForward = false;
			m_FastForwardTicks = 0;

			m_spinningForWedding = false;
			m_spinningForPension = false;

			m_loading = loading;

			m_timerStarted = false;

			gestureList = new List<GestureSample>();

			// setup our save file
			setupSaveGame();

			// setup our cars
			for (int i = 0; i < NUM_CARS; i++)
			{
				m_ppCars[i] = new Car();
			}

			if (loading)
			{
				loadGame();
				TouchPanel.EnabledGestures = GestureType.Tap | GestureType.FreeDrag | GestureType.Pinch | GestureType.DragComplete;
			}
			else
			{
				newGame();
			}

			// do player portraits and cars now
			for (int i = 0; i < m_numPlayers; i++)
			{
				int color = m_pPlayers[i].getCarColor();
				m_pPlayers[i].getCar().init(color, contentManager);
			}

			contentManager.Load<CBoardSplineList>("ingame/splines");

			HUD.setLeftPlayer(m_pPlayers[m_currPlayer]);
			m_megaPaused = false;
			m_displayedSpace = -1;

			m_1X = Localization.Instance.GetString("S_1X");
			m_2X = Localization.Instance.GetString("S_2X");
			m_turns = Localization.Instance.GetString("S_TURNS");
			// Pass-and-play setup runs last because initPNP needs m_pBoard, which newGame or
			// loadGame sets.
			if (passNPlay)
				initPNP(loading);

			m_initialized = true;
		}

		/// <summary>
		/// College choice from the path picker: slides the picker away, places the car on the
		/// college start, and waits in kStateWaitingForInitialText for the camera before announcing
		/// the player.
		/// </summary>
		private void button_Collage()
		{
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect);

			m_modeChoosePath.StartAnimDown();
			m_pBoard.placeCarForStart(m_pPlayers[m_currPlayer].getCar(), true);
			setCurrState(State.kStateWaitingForInitialText);

			HUD.hideArrowPopupText();
			HUD.hideSpinner();
			saveGame();
		}

		/// <summary>
		/// Career choice: closes the picker, places the car on the career start and opens the job
		/// card picker. The state check stops a second tap from opening it twice.
		/// </summary>
		private void button_Career()
		{
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect);

			m_modeChoosePath.Deactivate();

			if (m_currState == State.kShowingJobCards)
				return;

			setCurrState(State.kShowingJobCards);
			m_pBoard.placeCarForStart(m_pPlayers[m_currPlayer].getCar(), false);
			m_modeChooseSmallCard.init(CareerCard.CareerType.eNormalCareer, m_pCareerCards.getNumCards(), false);
			m_activeMode = m_modeChooseSmallCard;
			saveGame();
		}

		/// <summary>
		/// The back key never leaves the page. It goes first to an open yes/no dialog at trial end,
		/// then to the active sub-mode, then closes the status or investment screen; otherwise it
		/// opens the pause menu with sounds muted. In kStateShowOtherPlayers it does nothing.
		/// </summary>
		protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = true;

			if (m_modeYesNo.IsActivated())
			{
				if (Board.Instance.getEndOfTrial())
					m_modeYesNo.StartAnimDown();
			}
			// did the active mode handle it, yes then no db back for us
			if (m_activeMode != null && m_activeMode.IsActivated())
			{
				if (m_activeMode.OnBackKey())
					return;
			}

			if (m_modeStatus.IsActivated())
			{
				m_modeStatus.Deactivate();
				m_activeMode = null;

				if (m_currState == State.kStatePowerBar)
					Spinner.Instance.SetEnable(true);

				if (Camera.Instance.GetState() == Camera.eState.eStateFreeLook)
					Board.Instance.m_canPickSpace = true;
				HUD.ShowHud();

				// Unless the status screen was opened to quit, closing it goes back to the player
				// choice screen with the board hidden behind it.
				if (!m_modeStatus.m_QuitOnReactivate)
				{
					ShowPlayersChooseScreen();
					m_canRender = false;
				}
				return;
			}

			if (m_modeInvestment.IsActivated())
			{
				if (m_currState == State.kStatePowerBar)
					Spinner.Instance.SetEnable(true);
				m_modeInvestment.StartAnimDown();
				HUD.ShowHud();
				return;
			}

			if (m_currState == State.kStateShowOtherPlayers)
				return;

			m_megaPaused = true;
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eMenuOpen);
			SoundManager.Instance.MuteAllInstancedSounds();
			SoundManager.Instance.StopCarSound();

			FGModeManager.Instance.pushMode("ModePause");
		}

		/// <summary>
		/// Inclusive integer range; GetRange(12, 15) gives {12, 13, 14, 15}. A to smaller than from
		/// - 1 gives a negative array length and throws.
		/// </summary>
		int[] GetRange(int from, int to)
		{
			int[] range = new int[to - from + 1];

			for (int i = 0; i <= to - from; i++)
				range[i] = from + i;

			return range;
		}

		/// <summary>
		/// Achievement names wait in achiQueue; tick shows one popup at a time and
		/// ShowAchi_Completed sets achiCompleted again when its animation ends.
		/// </summary>
		private bool achiCompleted = true;
		Queue<string> achiQueue = new Queue<string>();

		/// <summary>
		/// One game step, in this order: achievement popup, gesture read, sub-mode and event popup
		/// updates, FPS bookkeeping, early exits for the status screen, purchase wait, quitting and
		/// game over, then cars, camera, spinner, board and HUD, popup timers, and last the state
		/// machine, which runs only once TickWaiting reports timers and transfers done. While the
		/// cheat panel is open nothing advances.
		/// </summary>
		protected void tick(int elapsedTime)
		{
			if (achiQueue.Count > 0 && achiCompleted)
			{
				achiCompleted = false;
				this.achiName.Text = achiQueue.Dequeue();

				this.AchiPopup.Visibility = Visibility.Visible;
				this.ShowAchi.Begin();
			}
			// did we get obscured and return	
			if (LifeEngine.Instance.IsObscured && !LifeEngine.Instance.ReturnedToGame)
				LifeEngine.Instance.ReturnedToGame = true;

			if (!cheatVisible)
			{
				gestureList.Clear();

				while (TouchPanel.IsGestureAvailable)
				{
					GestureSample gesture = TouchPanel.ReadGesture();

					// Only touches inside the 800x480 game area are passed on.
					if(gesture.Position.Y <= 480 && gesture.Position.X <= 800)
						gestureList.Add(gesture);
				}

				if (m_activeMode != null)
					m_activeMode.Update(elapsedTime, gestureList);

				m_eventPopup.Update(elapsedTime, gestureList);

				m_elapsedTime += TimeSpan.FromMilliseconds(elapsedTime);
				if (m_elapsedTime > TimeSpan.FromSeconds(1))
				{
					m_elapsedTime -= TimeSpan.FromSeconds(1);
					frameRate = frameCounter;
					frameCounter = 0;
				}


				// While the status screen is up the board and state machine are frozen; only the
				// sub-mode has updated.
				if (m_modeStatus.IsActivated())
					return;

				if(m_wait4Purchase && !m_modeYesNo.IsActivated())
				{
					m_wait4Purchase= false; 

					// Option 0 of the yes/no dialog opens the marketplace before quitting; any
					// other choice just quits.
					int buyGame = (int)m_modeYesNo.GetCurrSelect();
					m_endGame = true;
					if (buyGame == 0)
					{
						Microsoft.Xna.Framework.GamerServices.Guide.ShowMarketplace(PlayerIndex.One);
						Quit();
					}
					else
						Quit();
				}

				if (m_currState == State.kStateQuitting)
					return;

                if (m_FastForwardTicks > 0)
                    m_FastForwardTicks--;

				// Game over needs every active player retired and no HUD popup showing; then the
				// end-game mode is pushed and no further steps run.
				bool everbodyRetired = true;
				for (int i = 0; i < m_numPlayers; i++)
				{
					everbodyRetired = everbodyRetired && m_pPlayers[i].isRetired();
				}

				if (everbodyRetired && !HUD.popup.IsVisible())
				{
					setCurrState(State.kStateGameOver);
					LifeEngine.Instance.InitModeEndgame(m_pPlayers, HUD, m_numPlayers, m_isPNP);
					FGModeManager.Instance.pushMode("ModeEndgame");
					m_endGame = true;
					return;
				}

				// Cars on board spaces 12 to 15, 91 to 96 and 120 to 125 tick 1.7 times faster.
				// With 33 ms and fast-forward on for an AI, those cars get (int)(33 * 4 * 1.7) =
				// 224 ms and the others 33 * 4 = 132 ms.
				List<int> skipList = new List<int>();

				skipList.AddRange(GetRange(12, 15));
				skipList.AddRange(GetRange(91, 96));
				skipList.AddRange(GetRange(120, 125));

				bool carIsMoving = false;

				for (int c = 0; c < NUM_CARS; c++)
				{
					if (m_ppCars[c].GetSpace() != null)
					{
						int spaceID = m_ppCars[c].GetSpace().m_id;

						if (skipList.Contains(spaceID))
						{
							m_ppCars[c].Tick( (int) (elapsedTime * GetTimeDistortionFactor() * 1.7f));
						}
						else
							m_ppCars[c].Tick(elapsedTime * (int)GetTimeDistortionFactor());
					}
					else 
						m_ppCars[c].Tick(elapsedTime * (int)GetTimeDistortionFactor());

					// The car engine sound plays while any car moves and stops when none does;
					// while paused it is not started.
					if (!m_megaPaused && m_ppCars[c].GetState() == Car.CarState.kMoving)
					{
						SoundManager.Instance.PlayCarSound();
						carIsMoving = true;
					}
				}

				if (!carIsMoving)
					SoundManager.Instance.StopCarSound();

				// While skipping, the camera is stepped by a fixed 4000 ms so it reaches its
				// target quickly.
				if (SkipManager.Instance.IsSkipping())
					Camera.Instance.Update(4000, gestureList);
				else
					Camera.Instance.Update(elapsedTime * (int)GetTimeDistortionFactor(), gestureList);

				if (m_currState == State.kStatePowerBar && !SkipManager.Instance.IsSkipping())
					Spinner.Instance.UpdateSpinnerTouch(gestureList);

				Spinner.Instance.Update(elapsedTime * (int)GetTimeDistortionFactor());
				// do our board
				m_pBoard.tick(elapsedTime);

				// do our HUD
				HUD.tick(elapsedTime, gestureList);


				if (m_hidePopupPending)
				{
					HUD.hideArrowPopupText();
					m_hidePopupPending = false;
				}

				// Timed popup chain: when the timer ends, the next waiting HUD popup shows for
				// 2000 ms, otherwise the popup hides.
				if (m_infoPopupIsOnTimer)
				{
					if (m_infoPopupTimer.isOver())
					{
						m_infoPopupIsOnTimer = false;
						if (HUD.IsPopupNextWaiting())
						{
							HUD.ShowNextWaitingPopup();
							m_infoPopupIsOnTimer = true;
							m_infoPopupTimer.start(2000);
						}
						else
						{
							HUD.HidePopup();
						}
					}
				}

				// These two PNP states wait for a tap rather than timers, so they bypass
				// TickWaiting.
				if (m_currState != State.kStatePNPNextPlayerAcknowledge
					&& m_currState != State.kStateShowEvent
					&& TickWaiting() == false)
				{
					return;
				}

				switch (m_currState)
				{
					case State.kStateInit:
						{
							// just wait
							break;
						}
					// Announcements that follow a camera move wait for the camera to arrive.
					case State.kStateAnnouncingAICollege:
					{
						if (Camera.Instance.DestinationReached())
						{
							announceCurrPlayer();
						}
						break;
					}
					// After a human has picked a new job, the turn passes once the career screen
					// closes.
					case ModeGame.State.kShowingPlayerNewJob:
					{
						if (m_modeChooseCareer.IsActivated())
						{
						}
						else
						{
							nextPlayer();
							announceCurrPlayer();
						}
					}break;
					case State.kStateWaitForAnim:
					{
						if (Camera.Instance.DestinationReached())
						{
							announceCurrPlayer();
							m_waitForAnim = false;
						}
						break;
					}
					case State.kStateAnnouncingAICareer:
					{
						if (Camera.Instance.DestinationReached())
						{
							m_modeChooseCareer.m_finished = false;

							setCurrState(State.kStateShowJob);
						}
						break;
					}
					// The skip report stays up until closed; then skips are marked processed and
					// play resumes at path choice or the next announcement.
					case State.kShowSkipReport:
					{
						if (m_skipRaport.IsActivated())
						{
							return;
						}
						SkipManager.Instance.SkipProcessed();
						if (m_choosingPaths)
							setCurrState(State.kStateChoosePath);
						else
							announceCurrPlayer();
					}; break;

					// Turn-order spinning begins once the player list is ready: in PNP when the
					// setup screen has produced a player count, otherwise once both card screens
					// are closed.
					case State.kStateRollForStart:
					{
						if (m_isPNP)
						{
							if (m_playerInfo.m_numPlayers > 0)
							{
								setupPlayers(true);
								announceCurrRoller();
							}
						}
						else
						{
							// wait for the mode choose player or mode status to let go
							if (m_modeShowSTW.IsActivated()
								|| m_modeChooseSTW.IsActivated())
							{
							}
							else
							{
								setupPlayers(true);
								announceCurrRoller();
							}
						}

						break;
					}

					// Path choice: humans get the picker with college and career callbacks and the
					// HUD hidden. An AI picks with rand() % 2, where 0 means the college start; a
					// remote player always takes path 0.
					case State.kStateChoosePath:
					{
						HUD.hideBank();
						HUD.setLeftPlayer(m_pPlayers[m_currPlayer]);
						m_pPlayers[m_currPlayer].setChosenPath(true);

						Camera.Instance.PanToSpinner(false);

						if (m_pPlayers[m_currPlayer].isAI() == false)
						{
							HUD.hideArrowPopupText();

							HUD.hideInfoPopupText();
							HUD.HidePopup();

							m_modeChoosePath.init();
							m_modeChoosePath.SetOnClickFunc(this.button_Collage, this.button_Career);

							m_activeMode = m_modeChoosePath;
							HUD.SetHudMode(Hud.HudMode.kHudHide);
						}
						else
						{
							int path = 0;
							if (m_pPlayers[m_currPlayer].isRemote() == false)
								path = LifeEngine.Instance.rand() % 2;

							m_pBoard.placeCarForStart(m_pPlayers[m_currPlayer].getCar(), path == 0);
							announceAIPath(path <= 0);

							// are we super automatic AI? no camera movement then
							if (m_pPlayers[m_currPlayer].isAI())
							{
								m_pBoard.centerOnCar(m_pPlayers[m_currPlayer].getCar());
							}
							else
							{
								m_pBoard.centerOnCar(m_pPlayers[m_currPlayer].getCar(), true);
							}
						}
					}break;

					case State.kStateChooseInitialSTW:
					{
						m_canRender = true;
						TouchPanel.EnabledGestures = GestureType.Tap | GestureType.FreeDrag | GestureType.Pinch | GestureType.DragComplete;
						if (m_modeChooseSTW.IsActivated())
						{
						}
						else
						{
							chooseInitialSTWCards();
						}
					}break;

					case State.kShowInitialSTW:
					{
						if (m_modeShowSTW.IsActivated()
							|| m_modeChooseSTW.IsActivated())
						{
						}
						else
						{
							// In PNP a roller with no cards draws three from the pile before the
							// spin result is handled.
							if (m_isPNP)
							{
								if (m_pPlayers[m_currRoller].getShareTheWealthCards().Count == 0)
								{
									for (int i = 0; i < 3; i++)
									{
										m_pPlayers[m_currRoller].addShareTheWealth((ShareTheWealthCard)m_pShareTheWealthCardPile.drawOne());
									}
								}

								doSpinForFirstStuffPNP();
							}
							else
							{
								showInitialSTWCards();
							}
						}
					}break;

					// Movement starts once the board reports the spin has finished.
					case State.kStateSpinning:
					{
						if (!m_pBoard.isSpinning())
						{
							setCurrState(State.kStateMoving);
						}
						else
							HUD.HideTopBar();
					}break;

					// Job display: once the career screen is finished the player is announced; if
					// it closed without finishing, a new career is dealt. Both paths save.
					case State.kStateShowJob:
					{
						if (m_modeChooseCareer.m_finished)
						{
							announceCurrPlayer();
							saveGame();
						}
						else
						{
							if (m_modeChooseCareer.IsActivated())
							{
							}
							else
							{
								newCareer();
								saveGame();
							}
						}
					}break;

					case State.kShowingJobCards:
					{
						if (m_modeChooseSmallCard.IsActivated())
						{
						}
						else
						{
							m_modeChooseCareer.m_finished = false;
							setCurrState(State.kStateShowJob);
							saveGame();
						}
					} break;

					// Lost job: a human picks from the small card picker, then newCareer shows the
					// drawn job and play moves to kShowingPlayerNewJob; for an AI, once the career
					// screen closes, the old job is dropped and play passes on.
					case State.kStatePlayerLostJob:
					{
						if (m_pPlayers[m_currPlayer].isAI() == false)
						{
							if (m_modeChooseSmallCard.IsActivated())
							{
							}
							else
							{
								newCareer();
								m_pPlayers[m_currPlayer].loseJob(m_pCareerCards, m_pCollegeCareerCards);
								setCurrState(State.kShowingPlayerNewJob);
							}
						}
						else
						{
							if (m_modeChooseCareer.IsActivated())
							{
							}
							else
							{
								// AI is finished
								m_pPlayers[m_currPlayer].loseJob(m_pCareerCards, m_pCollegeCareerCards);
								nextPlayer();
								announceCurrPlayer();
							}
						}
					} break;

					// While moving, the board state drives the turn: free move ends it once the
					// event popup closes, a lost job opens card choice, card and steal states wait
					// on their own flow, spin again re-announces, and Spin to Win returns to the
					// power bar.
					case State.kStateMoving:
					{
						rankPlayers();
						Board.State bState = m_pBoard.getState();
						switch (bState)
						{
							// just move until we are no longer moving
							case Board.State.kFreeMove:
							{
								if (m_eventPopup.IsActivated())
									return;
								doNextPlayer();
							} break;
							// let the user acknowledge he lost his job and
							// choose a new one
							case Board.State.kLostJob:
                            {
								setCurrState(State.kStatePlayerLostJob);
								if (m_pPlayers[m_currPlayer].isAI() == false)
								{
									m_modeChooseSmallCard.init(CareerCard.CareerType.eNormalCareer, m_pCareerCards.getNumCards(), true);
                                    m_activeMode = m_modeChooseSmallCard;
									HUD.hideSpinner();
									HUD.SetHudVisible(false);
								}
								else
								{
									newCareer();
								}
								break;
							}
							
							case Board.State.kShowingSmallCards:
							case Board.State.kChoosingLifeTokenSteal:
							case Board.State.kStealingLifeCard:
							{
								// we wait for the initiator :)
							} break;
							case Board.State.kSpinAgain:
							{
								saveGame();
								announceCurrPlayer(true);
							} break;
							case Board.State.kWaitingForSpinToWin:
							{
								HUD.ShowTopBar(Localization.Instance.GetString("S_OK_SPIN2WIN"));
								setCurrState(State.kStatePowerBar);
								m_canRender = true;
							} break;
							// The board idles here after a turn-order spin, so its result is
							// recorded.
							case Board.State.kDoNothing:
							{
								doSpinForFirstStuff();
							} break;
							// Wedding gifts take two passes: first the player is prompted to spin
							// and m_spinningForWedding is set; on the next pass the spinner value
							// picks the gift. Value 9 pays 10000 and value 6 pays 5000 from all
							// players; any other value pays nothing and shows a popup.
							case Board.State.kSpinForWeddingPrizes:
							{
								if(m_spinningForWedding)
								{
									int value = m_pBoard.getSpinnerValue();
									int cash = 0;

									// get the cash
									if(value <= 10 && value >= 8)
										cash = kWeddingGiftLarge;
									else if(value >= 5 && value <= 7)
										cash = kWeddingGiftSmall;
									else
									{
										cash = 0;

										if(m_pPlayers[m_currPlayer].isAI())
										{
											string NOgift = Localization.Instance.GetString("S_AI_WED_NO_GIFT");
											m_scratchStr = NOgift.Replace("\\0", m_pPlayers[m_currPlayer].getName());
											HUD.ShowPopup(m_scratchStr, false, false);
											m_infoPopupTimer.start(kShowAIJobTime);
											m_infoPopupIsOnTimer = true;
										}
										else
										{
											string NOgift = Localization.Instance.GetString("S_HUM_WED_NO_GIFT");
											HUD.ShowPopup(NOgift, false, false);
											m_infoPopupTimer.start(kShowAIJobTime);
											m_infoPopupIsOnTimer = true;
										}

										m_timer.start(kShowAIJobTime);
									}

									// The HUD transfer animation time drives both the state timer
									// and the popup timer, so the next state waits until the money
									// has moved.
									if (cash != 0) 
									{
										Hud.drawMoney(cash, out m_scratchStr1, 32);

										if(m_pPlayers[m_currPlayer].isAI())
										{
											string aiGift = Localization.Instance.GetString("S_AI_WED_GIFT");
											m_scratchStr = aiGift.Replace("\\0", m_pPlayers[m_currPlayer].getName());
											m_scratchStr = m_scratchStr.Replace("\\1", m_scratchStr1);
										}
										else
										{
											string humGift = Localization.Instance.GetString("S_HUM_WED_GIFT");
											m_scratchStr = humGift.Replace("\\0", m_scratchStr1);
											Board.playRandomGoodSound();
										}

										int time;

										time = HUD.EnterMoneyTransferWithAllPlayers(cash, false);

										HUD.ShowPopup(m_scratchStr, false,false);

										m_timer.start(time);
										m_infoPopupTimer.start(time);
										m_infoPopupIsOnTimer = true;
									};

									setCurrState(State.kStateShowingWeddingGifts);
								}
								else
								{
									announceCurrPlayer(true, true);
									m_spinningForWedding = true;
								}
							}break;
							// Pension also takes two passes. On the second the payout is spinner
							// value times kPensionAmount, for example 7 * 10000 = 70000, shown for
							// kShowAIJobTime or the bank transfer time, whichever is longer, and
							// then credited.
							case Board.State.kSpinningForPension:
							{
								if(m_spinningForPension)
								{
									int value = m_pBoard.getSpinnerValue(); 
									int cash = value * kPensionAmount;
									Hud.drawMoney(cash, out m_scratchStr1, 32);

									if(m_pPlayers[m_currPlayer].isAI())
									{
										string aiPension = Localization.Instance.GetString("S_AI_PENSION");
										m_scratchStr = aiPension.Replace("\\0", m_pPlayers[m_currPlayer].getName());
										m_scratchStr = m_scratchStr.Replace("\\1", m_scratchStr1);
									}
									else
									{
										string humPension = Localization.Instance.GetString("S_HUM_PENSION");
										m_scratchStr = humPension.Replace("\\0", m_scratchStr1);
									}

									HUD.ShowPopup(m_scratchStr, false, false);
									m_infoPopupTimer.start(kShowAIJobTime);
									m_infoPopupIsOnTimer = true;
									HUD.ShowTopBar(m_scratchStr);

									int time = kShowAIJobTime;

									time = Math.Max(time, HUD.EnterMoneyTransferWithBank((Player.Character)m_pPlayers[m_currPlayer].getCharacter(), cash, false));

									m_timer.start(time);
									setCurrState(State.kStateShowingPension);

									m_pPlayers[m_currPlayer].transactCash(cash);
									SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerGetCash);
								}
								else
								{
									announceCurrPlayer(true, false, true);
									m_spinningForPension = true;
								}
							}break;
						}

					} break;

					// A human's announcement waits here for the power bar input; an AI goes
					// straight to spinning, since announceCurrPlayer already started its board
					// spin.
					case State.kStateAnnouncingPlayer:
					{
						int playerRoll;

						if (m_rollingForFirst)
							playerRoll = m_currRoller;
						else
							playerRoll = m_currPlayer;

						if (m_pPlayers[playerRoll].isAI() == false)
							break;

						setCurrState(State.kStateSpinning);
					} break;

					// Losing a turn clears the flag on the player and hands play on.
					case State.kStateLostTurn:
					{
						m_pPlayers[m_currPlayer].loseNextTurn(false);
						doLoseTurn();
					}break;

					// Timed pause set by startWaitState; when m_timer ends the popup hides and
					// m_NextState takes over.
					case State.kStateWait:
						{
							if (!m_timer.isOver())
							{
								break;
							}
							HUD.HidePopup();
							setCurrState((State)m_NextState);
						}break;

					case State.kStateShowAIInvestment:
						{
							announceCurrPlayer();
						}break;

					// Power bar: a live spin hides the HUD and starts movement; while the spinner
					// is held (controlled) the HUD is hidden and its mode remembered; the
					// spin-faster state restores that mode, re-enables the spinner and shows the
					// harder-spin prompt.
					case State.kStatePowerBar:
						{
							if (m_modeInvestment.IsActivated())
							{
								return;
							}
							if (Spinner.Instance.GetSpinnerState() == Spinner.eSpinState.eSpinning)
							{
								HUD.SetHudMode(Hud.HudMode.kHudHide);
								HUD.HideTopBar();
								m_pBoard.startSpin(1);

								setCurrState(State.kStateSpinning);
							}
							else if (Spinner.Instance.GetSpinnerState() == Spinner.eSpinState.eControlled)
							{
								if (HUD.GetHudMode() != Hud.HudMode.kHudHide)
									m_lastHUDMode = HUD.GetHudMode();
								HUD.SetHudMode(Hud.HudMode.kHudHide);
								HUD.HideTopBar();
							}
							else if (Spinner.Instance.GetSpinnerState() == Spinner.eSpinState.eSpinFaster)
							{
								if (HUD.GetHudMode() == Hud.HudMode.kHudHide)
									HUD.SetHudMode(m_lastHUDMode);
								Spinner.Instance.SetEnable(true);
								HUD.ShowTopBar(Localization.Instance.GetString("S_PLY_HARDER"));
							}
						}break;

					case State.kStateWaitingForInitialText:
						{
							if (Camera.Instance.DestinationReached() == true)
							{
								HUD.hideArrowPopupText();
								announceCurrPlayer();
							}
						}break;

					// The gift screen ends once the board reports gifts done; the flag is cleared
					// so the next wedding space prompts a fresh spin.
					case State.kStateShowingWeddingGifts:
						{
							m_spinningForWedding = false;
							if (m_pBoard.doneSpinningForGifts())
							{
								HUD.EnableHud(true);
								doNextPlayer();
							}
						}break;

					case State.kStateShowingPension:
						{
							m_spinningForPension = false;
							m_pBoard.doneSpinningForPension();
							doNextPlayer();
						}break;
					case State.kStateShowingTutorial:
						{
							TouchPanel.EnabledGestures = GestureType.Tap | GestureType.FreeDrag | GestureType.Pinch | GestureType.DragComplete;
							m_canRender = true;
						}break;
					// Tutorial chain: when the first popup closes the wealth info shows, and when
					// that closes too the opening card choice starts.
					case State.kAnnouncingSTW1:
						{
							if (HUD.popup.IsVisible())
							{

							}
							else
							{
								HUD.m_showingTutorial = true;
								showWealthInfo();
								setCurrState(State.kAnnouncingSTW);
							}
						} break;
					case State.kAnnouncingSTW:
						{
							if (HUD.popup.IsVisible())
                            {
							}
							else
							{
								hidePopup();
								setCurrState(State.kShowInitialSTW);
								chooseInitialSTWCards();
							}

						} break;
					case State.kStateShowingTutorial2:
						{
							if (HUD.tutorialPopup.IsVisible())
							{

							}
							else
							{
								hidePopup();
								setCurrState(State.kAnnouncingSpin);
							}
						} break;
					case ModeGame.State.kAnnouncingSpin:
						{
							hidePopup();

							setupPlayers(true);
							announceCurrRoller();
						} break;
					case ModeGame.State.kAnnouncingFreeLook:
						{
							if (HUD.popup.IsVisible())
							{

							}
							else
							{

							}
						}break;
					// PNP handover: PNPNextPlayer either shows a pending event (kStateShowEvent)
					// or announces the turn; once paths are settled and no event is shown,
					// announceCurrPlayer is called here as well.
					case State.kStatePNPNextPlayerWait:
						{
							if (m_choosingPaths == false)
							{
								PNPNextPlayer();
								if (m_currState == State.kStateShowEvent)
								{
								}
								else
								{
									announceCurrPlayer();
								}
							}
							else
							{
								PNPNextPlayer();
							}
						}break;
				}
			}
		}

		private void drawSelf()
		{
			if (m_currState == State.kStatePowerBar)
			{
				int x = m_powerBarPos;
				int len = kPowerBarMax;
			}
		}

		private void refreshPages()
		{
			switch (m_currState)
			{
				case State.kStatePowerBar:
					{
					}break;
			}
		}

		/// <summary>
		/// True only when m_timer, m_infoPopupTimer and the HUD money transfer have all finished;
		/// tick gates the state machine on it.
		/// </summary>
		private bool TickWaiting()
		{
			// shared between host and client, special case for PNP
			if (m_timer.isOver())
			{
				if (m_infoPopupTimer.isOver())
				{
					if (HUD.IsTransferDone())
					{
						return true;
					}
				}
			}
			return false;
		}

		private bool IsSpaceInfoPopupAnimFinished()
		{
			return true;
		}

		/// <summary>
		/// Runs when the page is shown again. It restores the HUD unless a sub-mode is showing,
		/// refreshes an open status screen, handles a return from a pushed screen through the hack
		/// value, then quit and load returns, and last resumes the current state.
		/// </summary>
		public void activate()
		{
			// hack to keep the hud from popping up when newly activated
			// and we are showing a sub-mode
			if (m_activeMode != m_modeInvestment 
				&& m_activeMode != m_modeStatus 
				&& m_activeMode != m_modeChooseHouse 
				&& m_activeMode != m_modeYesNo
				&& m_activeMode != m_modeChooseSTW
				&& m_activeMode != m_modeShowSTW
				&& m_activeMode != m_modeChooseCareer
				&& m_activeMode != m_modeChooseSmallCard)
			{
				HUD.ShowHud();
			}
			if (m_modeStatus.IsActivated())
			{
				m_modeStatus.PopulateScreens();
			}

			//are we returning to a sub-page??
			if (m_CurrentSubPageHash > 0)
			{
				m_CurrentSubPageHash = 0;
			}
			else
			{
				refreshPages();
			}

			// note it is important that the state checks come after the sub page ckecks

			// did we return from our pause menu??
			int hackResult = LifeEngine.Instance.GetHackVal();
			int playerChosen;
			// Return from a pushed screen: -3 quits; a non-negative value is a player index whose
			// status screen opens in the carousel, with playerChosen 1 while spinning for order, 2
			// when the status player is not the current player, else 0; -4 restores rendering and
			// space picking. This path always returns early.
			if (m_megaPaused)
			{
				m_megaPaused = false;

				if (hackResult == -3)
				{
					// then quit
					Quit();
					return;
				}
				else
				{

					ShowCorrectAIOverlay();
				}

				if (hackResult >= 0 
					&& hackResult != -4
					&& hackResult != -5
					&& m_modeStatus.IsActivated() == false)
				{
					playerChosen = 0;
					if (m_rollingForFirst)
						playerChosen = 1;
					else if (getPlayerForStatus() != m_pPlayers[m_currPlayer])
						playerChosen = 2;

					m_canRender = true;

					// and call our status screen
					m_modeStatus.init(HUD, m_pPlayers[LifeEngine.Instance.GetHackVal()], false, m_investNums, playerChosen, ModeStatusNew.StatusMode.kEnterCarousel);
					m_activeMode = m_modeStatus;
					m_eventPopup.Deactivate();
					m_eventPopup.SetPos(new Vector2(0, 480));
					Board.Instance.HideMarker();
					HUD.SetHudVisible(false);
				}
				else if (hackResult == -4)
				{
					m_canRender = true;

					if (Camera.Instance.GetState() == Camera.eState.eStateFreeLook)
						Board.Instance.m_canPickSpace = true;
				}
				return;
			}
			else if (hackResult == -3)
			{
				switch (m_currState)
				{
					case State.kStateRollForStart:
					case State.kStateShowOtherPlayers:
					case State.kShowInitialSTW:
						Quit();
						return;
				}
			}

			//did we return from quit?
			if (m_currState == State.kStateQuitting)
			{
				return;
			}

			//did we return from loading??
			if (m_loading)
			{
				m_loading = false;

				ShowCorrectAIOverlay();

				if(m_currState != State.kStateChoosePath)
				{
					SetEmergencySpinnerTitle();
				}
				setCurrState(m_currState);

				LoadGameCheckStates();
				return;
			}

			switch (m_currState)
			{
				case State.kStateFreeLook:
					{
						Board.Instance.m_canPickSpace = true;
					}break;
				// A new game opens the player choice screen from here.
				case State.kStateInit:
					{
						HUD.setLeftPlayer(null);
						choosePlayers();
					} break;
				case State.kStateMap:
					{
						setCurrState(State.kStateFreeLook);
					} break;
				case State.kStateRollForStart:
					{
						m_canRender = true;
						TouchPanel.EnabledGestures = GestureType.Tap | GestureType.FreeDrag | GestureType.Pinch | GestureType.DragComplete;
					}; break;
				case State.kShowingPlayerNewJob:
				{
					nextPlayer();
					announceCurrPlayer();
				}break;

				case State.kStateGameOver:
					{
						Quit();
					} return;
				case State.kStateLookAheadBranchWasCanceled:
				{
					announceCurrPlayer(true);
					HUD.hideArrowPopupText();
					HUD.hideInfoPopupText();
					HUD.hideSpinner();
					HUD.HidePopup();
				}break;
				case State.kStateLookAhead:
				{
					Board.State bState = m_pBoard.getState();
					if (bState == Board.State.kBranchOrPay50K || bState == Board.State.kBranching)
					{
						announceCurrPlayer(true);
						HUD.hideArrowPopupText();
						HUD.hideInfoPopupText();
						HUD.hideSpinner();
						HUD.HidePopup();
					}
				}break;
				// showing other local players
				case State.kStateShowOtherPlayers:
					{
						if (m_isPNP == false)
						{
							m_pTempPlayers = LifeEngine.Instance.GetTempPlayers();
							m_canRender = true;
						}

						setupPlayers(false);

						for (int i = 0; i < m_numPlayers; ++i)
							for (int c = 0; c < 3; ++c)
								m_pTempPlayers[i].addShareTheWealth((ShareTheWealthCard)
									m_pShareTheWealthCardPile.drawOne());

						if (LifeEngine.Instance.shouldShowTutorial() && m_isPNP == false)
						{
							setCurrState(State.kStateShowingTutorial);
							showTutorial();
						}
						else
						{
							setCurrState(State.kStateChooseInitialSTW);
						}
						if (m_isPNP)
						{
							int hudHackVal = 65;
							LifeEngine.Instance.InitModeChoosePlayer(m_pTempPlayers, HUD, m_humanIdx, hudHackVal);
							FGModeManager.Instance.pushMode("ModeChoosePlayer");
						}
						break;
					}
				case State.kStateShowingTutorial:
					{
						m_canRender = true;
						showTutorial();
						m_timer.start(5000);
					} break;
				case State.kStateChooseInitialSTW:
					{
						m_canRender = true;
						TouchPanel.EnabledGestures = GestureType.Tap | GestureType.FreeDrag | GestureType.Pinch | GestureType.DragComplete;
						if (m_isPNP)
						{
							PNPNextPlayer();
						}
					} break;
				case State.kAnnouncingSpin:
					{
						showTutorial2();
					}break;
			}
			// The opening card display keeps its own overlay, so it is left alone there.
			if (m_currState!= State.kShowInitialSTW)
				ShowCorrectAIOverlay();
			m_pBoard.activate();
			setSoftkeys();
		}

		private void deactivate()
		{
		}

		private void registerConsoleCommands()
		{
		}

		private void HandleConsoleCommand(int cmdID, string pParams)
		{
		}

		private void keyPressed(int key)
		{
		}

		/// <summary>
		/// Marks the game paused so activate treats the next return as one from the pause menu.
		/// </summary>
		private void _PauseGame()
		{
			m_megaPaused = true;
			FGModeManager.Instance.pushMode("ModePause");
		}

		private void keyReleased(int key)
		{
		}

		private void pause()
		{
			_PauseGame();
		}

		private void resume()
		{
		}

		private bool isActiveMode()
		{
			return this.m_bIsActiveMode;
		}

		/// <summary>
		/// Deals the top career card, or keeps the current job when the pile is empty. Humans get
		/// an untimed career screen (-1), AI players kShowAIJobTime; while skipping no screen is
		/// shown and the career is marked finished at once.
		/// </summary>
		private void newCareer()
		{
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eMenuOpen);

			CareerCard newJob = null;
			if (m_pCareerCards.getNumCards() == 0)
			{
				newJob = m_pPlayers[m_currPlayer].getJob();
			}
			else
			{
				newJob = (CareerCard)m_pCareerCards.drawOne();
			}
			m_pPlayers[m_currPlayer].takeJob(newJob, false);
			int timer;
			if (m_pPlayers[m_currPlayer].isAI() == false)
				timer = -1;
			else
			{
				timer = kShowAIJobTime;
				m_chooseCareerTimer.start(timer);
			}

			if (!SkipManager.Instance.IsSkipping())
			{
				m_modeChooseCareer.init(timer);
				m_modeChooseCareer.ShowJob(newJob);
				m_activeMode = m_modeChooseCareer;
			}
			else
			{
				m_modeChooseCareer.m_finished = true;
			}

			HUD.SetHudMode(Hud.HudMode.kHudHide);
		}

		/// <summary>
		/// Single-device turns use the three-argument form; PNP uses announceCurrPlayerPNP.
		/// </summary>
		protected virtual void announceCurrPlayer(bool spinAgain)
		{
			if(m_isPNP)
				announceCurrPlayerPNP(spinAgain);
			else
				announceCurrPlayer(spinAgain, false, false);
		}

		/// <summary>
		/// PNP announcement: prefixes the player's pass-and-play name to the turn text, sends
		/// retired players to the normal path, and either starts the lost-turn wait or centers on
		/// the spinner for the power bar. The top bar shows only once the player has chosen a path.
		/// </summary>
		protected void announceCurrPlayerPNP(bool spinAgain)
		{
			HUD.SetHudVisible(true);
			Player player = m_pPlayers[m_currPlayer];

			rankPlayers();

			Player.makePassNPlayName(out m_tempStr, player.getCarColor(), true, true, true);

			if (spinAgain)
			{
				m_tempStr += Localization.Instance.GetString("S_PLY_AGAIN");
				HUD.EnableHud(true);
			}
			else
			{
				if (player.isRetired())
				{
					announceCurrPlayer(spinAgain, false, false);
					return;
				}
				else if (player.lostNextTurn())
				{
					m_tempStr += Localization.Instance.GetString("S_PLY_LOSETURN");
				}
				else
				{
					m_tempStr += Localization.Instance.GetString("S_PLY_TRN");
				}
			}

			if (player.hadChosenPath())
				HUD.ShowTopBar(m_tempStr);

			if (player.lostNextTurn())
			{
				HUD.ShowPopup(m_tempStr, false, false);
				setCurrState(State.kStateLostTurn);
				m_timer.start(kAnnounceTime);
			}
			else
			{
				m_pBoard.centerOnSpinner();
				setCurrState(State.kStatePowerBar);
				m_canRender = true;
			}
		}

		private void announceCurrPlayer(bool spinAgain, bool weddingSpin)
        {
            announceCurrPlayer( spinAgain, weddingSpin , false );
        }

		/// <summary>
		/// Starts a turn for m_currPlayer. AI players get a timed popup naming them and an
		/// automatic spin after kAnnounceTime. Humans with a skip report see it first; otherwise
		/// they get a top-bar prompt and the power bar, a timed wait when retired, or the free-look
		/// tutorial when m_firstFreeLook is set. Anyone who lost the turn goes to kStateLostTurn
		/// for kAnnounceTime.
		/// </summary>
		private void announceCurrPlayer(bool spinAgain, bool weddingSpin, bool pensionSpin)
		{
			Localization pLoc = Localization.Instance;
			string tempStr;
			string scratchStr;

			Player player = m_pPlayers[m_currPlayer];
			HUD.setLeftPlayer(player);

			if (m_rollingForFirst == false)
				setSoftkeys();

			// turn on our current player's car
			player.getCar().ShowCar();

			// we need to force HUD visible
			// this works except for a wedding gift turn when
			// the hud is disabled, it gets visible at the wrong time!
            HUD.SetHudVisible(true);

			int time = -1;
			bool wedding = false;

			int nextState = (int)State.kStatePowerBar;

			m_canRender = true;
			ShowCorrectAIOverlay();
			if (player.isAI() == false)
			{
				if (SkipManager.Instance.HasSkipToProcess())
				{
					setCurrState(State.kShowSkipReport);
					return;
				}

				HUD.buttonFF.SetVisible(false);
				HUD.buttonSkip.SetVisible(false);
				HUD.ShowMapButton();
			}
            if (player.isAI())
            {
				if (spinAgain)
				{
					if (weddingSpin)
					{
						tempStr = pLoc.GetString("S_SPINWED");
					}
                    else if ( pensionSpin )
                    {
                        tempStr = pLoc.GetString("S_SPIN_PENSION");
                    }
					else
					{
						tempStr = pLoc.GetString("S_SPINSAGAIN");
					}
				}
                else
                {
                    if (player.isRetired())
                    {
                        tempStr = pLoc.GetString("S_AI_RET_SPN");
                    }
					else if (player.lostNextTurn())
					{
						tempStr = pLoc.GetString("S_AI_LOSETURN");
					}
					else
					{
						tempStr = pLoc.GetString("S_TURN_2_SPIN");
					}
                }

				// Localized texts carry a backslash-zero placeholder that is replaced by the
				// player's name.
				scratchStr = tempStr.Replace("\\0", player.getName());
                HUD.ShowPopup(scratchStr, false, false);
                m_infoPopupTimer.start(kAnnounceTime);
				m_infoPopupIsOnTimer = true;
            }
            else
            {
                if (spinAgain)
                {
					HUD.EnableHud(true);
					if (weddingSpin)
					{
						scratchStr = tempStr = pLoc.GetString("S_PLY_WED");
						HUD.EnableHud(false);
					}
                    else if ( pensionSpin )
					{
						scratchStr = tempStr = pLoc.GetString("S_PLY_PENSION");
                    }
					else
					{
						scratchStr = tempStr = pLoc.GetString("S_PLY_AGAIN");
					}
                }
                else
                {
                    // Retired humans still spin: the popup shows for kShowAIJobTime through
                    // kStateWait, which then enters the power bar.
                    if (player.isRetired())
                    {
                        scratchStr = pLoc.GetString("S_PLY_RET_SPN");
						tempStr = pLoc.GetString("S_IPHONE_SPIN");
                        time = kShowAIJobTime;
						wedding = true;
                        nextState = (int)State.kStatePowerBar;
                    }
					else if (player.lostNextTurn())
					{
						scratchStr = tempStr = pLoc.GetString("S_PLY_LOSETURN");
					}
					else
					{						
						scratchStr = tempStr = pLoc.GetString("S_PLY_TRN");
					}
                }

				if (wedding || player.lostNextTurn())
					HUD.ShowPopup(scratchStr, false, false);

				m_pBoard.centerOnSpinner();
            }

			if (player.lostNextTurn())
			{
				setCurrState(State.kStateLostTurn);
				m_timer.start(kAnnounceTime);
				return;
			}

			if (player.isAI())
			{
				setCurrState(State.kStateAnnouncingPlayer);
				m_timer.start(kAnnounceTime);
				m_pBoard.startSpin(kAnnounceTime);
			}
			else
			{
				HUD.ShowTopBar(tempStr);
				if (wedding)
				{
					startWaitState(nextState, time);
				}
                else if (weddingSpin || pensionSpin)
                {
                    setCurrState(State.kStatePowerBar);
                }
                else if (m_firstFreeLook)
                {
                    m_firstFreeLook = false;
                    setCurrState(State.kAnnouncingFreeLook);
                    Board.Instance.m_canPickSpace = true;
                    HUD.HideTopBar();
                }
                else
                {
                    setCurrState(State.kStatePowerBar);
					m_canRender = true;
				}
			}
		}

		/// <summary>
		/// Turn-order spin for m_currRoller, with the board following the roller. AI rollers get a
		/// message and an automatic spin after kAnnounceTime; humans get the power bar.
		/// </summary>
		protected virtual void announceCurrRoller()
		{
			if (m_isPNP)
			{
				announceCurrRollerPNP();
				return;
			}
			m_pBoard.setCurrPlayer(m_currRoller);
			HUD.EnableHud(false);
			string tempStr;
			if (m_pPlayers[m_currRoller].isAI())
			{
				string aiFirst = Localization.Instance.GetString("S_AI_FIRST");
				tempStr = aiFirst.Replace("\\0", m_pPlayers[m_currRoller].getName());
				HUD.SetMessage(tempStr, Hud.HudColor.kHudDefault);
				m_infoPopupTimer.start(kAnnounceTime);
				m_infoPopupIsOnTimer = true;
			}
			else
			{
				m_pBoard.centerOnSpinner();
				tempStr = Localization.Instance.GetString("S_PLYR_FIRST");
				HUD.ShowTopBar(tempStr);
			}

			if (m_pPlayers[m_currRoller].isAI())
			{
				setCurrState(State.kStateAnnouncingPlayer);
				m_timer.start(kAnnounceTime);
				m_pBoard.startSpin(kAnnounceTime);
			}
			else
			{
				setCurrState(State.kStatePowerBar);
				m_canRender = true;
			}
			HUD.setLeftPlayer(m_pPlayers[m_currRoller]);

			HUD.SetHudVisible(true);
		}

		/// <summary>
		/// PNP roller prompt: the roller's pass-and-play name plus the first-spin text, then the
		/// power bar.
		/// </summary>
		protected void announceCurrRollerPNP()
		{
			int playerColor = m_pPlayers[m_currRoller].getCarColor();
			m_pBoard.setCurrPlayer(m_currRoller);
			HUD.EnableHud(false);
			Player.makePassNPlayName(out m_tempStr, playerColor, true, true, true);
			m_tempStr += Localization.Instance.GetString("S_PLYR_FIRST");
			HUD.ShowTopBar(m_tempStr);

			m_pBoard.centerOnSpinner();
			m_canRender = true;

			setCurrState(State.kStatePowerBar);

			HUD.SetHudVisible(true);
		}

		/// <summary>
		/// Announces an AI's path choice; college waits in kStateAnnouncingAICollege for the
		/// camera, career goes through kStateAnnouncingAICareer to its job card. FF and Skip
		/// buttons show only on the college path.
		/// </summary>
		private void announceAIPath(bool college)
		{
			string tempStr;
			if (college == true)
			{
				string aiCollege = Localization.Instance.GetString("S_AICOLLEGE" + (m_pPlayers[m_currPlayer].getSex() == Player.kMale ? "_M" : "_F"));
				tempStr = aiCollege.Replace("\\0", m_pPlayers[m_currPlayer].getName());
				setCurrState(State.kStateAnnouncingAICollege);
				HUD.buttonFF.SetVisible(true);
				HUD.buttonSkip.SetVisible(true);
			}
			else
			{
				string aiCareer = Localization.Instance.GetString("S_AICAREER");
				tempStr = aiCareer.Replace("\\0", m_pPlayers[m_currPlayer].getName());
				setCurrState(State.kStateAnnouncingAICareer);
				HUD.buttonFF.SetVisible(false);
				HUD.buttonSkip.SetVisible(false);
			}

			HUD.ShowPopup(tempStr, false, false);
			m_infoPopupTimer.start(kAnnounceTime);
			m_infoPopupIsOnTimer = true;
		}

		/// <summary>
		/// Advances to the next player, wrapping to 0 and ending the path round on wrap. The new
		/// player waits in kStateWaitForAnim for the camera, and humans get a vibration and leave
		/// skip mode. A skip report, path choice, or an AI investment purchase may replace that
		/// state, and the game is saved.
		/// </summary>
		protected virtual void nextPlayer()
		{
			if(m_isPNP)
			{
				nextPlayerPNP();
				return;
			}
			m_currPlayer++;
			if (m_currPlayer >= m_numPlayers)
			{
				m_currPlayer = 0;
				m_choosingPaths = false;
			}
			Player player = m_pPlayers[m_currPlayer];
			HUD.setLeftPlayer(player);
			rankPlayers();

			if (m_rollingForFirst == false)
				setSoftkeys();

			m_pBoard.setCurrPlayer(m_currPlayer);
			m_waitForAnim = true;
			setCurrState(State.kStateWaitForAnim);

			if (player.isAI() == false)
			{
				SkipManager.Instance.SetSkipping(false, player.lostNextTurn());
				SoundManager.Instance.Vibrate(SoundManager.kVibrateTime);
				SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect);
				ShowCorrectAIOverlay();
			}
			else
			{
				if (player.getJob() != null)
				{
					HUD.buttonFF.SetVisible(true);
					HUD.buttonSkip.SetVisible(true);
				}
			}

			if (!player.isAI() && SkipManager.Instance.HasSkipToProcess())
			{
				setCurrState(State.kShowSkipReport);
			}
			else if (m_choosingPaths == true)
			{
				setCurrState(State.kStateChoosePath);
			}
			else if (player.isAI() == true)
			{
                HUD.HideTopBar();
				if (player.willBuyInvestment() == true)
				{
					// Random free slot among 0 to 8, retried while the slot is taken; the popup
					// shows it 1-based, so slot 2 appears as 3.
					int num = LifeEngine.Instance.rand() % 9;

					while (m_investNums[num] != 4)
						num = LifeEngine.Instance.rand() % 9;

					player.setInvestment(num);
					player.transactCash(-kInvestmentCost);
					m_investNums[num] = player.getCarColor();
					setCurrState(State.kStateShowAIInvestment);
					m_timer.start(kShowInvestmentTime);
					string NumStr = (num + 1).ToString();
					string aiInvest = Localization.Instance.GetString("S_AI_INVEST");
					m_scratchStr = aiInvest.Replace("\\0", player.getName());
					m_scratchStr = m_scratchStr.Replace("\\1", NumStr);
					HUD.ShowPopup(m_scratchStr, false, false);
					m_infoPopupTimer.start(kShowAIJobTime);
					m_infoPopupIsOnTimer = true;
				}

			}

			// save game
			saveGame();
		}

		/// <summary>
		/// PNP advance: no camera wait; the HUD asks the next person to take the device and
		/// kStatePNPNextPlayerWait handles the handover. m_showingPlayerId is set so
		/// doNextPlayerPNP does not announce right away.
		/// </summary>
		protected void nextPlayerPNP()
		{
			HUD.HidePopup();

			// advance the player
			m_currPlayer++;
			if (m_currPlayer >= m_numPlayers)
			{
				m_currPlayer = 0;
				m_choosingPaths = false;
			}

			Player player = m_pPlayers[m_currPlayer];

			setCurrState(State.kStatePNPNextPlayerWait);
			Player.makePassNPlayName(out m_tempStr, player.getCarColor(), true, true, true);
			m_tempStr += Localization.Instance.GetString("S_IT_IS_NOW");
			HUD.SetMessage(m_tempStr, Hud.HudColor.kHudDefault);
			m_pBoard.setCurrPlayer(m_currPlayer);
			m_showingPlayerId = true;
			if (player.isRetired())
				Camera.Instance.PanToSpinner(false);

			// save game
			saveGame();
		}

		/// <summary>
		/// PNP turn-order step per roller over three calls: the first opens card choice, the second
		/// shows the cards, the third moves to the next roller. The spin value is stored on every
		/// call.
		/// </summary>
		void doSpinForFirstStuffPNP()
		{
			m_pPlayers[m_currRoller].SetSpinEnabled(false);

			m_rollOrder[m_currRoller] = m_pBoard.getSpinnerValue();

			if (m_showingInitialSTWCards[m_currRoller] 
				== ShowSTWStatus.kChooseSTWCards)
			{
				// choose
				chooseInitialSTWCards();
				m_showingInitialSTWCards[m_currRoller] = ShowSTWStatus.kShowSTWCards;
			}
			else if (m_showingInitialSTWCards[m_currRoller] 
				== ShowSTWStatus.kShowSTWCards)
			{
				// show
				showInitialSTWCards();
				m_showingInitialSTWCards[m_currRoller] = ShowSTWStatus.kSTWDone;
			}
			else
			{
				// done
				++m_currOrder;
				++m_currRoller;
				int newIDX = 0;

				if (m_currRoller >= m_numPlayers)
				{
					// Order by repeated maximum: each pass takes the highest remaining roll, moves
					// that temp player to the next m_pPlayers slot and marks its roll -1. Ties go
					// to the lower index because of the strict >. Rolls {3, 7, 7, 1} give order 1,
					// 2, 0, 3.
					for (int i = 0; i < m_numPlayers; i++)
					{
						int highest = -10;
						int highIdx = -1;
						for (int c = 0; c < m_numPlayers; c++)
						{
							if (m_rollOrder[c] > highest)
							{
								highest = m_rollOrder[c];
								highIdx = c;
							}
						}

						m_pPlayers[newIDX] = m_pTempPlayers[highIdx];
						m_pTempPlayers[highIdx] = null;
						newIDX++;
						m_rollOrder[highIdx] = -1;
					}

					m_rollingForFirst = false;
					m_pBoard.setNumPlayers(m_numPlayers);
					preparePlayers();
					saveGame();
				}
				else
				{
					announceCurrRoller();
				}
			}
		}

		/// <summary>
		/// Single-device turn-order step: records the roll and announces the next roller, or, after
		/// the last one, orders players by roll as in the PNP version and prepares them.
		/// </summary>
		private void doSpinForFirstStuff()
		{
			if (m_isPNP)
			{
				doSpinForFirstStuffPNP();
				return;
			}
			m_rollOrder[m_currRoller] = m_pBoard.getSpinnerValue();

			++m_currOrder;
			++m_currRoller;
			int newIDX = 0;

			if (m_currRoller >= m_numPlayers)
			{
				for (int i = 0; i < m_numPlayers; i++)
				{
					int highest = -10;
					int highIdx = -1;
					for (int c = 0; c < m_numPlayers; c++)
					{
						if (m_rollOrder[c] > highest)
						{
							highest = m_rollOrder[c];
							highIdx = c;
						}
					}

					m_pPlayers[newIDX] = m_pTempPlayers[highIdx];
					m_pTempPlayers[highIdx] = null;
					newIDX++;
					m_rollOrder[highIdx] = -1;
				}

				m_rollingForFirst = false;
				m_pBoard.setNumPlayers(m_numPlayers);
				preparePlayers();
				saveGame();
			}
			else
			{
				announceCurrRoller();
			}
		}

		private void setSoftkeys()
		{
			HUD.isShowingInfoPopupText();
		}

		/// <summary>
		/// Leaves for the main menu. Quitting during the opening flow deletes the save; later the
		/// save is flushed unless the trial has ended. Board and HUD are finalized, references
		/// dropped, and pending gestures drained so a touch does not land in the menu.
		/// </summary>
		public void Quit()
		{
			// delete save file if we quit out of opening flow
			if (m_rollingForFirst || m_currState == State.kStateRollForStart || m_currState == State.kStateInit || m_currState == State.kStateShowOtherPlayers)
				SaveGame.deleteSaveFile();
			else if (!LifeEngine.Instance.TrialEnded)
				m_pSaveGame.flushToDisk();

			Board.Instance.finalize();
			HUD.finalize();

			for (int i = 0; i < kMaxNumPlayers; i++)
			{
				m_pPlayers[i] = null;
			}
			HUD = null;

			m_pLifeCardPile = null;
			m_pCareerCards = null;
			m_pCollegeCareerCards = null;
			m_pShareTheWealthCardPile = null;
			m_pSaveGame = null;

			// flush the gesture queue or we will see a touch hit in the main menu
			while (TouchPanel.IsGestureAvailable)
			{
				TouchPanel.ReadGesture();
			}
			TouchPanel.EnabledGestures = GestureType.None;

			m_canRender = false;
			FGModeManager.Instance.setMode("ModeMainMenu");
			setCurrState(State.kStateQuitting);
		}

		/// <summary>
		/// Applies a character's name and sex, starting pegs and car color; a retired player's car
		/// fades out at once.
		/// </summary>
		protected void setCarAndPortrait(Player pPlayer, int color, Player.Character character)
		{
			pPlayer.setNameAndSex(character);

			pPlayer.spawnInitialPegs();
			pPlayer.setColor(color);

			if (pPlayer.isRetired())
			{
				pPlayer.getCar().Fade(true, 0);
			}
		}

		/// <summary>
		/// Retirement step 1: pan to the player's car and wait kTimeToCentreOnPeg.
		/// </summary>
		private void Retire_centreOnPeg()
		{
			// they have chosen home we animate it, after camera centres
			Camera.Instance.PanToPeg(m_pPlayers[m_currPlayer].getCar());
			m_retireState = EStateRetire.kCentreOnPeg;
			m_retireTimer.start(ModeRetire.kTimeToCentreOnPeg);
		}

		/// <summary>
		/// Retirement step 2: read the chosen home from the engine hack value, tell every other PNP
		/// player through an event, start the peg jump and wait kTimeToStartFade.
		/// </summary>
		private void Retire_animToHome()
		{
			// animate out towards home pit box
			int homeChosen = LifeEngine.Instance.GetHackVal();

			m_retireHome = homeChosen;
			if (m_isPNP)
			{
				for (int i = 0; i < m_numPlayers; i++)
				{
					if (i != m_currPlayer)
					{
						m_pPlayers[i].addEvent(new Event(
							m_pPlayers[m_currPlayer].getPassNPlayId(),
							(int)Event.EventType.kRetired, 
							m_retireHome));
					}
				}
			}
			m_pPlayers[m_currPlayer].getCar().StartRetirePegJump(m_retireHome);

			// setup state and timer
			m_retireState = EStateRetire.kAnimToHome;
			m_retireTimer.start(ModeRetire.kTimeToStartFade);
		}

		/// <summary>
		/// Takes the largest life token from the board only for the kMillionEstates home with
		/// tokens left; m_retireTookLifeToken records whether one was taken.
		/// </summary>
		private void Retire_handleLifeToken()
		{
			// handle giving the player a life token
			m_retireTookLifeToken = false;
			if (m_retireHome == kMillionEstates)
			{
				if (Board.Instance.m_pMillionTokens.Count > 0)
				{
					ModeRetire.takeLargestLifeToken(m_pPlayers[m_currPlayer], Board.Instance.m_pMillionTokens);
					m_retireTookLifeToken = true;
				}
			}
		}

		/// <summary>
		/// Retirement step 3: show the player in the home for kRetireAnimDuration; the popup
		/// appears only for kMillionEstates.
		/// </summary>
		private void Retire_showHome()
		{
			// done their fade?  show them in their retirement home
			m_retireTimer.start(ModeRetire.kRetireAnimDuration);
			m_retireState = EStateRetire.kShowHome;

			// show the popup
			if (m_retireHome == kMillionEstates)
				m_eventPopup.ShowRetirePopup("S_MILLION");
		}

		//========================================================================
		//========================================================================
		public void UpdateRetire()
		{
			// Retirement sequence: kInit, kCentreOnPeg (timer and camera both done), kAnimToHome
			// (fade once, then show home), kShowHome, kFinished. kChooseHome and kShowStats wait
			// for UI events to change the state.
			switch (m_retireState)
			{
				case EStateRetire.kInit:
				{
					Retire_centreOnPeg();
				} break;
				case EStateRetire.kCentreOnPeg:
				{
					if (m_retireTimer.isOver() && Camera.Instance.DestinationReached())
					{
						Retire_animToHome();
						Retire_handleLifeToken();
					}
				} break;
				case EStateRetire.kAnimToHome:
				{
					if (m_retireTimer.isOver())
					{ 
						if(m_retireFadeStarted == false)
						{
							m_pPlayers[m_currPlayer].getCar().Fade(true, ModeRetire.kPegFadeTime);
							m_retireFadeStarted = true;
						}

						Retire_showHome();
					}
				} break;
				case EStateRetire.kShowHome:
				{
					// show them in their retirement home
					// for a bit
					if (m_retireTimer.isOver())
						m_retireState = EStateRetire.kFinished;
				} break;
				case EStateRetire.kFinished:
				{
				} break;
				case EStateRetire.kChooseHome:
				case EStateRetire.kShowStats:
				{
					// wait for ui events
				} break;
			}
		}

		/// <summary>
		/// Opens the player choice screen over the game and moves to kStateShowOtherPlayers;
		/// activate sets up the players when it returns.
		/// </summary>
		protected virtual void choosePlayers()
		{
			if (m_isPNP)
			{
				choosePlayersPNP();
				return;
			}
			int hudVal = 2;
			FGModeManager.Instance.StopTimer();
			LifeEngine.Instance.InitModeChoosePlayer(m_pPlayers, HUD, -1, hudVal);
			FGModeManager.Instance.pushMode("ModeChoosePlayer");
			setCurrState(State.kStateShowOtherPlayers);
		}

		/// <summary>
		/// PNP setup fills m_playerInfo through the engine; kStateRollForStart waits until it
		/// reports a player count.
		/// </summary>
		protected void choosePlayersPNP()
		{
			LifeEngine.Instance.InitModePNPChoosePlayers(m_pPlayers, HUD, ref m_playerInfo);
			FGModeManager.Instance.pushMode("ModeChoosePlayer");

			setCurrState(State.kStateRollForStart);
		}

		/// <summary>
		/// Marks players as set up. For single-device games the initial call only sets that flag;
		/// the real setup runs on return from the choice screen. Its hack value packs color in bits
		/// 16-23, human index in 8-15 and player count in 0-7, so 0x010203 gives color 1, human
		/// index 2 and 3 players; -3 quits.
		/// </summary>
		protected virtual void setupPlayers(bool initial)
		{
			setUped = true;
			if (m_isPNP)
			{
				setupPlayersPNP(initial);
				return;
			}
			if (initial)
				return;

			int hackResult = LifeEngine.Instance.GetHackVal();

			if (hackResult == -3)
			{
				Quit();
				return;
			}

			int color = (hackResult & 0xFF0000) >> 16;
			int humanIdx = (hackResult & 0x00FF00) >> 8;
            m_numPlayers = (hackResult & 0x0000FF);

            m_humanIdx = humanIdx;
			m_playerColor = color;

			m_currRoller = 0;
			m_rollingForFirst = true;
			m_currOrder = 0;

			for (int i = 0; i < kMaxNumPlayers; i++)
			{
				m_pPlayers[i] = null;
				m_rollOrder[i] = -1;
			}

			for (int i = 0; i < m_numPlayers; i++)
			{
				m_pPlayers[i] = m_pTempPlayers[i];
				// PNP uses pass-n-play Id to identify the order n turns
				m_pPlayers[i].setPassNPlayId(i );
			}
			// The last non-AI player found sets m_humanIdx.
			for (int i = 0; i < m_numPlayers; i++)
			{
				if (m_pPlayers[i].isAI() == false)
					m_humanIdx = i;
			}

			configureHudOverlay();
		}

		/// <summary>
		/// PNP setup from m_playerInfo: every player is human, ids follow slot order, temp slots
		/// mirror the players for the order spin, and roll state is reset.
		/// </summary>
		protected void setupPlayersPNP(bool initial)
		{
			if (initial == false)
				return;
			m_numPlayers = m_playerInfo.m_numPlayers;
			for (int i = 0; i < m_numPlayers; i++)
			{
				setCarAndPortrait(m_pPlayers[i], m_playerInfo.m_colorChoices[i], (Player.Character)m_playerInfo.m_characterChoices[i]);
				m_pPlayers[i].setAI(false);
				m_pPlayers[i].setPassNPlayId(i );
				m_pPlayers[i].setCharacter((Player.Character)m_playerInfo.m_characterChoices[i]);
				m_pPlayers[i].setColor(m_playerInfo.m_colorChoices[i]);
				m_pTempPlayers[i] = m_pPlayers[i];
			}
			for (int i = m_numPlayers; i < kMaxNumPlayers; i++)
			{
				m_pPlayers[i] = null;
			}

			for (int i = 0; i < kMaxNumPlayers; i++)
			{
				m_rollOrder[i] = -1;
			}

			m_currRoller = 0;
			m_rollingForFirst = true;
			m_currOrder = 0;
			m_showingPlayerId = false;

			configureHudOverlay();
		}

		/// <summary>
		/// Hands the device to the current PNP player: queued events come first, one per call
		/// through processEvent; otherwise the turn is announced and started.
		/// </summary>
		protected virtual void PNPNextPlayer()
		{
			if (m_isPNP)
			{
				// back in RL pass it around to the next player
				m_showingPlayerId = false;

				if (m_pPlayers[m_currPlayer].eventPending())
				{
					processEvent();
				}
				else
				{
					announceCurrPlayer();
					startTurn();
				}
			}
		}

		/// <summary>
		/// Runs once turn order is settled: players go into the game, ranks follow the new order,
		/// the human index is found, unused slots are cleared, and path choice starts.
		/// </summary>
		protected virtual void preparePlayers()
		{
			if (m_isPNP)
			{
				preparePlayersPNP();
				return;
			}

			// center the camera so it is good to go when it animates in
			m_pBoard.centerOnSpinner();

			m_currPlayer = 0;

			// do rank order
			for (int i = 0; i < m_numPlayers; i++)
			{
				// got to put all our players in the game
				m_pPlayers[i].putInGame();

				// get our human index
				if (m_pPlayers[i].isAI() == false)
				{
					m_humanIdx = i;
				}
				m_pPlayers[i].setRank(i);
			}

			for (int i = m_numPlayers; i < kMaxNumPlayers; i++)
			{
				m_pPlayers[i] = null;
			}

			m_pBoard.setHumanIndex(m_humanIdx);

			configureHudOverlay();
			m_pBoard.setCurrPlayer(m_currPlayer);

			setCurrState(State.kStateChoosePath);
		}

		/// <summary>
		/// Sets kStateChoosePath first, which restarts m_timer at zero, then switches to the
		/// handover wait with the it-is-now message; each player's opening card status becomes show
		/// cards.
		/// </summary>
		protected void preparePlayersPNP()
		{
			setCurrState(State.kStateChoosePath);
			// center the camera so it is good to go when it animates in
			m_pBoard.centerOnSpinner();
			m_currPlayer = 0;
			for (int i = 0; i < m_numPlayers; i++)
			{
				m_pPlayers[i].putInGame();
				m_pPlayers[i].setRank(i);
				m_showingInitialSTWCards[i] = ShowSTWStatus.kShowSTWCards;
			}
			for (int i = m_numPlayers; i < kMaxNumPlayers; i++)
			{
				m_pPlayers[i] = null;
			}
			m_pBoard.setIsPNP();
			setCurrState(State.kStatePNPNextPlayerWait);
			Player.makePassNPlayName(out m_tempStr, m_pPlayers[m_currPlayer].getCarColor(), true, true, true);
			m_tempStr += Localization.Instance.GetString("S_IT_IS_NOW");
			HUD.SetMessage(m_tempStr, Hud.HudColor.kHudDefault);
			m_pBoard.setCurrPlayer(m_currPlayer);
			configureHudOverlay();
		}

		protected virtual void doLoseTurn()
		{
			if (m_isPNP)
			{
				doLoseTurnPNP();
				return;
			}
			nextPlayer();
			announceCurrPlayer();
		}

		/// <summary>
		/// In PNP, losing a turn only advances; the handover announces the next player.
		/// </summary>
		protected void doLoseTurnPNP()
		{
			nextPlayer();
		}

		/// <summary>
		/// Starts a PNP turn: in the path round it waits for a tap, and afterwards an AI may buy a
		/// free investment slot as in nextPlayer. The game is saved either way.
		/// </summary>
		void startTurn()
		{
			m_pBoard.setCurrPlayer(m_currPlayer);
			if (m_choosingPaths == true)
			{
				if(m_isPNP == true)
					setCurrState(State.kWaitForPlayerTap);
				else
					setCurrState(State.kStateChoosePath);
			}

			Player player = m_pPlayers[m_currPlayer];

			if (m_choosingPaths == false
				&& player.isAI() == true && player.willBuyInvestment() == true)
			{
				int num = LifeEngine.Instance.rand() % 9;

				while (m_investNums[num] != 4)
					num = LifeEngine.Instance.rand() % 9;

				player.setInvestment(num);
				player.transactCash(-kInvestmentCost);
				m_investNums[num] = player.getCarColor();
				setCurrState(State.kStateShowAIInvestment);
				m_timer.start(kShowInvestmentTime);
				m_scratchStr = Localization.Instance.GetString("S_AI_INVEST");
				m_scratchStr = m_scratchStr.Replace("\\0", player.getName());
				m_scratchStr = m_scratchStr.Replace("\\1", (num + 1).ToString());
				HUD.ShowPopup(m_scratchStr, false, false);
			}

			// save game
			saveGame();
		}

		/// <summary>
		/// Shows the next queued event for the current player as a popup with the HUD disabled;
		/// Popup_Click continues from kStateShowEvent.
		/// </summary>
		void processEvent()
		{
			Event ev = m_pPlayers[m_currPlayer].getNextEvent();
			string tempStr = "";
			// translate
			ev.toText(out tempStr, m_pPlayers, HUD);
			// show/store
			HUD.ShowPopup(tempStr, false, false);
			HUD.EnableHud(false);
			// go to state kStateShowEvent
			setCurrState(State.kStateShowEvent);
		}

		/// <summary>
		/// Status screen subject: the device holder in PNP, else the local human.
		/// </summary>
		protected virtual Player getPlayerForStatus()
		{
			if(m_isPNP)
				return m_pPlayers[m_currPlayer];
			return m_pPlayers[m_humanIdx];
		}

		/// <summary>
		/// Ends a turn: saves, gives another spin when the car has stopped on any space but a
		/// retire space, else passes play. Since nextPlayer leaves m_waitForAnim set, this
		/// announces only while skipping; otherwise kStateWaitForAnim announces once the camera
		/// arrives.
		/// </summary>
		protected virtual void doNextPlayer()
		{
			if (m_isPNP)
			{
				doNextPlayerPNP();
				return;
			}
			// save game (so we get any player changes)
			saveGame();

			// if we are sitting on your peg, take a spin again
			if (m_pPlayers[m_currPlayer].getCar().IsStopped() && m_pPlayers[m_currPlayer].getCar().GetSpace().m_spaceType != BoardSpace.SpaceType.kRetire)
			{
				HUD.SetCurrPlayer(m_pPlayers[m_currPlayer].getCharacter(), true);
				announceCurrPlayer(true);
				return;
			}

			nextPlayer();

			if (SkipManager.Instance.IsSkipping()) // if we are in skip mode dont wait for a click
				m_waitForAnim = false;

			if ( m_choosingPaths == false 
				&& ( m_currState != State.kStateShowAIInvestment )
				&& (m_currState != State.kStatePNPNextPlayerWait)
				&& m_waitForAnim == false)
            {
				announceCurrPlayer();
            }
		}

		/// <summary>
		/// nextPlayer routes to nextPlayerPNP, which sets m_showingPlayerId, so the announcement
		/// waits for the handover.
		/// </summary>
		protected void doNextPlayerPNP()
		{
			// save game (so we get any player changes)
			saveGame();

			// if we are sitting on your peg, take a spin again
			if (m_pPlayers[m_currPlayer].getCar().IsStopped() && m_pPlayers[m_currPlayer].getCar().GetSpace().m_spaceType != BoardSpace.SpaceType.kRetire)
			{
				announceCurrPlayer(true);
				return;
			}
			nextPlayer();
			if (m_choosingPaths == false && ( m_currState != State.kStateShowAIInvestment ) && m_showingPlayerId == false)
			{
				announceCurrPlayer();
			}
		}

		protected virtual void announceCurrPlayer()
		{
			announceCurrPlayer(false);
		}

		/// <summary>
		/// PNP saves append m_showingPlayerId after the common data; loadSpecific reads it back
		/// under the same flag.
		/// </summary>
		protected void saveSpecific(BinaryWriter pWriter)
		{
			if (m_isPNP)
			{
				pWriter.Write(m_showingPlayerId);
			}
		}

		protected void loadSpecific(BinaryReader pReader)
		{
			if (m_isPNP)
			{
				m_showingPlayerId = pReader.ReadBoolean();
			}
		}

		/// <summary>
		/// Turns hold time into spin strength: clamp to 250..2000 ms, then percent = 100 * time /
		/// 1750. A 1000 ms hold gives 57; the cap gives 114.
		/// </summary>
		private void doSpin()
		{
			m_timerStarted = false;
			int time = m_spinTimer.elapsedTime();
			if (time < kMinSpinTime)
			{
				time = kMinSpinTime;
			}
			else if (time > kMaxSpinTime)
			{
				time = kMaxSpinTime;
			}
			int timebase = kMaxSpinTime - kMinSpinTime;
			int percent = 100 * time / timebase;

			HUD.hideInfoPopupText();
			HUD.hideArrowPopupText();
			HUD.HidePopup();

			m_pBoard.startSpin(250, percent);
			setCurrState(State.kStateSpinning);
        }

		public State GetCurrState()
		{
			return m_currState;
		}

		/// <summary>
		/// Sets the state and runs its entry effects: free look pans to the car or spinner, the
		/// power bar readies the tap-to-play HUD and pans to the spinner, path choice restarts
		/// m_timer at zero, the map pushes its mode, and the skip report falls through to path
		/// choice or an announcement when nothing is queued. Other states only change the value.
		/// </summary>
		public void setCurrState(State nextState)
		{
			m_currState = nextState;
			switch (m_currState)
			{
				case State.kStateFreeLook:
					{
						if (m_pPlayers[m_currPlayer].isRetired())
						{
							Camera.Instance.PanToSpinner(true);
						}
						else
						{
							Car car = m_pPlayers[m_currPlayer].getCar();
							Camera.Instance.PanToCar(car, true);
						}
						HUD.ShowSpinButton();
					} break;
				//Enabled key
				case State.kStatePowerBar:
                    {
						m_pPlayers[m_currPlayer].getCar().IsPlaced();
						HUD.SetHudMode(Hud.HudMode.kHudTapToPlay);
						HUD.m_nextHudMode = Hud.HudMode.kHudNormal;
						HUD.ShowHud();
						m_powerBarPos = 0;
						HUD.hideArrowPopupText();

						// the value is negative when spinning FAST
						// but for other purpose it is used for
						// random spin , so we reset it to 0
						int boardResult = m_pBoard.getSpinnerValue();
						if (boardResult == -1)
							boardResult = 0;

						Camera.Instance.PanToSpinner(false);
					} break;
				//Disabled key
				case State.kStateSpinning:
					{
						HUD.hideSpinner();
					} break;
				//Enabled key and softkey is info
				case State.kStateChoosePath:
					{
						m_timer.start(0);
					} break;
				case State.kStateShowJob:
					{
						HUD.hideArrowPopupText();
						HUD.hideInfoPopupText();
						HUD.HidePopup();
					} break;
				case State.kStateMap:
					{
                        FGModeManager.Instance.pushMode("FGModeMap");
                    } break;
				case State.kAnnouncingFreeLook:
				{
					HUD.ShowTutorial3();
					Car car = m_pPlayers[m_currPlayer].getCar();
				}break;
				case State.kShowSkipReport:
					if (SkipManager.Instance.HasSkipToProcess())
					{
						Camera.Instance.PanToSpinner(false);
						PopulateSkipReport();
						HUD.setforceHideHUD(true);
					}
					else if (m_choosingPaths == true)
						setCurrState(State.kStateChoosePath);
					else
						announceCurrPlayer();
					break;
				case State.kWaitForPlayerTap:
					{
						HUD.SetHudMode(Hud.HudMode.kHudTapToPlay); 
					} break;
			}
		}

		/// <summary>
		/// Fills the skip report with the manager's entries and makes it the active sub-mode;
		/// returns false without changes when there are none.
		/// </summary>
		private bool PopulateSkipReport()
		{
			List<string> list = SkipManager.Instance.GetRaports();

			if (list.Count == 0)
				return false;

			this.HUD.SetHudMode(Hud.HudMode.kHudHide);

			m_skipRaport.init();
			m_skipRaport.Clear();
			for (int i = 0; i < list.Count; i++)
			{
				m_skipRaport.AddToRapport(list[i]);
			}
			m_activeMode = m_skipRaport;
			return true;
		}

		/// <summary>
		/// Ranks by net worth, highest first, with a bubble sort over index pairs. Worths {50, 80,
		/// 20} give ranks 1, 0, 2. Equal worths keep index order since only strictly smaller values
		/// move.
		/// </summary>
		protected void rankPlayers()
		{
			int[] netWorths = new int[kMaxNumPlayers];
			int[] idx = new int[kMaxNumPlayers];
			for (int i = 0; i < kMaxNumPlayers; i++)
			{
				netWorths[i] = -1;
				idx[i] = i;
			}
			for (int i = 0; i < m_numPlayers; i++)
			{
				netWorths[i] = m_pPlayers[i].calcNetWorth();
			}
			for (int i = 0; i < m_numPlayers; i++)
			{
				for (int j = m_numPlayers - 1; j > i; j--)
				{
					if (netWorths[j - 1] < netWorths[j])
					{
						int num = netWorths[j];
						netWorths[j] = netWorths[j - 1];
						netWorths[j - 1] = num;
						num = idx[j];
						idx[j] = idx[j - 1];
						idx[j - 1] = num;
					}
				}
			}
			for (int i = 0; i < m_numPlayers; i++)
			{
				m_pPlayers[idx[i]].setRank(i);
			}
		}

		/// <summary>
		/// Opens the status screen on the share-the-wealth page, disables the spinner, and parks
		/// the event popup at y = 480, just below the 480-pixel screen.
		/// </summary>
		private void OnHUDSTW()
		{
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect);
			Spinner.Instance.SetEnable(false);
			EnterStatusScreen(ModeStatusNew.StatusMode.kEnterShareTheWealth);
			m_eventPopup.Deactivate();
			m_eventPopup.SetPos(new Vector2(0, 480));
			Board.Instance.HideMarker();
			Board.Instance.m_canPickSpace = false;
		}

		/// <summary>
		/// Ignored while a HUD popup is showing.
		/// </summary>
		private void OnPlayerPortrait()
		{
			if (HUD.popup.IsVisible())
			{
				return;
			}

			SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect);

			ShowPlayersChooseScreen();
			Board.Instance.m_canPickSpace = false;
			m_activeMode = null;
		}

		/// <summary>
		/// Investment screen for human players only; the HUD, event popup and space picking are put
		/// away while it is open.
		/// </summary>
		private void onHUDInvestment()
		{
			if (m_pPlayers[m_currPlayer].isAI())
				return;

			SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect);
			Spinner.Instance.SetEnable(false);
			m_modeInvestment.init(m_pPlayers[m_currPlayer], m_investNums, false);
			m_activeMode = m_modeInvestment;
			HUD.HideHud();
			HUD.HideTopBar();
			m_eventPopup.Deactivate();
			m_eventPopup.SetPos(new Vector2(0, 480));
			Board.Instance.m_canPickSpace = false;
			Board.Instance.HideMarker();
		}

		/// <summary>
		/// Status screen for the roller while spinning for first, else the current player;
		/// kEnterInvest deactivates it right after init.
		/// </summary>
		private void EnterStatusScreen(ModeStatusNew.StatusMode aMode)
		{
			// get the player

			Player pppPlayer = m_pPlayers[m_rollingForFirst == true ? m_currRoller : m_currPlayer];

			if (pppPlayer.hasInvestment() == false)
				SoundManager.Instance.PlaySound(SoundManager.Sounds.eMenuOpen);

			int showStatus = 0;

			if (m_rollingForFirst)
				showStatus = 1;

			m_modeStatus.init(HUD, pppPlayer, true, m_investNums, showStatus, aMode);

			m_activeMode = m_modeStatus;

			if (aMode == ModeStatusNew.StatusMode.kEnterInvest)
			{
				m_modeStatus.Deactivate();
			}

			HUD.HideHud();
			HUD.HideTopBar(true);
		}

		/// <summary>
		/// Opens the opening card picker for the roller in PNP or the current player otherwise; PNP
		/// moves to kShowInitialSTW so tick resumes after the picker closes.
		/// </summary>
		protected void chooseInitialSTWCards()
		{
			TouchPanel.EnabledGestures = GestureType.Tap | GestureType.FreeDrag | GestureType.Pinch | GestureType.DragComplete;
			m_modeChooseSTW.init(this.m_pShareTheWealthCardPile, m_pPlayers[m_isPNP ? m_currRoller : m_currPlayer], 6);
			this.m_activeMode = m_modeChooseSTW;

			Camera.Instance.PanToSpinner(false);

			if (m_isPNP)
			{
				setCurrState(State.kShowInitialSTW);
			}
		}

		protected void showInitialSTWCards()
		{
			HUD.SetHudMode(Hud.HudMode.kHudHide);
			m_modeShowSTW.init(m_pPlayers[m_isPNP ? m_currRoller : m_currPlayer].getShareTheWealthCards(), false, true, true, true);
			this.m_activeMode = m_modeShowSTW;

			Spinner.Instance.SetEnable(false);

			Camera.Instance.PanToSpinner(false);

			if (m_isPNP)
			{
				setCurrState(State.kShowInitialSTW);
			}

		}

		/// <summary>
		/// Taps on HUD popups, ignored while a timed popup runs. Depending on state it ends the
		/// card announcement, moves the tutorial to wealth info, confirms a PNP handover, enters
		/// free look, or continues after an event, announcing the player when no events remain and
		/// paths are settled.
		/// </summary>
		private void Popup_Click()
		{
			if (m_infoPopupIsOnTimer)
				return;
			HUD.HidePopup();
			if (m_currState != State.kAnnouncingFreeLook)
				HUD.buttonSpin.SetFlick(false);

			if (m_currState == State.kAnnouncingSTW)
			{
				hidePopup();
			}
			else if (m_currState == State.kStateShowingTutorial)
			{
				setCurrState(State.kAnnouncingSTW1);
			}
			else if (m_currState == State.kStatePNPNextPlayerAcknowledge)
			{
				setCurrState(State.kStatePNPNextPlayerWait);
			}
			else if (m_currState == ModeGame.State.kAnnouncingFreeLook)
			{
                HUD.SetMapButtonText(Localization.Instance.GetString("S_MAP"));
                HUD.EnableHud(true);
                HUD.SetHudMode(Hud.HudMode.kHudNormal);
                HUD.buttonSpin.SetFlick(true);
				setCurrState(ModeGame.State.kStateFreeLook);
			}
			else if (m_currState == ModeGame.State.kStateShowEvent)
			{
				bool needsFinish = !m_pPlayers[m_currPlayer].eventPending() && !m_choosingPaths;
				PNPNextPlayer();
				if (needsFinish)
				{
					announceCurrPlayer();
				}
			}
		}

		/// <summary>
		/// Tutorial steps set m_firstFreeLook so the next human announcement opens free look
		/// instead of the power bar.
		/// </summary>
		private void showTutorial()
		{
			Spinner.Instance.SetEnable(false);
			HUD.ShowTutorial();
			m_timer.start(1200);
			m_firstFreeLook = true;
		}

		public void showTutorial2()
		{
			HUD.ShowTutorial2();
			m_timer.start(1200);

			if (LifeEngine.Instance.shouldShowTutorial() && !m_isPNP)
            {
                m_firstFreeLook = true;
            }
		}

		public void showWealthInfo()
		{
			HUD.ShowWealthPopup();
			m_timer.start(4200);

			m_firstFreeLook = true;
		}

		private void hideTutorial()
		{
			LifeEngine.Instance.setShowedTutorial(true);
			HUD.HidePopup();
			setCurrState(State.kAnnouncingSTW);
		}

		private void showPopup(string pString)
		{
			HUD.SetHudMode(Hud.HudMode.kHudHide);
			HUD.ShowPopup(Localization.Instance.GetString(pString), false, false);
			HUD.setforceHideHUD(true);
			m_timer.start(1200);
		}

		/// <summary>
		/// Clears forced HUD hiding and popups and restarts m_timer with zero duration.
		/// </summary>
		private void hidePopup()
		{
			HUD.setforceHideHUD(false);
			HUD.hideInfoPopupText();
            HUD.HidePopup();
			HUD.setforceHideHUD(false);
			m_timer.start(0);
		}

		/// <summary>
		/// HUD player order and car colors follow m_pPlayers, so this is called after each reorder.
		/// </summary>
		protected void configureHudOverlay()
		{
			// reorder the players
			HUD.SetupPlayerOrder(m_pPlayers, m_numPlayers);

			// color the cars
			for (int i = 0; i < m_numPlayers; i++)
			{
				m_pPlayers[i].getCar().SetColor((Car.Color)m_pPlayers[i].getCarColor(), contentManager);
			}
		}

		/// <summary>
		/// m_NextState is set after setCurrState; kStateWait has no entry effect, so that order is
		/// harmless.
		/// </summary>
		private void startWaitState(int pNextState, int pTime)
		{
			setCurrState(State.kStateWait);
			m_NextState = pNextState;
			m_timer.start(pTime);
		}

		/// <summary>
		/// After a load the top bar text is rebuilt for the current player.
		/// </summary>
		protected virtual void SetEmergencySpinnerTitle()
		{
			if(m_isPNP)
			{
				SetEmergencySpinnerTitlePNP();
				return;
			}

			Player player = m_pPlayers[m_currPlayer];
			
			string tempStr;
			if (player.isAI())
			{
				string aiTurn = Localization.Instance.GetString("S_TURN_2_SPIN");
				tempStr = aiTurn.Replace("\\0", player.getName());
				HUD.ShowTopBar(tempStr);
			}
			else
			{
				HUD.ShowTopBar(Localization.Instance.GetString("S_PLY_TRN"));
			}

		}

		protected void SetEmergencySpinnerTitlePNP()
		{
			string PNPStr = "";
			Player player = m_pPlayers[m_currPlayer];
			if (player != null)
				Player.makePassNPlayName(out PNPStr, player.getCarColor(), true, true, true);
			PNPStr += Localization.Instance.GetString("S_PLY_TRN");
			HUD.ShowTopBar(PNPStr);
		}

		/// <summary>
		/// On loading a PNP handover acknowledgement, the it-is-now popup is shown again.
		/// </summary>
		protected virtual void LoadGameCheckStates()
		{
			if (m_isPNP)
			{
				switch(m_currState)
				{
					default:	break;		
					case ModeGame.State.kStatePNPNextPlayerAcknowledge:
					{
						Player.makePassNPlayName(out m_tempStr, m_pPlayers[m_currPlayer].getCarColor(), true, true, true);
						m_tempStr += Localization.Instance.GetString("S_IT_IS_NOW");
						HUD.ShowPopup(m_tempStr, false, false);
						m_pBoard.setCurrPlayer(m_currPlayer);
						m_showingPlayerId = true;
					}break;
				}
			}
		}

		/// <summary>
		/// States in which saveGame may write; both groups return true, and any other state returns
		/// false so nothing is saved.
		/// </summary>
		private bool CheckLoadingStates()
		{
			switch (m_currState)
			{
				case ModeGame.State.kStateFreeLook:
				case ModeGame.State.kStateSpinning:
				case ModeGame.State.kStateChoosePath:
				case ModeGame.State.kStateShowJob:
				case ModeGame.State.kStateLookAhead:
				case ModeGame.State.kStatePowerBar:
				case ModeGame.State.kShowingJobCards:
				case ModeGame.State.kStateMap:
				case ModeGame.State.kAnnouncingSTW:
				case ModeGame.State.kAnnouncingFreeLook:
				case ModeGame.State.kShowSkipReport:
				case ModeGame.State.kStateWaitForAnim:
				case ModeGame.State.kWaitForPlayerTap:
					return true;
				case ModeGame.State.kStateMoving:
				case ModeGame.State.kStatePlayerLostJob:
				case ModeGame.State.kStateAnnouncingPlayer:
				case ModeGame.State.kStateAnnouncingAICollege:					
				case ModeGame.State.kStateAnnouncingAICareer:
				case ModeGame.State.kStateShowAIInvestment:
                case ModeGame.State.kStateLostTurn:
				case ModeGame.State.kStatePNPNextPlayerWait:
				case ModeGame.State.kStateWaitingForInitialText:
				case ModeGame.State.kStateShowingWeddingGifts:
				case ModeGame.State.kStateShowingPension:
				case ModeGame.State.kStateWait:
				case ModeGame.State.kStateShowingTutorial:
				case ModeGame.State.kAnnouncingSpin:
					return true;
			}
			return false;
		}

		private void buttonLeft_Tap(object sender, GestureEventArgs e)
		{
		}

		private void buttonForward_Tap(object sender, GestureEventArgs e)
		{
		}

		private void buttonRight_Tap(object sender, GestureEventArgs e)
		{
		}

		private void buttonBack_Tap(object sender, GestureEventArgs e)
        {
		}

		private void button1_Click(object sender, RoutedEventArgs e)
		{
			Spinner.Instance.DoRandomSpin();
		}

		/// <summary>
		/// Ignored until the camera reaches its target; then leaves free look, enters
		/// kStatePowerBar with the spinner enabled and resets the map button text.
		/// </summary>
		void SpinBtn_Click()
		{
			if (!Camera.Instance.DestinationReached())
                return;

            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect);

            HUD.buttonSpin.SetFlick(false);

            HUD.HidePopup();
			setCurrState(State.kStatePowerBar);
			Spinner.Instance.SetEnable(true);
            HUD.HideSpinButton();
            HUD.SetMapButtonText(Localization.Instance.GetString("S_I3D_EXPLORE"));
            Board.Instance.m_canPickSpace = false;
			m_eventPopup.Deactivate();
			m_eventPopup.SetPos(new Vector2(0, 480));
            Board.Instance.m_freeLook = false;
            Board.Instance.HideMarker();
		}

		/// <summary>
		/// The first tap enters free look with space picking; a second tap while in free look opens
		/// the map mode.
		/// </summary>
		private void buttonExplore_Click() 
		{
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect);

			Spinner.Instance.SetEnable(false);
            
			if (m_currState == State.kStateFreeLook)
			{
				FGModeManager.Instance.pushMode("FGModeMap");
			}
			else
			{
				setCurrState(State.kStateFreeLook);
                HUD.SetMapButtonText(Localization.Instance.GetString("S_MAP"));
				Board.Instance.m_canPickSpace = true;
			}

            HUD.buttonSpin.SetFlick(true);
            HUD.HideTopBar();
		}

		/// <summary>
		/// On app activation shows the pause page unless the player choice screen is up;
		/// Dispatcher.BeginInvoke runs the navigation on the UI thread.
		/// </summary>
		public void Activeted()
		{
			if (m_currState == State.kStateShowOtherPlayers)
				return;

			Dispatcher.BeginInvoke(() =>
			{
				NavigationService.Navigate(new Uri("/Life/ModePause.xaml", UriKind.Relative));
			});
		}

		/// <summary>
		/// On app deactivation the game is marked paused and sounds are silenced, so activate
		/// treats the return as one from pause.
		/// </summary>
		public void Deactivated()
		{
			m_megaPaused = true;
			SoundManager.Instance.StopCarSound();
			SoundManager.Instance.MuteAllInstancedSounds();
		}

		public void buttonPause_Click()
		{
			m_megaPaused = true;
			SoundManager.Instance.StopCarSound();
			SoundManager.Instance.MuteAllInstancedSounds();
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eMenuOpen);
			
			FGModeManager.Instance.pushMode("ModePause");
		}

		/// <summary>
		/// Opens the player choice screen as a status selector; m_megaPaused makes activate read
		/// the chosen player index on return.
		/// </summary>
		private void ShowPlayersChooseScreen()
		{
			// if the user goes in to see current player status, put the spinner away
			if (m_currState == State.kStatePowerBar)
			{
				Spinner.Instance.SetEnable(false);
			}

			// keep the hud from coming back on after status screen
			HUD.SetHudVisible(false);

			// and call our status screen
			m_megaPaused = true;


			if (m_rollingForFirst == false)
			{
				Player player = getPlayerForStatus();
				Player currPlayer = m_pPlayers[m_currPlayer];
			}

			int hudVal = 0;
			LifeEngine.Instance.InitModeChoosePlayer(m_pPlayers, HUD, -1, hudVal);
			FGModeManager.Instance.pushMode("ModeChoosePlayer");
			m_showStatus = true;
		}

		private void CurrPlayerIcon_Tap(object sender, GestureEventArgs e)
		{
			ShowPlayersChooseScreen();
		}

		/// <summary>
		/// Toggles fast-forward, restarts the tick pad, sets the engine's time factor to 4 or 1,
		/// and updates overlays and button text.
		/// </summary>
		private void buttonFastForward_Click()
		{
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect);
            m_FastForward = !m_FastForward;
			m_FastForwardTicks = FAST_FORWARD_TICK_PAD;
			LifeEngine.Instance.SetTimeDistortionFactor(m_FastForward == true ? 4.0f : 1.0f);
            string buttonText = m_FastForward ? "S_I3D_STOP_FAST_FORWARD" : "S_FAST_FORWARD";
			ShowCorrectAIOverlay();
			this.HUD.SetFFButtonText(Localization.Instance.GetString(buttonText));
		}

		private void textFastForward_Tap(object sender, GestureEventArgs e)
		{
			m_FastForward = !m_FastForward;
			m_FastForwardTicks = FAST_FORWARD_TICK_PAD;
			LifeEngine.Instance.SetTimeDistortionFactor(m_FastForward == true ? 4.0f : 1.0f);
            string buttonText = m_FastForward ? "S_I3D_STOP_FAST_FORWARD" : "S_FAST_FORWARD";
            HUD.SetFFButtonText(Localization.Instance.GetString(buttonText));
		}
		/// <summary>
		/// Starts skip mode: HUD and popups go at once and the popup timer stops.
		/// </summary>
		private void buttonSkip_Click()
		{
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect);
			SkipManager.Instance.SetSkipping(true, false);
			HUD.SetHudMode(Hud.HudMode.kHudHide);
			HUD.ForceHidePopup();
			m_infoPopupTimer.stop();
		}

		/// <summary>
		/// Closes the skip report, marks skips processed and resumes at path choice or the next
		/// announcement.
		/// </summary>
		private void buttonSkipContinue_Click(object sender, RoutedEventArgs e)
		{
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect);
            SkipManager.Instance.SkipProcessed();
			if (m_choosingPaths)
				setCurrState(State.kStateChoosePath);
			else
				announceCurrPlayer();
			m_activeMode.StartAnimDown();
			HUD.setforceHideHUD(false);
		}

		private void SpaceInfoGoDown_Completed(object sender, EventArgs e)
		{
            m_spaceInfoPopupCompleted = true;
		}

		public int kPassNPlay = -1;

		enum ShowSTWStatus
		{
			kChooseSTWCards,
			kShowSTWCards,
			kSTWDone
		}
		float timerSkip = 0;
		public enum EStateRetire
		{
			kInit,
			kChooseHome,
			kCentreOnPeg,
			kAnimToHome,
			kShowHome,
			kShowStats,
			kFinished
		};

		public enum EConsoleCommands
		{
			eSpin = 0,
			eGetCurrentPlayer = 1,
			eSetCurrentPlayer = 2,
			eGetPlayerSquare = 3,
			eSetPlayerSquare = 4,
			eGetPlayerSpace = 5,
			eSetPlayerSpace = 6,
			eGetGameState = 7,
			eSetGameState = 8,
			eGetBoardState = 9,
			eSetBoardState = 10,
			eSpawnEmitter = 11,
			eFadeCar = 12,
		}

		/// <summary>
		/// -3 here matches the quit value activate and setupPlayers read from the hack value.
		/// </summary>
		private enum GlobalButtonIds
		{
			kGameBack = -1,
			kGameOK = -2,
			kGameQuitGame = -3,
			nNumButtonEnums = 3,
		}

		/// <summary>
		/// Values are written to save files as ints, so existing numbers must stay fixed.
		/// </summary>
		public enum State
		{
			kStateFreeLook = 0,
			kStateSpinning = 1,
			kStateChoosePath = 2,
			kStateShowJob = 3,
			kStateInit = 4,
			kStateMoving = 5,
			kStatePlayerLostJob = 6,
			kStateAnnouncingPlayer = 7,
			kStateAnnouncingAICollege = 8,
			kStateAnnouncingAICareer = 9,
			kStateWaitingForSpin2Win = 10,
			kStateShowAIInvestment = 11,
			kStateRollForStart = 12,
			kStateGameOver = 13,
			kStateLostTurn = 14,
			kStatePNPNextPlayerAcknowledge = 15,
			kStatePNPNextPlayerWait = 16,
			kStateShowEvent = 17,
			kStateQuitting = 18,
			kStateLookAhead = 19,
			kStateLookAheadBranchWasCanceled = 20,
			kStatePowerBar = 21,
			kShowingJobCards = 22,
			kStateShowOtherPlayers = 23,
			kShowingPlayerNewJob = 24,
			kStateChooseInitialSTW = 25,
			kShowInitialSTW = 26,
			kStateWaitingForInitialText = 27,
			kStateShowingWeddingGifts = 28,
			kStateShowingPension = 29,
			kStateMap = 30,
			kStateWait = 31,
			kStateShowingTutorial = 32,
			kStateShowingTutorial2 = 33,
			kAnnouncingSTW = 34,
			kAnnouncingSTW1 = 35,
			kAnnouncingSpin = 36,
			kAnnouncingFreeLook = 37,
			kShowSkipReport = 38,
			kShowStatus = 39,
			kStateWaitForAnim = 40,
			kWaitForPlayerTap = 41,
			kNumStates = 42,
		}

		private void button1_Click_1(object sender, RoutedEventArgs e)
		{
			Camera.Instance.FreeCam();
		}

		/// <summary>
		/// Runs the selected cheat, a reflection MethodInfo invoked on the cheats object with no
		/// arguments, then hides the panel so tick resumes.
		/// </summary>
		private void btnGo_Click(object sender, RoutedEventArgs e)
		{
			if (cheatList.SelectedIndex != -1)
			{
				MethodInfo selectedCheat = cheatList.SelectedItem as MethodInfo;
				if (selectedCheat != null)
					selectedCheat.Invoke(cheats, null);

                cheatLayout.Visibility = Visibility.Collapsed;
				cheatVisible = false;
			}
		}

		/// <summary>
		/// Toggles the cheat panel, filling in the current player's board space index; tick skips
		/// all game steps while it is open.
		/// </summary>
		private void btnCheat_Click(object sender, RoutedEventArgs e)
		{
            SoundManager.Instance.Vibrate(100);
			if (cheatLayout.Visibility == System.Windows.Visibility.Visible)
                cheatLayout.Visibility = Visibility.Collapsed;
			else
			{
                cheatLayout.Visibility = Visibility.Visible;
				playerTile.Text = m_pPlayers[m_currPlayer].getBoardSpaceIdx().ToString();
			}
			this.cheatVisible = !this.cheatVisible;
		}

		public void UnlockNonXBLAAchi(string name)
		{

		}

		/// <summary>
		/// Lets tick show the next queued achievement.
		/// </summary>
		private void ShowAchi_Completed(object sender, EventArgs e)
		{
			this.achiCompleted = true;
			this.AchiPopup.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Moves the current player to the typed board space index when it parses as an integer,
		/// then closes the panel.
		/// </summary>
		private void button1_Click_2(object sender, RoutedEventArgs e)
		{
			int spaceIdx;
			if (int.TryParse(this.playerTile.Text, out spaceIdx))
				m_pPlayers[m_currPlayer].setBoardSpaceIdx(spaceIdx);

			this.cheatLayout.Visibility = System.Windows.Visibility.Collapsed;
			this.cheatVisible = false;
		}

		#endregion
	};


}
