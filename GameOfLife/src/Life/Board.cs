/*
 * Runs one game's 3D board on the phone. The load methods read the board model, effects, water
 * textures and the space list, and init binds the players, card piles and HUD for a new game. Each
 * frame, tick advances the animation clocks and then one step of a turn state machine held in
 * m_currState, while draw renders the board, cars, free-look marker and particles. A turn usually
 * goes from a spin (startSpin, spin, endSpin) through a move (prepareToMove, doCarCalcs,
 * getNextSpace) to processSpace, which applies the landing space and chooses a follow-up state
 * that waits on m_timer or on a modal ModeGame screen, often passing through kDelay and
 * m_delayNextState. Chooser modes pushed on FGModeManager report back through activate(), and
 * pending fields such as m_pPendingSTWPlayer and m_pendingSTWAmount carry context across those
 * waits. The required call order is LoadData (or both split parts), then init, then tick, draw or
 * load.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input.Touch;
using System.IO;
using Microsoft.Xna.Framework.Graphics;
using System.Diagnostics;


namespace GameOfLife.Life
{
    /// <summary>
    /// Singleton that runs the turn state machine for the 3D board. tick() advances one state per
    /// frame, and most states wait on m_timer or on a modal UI mode before moving on.
    /// </summary>
    public class Board
    {
        /// <summary>
        /// Durations in milliseconds, passed to FGTimer.start.
        /// </summary>
        public enum TimerVal
        {
            /// <summary>
            /// Base length of a spin in milliseconds. spin() multiplies it by a percentage and
            /// divides by 100 to get the m_timer duration while the wheel turns, so changing this
            /// value scales every spin length at once.
            /// </summary>
            kSpinTime = 1300,
            /// <summary>
            /// endSpin starts m_timer with this as it enters kShowingSpinner. That state keeps the
            /// result on screen until DoneWaiting reports that the time has passed and no house
            /// chooser is open.
            /// </summary>
            kShowSpinnerTime = 1300,
            /// <summary>
            /// prepareToMove starts m_timer with this when a move begins. The move itself ends when
            /// the car reports kDone, so this value does not limit how long the car takes to
            /// travel.
            /// </summary>
            kMoveSpaceTime = 500,
            /// <summary>
            /// Started on m_payDayTimer when the car pauses on a pay-day or pay-raise space.
            /// kShowPayDay waits for it before setting the car back to kMoving.
            /// </summary>
            kShowPayDayTime = 1000,
            /// <summary>
            /// Used when a life card comes from the pile on a life space. kShowLifeCard returns to
            /// kFreeMove once this time has passed.
            /// </summary>
            kShowLifeTime = 2000,
            /// <summary>
            /// Default time that a space's text stays up. Many spaces pass it to displayCurrSpace
            /// with kDelay as the next state, so their follow-up state starts only after this wait.
            /// </summary>
            kShowSpaceTextTime = 3000,
            /// <summary>
            /// Length of the wedding popup in kShowingWeddingHud. After it, hideSpaceEvent moves on
            /// to kSpinForWeddingPrizes.
            /// </summary>
            kWeddingHudTime = 3000,
            kGameOverTime = 5000,

            /// <summary>
            /// Minimum time for a camera pan between the car and the spinner. Both startSpin
            /// overloads use it, and the overload that takes a time raises any shorter requested
            /// wait to this value, so the spin never starts before the pan has had its time.
            /// </summary>
            kPanSpinnerTime = 250,
            /// <summary>
            /// kLosingJob waits this long on m_timer, after the lose-job sound has started, before
            /// moving to kLostJob.
            /// </summary>
            kLoseJobTime = 3000,
            kShowInvestTime = 3000,
            kShowBabyHudTime = 3000,
            /// <summary>
            /// Used in two places: as the skid-mark fade timer once a car stops, and as the
            /// fade-out time for an AI's car when it retires.
            /// </summary>
            kSkidFadeTime = 1000,
            kShowAIRetireTime = 3000,
            /// <summary>
            /// Minimum time for the camera pan to a baby or wedding event. kPanFromCarToEvent also
            /// waits for the camera to report that it has arrived, so a slow pan can take longer.
            /// </summary>
            kPanEventTime = 1500,
            /// <summary>
            /// handleSpaceEvent starts m_timer with this before the baby or wedding popup appears,
            /// which gives the event animation time to play.
            /// </summary>
            kPegAnimTime = 3500,

            kAnnouncePopupTime = 1200
        }

        /// <summary>
        /// Turn states, stored as an int in m_currState. kNumStates must stay last. Reordering the
        /// values does no harm inside this file, but moveViewport compares against 0, which assumes
        /// kFreeMove stays first.
        /// </summary>
        public enum State
        {
            /// <summary>
            /// Idle state in which the player can act. moveViewport compares m_currState against 0
            /// to allow dragging only here, and many flows end by returning here, either directly
            /// or through kDelay.
            /// </summary>
            kFreeMove,
            kSpinning,
            kShowingSpinner,
            kShowingMove,
            kProcessSpace,
            kShowPayDay,
            kShowLifeCard,
            kStealLifeCard,
            kChooseCollegeCareer,
            kShowSpaceText,
            kInitialPlacement,
            kBranching,
            kEloping,
            kBuyingStarterHome,
            kAskingToBuyBetterHome,
            kBuyingBetterHome,
            kShowingWeddingAnim,
            kPlayerRetiring,
            kKillMe,
            kPanFromSpinnerToCar,
            kPanFromCarToSpinner,
            kLosingJob,
            kLostJob,
            kAskingToChangeCareer,
            kChangingCareers,
            kBranchOrPay50K,
            kAIAnnounce,
            kPlayingStartAnim,
            kPlayingStopAnim,
            /// <summary>
            /// Generic timed wait. Code that enters it must also start m_timer and set
            /// m_delayNextState. tick moves on once DoneWaiting is true, so both fields can be set
            /// in either order within the same call.
            /// </summary>
            kDelay,
            kAskingPayCard,
            kAskingToBlock,
            kPickingPayCardTarget,
            kAskingToUseCollect,
            kSpaceDoPendingSTW,
            kAskForPaySTW,
            kAskUseCollect,
            kWaitingForSpin,
            kChoosingLawsuitPlayer,
            kSpinningToWin,
            kSpinningToWinWait,
            kWaitingForSpinToWin,
            /// <summary>
            /// Entered after a spin when m_numPlayers is 0. tick has no handler for it, so nothing
            /// more happens until other code changes the state.
            /// </summary>
            kDoNothing,
            kStateShowingBaby,
            kStatePlayerRetiring,
            kStateLookAhead,
            kStateLookAheadBranch,
            kStateLookaheadBranchPending,
            kStateBranchPending,
            kShowingSmallCardsChange,
            kShowingSmallCards,
            kSpinAgain,
            kChoosingLifeTokenSteal,
            kStealingLifeCard,
            kSpinForWeddingPrizes,
            kShowingBabyGifts,
            kShowingOtherPayPerChild,
            kSpinningForPension,
            kGiveShareTheWealth,
            kShowingShareTheWealth,
            kAskingToBlockSue,
            kPanFromCarToEvent,
            kShowingWeddingHud,
            kStateShowingBabyHud,
            kStateExitingBabyHud,
            kStateShowChooseSmallCard,
            /// <summary>
            /// Entered when the car stops on the trial-end space in trial mode. tick has no handler
            /// for it, so the board stays in this state while ModeGame waits for the purchase.
            /// </summary>
            kTrialEnd,
            kNumStates
        };

        /// <summary>
        /// Negative sentinel codes for UI buttons, chosen so they never collide with a zero-based
        /// selection index.
        /// </summary>
        public enum GameEnums
        {
            kGameBack = -1,
            kGameOK = -2,
            kGameQuitGame = -3,
            kCloseStatus = -4,
            kReturnFromPause = -5,
            nNumButtonEnums = 3
        };

        /// <summary>
        /// Backing field for Instance. The one Board object outlives individual games: init binds a
        /// new game to it and finalize releases the per-game references.
        /// </summary>
        private static Board instance = null;
        /// <summary>
        /// Main wait timer. Many states poll it through DoneWaiting. Starting it again replaces
        /// whatever wait was running, so when two actions in one flow both start it, only the later
        /// duration counts.
        /// </summary>
        private FGTimer m_timer = new FGTimer();
        /// <summary>
        /// Separate timer for the pay-day pause during a move, so the pay-day display does not
        /// reuse m_timer.
        /// </summary>
        private FGTimer m_payDayTimer = new FGTimer();
        /// <summary>
        /// Holds back the actual spin. startSpin starts it, and kWaitingForSpin calls spin() only
        /// once it is over.
        /// </summary>
        private FGTimer m_spinTimer = new FGTimer();
        /// <summary>
        /// Started for 700 ms at the start of every spin.
        /// </summary>
        private FGTimer m_spinSoundTimer = new FGTimer();
        /// <summary>
        /// displayCurrSpace restarts this with the popup duration each time it shows a space's
        /// text.
        /// </summary>
        public FGTimer m_arrowPopupTimer = new FGTimer();

        /// <summary>
        /// True only after LoadDataPart2 has finished. LoadData does not set it.
        /// </summary>
        public bool fullyLoaded = false;
        /// <summary>
        /// Set when the trial-end space is reached in trial mode, from either kShowingMove or
        /// kPlayingStopAnim, and read through getEndOfTrial.
        /// </summary>
        bool endOfTrial;
        public bool getEndOfTrial()
        {
            return endOfTrial;
        }

        /// <summary>
        /// The two college career cards offered to the player. When only one card is offered, slot
        /// 1 is null.
        /// </summary>
        CareerCard[] m_pCareerCards = new CareerCard[2];

        /// <summary>
        /// Viewport origin and size. moveViewport shifts the origin, and m_ulx and m_uly hold its
        /// negation. init resets the origin to 0,0 and the size to 800 by 480.
        /// </summary>
        int m_viewportUlx, m_viewportUly,
            m_viewportWidth, m_viewportHeight,
            m_ulx, m_uly, m_home;

        /// <summary>
        /// Cleared when kPlayerRetiring pushes the retire mode.
        /// </summary>
        bool m_readyToRetireShow = false;

        /// <summary>
        /// Bound to the Localization singleton in init. Space text itself is fetched through
        /// Localization.Instance elsewhere.
        /// </summary>
        Localization m_spaceTextStringTable;
        /// <summary>
        /// Spinner position, read as the first two tokens of lifeBoard.txt before the space
        /// records.
        /// </summary>
        int m_spinnerX, m_spinnerY;

        public bool m_canPickSpace;

        const int kBoarderFrameTime = 100;
        const int kBoatFrameTime = 200;
        const int kBoarderPauseTime = 1000;
        const int kShowAICardTime = 3000;
        const int kCabinSmokeFrameTime = 300;
        const int kShowAISTWCardTime = 3000;

        /// <summary>
        /// Frame counts for the board animations. Each one sizes one of the index arrays below, one
        /// slot per frame.
        /// </summary>
        const int kBoarderNumFrames = 18;
        const int kGolferNumFrames = 8;
        const int kBalloonNumFrames = 5;
        const int kBalloonFallNumFrames = 4;
        const int kBoatNumFrames = 4;
        const int kCabinSmokeNumFrames = 3;
        const int kSharkNumFrames = 10;

        const int kGolferFrameTime = 100;
        const int kBalloonFrameTime = 100;
        const int kBalloonFallFrameTime = 250;
        const int kSharkFrameTime = 100;
        const int kNumSkidFrames = 10;
        const int kBalloonFallCycleBase = 5;
        const int kBalloonFallCycleRand = 5;
        /// <summary>
        /// Board spaces are read from lifeBoard.txt in this count and order. The m_spaces index
        /// equals the space index used by m_nextSpace and m_branchSpace.
        /// </summary>
        const int kNumBoardSpaces = 153;
        /// <summary>
        /// Records the pan length each time a pan between car and spinner starts. Both places store
        /// kPanSpinnerTime.
        /// </summary>
        int m_panSpinnerTime;
        int m_spinSound;

        int[] m_boarderIdx = new int[kBoarderNumFrames];
        int[] m_golferIdx = new int[kGolferNumFrames];
        int[] m_balloonIdx = new int[kBalloonNumFrames];
        int[] m_boatIdx = new int[kBoatNumFrames];
        int[] m_cabinSmokeIdx = new int[kCabinSmokeNumFrames];
        int[] m_balloonFallIdx = new int[kBalloonFallNumFrames];
        int[] m_sharkIdx = new int[kSharkNumFrames];

        const int BRANCH_LEFT = -1;
        const int BRANCH_RIGHT = 1;

        /// <summary>
        /// Players bound by init. Only indices 0 to m_numPlayers - 1 are read, and m_currPlayerIdx
        /// and m_humanIdx are indices into this array.
        /// </summary>
        Player[] m_ppPlayers;
        /// <summary>
        /// Game page that owns the modal screens, popups and HUD. init clears it, and tick or the
        /// one-argument startSpin looks it up from the root frame. It must be found before any
        /// state that uses m_game runs.
        /// </summary>
        public ModeGame m_game;

        /// <summary>
        /// Card piles bound by init. The life pile is also the source of the three reserved
        /// retirement tokens.
        /// </summary>
        private CardPile m_pLifeCardPile;
        private CardPile m_pCareerCardPile;
        private CardPile m_pCollegeCareerCardPile;
        private CardPile m_pShareTheWealthCardPile;
        /// <summary>
        /// HUD passed to init. It handles the spinner, bank and arrow popups, while the money and
        /// life-card transfer animations go through m_game.HUD.
        /// </summary>
        private Hud m_pHud;
        /// <summary>
        /// Created fresh in every init. load pulls each owned house out of the matching pile, so a
        /// restored game cannot deal a house that a player already holds.
        /// </summary>
        public StarterHouseCardPile m_pStarterHouseCardPile;
        public BetterHouseCardPile m_pBetterHouseCardPile;
        FGTimer m_boarderTimer = new FGTimer();
        /// <summary>
        /// Created in init and released in finalize and in the finalizer.
        /// </summary>
        Car m_pLookAheadCar;
        /// <summary>
        /// Fork space used while branching. During look-ahead, getNextSpace diverts to
        /// m_branchSpace only at this space. load sets it to the current player's space when a fork
        /// was pending.
        /// </summary>
        BoardSpace m_pLookAheadSpace;

        /// <summary>
        /// Start space indices for the college and career routes. processSpace treats spaces with
        /// id 0 and 12 as having no text to show.
        /// </summary>
        const int COLLEGE_START = 0;
        const int CAREER_START = 12;
        /// <summary>
        /// Landing here in trial mode ends the trial. The flag is cleared after the first hit so
        /// the trial ends only once.
        /// </summary>
        const int SPACE_END_TRIAL = 125;

        /// <summary>
        /// Start and delta of a camera pan, in viewport units. The delta is found by saving the
        /// origin, calling centerOnCar or centerOnSpinner, and subtracting the saved values.
        /// </summary>
        int m_panStartX, m_panStartY,
            m_panDX, m_panDY;
        /// <summary>
        /// Fade timer for skid marks. After a stop, m_currSkidFrame becomes 1 and this timer
        /// starts; when it ends, tick clears m_pSkidSpace.
        /// </summary>
        FGTimer m_skidTimer = new FGTimer();

        /// <summary>
        /// Reads which spinner number the wheel stopped on. init creates one for each game, and
        /// tick updates and draw renders it every frame.
        /// </summary>
        public ClickerMotion m_clicker;
        /// <summary>
        /// m_humanIdx is the fixed human seat in single-device play, set through setHumanIndex.
        /// Collect and block prompts use it to find the human.
        /// </summary>
        int m_currSpinnerFrame, m_humanIdx;
        /// <summary>
        /// Percentage of kSpinTime that spin() uses for the wheel duration. startSpin sets it from
        /// its argument, or from rand() % 100 when given -1.
        /// </summary>
        int m_spinPct;
        /// <summary>
        /// Space where skid marks are drawn, or null when none are shown.
        /// </summary>
        BoardSpace m_pSkidSpace;
        int m_currSkidFrame;
        /// <summary>
        /// m_remainingMoves is the number of spaces that doCarCalcs still has to queue.
        /// m_spinnerValue is the last wheel result, or -1 while a spin is being set up.
        /// </summary>
        int m_remainingMoves, m_spinnerValue;
        /// <summary>
        /// Pending Share-the-Wealth and lawsuit parties. They hold the context between a yes/no
        /// prompt and the state that handles the answer, so they must be set before those states
        /// are entered.
        /// </summary>
        Player m_pPendingSTWPlayer, m_pPendingSTWUser, m_pPendingSTWUsee, m_pPendingSuePlaintiff, m_pPendingSueDefendant;
        /// <summary>
        /// init and setCurrPlayer set this together with m_currPlayerIdx, and every turn state
        /// reads the acting player from it.
        /// </summary>
        public Player m_pCurrPlayer;
        int m_currPlayerIdx;
        /// <summary>
        /// Current State stored as an int. setCurrState writes it and runs entry actions for a few
        /// states; getState casts it back.
        /// </summary>
        int m_currState;
        /// <summary>
        /// True while a fork choice is pending. Outside look-ahead, getNextSpace clears it the
        /// first time it uses m_branchSpace. save and load keep it together with m_branchSpace.
        /// </summary>
        bool m_branching;
        /// <summary>
        /// Index in m_spaces of the first space past the fork: either the fork space's m_nextSpace
        /// or its m_parm, depending on the chosen branch.
        /// </summary>
        int m_branchSpace;

        /// <summary>
        /// m_pendingSTWCard is 0 for a collect card and 1 for a pay card. It decides which
        /// money-transfer animation kAskingToBlock plays.
        /// </summary>
        int m_pendingSTWAmount, m_pendingSTWCard;

        /// <summary>
        /// This amount is reused as the baby gift, the police speeding fine, the investment payout
        /// and the default spin-to-win wager.
        /// </summary>
        public const int kBabyGiftAmount = 5000;

        /// <summary>
        /// m_panSpinner turns on the camera pans before and after a spin, and init sets it true.
        /// startPan and endPan set m_panningViewport and m_viewportPanningDir.
        /// </summary>
        bool m_panSpinner, m_panningViewport;
        int m_viewportPanningDir;
        /// <summary>
        /// Board mesh drawn each frame. Three of its mesh parts carry the water, river and pool
        /// effects that draw animates.
        /// </summary>
        Model m_boardModel;
        /// <summary>
        /// Translation and Y rotation applied to the whole board in draw.
        /// </summary>
        Vector3 modelPosition = Vector3.Zero;
        float modelRotation = 0;
        int m_numCyclesUntilBalloonFall;
        /// <summary>
        /// State that kDelay moves to when m_timer ends. Only kDelay reads it, so an old value does
        /// nothing until kDelay is entered again.
        /// </summary>
        State m_delayNextState;
        /// <summary>
        /// Flags for the three special spins. kShowingSpinner checks them before treating a spin as
        /// a move, and endSpin skips the speeding fine while any is set. Each is cleared by its own
        /// done method, or by calcSpin2WinResults.
        /// </summary>
        bool m_spinningToWin = false;
        bool m_spinningForGifts = false;
        bool m_spinningForPension = false;
        /// <summary>
        /// Currency symbol and thousands separator, read from the string table in init.
        /// </summary>
        string m_pCurrency;
        string m_pThousandSep;
        /// <summary>
        /// Pass-and-play flag. In that mode the current player holds the device, so prompts go to
        /// m_pCurrPlayer and results for the other players are queued as Event objects on them.
        /// </summary>
        bool m_isPNP = false;
        /// <summary>
        /// Look-ahead distance in spaces. decrementLookahead keeps it at 1 or more and
        /// incrementLookAhead at 10 or less.
        /// </summary>
        int m_currLookAhead;
        bool m_lookAheadStopped;
        bool m_lookAheadChoseBranch;
        /// <summary>
        /// m_waitingForDraw and m_drew gate kStateBranchPending: the fork is applied only once
        /// m_drew is true. cancelLookAheadBranch and incrementLookAhead set m_drew to false when
        /// they enter that state.
        /// </summary>
        bool m_waitingForDraw;
        bool m_drew;
        /// <summary>
        /// Set by handleSpaceEvent when the life pile is empty. The steal then runs after the baby
        /// gifts in tick, or after the wedding gifts through doneSpinningForGifts.
        /// </summary>
        bool m_waitingToSteal;
        /// <summary>
        /// Set by SpacePicked. While it is true, tick moves the marker's texture coordinates to a
        /// new atlas cell each frame.
        /// </summary>
        public bool m_freeLook;

        /// <summary>
        /// Scratch strings for popup and report text. The last message built stays in m_scratchStr
        /// until the next one replaces it.
        /// </summary>
        string m_scratch;
        string m_scratchStr;
        string m_scratchStr1;
        /// <summary>
        /// Set by chooseCollegeCareer when fewer than two cards could be offered. The career pick
        /// then ignores the selection index and takes slot 0.
        /// </summary>
        bool m_OnlyOneCareerCard;

        public BoardSpace[] m_spaces;
        /// <summary>
        /// Spline data loaded from content. ParseBoardSplines uses it to give each space a world
        /// position and a path distance.
        /// </summary>
        CBoardSplineList m_splines;
        /// <summary>
        /// Number of players in the game. Player loops use it rather than the array length, and 0
        /// means no game is bound.
        /// </summary>
        int m_numPlayers;
        bool m_boarderPaused = false;
        bool m_drawingBalloonFall;
        /// <summary>
        /// Life cards held back for retirement. init draws them, save stores only their
        /// denominations, and the retire code takes them from here.
        /// </summary>
        public List<LifeCard> m_pMillionTokens;
        /// <summary>
        /// Private constructor; get the object through Instance. It also builds the free-look space
        /// marker quad and loads its texture.
        /// </summary>
        private Board()
        {
            m_pStarterHouseCardPile = null;
            m_pBetterHouseCardPile = null;
            // The list is created once for the singleton. Later code only clears it or appends to
            // it, so its contents carry over between games unless it is cleared.
            m_pMillionTokens = new List<LifeCard>();
            m_pLookAheadCar = null;
            m_readyToRetireShow = false;
            // Every slot stays null until LoadData or LoadDataPart2 reads the spaces.
            m_spaces = new BoardSpace[kNumBoardSpaces];
            m_freeLook = false;

            // The quad starts at the origin with zero size, so it draws nothing until SpacePicked
            // gives it positions. Each corner covers one 0.25 x 0.25 cell of the 4x4 marker atlas.
            markerVertexArray[0].Position.X = 0;
            markerVertexArray[0].Position.Y = 0;
            markerVertexArray[0].Position.Z = 0;
            markerVertexArray[0].TextureCoordinate.X = 0f;
            markerVertexArray[0].TextureCoordinate.Y = 0.25f;

            markerVertexArray[1].Position.X = 0;
            markerVertexArray[1].Position.Y = 0;
            markerVertexArray[1].Position.Z = 0;
            markerVertexArray[1].TextureCoordinate.X = 0.25f;
            markerVertexArray[1].TextureCoordinate.Y = 0.25f;

            markerVertexArray[2].Position.X = 0;
            markerVertexArray[2].Position.Y = 0;
            markerVertexArray[2].Position.Z = 0;
            markerVertexArray[2].TextureCoordinate.X = 0f;
            markerVertexArray[2].TextureCoordinate.Y = 0f;

            markerVertexArray[3].Position.X = 0;
            markerVertexArray[3].Position.Y = 0;
            markerVertexArray[3].Position.Z = 0;
            markerVertexArray[3].TextureCoordinate.X = 0.25f;
            markerVertexArray[3].TextureCoordinate.Y = 0f;


            // Two triangles, (0,1,2) and (2,1,3), that share the 1-2 edge to form the quad.
            markerIndexes[0] = 0;
            markerIndexes[1] = 1;
            markerIndexes[2] = 2;
            markerIndexes[3] = 2;
            markerIndexes[4] = 1;
            markerIndexes[5] = 3;

            ContentManager content = (System.Windows.Application.Current as App).Content;
            markerEffect.Texture = content.Load<Texture2D>("ui/marker");
            // The blend state is set on the shared device once here, so it stays in force for
            // whatever is drawn next until other code changes it.
            markerEffect.GraphicsDevice.BlendState = BlendState.AlphaBlend;
        }

        /// <summary>
        /// The instance is created lazily and is not thread-safe. The first access must happen
        /// where the graphics device and App content already exist, because the field initialisers
        /// and the constructor use them.
        /// </summary>
        public static Board Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Board();
                }
                return instance;
            }
        }
        public ModelGroup gameModels;
        public RiggedModelGroup gameRiggedModels;
        int activeFirework;
        ParticleEmitter leafEmitter, snowEmitter;
        public ParticleEmitter[] fireworkEmitter = new ParticleEmitter[2];
        ParticleEmitter[] steamEmitters;
        System.Windows.Media.Animation.Storyboard m_activeStoryboard;
        Texture2D[] m_waterTextures = new Texture2D[30];
        Texture2D[] m_riverTextures = new Texture2D[30];
        Texture2D[] m_poolTextures = new Texture2D[30];

        BasicEffect waterEffect;
        BasicEffect riverEffect;
        BasicEffect poolEffect;
        float[] distanceOffsets;

        VertexPositionTexture[] markerVertexArray = new VertexPositionTexture[4];
        short[] markerIndexes = new short[6];
        AlphaTestEffect markerEffect = new AlphaTestEffect(SharedGraphicsDeviceManager.Current.GraphicsDevice);

        /// <summary>
        /// Drops references only. The finalizer runs on the GC thread at an undefined time, so
        /// nothing here should touch graphics or shared state.
        /// </summary>
        ~Board()
        {
            m_pStarterHouseCardPile = null;
            m_pBetterHouseCardPile = null;
            if (m_pMillionTokens != null)
            {
                m_pMillionTokens.Clear();
            }
            m_pLookAheadCar = null;
        }

        /// <summary>
        /// Loads everything in one call. LoadDataPart1 followed by LoadDataPart2 does the same work
        /// in two steps, and only LoadDataPart2 sets fullyLoaded.
        /// </summary>
        public void LoadData()
        {
            // ContentManager caches assets by name, so loading the same asset again returns the
            // copy that is already loaded.
            ContentManager content = (System.Windows.Application.Current as App).Content;
            m_boardModel = content.Load<Model>("ingame/models/boardpieces");
            m_splines = content.Load<CBoardSplineList>("ingame/splines");

            // New groups replace any from an earlier load.
            gameModels = new ModelGroup();
            gameRiggedModels = new RiggedModelGroup();

            gameModels.LoadAssets(content, "ingame/models");
            gameRiggedModels.LoadAssets(content, "ingame/riggedModels");

            Texture2D leafTexture = content.Load<Texture2D>("ingame/effects/leafparticle");
            leafEmitter = new ParticleEmitter(leafTexture, ParticleEmitter.eParticleType.Leaf);

            Texture2D snowTexture = content.Load<Texture2D>("ingame/effects/snowflake");
            snowEmitter = new ParticleEmitter(snowTexture, ParticleEmitter.eParticleType.Snow);

            Texture2D fireworkTexture = content.Load<Texture2D>("ingame/effects/starBurst");
            // Both firework slots start with the same texture and position. AddFireworkEmitter
            // later replaces them one at a time.
            fireworkEmitter[0] = new ParticleEmitter(fireworkTexture,ParticleEmitter.eParticleType.Fireworks, new Vector3(0, 100, 700));
            fireworkEmitter[1] = new ParticleEmitter(fireworkTexture, ParticleEmitter.eParticleType.Fireworks, new Vector3(0, 100, 700));

            Texture2D steamTexture = content.Load<Texture2D>("ingame/effects/smoke");

            const int STEAM_NUM = 12;

            steamEmitters = new ParticleEmitter[STEAM_NUM];
            // Each steam source sits at a fixed world position.
            steamEmitters[0] = new ParticleEmitter(steamTexture, ParticleEmitter.eParticleType.Steam, new Vector3(-450, 100, 830));
            steamEmitters[1] = new ParticleEmitter(steamTexture, ParticleEmitter.eParticleType.Steam, new Vector3(620, 110, 980));
            steamEmitters[2] = new ParticleEmitter(steamTexture, ParticleEmitter.eParticleType.Steam, new Vector3(-420, 140, 1580));
            steamEmitters[3] = new ParticleEmitter(steamTexture, ParticleEmitter.eParticleType.Steam, new Vector3(-3380, 220, 2370));
            steamEmitters[4] = new ParticleEmitter(steamTexture, ParticleEmitter.eParticleType.Steam, new Vector3(-2850, 190, 910));
            steamEmitters[5] = new ParticleEmitter(steamTexture, ParticleEmitter.eParticleType.Steam, new Vector3(-3300, 190, 1060));
            steamEmitters[6] = new ParticleEmitter(steamTexture, ParticleEmitter.eParticleType.Steam, new Vector3(-4220, 180, 620));
            steamEmitters[7] = new ParticleEmitter(steamTexture, ParticleEmitter.eParticleType.Steam, new Vector3(-1750, 100, 150));
            steamEmitters[8] = new ParticleEmitter(steamTexture, ParticleEmitter.eParticleType.Steam, new Vector3(-2110, 190, -610));
            steamEmitters[9] = new ParticleEmitter(steamTexture, ParticleEmitter.eParticleType.Steam, new Vector3(-1930, 190, -700));
            steamEmitters[10] = new ParticleEmitter(steamTexture, ParticleEmitter.eParticleType.Steam, new Vector3(2900, 290, 1730));
            steamEmitters[11] = new ParticleEmitter(steamTexture, ParticleEmitter.eParticleType.Steam, new Vector3(-450, 450, -1860));
            
            // The spinner singleton loads its own content here. startSpin, spin and draw use it
            // later.
            Spinner.Instance.LoadSpinner(content);
            

            // Thirty animation frames per water surface. tick() cycles m_activeWaterFrame through
            // 0..29, so this count must match that modulus.
            for (int i=0; i<30;i++)
            {
                m_waterTextures[i] = content.Load<Texture2D>("ingame/models/models/textures/waterTextures/tex" + i);
                m_riverTextures[i] = content.Load<Texture2D>("ingame/models/models/textures/riverTextures/tex" + i);
                m_poolTextures[i] = content.Load<Texture2D>("ingame/models/models/textures/poolTextures/tex" + i);
            
            }
            // The board layout comes from a data file read through LifeEngine, not from the
            // content pipeline.
            FGData file = LifeEngine.Instance.getFile("lifeBoard.txt");
            FGDataReader file_reader = new FGDataReader();

            file_reader.init(file);
            string str;
            // The file starts with the spinner X and Y, then the kNumBoardSpaces space records. If
            // any record is missing, the read of the following records goes wrong.
            BoardSpace.GetToken(file_reader, out str);
            // Convert.ToInt32 throws on a token that is not an integer, so a malformed file ends
            // the load with an exception.
            m_spinnerX = Convert.ToInt32(str);
            BoardSpace.GetToken(file_reader, out str);
            m_spinnerY = Convert.ToInt32(str);

            for (int i = 0; i < kNumBoardSpaces; i++)
            {
                // Each slot gets a new BoardSpace, so a second load replaces every space object
                // and its path data.
                m_spaces[i] = new BoardSpace();
                m_spaces[i].Read(file_reader);
                if (i == SPACE_END_TRIAL)
                {
                    m_spaces[i].m_endTrialSpace = true;
                }
            }

            // Must run after every space has been read, because the splines follow m_nextSpace
            // links between spaces.
            ParseBoardSplines();
        }

        /// <summary>
        /// First half of a split load: the board model, splines and model groups.
        /// </summary>
        public void LoadDataPart1()
        {
            // Leaves the effects, textures and spaces unloaded. LoadDataPart2 must follow before
            // tick or draw runs.
            ContentManager content = (System.Windows.Application.Current as App).Content;
            m_boardModel = content.Load<Model>("ingame/models/boardpieces");
            m_splines = content.Load<CBoardSplineList>("ingame/splines");

            gameModels = new ModelGroup();
            gameRiggedModels = new RiggedModelGroup();

            gameModels.LoadAssets(content, "ingame/models");
            gameRiggedModels.LoadAssets(content, "ingame/riggedModels");
        }

        /// <summary>
        /// Second half of the split load: effects, textures, board spaces and splines. Setting
        /// fullyLoaded at the end marks the Board as ready.
        /// </summary>
        public void LoadDataPart2()
        {

            // These steps match the second half of LoadData, so the two must change together to
            // keep loading the same board.
            ContentManager content = (System.Windows.Application.Current as App).Content;
            Texture2D leafTexture = content.Load<Texture2D>("ingame/effects/leafparticle"); 
      
            leafEmitter = new ParticleEmitter(leafTexture, ParticleEmitter.eParticleType.Leaf);

            Texture2D snowTexture = content.Load<Texture2D>("ingame/effects/snowflake");
            snowEmitter = new ParticleEmitter(snowTexture, ParticleEmitter.eParticleType.Snow);

            Texture2D fireworkTexture = content.Load<Texture2D>("ingame/effects/starBurst");
            fireworkEmitter[0] = new ParticleEmitter(fireworkTexture, ParticleEmitter.eParticleType.Fireworks, new Vector3(0, 100, 700));
            fireworkEmitter[1] = new ParticleEmitter(fireworkTexture, ParticleEmitter.eParticleType.Fireworks, new Vector3(0, 100, 700));

            Texture2D steamTexture = content.Load<Texture2D>("ingame/effects/smoke");

            const int STEAM_NUM = 12;

            steamEmitters = new ParticleEmitter[STEAM_NUM];
            steamEmitters[0] = new ParticleEmitter(steamTexture, ParticleEmitter.eParticleType.Steam, new Vector3(-450, 100, 830));
            steamEmitters[1] = new ParticleEmitter(steamTexture, ParticleEmitter.eParticleType.Steam, new Vector3(620, 110, 980));
            steamEmitters[2] = new ParticleEmitter(steamTexture, ParticleEmitter.eParticleType.Steam, new Vector3(-420, 140, 1580));
            steamEmitters[3] = new ParticleEmitter(steamTexture, ParticleEmitter.eParticleType.Steam, new Vector3(-3380, 220, 2370));
            steamEmitters[4] = new ParticleEmitter(steamTexture, ParticleEmitter.eParticleType.Steam, new Vector3(-2850, 190, 910));
            steamEmitters[5] = new ParticleEmitter(steamTexture, ParticleEmitter.eParticleType.Steam, new Vector3(-3300, 190, 1060));
            steamEmitters[6] = new ParticleEmitter(steamTexture, ParticleEmitter.eParticleType.Steam, new Vector3(-4220, 180, 620));
            steamEmitters[7] = new ParticleEmitter(steamTexture, ParticleEmitter.eParticleType.Steam, new Vector3(-1750, 100, 150));
            steamEmitters[8] = new ParticleEmitter(steamTexture, ParticleEmitter.eParticleType.Steam, new Vector3(-2110, 190, -610));
            steamEmitters[9] = new ParticleEmitter(steamTexture, ParticleEmitter.eParticleType.Steam, new Vector3(-1930, 190, -700));
            steamEmitters[10] = new ParticleEmitter(steamTexture, ParticleEmitter.eParticleType.Steam, new Vector3(2900, 290, 1730));
            steamEmitters[11] = new ParticleEmitter(steamTexture, ParticleEmitter.eParticleType.Steam, new Vector3(-450, 450, -1860));

            Spinner.Instance.LoadSpinner(content);

            for (int i = 0; i < 30; i++)
            {
                m_waterTextures[i] = content.Load<Texture2D>("ingame/models/models/textures/waterTextures/tex" + i);
                m_riverTextures[i] = content.Load<Texture2D>("ingame/models/models/textures/riverTextures/tex" + i);
                m_poolTextures[i] = content.Load<Texture2D>("ingame/models/models/textures/poolTextures/tex" + i);
                }

            // Same file order as LoadData: the spinner position first, then the space records.
            FGData file = LifeEngine.Instance.getFile("lifeBoard.txt");
            FGDataReader file_reader = new FGDataReader();

            file_reader.init(file);
            string str;
            BoardSpace.GetToken(file_reader, out str);
            m_spinnerX = Convert.ToInt32(str);
            BoardSpace.GetToken(file_reader, out str);
            m_spinnerY = Convert.ToInt32(str);

            for (int i = 0; i < kNumBoardSpaces; i++)
            {
                m_spaces[i] = new BoardSpace();
                m_spaces[i].Read(file_reader);
                if (i == SPACE_END_TRIAL)
                {
                    m_spaces[i].m_endTrialSpace = true;
                }
            }

            ParseBoardSplines();

            // Set only here, and not by LoadData.
            fullyLoaded = true;
        }

        /// <summary>
        /// Resets the per-game state and binds the players and card piles. LoadData (or both split
        /// parts) must already have run, because the water textures and spaces are used from tick
        /// and draw.
        /// </summary>
        public void init(Player[] ppPlayers,
            CardPile pLifeCardPile,
            CardPile pCareerCards,
            CardPile pCollegeCareerCards,
            CardPile pShareTheWealthCards,
            int numPlayers,
            Hud pHud,
            ContentManager content)
        {
            m_pCurrPlayer = null;
            m_pHud = pHud;
            // Can be less than ppPlayers.Length; every player loop stops at this count.
            m_numPlayers = numPlayers;
            m_spinningToWin = false;
            m_spinningForGifts = false;
            m_spinningForPension = false;
            m_ulx = 0;
            m_uly = 0;
            // A new clicker for each game, loaded from the content manager passed in.
            m_clicker = new ClickerMotion();
            m_clicker.Init(content);
            LifeEngine engine = LifeEngine.Instance;

            m_viewportUlx = 0;
            m_viewportUly = 0;
            // A fixed landscape phone viewport of 800 x 480.
            m_viewportWidth = 800;
            m_viewportHeight = 480;
            // m_game is resolved lazily from the root frame on the next tick or startSpin, because
            // the game page may not exist yet.
            m_game = null;

            m_currPlayerIdx = 0;
            // setCurrState has no entry action for kFreeMove, so this call does not touch m_game,
            // which is still null at this point.
            setCurrState(State.kFreeMove);
            m_ppPlayers = ppPlayers;
            // Player 0 starts, so ppPlayers must hold at least one player.
            m_pCurrPlayer = m_ppPlayers[0];
            m_pLifeCardPile = pLifeCardPile;
            m_pCareerCardPile = pCareerCards;
            m_pCollegeCareerCardPile = pCollegeCareerCards;
            m_pShareTheWealthCardPile = pShareTheWealthCards;
            m_branching = false;
            // House piles are rebuilt for each game and filled by their own init.
            m_pStarterHouseCardPile = new StarterHouseCardPile();
            m_pStarterHouseCardPile.init();
            m_pBetterHouseCardPile = new BetterHouseCardPile();
            m_pBetterHouseCardPile.init();
            // Camera pans between the car and the spinner are on by default.
            m_panSpinner = true;
            m_panningViewport = false;
            m_boarderPaused = false;

            m_spaceTextStringTable = Localization.Instance;

            m_currSpinnerFrame = 0;
            // A new game starts with no skid marks and the spinner on its first frame.
            m_pSkidSpace = null;

            // Only a full pile of 25 gives up its top three cards as the reserved retirement
            // tokens. A pile restored from a save game would hold fewer cards, so the tokens are
            // not drawn a second time.
            if (m_pLifeCardPile.getNumCards() == 25)
            {
                m_pMillionTokens.Add((LifeCard)m_pLifeCardPile.drawOne());
                m_pMillionTokens.Add((LifeCard)m_pLifeCardPile.drawOne());
                m_pMillionTokens.Add((LifeCard)m_pLifeCardPile.drawOne());
            }

            m_pCurrency = Localization.Instance.GetString("S_CURRENCY");
            m_pThousandSep = Localization.Instance.GetString("S_1000_SEP");
            m_pLookAheadCar = new Car();

            // Every game starts in single-device mode. setIsPNP must be called after init to
            // switch to pass-and-play.
            m_isPNP = false;
            m_waitingForDraw = false;
            m_drew = false;
            m_waitingToSteal = false;
            // -1 means no spin result yet. spin() reads this to choose its timing formula.
            m_spinnerValue = -1;

            m_drawingBalloonFall = false;
            // Number of animation cycles before the balloon fall plays.
            m_numCyclesUntilBalloonFall = 3;
        }

        /// <summary>
        /// Releases the per-game references so that init can start a new game on the same
        /// singleton.
        /// </summary>
        public void finalize()
        {
            // Player and pile references stay until the next init replaces them. With m_numPlayers
            // at 0, player loops do nothing in the meantime.
            m_pStarterHouseCardPile = null;
            m_pBetterHouseCardPile = null;
            m_pMillionTokens.Clear();
            m_pLookAheadCar = null;
            m_numPlayers = 0;
    
        }

        //---------------------------------------------------------------------------
        //	Save and Load
        //---------------------------------------------------------------------------
        public void save(BinaryWriter pWriter)
        {

            // Format: token count, each token's denomination, then the fork flag and fork space.
            // load reads them back in the same order.
            pWriter.Write(m_pMillionTokens.Count);
            for (int i = 0; i < m_pMillionTokens.Count; ++i)
            {
                pWriter.Write(m_pMillionTokens[i].m_denom);
            }

            // The fork state is stored so that getNextSpace diverts the same way after a load.
            pWriter.Write(m_branching);
            pWriter.Write(m_branchSpace);
        }

        /// <summary>
        /// Returns null for an index outside 0..m_numPlayers-1 instead of throwing.
        /// </summary>
        public Player GetPlayer(int player)
        {
            if (player < 0 || player >= m_numPlayers)
            {
                return null;
            }
            return m_ppPlayers[player];
        }

        /// <summary>
        /// Reads fields in the order save() wrote them. It expects init and the player loads to
        /// have run first, because it re-places cars and uses m_pCurrPlayer and the house piles.
        /// </summary>
        public void load(BinaryReader pReader)
        {

            // Each saved denomination becomes a new LifeCard appended to m_pMillionTokens.
            int millionCnt = pReader.ReadInt32();
            if (millionCnt > 0)
            {
                for (int i = 0; i < millionCnt; ++i)
                {
                    m_pMillionTokens.Add(new LifeCard(pReader.ReadInt32()));
                }
            }
            else
            {
                // A saved count of 0 leaves the list empty: the tokens are all taken.
                m_pMillionTokens.Clear();
            }

            m_branching = pReader.ReadBoolean();
            m_branchSpace = pReader.ReadInt32();

            // Each placed car goes back on its saved space and is snapped to the spline path that
            // ParseBoardSplines set up.
            for (int i = 0; i < m_numPlayers; i++)
            {
                int spaceIdx = m_ppPlayers[i].getBoardSpaceIdx();
                // -1 means the player's car has not been placed on the board yet.
                if (spaceIdx != -1)
                {
                    m_ppPlayers[i].getCar().Place(m_spaces[spaceIdx]);
                    m_ppPlayers[i].getCar().PlaceOnPath();
                }
            }

            // A pending fork is tied to the current player's space, which is where getNextSpace
            // will divert.
            if (m_branching == true)
            {
                m_pLookAheadSpace = m_pCurrPlayer.getCar().GetSpace();
            }

            for (int i = 0; i < m_numPlayers; i++)
            {
                Player pPlayer = m_ppPlayers[i];
                HouseCard pHouse = pPlayer.getHouse();
                if (pHouse != null)
                {
                    // House ids 0 to 5 belong to the starter pile and higher ids to the better
                    // pile. Owned houses are pulled out so they cannot be drawn a second time.
                    if (pHouse.m_id <= 5)
                    {
                        m_pStarterHouseCardPile.drawThisCard(pHouse);
                    }
                    else
                    {
                        m_pBetterHouseCardPile.drawThisCard(pHouse);
                    }
                }
            }
        }

        bool Get_IsPNP() { return m_isPNP; }

        public uint GetNumPlayers() 
        {
            return (uint)m_numPlayers; 
        }
        Player getCurrPlayer()
        {
            return m_pCurrPlayer;
        }

        public BoardSpace[] getBoardSpaces()
        {
            return m_spaces;
        }

        int m_activeWaterFrame;
        int m_totaltime;

        /// <summary>
        /// Called once per frame. It advances the shared animation clocks and then runs at most one
        /// step of the turn state machine.
        /// </summary>
        public void tick(int elapsedTime)
        {
            // Total elapsed milliseconds since the Board was created. init does not reset it, and
            // it drives the water and marker frames.
            m_totaltime += elapsedTime;
            // About 30 frames per second of water animation. For example, 1000 ms gives frame 30 %
            // 30 = 0.
            m_activeWaterFrame = (m_totaltime/33) % 30;

            if (m_freeLook)
            {
                // The free-look marker reuses the water clock and steps through the 16 cells of
                // its 4x4 atlas, row by row.
                int frame = (m_activeWaterFrame % 16) + 1;
                // frame runs from 1 to 16, with column (frame - 1) % 4 and row (frame - 1) / 4,
                // each cell 0.25 wide. For example, frame 6 is column 1, row 1, so U spans 0.25 to
                // 0.5 and V spans 0.25 to 0.5.
                switch (frame)
                {
                    // Vertices 0 and 1 take the larger V and vertices 2 and 3 the smaller. This
                    // matches the corner order that SpacePicked uses for the +Z and -Z edges.
                    case 1:
                        markerVertexArray[0].TextureCoordinate.X = 0f;
                        markerVertexArray[0].TextureCoordinate.Y = 0.25f;
                        markerVertexArray[1].TextureCoordinate.X = 0.25f;
                        markerVertexArray[1].TextureCoordinate.Y = 0.25f;
                        markerVertexArray[2].TextureCoordinate.X = 0f;
                        markerVertexArray[2].TextureCoordinate.Y = 0f;
                        markerVertexArray[3].TextureCoordinate.X = 0.25f;
                        markerVertexArray[3].TextureCoordinate.Y = 0f;
                        break;
                    case 2:
                        markerVertexArray[0].TextureCoordinate.X = 0.25f;
                        markerVertexArray[0].TextureCoordinate.Y = 0.25f;
                        markerVertexArray[1].TextureCoordinate.X = 0.5f;
                        markerVertexArray[1].TextureCoordinate.Y = 0.25f;
                        markerVertexArray[2].TextureCoordinate.X = 0.25f;
                        markerVertexArray[2].TextureCoordinate.Y = 0f;
                        markerVertexArray[3].TextureCoordinate.X = 0.5f;
                        markerVertexArray[3].TextureCoordinate.Y = 0f;
                        break;
                    case 3:
                        markerVertexArray[0].TextureCoordinate.X = 0.5f;
                        markerVertexArray[0].TextureCoordinate.Y = 0.25f;
                        markerVertexArray[1].TextureCoordinate.X = 0.75f;
                        markerVertexArray[1].TextureCoordinate.Y = 0.25f;
                        markerVertexArray[2].TextureCoordinate.X = 0.5f;
                        markerVertexArray[2].TextureCoordinate.Y = 0f;
                        markerVertexArray[3].TextureCoordinate.X = 0.75f;
                        markerVertexArray[3].TextureCoordinate.Y = 0f;
                        break;
                    case 4:
                        markerVertexArray[0].TextureCoordinate.X = 0.75f;
                        markerVertexArray[0].TextureCoordinate.Y = 0.25f;
                        markerVertexArray[1].TextureCoordinate.X = 1f;
                        markerVertexArray[1].TextureCoordinate.Y = 0.25f;
                        markerVertexArray[2].TextureCoordinate.X = 0.75f;
                        markerVertexArray[2].TextureCoordinate.Y = 0f;
                        markerVertexArray[3].TextureCoordinate.X = 1f;
                        markerVertexArray[3].TextureCoordinate.Y = 0f;
                        break;
                    case 5:
                        markerVertexArray[0].TextureCoordinate.X = 0f;
                        markerVertexArray[0].TextureCoordinate.Y = 0.5f;
                        markerVertexArray[1].TextureCoordinate.X = 0.25f;
                        markerVertexArray[1].TextureCoordinate.Y = 0.5f;
                        markerVertexArray[2].TextureCoordinate.X = 0f;
                        markerVertexArray[2].TextureCoordinate.Y = 0.25f;
                        markerVertexArray[3].TextureCoordinate.X = 0.25f;
                        markerVertexArray[3].TextureCoordinate.Y = 0.25f;
                        break;
                    case 6:
                        markerVertexArray[0].TextureCoordinate.X = 0.25f;
                        markerVertexArray[0].TextureCoordinate.Y = 0.5f;
                        markerVertexArray[1].TextureCoordinate.X = 0.5f;
                        markerVertexArray[1].TextureCoordinate.Y = 0.5f;
                        markerVertexArray[2].TextureCoordinate.X = 0.25f;
                        markerVertexArray[2].TextureCoordinate.Y = 0.25f;
                        markerVertexArray[3].TextureCoordinate.X = 0.5f;
                        markerVertexArray[3].TextureCoordinate.Y = 0.25f;
                        break;
                    case 7:
                        markerVertexArray[0].TextureCoordinate.X = 0.5f;
                        markerVertexArray[0].TextureCoordinate.Y = 0.5f;
                        markerVertexArray[1].TextureCoordinate.X = 0.75f;
                        markerVertexArray[1].TextureCoordinate.Y = 0.5f;
                        markerVertexArray[2].TextureCoordinate.X = 0.5f;
                        markerVertexArray[2].TextureCoordinate.Y = 0.25f;
                        markerVertexArray[3].TextureCoordinate.X = 0.75f;
                        markerVertexArray[3].TextureCoordinate.Y = 0.25f;
                        break;
                    case 8:
                        markerVertexArray[0].TextureCoordinate.X = 0.75f;
                        markerVertexArray[0].TextureCoordinate.Y = 0.5f;
                        markerVertexArray[1].TextureCoordinate.X = 1f;
                        markerVertexArray[1].TextureCoordinate.Y = 0.5f;
                        markerVertexArray[2].TextureCoordinate.X = 0.75f;
                        markerVertexArray[2].TextureCoordinate.Y = 0.25f;
                        markerVertexArray[3].TextureCoordinate.X = 1f;
                        markerVertexArray[3].TextureCoordinate.Y = 0.25f;
                        break;
                    case 9:
                        markerVertexArray[0].TextureCoordinate.X = 0f;
                        markerVertexArray[0].TextureCoordinate.Y = 0.75f;
                        markerVertexArray[1].TextureCoordinate.X = 0.25f;
                        markerVertexArray[1].TextureCoordinate.Y = 0.75f;
                        markerVertexArray[2].TextureCoordinate.X = 0f;
                        markerVertexArray[2].TextureCoordinate.Y = 0.5f;
                        markerVertexArray[3].TextureCoordinate.X = 0.25f;
                        markerVertexArray[3].TextureCoordinate.Y = 0.5f;
                        break;
                    case 10:
                        markerVertexArray[0].TextureCoordinate.X = 0.25f;
                        markerVertexArray[0].TextureCoordinate.Y = 0.75f;
                        markerVertexArray[1].TextureCoordinate.X = 0.5f;
                        markerVertexArray[1].TextureCoordinate.Y = 0.75f;
                        markerVertexArray[2].TextureCoordinate.X = 0.25f;
                        markerVertexArray[2].TextureCoordinate.Y = 0.5f;
                        markerVertexArray[3].TextureCoordinate.X = 0.5f;
                        markerVertexArray[3].TextureCoordinate.Y = 0.5f;
                        break;
                    case 11:
                        markerVertexArray[0].TextureCoordinate.X = 0.5f;
                        markerVertexArray[0].TextureCoordinate.Y = 0.75f;
                        markerVertexArray[1].TextureCoordinate.X = 0.75f;
                        markerVertexArray[1].TextureCoordinate.Y = 0.75f;
                        markerVertexArray[2].TextureCoordinate.X = 0.5f;
                        markerVertexArray[2].TextureCoordinate.Y = 0.5f;
                        markerVertexArray[3].TextureCoordinate.X = 0.75f;
                        markerVertexArray[3].TextureCoordinate.Y = 0.5f;
                        break;
                    case 12:
                        markerVertexArray[0].TextureCoordinate.X = 0.75f;
                        markerVertexArray[0].TextureCoordinate.Y = 0.75f;
                        markerVertexArray[1].TextureCoordinate.X = 1f;
                        markerVertexArray[1].TextureCoordinate.Y = 0.75f;
                        markerVertexArray[2].TextureCoordinate.X = 0.75f;
                        markerVertexArray[2].TextureCoordinate.Y = 0.5f;
                        markerVertexArray[3].TextureCoordinate.X = 1f;
                        markerVertexArray[3].TextureCoordinate.Y = 0.5f;
                        break;
                    case 13:
                        markerVertexArray[0].TextureCoordinate.X = 0f;
                        markerVertexArray[0].TextureCoordinate.Y = 1f;
                        markerVertexArray[1].TextureCoordinate.X = 0.25f;
                        markerVertexArray[1].TextureCoordinate.Y = 1f;
                        markerVertexArray[2].TextureCoordinate.X = 0f;
                        markerVertexArray[2].TextureCoordinate.Y = 0.75f;
                        markerVertexArray[3].TextureCoordinate.X = 0.25f;
                        markerVertexArray[3].TextureCoordinate.Y = 0.75f;
                        break;
                    case 14:
                        markerVertexArray[0].TextureCoordinate.X = 0.25f;
                        markerVertexArray[0].TextureCoordinate.Y = 1f;
                        markerVertexArray[1].TextureCoordinate.X = 0.5f;
                        markerVertexArray[1].TextureCoordinate.Y = 1f;
                        markerVertexArray[2].TextureCoordinate.X = 0.25f;
                        markerVertexArray[2].TextureCoordinate.Y = 0.75f;
                        markerVertexArray[3].TextureCoordinate.X = 0.5f;
                        markerVertexArray[3].TextureCoordinate.Y = 0.75f;
                        break;
                    case 15:
                        markerVertexArray[0].TextureCoordinate.X = 0.5f;
                        markerVertexArray[0].TextureCoordinate.Y = 1f;
                        markerVertexArray[1].TextureCoordinate.X = 0.75f;
                        markerVertexArray[1].TextureCoordinate.Y = 1f;
                        markerVertexArray[2].TextureCoordinate.X = 0.5f;
                        markerVertexArray[2].TextureCoordinate.Y = 0.75f;
                        markerVertexArray[3].TextureCoordinate.X = 0.75f;
                        markerVertexArray[3].TextureCoordinate.Y = 0.75f;
                        break;
                    case 16:
                        markerVertexArray[0].TextureCoordinate.X = 0.75f;
                        markerVertexArray[0].TextureCoordinate.Y = 1f;
                        markerVertexArray[1].TextureCoordinate.X = 1f;
                        markerVertexArray[1].TextureCoordinate.Y = 1f;
                        markerVertexArray[2].TextureCoordinate.X = 0.75f;
                        markerVertexArray[2].TextureCoordinate.Y = 0.75f;
                        markerVertexArray[3].TextureCoordinate.X = 1f;
                        markerVertexArray[3].TextureCoordinate.Y = 0.75f;
                        break;
                }

            }


            // The game page may not be available when init runs, so it is looked up here until it
            // is found.
            if (m_game == null)
            {
                Microsoft.Phone.Controls.PhoneApplicationPage pPage =
                    (((App)System.Windows.Application.Current).RootFrame).Content as Microsoft.Phone.Controls.PhoneApplicationPage; // Getting my page
                // The as casts give null when the root frame shows another page, so the lookup
                // repeats on later ticks.
                m_game = pPage as ModeGame;
            }

            // Scenery, particles and the clicker advance every frame, whatever the turn state.
            m_clicker.Update();
            gameModels.Update(elapsedTime);
            gameRiggedModels.Update(elapsedTime);
            leafEmitter.Update(elapsedTime);
            snowEmitter.Update(elapsedTime);
            fireworkEmitter[0].Update(elapsedTime);
            fireworkEmitter[1].Update(elapsedTime);
            // 12 must match STEAM_NUM used in the load methods.
            for (int i = 0; i < 12; i++)
            {
                steamEmitters[i].Update(elapsedTime);
            }

            // The handler for the current state runs once per tick. Many handlers set a new state
            // and stop there, so the new state's handler runs on the next tick.
            switch (m_currState)
            {
                case (int)State.kInitialPlacement:
                    // Entered from placeCarForStart. The start space is processed once the car
                    // reports that it is placed.
                    if (m_pCurrPlayer.getCar().IsPlaced())
                    {
                        setCurrState(State.kProcessSpace);
                    }
                    break;
                case (int)State.kShowingShareTheWealth:
                    // Waits for the card display opened by kGiveShareTheWealth to close.
                    if (!m_game.m_modeShowSTW.IsActivated())
                    {
                        setCurrState(State.kFreeMove);
                    }
                    break;
                case (int)State.kSpinning:
                    if (!Spinner.Instance.IsSpinning())
                    {
                        // Reads the number under the clicker only once the wheel has stopped.
                        m_spinnerValue = m_clicker.GetValuePointedTo();
                	    SoundManager.Instance.PlaySound(SoundManager.Sounds.eSpinnerNumber, false);
                        // endSpin starts the result display and settles the spin's side effects
                        // for every player.
                        endSpin();
                    }
                    break;
                // Waits for the small-card picker to close, then deals the real career cards.
                case (int)State.kShowingSmallCardsChange:
                    if (m_game.m_modeChooseSmallCard.IsActivated())
                    {
                        return;
                    }
                    setCurrState(State.kChangingCareers);
                    chooseCollegeCareer();
                    break;

                // The human defendant has answered whether to block an AI's lawsuit with an
                // exemption card. The fixed lawsuit amount is 100000.
                case (int)State.kAskingToBlockSue:
                    // Returning keeps the state unchanged until the yes/no prompt closes. The
                    // other prompt states below use the same pattern.
                    if (m_game.m_modeYesNo.IsActivated())
                    {
                        return;
                    }
                    {
                        int payAmt = 100000;
                        String spaceMsg;

                        // The selection is read only after the prompt has closed, so it is the
                        // final answer.
                        ModeYesNoNew.State state = m_game.m_modeYesNo.GetCurrSelect();
                        int showDelay = 3000;
                        if (state == ModeYesNoNew.State.kYes)
                        {
				            // In pass-and-play mode the defendant gets an event so the outcome can
				            // be shown on their next turn. The final argument is 1 when the suit
				            // was blocked and 0 when it was paid.
				            if (m_isPNP)
				            {
                               m_pPendingSueDefendant.addEvent(new Event(m_pPendingSuePlaintiff.getPassNPlayId(), (int)Event.EventType.kLawsuit, payAmt, 1));
    	                    }
    				        // Blocking uses up the defendant's exemption card and moves no money.
    				        m_pPendingSueDefendant.useSTWCard((int)ShareTheWealthCard.ShareTheWealth.kExemption);
                            String pMessage = Localization.Instance.GetString("S_AI_SUE");
                            // The "!" is removed so the exemption clause can be appended as one
                            // sentence. Polish gets its own short ending.
                            pMessage = pMessage.Replace("!", "");
                            spaceMsg = pMessage.Replace("\\0", m_pPendingSuePlaintiff.getName());
                            spaceMsg = spaceMsg.Replace("\\1", Localization.Instance.GetString("S_YOU"));
                            String culture = System.Globalization.CultureInfo.CurrentCulture.Name;
                            if (culture.StartsWith("pl-PL"))
                            {
                                spaceMsg += Localization.Instance.GetString("S_BLKD");
                            }
                            else
                            {
                                String moreMsg = Localization.Instance.GetString("S_BUT_USE_EXMPT");
                                moreMsg = moreMsg.Replace("\\0", Localization.Instance.GetString("S_YOU"));
                                spaceMsg += moreMsg;
                            }
				            // Blocking the suit unlocks an achievement for the human.
				            XBLAService.Instance.UnlockAchievement(XBLAService.AchievementId.DontBlameMe);
                        }
                        else
                        {
    				        if(m_isPNP)
				            {
                                m_pPendingSueDefendant.addEvent(new Event(m_pPendingSuePlaintiff.getPassNPlayId(), (int)Event.EventType.kLawsuit, payAmt, 0));
    				        }
                            string pMessage = Localization.Instance.GetString("S_AI_SUE");
                            spaceMsg = pMessage.Replace("\\0", m_pPendingSuePlaintiff.getName());
                            spaceMsg = spaceMsg.Replace("\\1", Localization.Instance.GetString("S_YOU"));

                            // The transfer animation is drawn from the current player's side, so
                            // the sign and the counterpart depend on who is acting.
                            bool pllPlayerIsHuman = (m_pCurrPlayer == m_pPendingSuePlaintiff);

                            // When the plaintiff is the current player, the counterpart shown is
                            // the defendant and the amount is positive. Otherwise the counterpart
                            // is the plaintiff and the amount is negative.
                            m_game.HUD.EnterMoneyTransferWithPlayer(pllPlayerIsHuman?m_pPendingSueDefendant.getCharacter():m_pPendingSuePlaintiff.getCharacter(), pllPlayerIsHuman?payAmt:-payAmt, false);
                            // The transfer is always 100000 from the defendant to the plaintiff,
                            // whichever way the animation is drawn.
                            m_pPendingSuePlaintiff.transactCash(payAmt);
                            m_pPendingSueDefendant.transactCash(-payAmt);

					        SoundManager.Instance.PlaySound(SoundManager.Sounds.eLostMoney, false);
                        }

                        // The message goes to the skip report and to a popup that closes after 3
                        // seconds, while kDelay waits the same 3 seconds.
                        SkipManager.Instance.AddToReport(spaceMsg);
                        m_game.HUD.ShowPopup(spaceMsg, false, true);
                        m_game.m_infoPopupTimer.start(3000);
                        m_game.m_infoPopupIsOnTimer = true;
                        setCurrState(State.kDelay);
                        m_timer.start(showDelay);
                        m_delayNextState = State.kFreeMove;
                        // Cleared so that a later answer cannot act on a lawsuit that is already
                        // settled.
                        m_pPendingSueDefendant = null;
                        m_pPendingSuePlaintiff = null;
                    }
                    break;
                // The retirement-home choice runs inside ModeGame. Once it finishes, the retire
                // mode takes over, and it receives the reserved tokens.
                case (int)State.kPlayerRetiring:
                    // UpdateRetire runs on every tick once the home choice has closed, until
                    // ModeGame reports kFinished.
                    if (!m_game.m_modeBranch.IsActivated())
                    {
                        m_game.UpdateRetire();
                    }
                    if (m_game.m_retireState == ModeGame.EStateRetire.kFinished)
                    {
                        m_game.m_eventPopup.Deactivate();
                        m_readyToRetireShow = false;
                        // The retire mode is pushed with the current player, the HUD, the reserved
                        // tokens and the chosen home.
                        FGModeManager.Instance.pushMode("ModeRetire");
                        LifeEngine.Instance.InitModeRetire(m_pCurrPlayer, m_pHud, m_pMillionTokens, m_game.m_retireHome);
                    }
                    break;
                // The human has answered whether to block an AI's Share-the-Wealth card. In
                // pass-and-play the "human" is the current player; otherwise it is the fixed human
                // seat.
                case (int)State.kAskingToBlock:
                    if (m_game.m_modeYesNo.IsActivated())
                    {
                        return;
                    }
                    // Restores the HUD that was hidden when the prompt opened.
                    m_game.HUD.SetHudMode(Hud.HudMode.kHudNormal);
                    Player pUser;
                    if (m_isPNP)
                    {
                        pUser = m_pCurrPlayer;
				    }
                    else
                    {
					    pUser = m_ppPlayers[m_humanIdx];
				    }
                    ModeYesNoNew.State state1 = m_game.m_modeYesNo.GetCurrSelect();
                    if (state1 == ModeYesNoNew.State.kYes)
                    {
                        // A block waits 1.5 seconds and moves no money.
                        m_timer.start(1500);
					    if(m_isPNP)
					    {
                            // In pass-and-play the card user learns of the block through an Event
                            // carrying half the amount and flag 1.
                            m_pPendingSTWPlayer.addEvent(new Event(pUser.getPassNPlayId(), (int)Event.EventType.kUseSTW, m_pendingSTWAmount/2, 1));
					    }
					    else
					    {
                            string spaceMsg = m_pPendingSTWPlayer.getName();
                            spaceMsg += " ";
                            spaceMsg += Localization.Instance.GetString("S_USED_STW");
                            spaceMsg += " ";
                            spaceMsg += Localization.Instance.GetString("S_BLKD");
                            SkipManager.Instance.AddToReport(spaceMsg);
					    }

                        // The block uses up the human's exemption card.
                        pUser.useSTWCard((int)ShareTheWealthCard.ShareTheWealth.kExemption);
                    }
                    else
                    {
                        // Share-the-Wealth transfers move half of the space amount. For example,
                        // 40000 gives a fee of 20000.
                        int fee = m_pendingSTWAmount/2;

					    if(m_isPNP)
					    {
                            m_pPendingSTWPlayer.addEvent(new Event(pUser.getPassNPlayId(), (int)Event.EventType.kUseSTW, fee, 0));
					    }
					    else
					    {
                            string spaceMsg = m_pPendingSTWPlayer.getName();
                            spaceMsg += " ";
                            spaceMsg += Localization.Instance.GetString("S_USED_STW");

                            // Japanese puts the amount before the "had to pay" phrase.
                            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ja-JP")
                            {
                                spaceMsg += " ";
                                String x;
                                Hud.drawMoney(fee, out x, 32);
                                spaceMsg += x;
                                spaceMsg += " ";
                                spaceMsg += Localization.Instance.GetString("S_HAD2PAY");
                            }
                            else
                            {
                                spaceMsg += " " + Localization.Instance.GetString("S_HAD2PAY");

                                spaceMsg += " ";
                                String feeString;
                                Hud.drawMoney(fee, out feeString, 32);
                                spaceMsg += feeString;
                            }
                            

                            
						    SkipManager.Instance.AddToReport(spaceMsg);
					    }

                        // Fallback wait. Both branches below replace it with the length of the
                        // transfer animation.
                        int dialogTime = 3000;
                        // Card type 0 (collect) shows a transfer between two players. Other types
                        // use the three-party STW pay animation.
                        if (m_pendingSTWCard == 0)
                        {
                            dialogTime = m_game.HUD.EnterMoneyTransferWithPlayer(m_pPendingSTWPlayer.getCharacter(), -fee, false);
                            // In both branches the human pays the fee to the card user; only the
                            // animation differs.
                            pUser.transactCash(-fee);
                            m_pPendingSTWPlayer.transactCash(fee);
                        }
                        else
                        {
                            dialogTime = m_game.HUD.EnterMoneyTransferSTWPay(pUser.getCharacter(), m_pPendingSTWPlayer.getCharacter(), -fee, false);
                            pUser.transactCash(-fee);
                            if (m_pPendingSTWPlayer != null)
                                m_pPendingSTWPlayer.transactCash(fee);
                        }
                        m_timer.start(dialogTime);
                    }
                    // Both answers end in kDelay with m_timer already running, and then go to
                    // kFreeMove.
                    setCurrState(State.kDelay);
                    m_delayNextState = State.kFreeMove;
                    break;
                // The human has answered whether to play their collect card on an AI's collect
                // space.
                case (int)State.kAskingToUseCollect:
                    if (m_game.m_modeYesNo.IsActivated())
                    {
                        return;
                    }
                    m_game.HUD.SetHudMode(Hud.HudMode.kHudNormal);
                    {
                        ModeYesNoNew.State state2 = m_game.m_modeYesNo.GetCurrSelect();
                        if (state2 == ModeYesNoNew.State.kYes)
                        {
                            // If the AI holds an exemption card, it blocks automatically and no
                            // money moves.
                            if (m_pPendingSTWPlayer.hasSTWCard((int)ShareTheWealthCard.ShareTheWealth.kExemption))
                            {
                                m_pPendingSTWPlayer.useSTWCard((int)ShareTheWealthCard.ShareTheWealth.kExemption);
                                string pMessage = Localization.Instance.GetString("S_USE_EXMPT_CRD");
                                m_scratchStr = pMessage.Replace("\\0", m_pPendingSTWPlayer.getName());
                                m_game.HUD.ShowPopup(m_scratchStr, false, false);
                                m_game.m_infoPopupTimer.start(3000);
                                m_game.m_infoPopupIsOnTimer = true;
                                // Blocked: the wait is 3 seconds, and the human's collect card is
                                // not spent.
                                m_timer.start(3000);
                                if (m_isPNP)
                                {
					                m_pPendingSTWPlayer.addEvent(new Event(m_ppPlayers[m_currPlayerIdx].getPassNPlayId(), (int)Event.EventType.kSTWUsedOnYou, m_pendingSTWAmount, 1));
                                }
                                else
                                {
                                    string pMessage1 = Localization.Instance.GetString("S_YOU_USED_BLK");
                                    string reportMsg = pMessage1.Replace("\\0", m_pPendingSTWPlayer.getName());
                                    SkipManager.Instance.AddToReport(reportMsg);
                                }
                            }
                            else
                            {
                                // Money moves from the AI that landed to the human seat
                                // m_humanIdx.
                                Player pPlayer = m_ppPlayers[m_humanIdx];
                                // Half of the space amount, the same as amount / 2 for positive
                                // values.
                                int amountCollected = m_pendingSTWAmount >> 1;
                                // The animation length becomes the wait before kFreeMove.
                                int delay = m_game.HUD.EnterMoneyTransferWithPlayer(pPlayer.getCharacter(), -amountCollected, false);
                                m_pPendingSTWPlayer.transactCash(-amountCollected);
                                pPlayer.transactCash(amountCollected);
                                SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerGetCash, false);
                                m_timer.start(delay);
                                // The human's collect card is spent only when money actually
                                // moves.
                                pPlayer.useSTWCard((int)ShareTheWealthCard.ShareTheWealth.kCollect);
                                if (m_isPNP)
                                {
                                    m_pPendingSTWPlayer.addEvent(new Event(m_ppPlayers[m_currPlayerIdx].getPassNPlayId(), (int)Event.EventType.kSTWUsedOnYou, m_pendingSTWAmount/2, 0));
                                }
                                else
                                {
                                    string money;
                                    Hud.drawMoney(amountCollected, out money, 32);
                                    string pMessage = Localization.Instance.GetString("S_YOU_USED");
                                    string spaceMsg = pMessage.Replace("\\0", m_pPendingSTWPlayer.getName());
                                    spaceMsg = spaceMsg.Replace("\\1", money);
                                    SkipManager.Instance.AddToReport(spaceMsg);
                                }
                            }
                        }
                        else
                        {
                            // Declining waits 1.5 seconds. No money moves and no card is spent.
                            m_timer.start(1500);
                        }
                        setCurrState(State.kDelay);
                        m_delayNextState = State.kFreeMove;
                    }
                    break;
                // The human has answered whether to use a pay card. With two players the target is
                // obvious; with more players a chooser opens and activate() completes the action.
                case (int)State.kAskingPayCard:
                    if (m_game.m_modeYesNo.IsActivated())
                    {
                        return;
                    }
                    m_game.HUD.SetHudMode(Hud.HudMode.kHudNormal);
                    {
                        ModeYesNoNew.State pControl = m_game.m_modeYesNo.GetCurrSelect();
                        if (pControl == ModeYesNoNew.State.kYes)
                        {
                            if (m_numPlayers == 2)
                            {
                                Player pPlayer2 = m_pCurrPlayer;
                                Player target;

                                // With two players the target is the other seat, 1 -
                                // m_currPlayerIdx.
                                if (m_currPlayerIdx == 0)
                                {
                                    target = m_ppPlayers[1];
                                }
                                else
                                {
                                    target = m_ppPlayers[0];
                                }
                                // Card type 1 is the pay card. useSTWCard spends it and moves half
                                // of m_pendingSTWAmount.
                                useSTWCard(pPlayer2, target, 1, m_pendingSTWAmount);
                            }
                            else
                            {
                                // Flag bits for ModeChoosePlayer. Bit 128 is added in
                                // pass-and-play mode.
                                int flags = 96;
                                if (m_isPNP)
                                {
                                    flags |= 128;
                                }
                                // The chooser reports back through activate(). In
                                // kPickingPayCardTarget that either plays the card on the chosen
                                // seat or returns to kFreeMove on -1.
                                LifeEngine.Instance.InitModeChoosePlayer(m_ppPlayers, m_pHud, m_currPlayerIdx, flags);
                                FGModeManager.Instance.pushMode("ModeChoosePlayer");
                                setCurrState(State.kPickingPayCardTarget);
                            }
                        }
                        else
                        {
                            setCurrState(State.kFreeMove);
                        }
                    }
                    break;
                // After the spin result has been shown, continue according to why the wheel was
                // spun.
                case (int)State.kShowingSpinner:
                    // This covers kShowSpinnerTime, and any longer wait that endSpin started for
                    // an investment win.
                    if (!DoneWaiting())
                    {
                        return;
                    }

                    m_pHud.hideSpinner();
                    // Zero players means the board is being used without a game, so there is no
                    // turn to advance.
                    if (m_numPlayers == 0)
                    {
                        setCurrState(State.kDoNothing);
                    }
                    else if (m_spinningForGifts)
                    {
                        setCurrState(State.kSpinForWeddingPrizes);
                    }
                    else if (m_spinningForPension)
                    {
                        setCurrState(State.kSpinningForPension);
                    }
                    else
                    {
                        // With pans on, the camera first goes back to the car. Without them, the
                        // move animation starts straight away.
                        if (m_panSpinner)
                        {
                            m_pHud.hideArrowPopupText();

                            // A spin-to-win spin is settled here and never moves the car.
                            if (m_spinningToWin)
                            {
                                calcSpin2WinResults();
                            }
                            else
                            {
                                if (m_pCurrPlayer.isRetired())
                                {
                                    setCurrState(State.kFreeMove);
                                }
                                else
                                {
                                    // Pan the camera back to the car before moving it. A retired
                                    // player never moves.
                                    m_timer.start((int)TimerVal.kPanSpinnerTime);
                                    m_panSpinnerTime = (int)TimerVal.kPanSpinnerTime;
                                    setCurrState(State.kPanFromSpinnerToCar);
                                    m_panStartX = m_viewportUlx;
                                    m_panStartY = m_viewportUly;
                                    centerOnCar(m_pCurrPlayer.getCar());
                                    m_panDX = m_viewportUlx - m_panStartX;
                                    m_panDY = m_viewportUly - m_panStartY;
                                }
                            }
                        }
                        else
                        {
                            if (!m_pCurrPlayer.isRetired())
                            {
                                startMoveAnimation();
                            }
                            else
                            {
                                setCurrState(State.kFreeMove);
                            }
                        }
                    }
                    break;
                case (int)State.kPanFromSpinnerToCar:
                case (int)State.kPanFromCarToSpinner:
                    // Both pans wait for the minimum timer and for the camera to arrive, so a slow
                    // camera can hold the state longer.
                    if (DoneWaiting() && Camera.Instance.DestinationReached())
                    {
                        if (m_currState == (int)State.kPanFromSpinnerToCar)
                        {
                            centerOnCar(m_pCurrPlayer.getCar());
                            if (!m_pCurrPlayer.isRetired())
                            {
                                startMoveAnimation();
                            }
                            else
                            {
                                //skip the move animation and the car stop animation
                                setCurrState(State.kFreeMove);
                            }
                        }
                        else
                        {
                            // The camera has arrived at the spinner. The spin itself starts when
                            // m_spinTimer ends in kWaitingForSpin.
                            centerOnSpinner();
                            setCurrState(State.kWaitingForSpin);
                        }
                    }
                    break;
                // Follows the car every frame. A pause partway means it passed a pay-day space,
                // which pays out mid-move, or the trial-end space.
                case (int)State.kShowingMove:
                    centerOnCar(m_pCurrPlayer.getCar());
                    {
                        Car.CarState pState = m_pCurrPlayer.getCar().GetState();
                        // kDone means the car has used up the path queued by doCarCalcs.
                        if (pState == Car.CarState.kDone)
                        {
                            Car pCar = m_pCurrPlayer.getCar();
                            pCar.PlayEndAnim();
                            // Skid marks start fading now. Later ticks clear them once m_skidTimer
                            // ends.
                            setCurrState(State.kPlayingStopAnim);
                            m_currSkidFrame = 1;
                            m_skidTimer.start((int)TimerVal.kSkidFadeTime);
                        }
                        else
                        {
                            if (pState == Car.CarState.kPaused)
                            {
                                BoardSpace pSpace = m_pCurrPlayer.getCar().GetSpace();
                                if (pSpace.m_spaceType == BoardSpace.SpaceType.kPayDay || pSpace.m_spaceType == BoardSpace.SpaceType.kPayRaise)
                                {
                                    SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerGetCash, false);
                                    // Process applies the pay-day effect while the car is still
                                    // partway through its move.
                                    pSpace.Process(m_pCurrPlayer, m_pHud);
                                    // Uses its own timer, leaving m_timer free for the rest of the
                                    // move.
                                    displayCurrSpace((int)State.kShowPayDay, (int)TimerVal.kShowPayDayTime, m_payDayTimer);
                                }
                                else
                                {
                                    // This check also appears in kPlayingStopAnim, so the trial
                                    // ends whether the car passes the space or stops on it.
                                    // Clearing the flag keeps it from firing twice.
                                    if (pSpace.m_endTrialSpace && XBLAService.Instance.IsTrial())
                                    {
                                        LifeEngine.Instance.TrialEnded = true;
                                        pSpace.m_endTrialSpace = false;
                                        endOfTrial = true;
                                        m_game.m_modeYesNo.init("S_DEMO_OVER", "", "", null, false, false, true);
                                        m_game.m_activeMode = m_game.m_modeYesNo;
                                        m_game.HUD.HideHud();
                                        m_game.HUD.HideAIButtons();
                                        // The save is deleted so that a trial game cannot be
                                        // resumed past this point.
                                        SaveGame.deleteSaveFile();
                                        m_game.HUD.buttonPause.SetVisible(false);
                                        m_game.WaitForPurchase();
                                    }
                                }
                            }
                        }
                    }
                    break;
                case (int)State.kProcessSpace:
                    // Every branch of processSpace sets a new state, so a landing is processed
                    // only once.
                    processSpace();
                    break;
                case (int)State.kShowSpaceText:
                    if (DoneWaiting())
                    {
                        setCurrState(State.kFreeMove);
                    }
                    break;
                case (int)State.kShowPayDay:
                    if (m_payDayTimer.isOver())
                    {
                        setCurrState(State.kShowingMove);
                        // Resumes the paused car after the pay-day display.
                        m_pCurrPlayer.getCar().SetState(Car.CarState.kMoving);
                    }
                    break;
                case (int)State.kShowLifeCard:
                    if (DoneWaiting())
                    {
                        setCurrState(State.kFreeMove);
                    }
                    break;
                case (int)State.kStealLifeCard:
                    // Shows the space text first; kDelay then leads to kStealingLifeCard.
                    displayCurrSpace((int)State.kDelay, (int)TimerVal.kShowSpaceTextTime);
                    // Written after displayCurrSpace has entered kDelay. kDelay reads it only once
                    // m_timer ends, so the order within this tick does not matter.
                    m_delayNextState = State.kStealingLifeCard;
                    break;
                // Shared by the first career pick and a career change. The chosen index comes from
                // LifeEngine's hack value, and it is forced to 0 when only one card was offered.
                case (int)State.kChooseCollegeCareer:
                case (int)State.kChangingCareers:
                    // Waits until the career screen closes, then reads the choice from the hack
                    // value.
                    if (!m_game.m_modeChooseCareer.IsActivated())
                    {
                        int val = LifeEngine.Instance.GetHackVal();
                        int pVal = (m_OnlyOneCareerCard == true) ? 0 : val;
                        Card pCard;

                        // If the pile ran empty, the one card offered was drawn already (or is the
                        // current job).
                        if (m_pCollegeCareerCardPile.getNumCards() > 0)
                        {
                            // The chosen card is pulled from the pile by identity before the
                            // player takes it.
                            pCard = m_pCollegeCareerCardPile.drawThisCard(m_pCareerCards[pVal]);
                        }
                        else
                        {
                            pCard = m_pCareerCards[pVal];
                        }
                        m_pCurrPlayer.takeJob((CareerCard)pCard, true);
                        if (m_currState == (int)State.kChangingCareers)
                        {
                            // The old job, kept by takeJob, goes back to its pile.
                            m_pCurrPlayer.loseJob(m_pCareerCardPile, m_pCollegeCareerCardPile);
                        }
                        if (!m_pCurrPlayer.isAI())
                        {
                            SoundManager.Instance.PlaySound(SoundManager.Sounds.eMenuOpen, false);
                        }
                        // Refreshes the HUD for the current character after the job change.
                        m_game.HUD.SetCurrPlayer(m_ppPlayers[m_currPlayerIdx].getCharacter(), true);
                        setCurrState(State.kFreeMove);
                    }
                    break;
                // Resolves a fork once the branch UI has closed, or at once for an AI. A human
                // value of -1 means "look ahead first".
                case (int)State.kBranching:
                case (int)State.kBranchOrPay50K:
                case (int)State.kStateLookAheadBranch:
                    // AI players do not wait here, because doBranchSpace opens the branch screen
                    // only for humans.
                    if (m_game.m_modeBranch.IsActivated() && !m_pCurrPlayer.isAI())
                    {
                        return;
                    }
                    m_game.HUD.SetHudVisible(true);
                    {
                        int val = LifeEngine.Instance.GetHackVal();
                        if (!m_pCurrPlayer.isAI() && val == -1)
                        {
                            setCurrState(State.kStateLookaheadBranchPending);
                        }
                        else
                        {
                            int branchIdx = 0;
                            // A human uses their selection, a local AI flips a coin, and a remote
                            // AI keeps 0.
                            if (!m_pCurrPlayer.isAI())
                            {
                                branchIdx = val;
                            }
                            else if (!m_pCurrPlayer.isRemote())
                            {
                                branchIdx = LifeEngine.Instance.rand() % 2;
                            }

                            // Set before the fork is recorded, so the next step from the fork
                            // space follows m_branchSpace.
                            m_branching = true;

                            int dialogTime = 0;
                            if (m_currState == (int)State.kStateLookAheadBranch)
                            {
                                // Index 1 follows the normal next link. Any other value takes the
                                // alternate route stored in m_parm.
                                if (branchIdx == 1)
                                {
                                    m_branchSpace = m_pLookAheadSpace.m_nextSpace;
                                }
                                else
                                {
                                    m_branchSpace = m_pLookAheadSpace.m_parm;
                                }
                                // Look-ahead restarts at distance 1 along the chosen route.
                                m_currLookAhead = 1;
                                setCurrState(State.kStateLookAhead);
                                m_lookAheadChoseBranch = true;
                            }
                            else
                            {
                                if (branchIdx == 1)
                                {
                                    m_branchSpace = m_pCurrPlayer.getCar().GetSpace().m_nextSpace;
                                }
                                else
                                {
                                    m_branchSpace = m_pCurrPlayer.getCar().GetSpace().m_parm;
                                    // On this space the alternate route costs 50000 paid to the
                                    // bank.
                                    if (m_currState == (int)State.kBranchOrPay50K)
                                    {
                                        dialogTime = m_game.HUD.EnterMoneyTransferWithBank(m_pCurrPlayer.getCharacter(), -50000, false);
                                        m_pCurrPlayer.transactCash(-50000);
					                    SoundManager.Instance.Vibrate(SoundManager.kVibrateTime);
                                        if (!m_pCurrPlayer.isAI())
                                        {
                                            SoundManager.Instance.PlaySound(SoundManager.Sounds.eLostMoney, false);
                                        }
                                    }
                                }
                                // Records the fork so that getNextSpace knows where to divert.
                                m_pLookAheadSpace = m_pCurrPlayer.getCar().GetSpace();
                                // Only the pay-50K route sets dialogTime, so only that route waits
                                // for an animation.
                                if (dialogTime != 0)
                                {
                                    setCurrState(State.kDelay);
                                    m_timer.start(dialogTime);
                                    m_delayNextState = State.kFreeMove;
                                }
                                else
                                {
                                    setCurrState(State.kFreeMove);
                                }
                            }
                        }
                    }
                    break;
                // The change-career question reuses the branch screen, and its answer comes
                // through the hack value.
                case (int)State.kAskingToChangeCareer:
                    if (!m_game.m_modeBranch.IsActivated())
                    {
                        m_game.HUD.SetHudVisible(true);
                        int val = LifeEngine.Instance.GetHackVal();
                        // 0 means "change career". Any other answer takes two pay raises instead.
                        if (val == 0)
                        {
                            // With fewer than two college cards left there is nothing to pick, so
                            // the cards are dealt directly.
                            if (m_pCollegeCareerCardPile.getNumCards() < 2)
                            {
                                setCurrState(State.kChangingCareers);
                                chooseCollegeCareer();
                            }
                            else
                            {
                                setCurrState(State.kShowingSmallCardsChange);
                                m_game.m_modeChooseSmallCard.init(CareerCard.CareerType.eCollegeCareer, m_pCollegeCareerCardPile.getNumCards(), false);
                                m_game.m_activeMode = m_game.m_modeChooseSmallCard;
                                m_game.HUD.SetHudVisible(false);
                                m_pHud.hideSpinner();
                            }
                        }
                        else
                        {
                            m_pCurrPlayer.payRaise();
                            m_pCurrPlayer.payRaise();
                            setCurrState(State.kFreeMove);
                        }
                    }
                    break;

                // Walks forward to the wedding space and moves there. This loops forever if no
                // kGetMarried space can be reached by following nextSpace.
                case (int)State.kEloping:
                    if (DoneWaiting())
                    {
                        BoardSpace pNextSpace = m_pCurrPlayer.getCar().GetSpace();
                        int moveCount = 0;
                        while (pNextSpace.m_spaceType != BoardSpace.SpaceType.kGetMarried)
                        {
                            // nextSpace() follows the space's own link rather than getNextSpace,
                            // so a pending fork is not used while counting. For example, a wedding
                            // space three links ahead gives moveCount 3.
                            pNextSpace = m_spaces[pNextSpace.nextSpace()];
                            moveCount++;
                        }
                        pNextSpace = m_pCurrPlayer.getCar().GetSpace();
                        // The counted distance replaces the spinner value for this move.
                        prepareToMove(moveCount);
                    }
                    break;
                case (int)State.kAskingToBuyBetterHome:
                    if (!m_game.m_modeYesNo.IsActivated())
                    {
                        int val = (int)m_game.m_modeYesNo.GetCurrSelect();
                        // A YesNo value of 0 means yes. The current house is sold before the
                        // chooser opens.
                        if (val == 0)
                        {
                            setCurrState(State.kBuyingBetterHome);
                            m_game.m_modeChooseHouse.init(m_pBetterHouseCardPile, m_pCurrPlayer, -1);
                            m_game.m_activeMode = m_game.m_modeChooseHouse;
                            m_pCurrPlayer.sellHouse();
                            m_game.HUD.SetHudVisible(false);
                        }
                        else
                        {
                            setCurrState(State.kFreeMove);
                        }
                    }
                    break;
                case (int)State.kBuyingBetterHome:
                    if (!m_game.m_modeChooseHouse.IsActivated())
                    {
                        m_game.HUD.SetCurrPlayer(m_ppPlayers[m_currPlayerIdx].getCharacter(), true);
                        setCurrState(State.kFreeMove);
                    }
                    break;

                // Generic wait: when m_timer ends, go to the m_delayNextState that the caller set
                // beforehand.
                case (int)State.kDelay:
                    if (DoneWaiting())
                    {
                        // setCurrState runs the entry actions of the target state, such as the
                        // gift transfers of kShowingBabyGifts.
                        setCurrState(m_delayNextState);
                    }
                    break;
                case (int)State.kShowingWeddingAnim:
                    // After the event animation, the wedding popup shows for kWeddingHudTime.
                    if (DoneWaiting())
                    {
                        showSpaceEvent((int)State.kShowingWeddingHud, (int)TimerVal.kWeddingHudTime, "ig_getmarried", false);
                    }
                    break;
                case (int)State.kShowingWeddingHud:
                    if (DoneWaiting())
                    {
                        // Starts the popup's exit and enters kSpinForWeddingPrizes. The entry
                        // action of that state marks a gift spin and disables the HUD.
                        hideSpaceEvent((int)State.kSpinForWeddingPrizes);
                    }
                    break;
                case (int)State.kStateShowingBaby:
                    if (DoneWaiting())
                    {
                        String pSubPage = m_pCurrPlayer.hadTwins() ? "ig_twins" : "ig_baby";
                        // Inside showSpaceEvent, the popup picks boy, girl or twins from the
                        // space's m_parm.
                        showSpaceEvent((int)State.kStateShowingBabyHud, (int)TimerVal.kShowBabyHudTime, pSubPage, true);
                    }
                    break;
                case (int)State.kStateShowingBabyHud:
                    if (DoneWaiting())
                    {
                        hideSpaceEvent((int)State.kStateExitingBabyHud);
                    }
                    break;
                case (int)State.kStateExitingBabyHud:
                    if (DoneWaiting())
                    {
                        // Entering kShowingBabyGifts collects the gift from every other player
                        // inside setCurrState.
                        setCurrState(State.kShowingBabyGifts);
                    }
                    break;
                case (int)State.kLosingJob:
                    if (DoneWaiting())
                    {
                        setCurrState(State.kLostJob);
                    }
                    break;
                case (int)State.kAIAnnounce:
                    // Ends an AI announcement once m_timer is over and any house reveal has
                    // closed, then shows the HUD again.
                    if (DoneWaiting())
                    {
                        m_game.HUD.SetHudVisible(true);
                        setCurrState(State.kFreeMove);
                    }
                    break;
                case (int)State.kPlayingStartAnim:
                    // The path is queued only after the start animation, with the car still on its
                    // current space.
                    if (m_pCurrPlayer.getCar().StartAnimFinished())
                    {
                        prepareToMove();
                    }
                    break;
                case (int)State.kPlayingStopAnim:
                    // Unlike the pass-over case in kShowingMove, this path also enters kTrialEnd,
                    // so the state machine stops there.
                    Player human = m_pCurrPlayer;
                    BoardSpace pEndSpace = human.getCar().GetSpace();
                    // Waits for the car's stop animation, then either ends the trial or processes
                    // the landing space.
                    if (m_pCurrPlayer.getCar().EndAnimFinished())
                    {
                        if (pEndSpace.m_endTrialSpace && XBLAService.Instance.IsTrial())
                        {
                            LifeEngine.Instance.TrialEnded = true;
                            pEndSpace.m_endTrialSpace = false;
                            endOfTrial = true;
                            m_game.m_modeYesNo.init("S_DEMO_OVER", "", "", null, false, false, true);
                            m_game.m_activeMode = m_game.m_modeYesNo;
                            m_game.HUD.HideHud();
                            m_game.HUD.HideAIButtons();
                            SaveGame.deleteSaveFile();
                            m_game.HUD.buttonPause.SetVisible(false);
                            m_game.WaitForPurchase();
                            setCurrState(State.kTrialEnd);
                        }
                        else
                        {
                            setCurrState(State.kProcessSpace);
                        }
                    }
                    break;
                case (int)State.kSpaceDoPendingSTW:
                    // Plays the card chosen in payBank or collectFromBank once its space text has
                    // shown, using the pending user, target, card type and amount.
                    if (DoneWaiting())
                    {
                        useSTWCard(m_pPendingSTWUser, m_pPendingSTWUsee, m_pendingSTWCard, m_pendingSTWAmount);
                    }
                    break;
                // Works out the amount a pay card would redirect, using the per-child formula on
                // child spaces, and asks the human.
                case (int)State.kAskForPaySTW:
                    {
                        Player pPlayer4 = m_pCurrPlayer;
                        BoardSpace pSpace4 = pPlayer4.getCar().GetSpace();
                        if (pSpace4.m_spaceType == BoardSpace.SpaceType.kPayPerChild || pSpace4.m_spaceType == BoardSpace.SpaceType.kPaySchoolFees || pSpace4.m_spaceType == BoardSpace.SpaceType.kHolidayWithKids)
                        {
                            // Child-based spaces turn m_parm into the player's total through
                            // calcPayPerChild. Other spaces use m_parm itself as the amount.
                            m_pendingSTWAmount = BoardSpace.calcPayPerChild(pPlayer4, pSpace4.m_parm);
                        }
                        else
                        {
                            m_pendingSTWAmount = pSpace4.m_parm;
                        }
                        Hud.drawMoney(m_pendingSTWAmount, out m_scratchStr1, 128);
                        string pMessage = Localization.Instance.GetString("S_PLYR_USE_PAY");
                        m_scratchStr = pMessage.Replace("\\0", m_scratchStr1);
                        m_game.m_modeYesNo.init("S_USE_PAY", m_scratchStr, "", m_pHud, true, false);
                        m_game.m_activeMode = m_game.m_modeYesNo;
                        m_game.HUD.SetHudMode(Hud.HudMode.kHudHide);
                        setCurrState(State.kAskingPayCard);
                    }
                    break;
                // An AI landed on a collect space while the human holds a collect card, so the
                // human is asked whether to take half.
                case (int)State.kAskUseCollect:
                    {
                        Localization loc = Localization.Instance;
                        // collectFromBank stored the AI that landed in m_pPendingSTWPlayer before
                        // entering this state.
                        Player pPlayer = m_pPendingSTWPlayer;
                        BoardSpace pSpace = pPlayer.getCar().GetSpace();
                        String temp;
                        Hud.drawMoney(pSpace.m_parm, out temp, 32);
                        string pMessage = loc.GetString("S_AI_LAND_COLLECT");
                        string pMessage1;
                        pMessage1 = pMessage.Replace("\\0", pPlayer.getName());
                        pMessage1 = pMessage1.Replace("\\1", temp);
                        // Sex above 0 uses the "she" pronoun; elsewhere (lose-job sound) sex 0
                        // picks the female variant.
                        if (pPlayer.getSex() > 0)
                        {
                            pMessage1 = pMessage1.Replace("\\2", loc.GetString("S_SHE"));
                        }
                        else
                        {
                            pMessage1 = pMessage1.Replace("\\2", loc.GetString("S_HE"));
                        }
                        m_game.m_modeYesNo.init("S_USE_COLLECT", pMessage1, "", m_pHud, true, false);
                        m_game.m_activeMode = m_game.m_modeYesNo;
                        m_game.HUD.SetHudMode(Hud.HudMode.kHudHide);
                        setCurrState(State.kAskingToUseCollect);
                        // Set again to the same player, together with the amount that
                        // kAskingToUseCollect halves.
                        m_pPendingSTWPlayer = pPlayer;
                        m_pendingSTWAmount = pSpace.m_parm;
                    }
                    break;
                case (int)State.kWaitingForSpin:
                    if (m_spinTimer.isOver())
                    {
                        spin();
                    }
                    break;
                // The current player chooses whom to sue. With two players the target is obvious;
                // with more, a human picks in ModeChoosePlayer and activate() finishes. A local AI
                // sues the richest other player. Remote AIs do nothing here.
                case (int)State.kChoosingLawsuitPlayer:
                    if (!m_pCurrPlayer.isAI())
                    {
                        if (m_numPlayers == 2)
                        {
                            Player target;
                            if (m_currPlayerIdx == 0)
                            {
                                target = m_ppPlayers[1];
                            }
                            else
                            {
                                target = m_ppPlayers[0];
                            }
                            suePlayer(m_pCurrPlayer, target);
                        }
                        // The state stays until activate(), so the chooser is pushed only while it is not open.
                        else if (FGModeManager.Instance.getCurrentModeName() != "ModeChoosePlayer")
                        {
                            int flags = 68;
                            if (m_isPNP)
                            {
                                flags |= 128;
                            }
                            LifeEngine.Instance.InitModeChoosePlayer(m_ppPlayers, m_pHud, m_currPlayerIdx, flags);
                            FGModeManager.Instance.pushMode("ModeChoosePlayer");
                        }
                    }
                    else if (!m_pCurrPlayer.isRemote())
                    {
                        // playerWithMostCash skips the current seat when choosing the target.
                        Player target = playerWithMostCash(m_currPlayerIdx);
                        suePlayer(m_pCurrPlayer, target);
                        getPlayerIndex(target);
                    }
                    break;
                case (int)State.kSpinningToWinWait:
                    // The spin-to-win screen reports -1 when the player declines to spin.
                    if (!m_game.m_modeSpin2Win.IsActivated())
                    {
                        m_game.HUD.SetHudVisible(true);
                        int val = LifeEngine.Instance.GetHackVal();
                        if (val == -1)
                        {
                            setCurrState(State.kFreeMove);
                        }
                        else
                        {
                            // kWaitingForSpinToWin then waits for the player's spin, and
                            // m_spinningToWin makes kShowingSpinner settle it.
                            setCurrState(State.kWaitingForSpinToWin);
                            m_spinningToWin = true;
                        }
                    }
                    break;
                case (int)State.kSpinningToWin:
                    if (!m_pCurrPlayer.isAI())
                    {
                        // The screen opens only once, because entering kSpinningToWinWait stops
                        // this branch from running again.
                        if (!m_game.m_modeSpin2Win.IsActivated())
                        {
                            m_game.HUD.SetHudMode(Hud.HudMode.kHudHide);
                            m_game.m_modeSpin2Win.init(m_pHud, m_pCurrPlayer);
                            m_game.m_activeMode = m_game.m_modeSpin2Win;
                            setCurrState(State.kSpinningToWinWait);
                        }
                    }
                    else
                    {
                        // AI spin-to-win. A bet of 0 means the AI declines. The base chance is
                        // 10%; STW card 3 raises it to 20% and card 4 to 40%, and the card used is
                        // consumed. A win pays 10 times the bet.
                        Player pPlayer = m_pCurrPlayer;
                        int bet = pPlayer.calcSpin2WinBet();
                        int delay;
                        const int odds = 10;
                        if (bet == 0)
                        {
                            string pMessage = Localization.Instance.GetString("S_AI_NOSPIN");
                            m_scratchStr = pMessage.Replace("\\0", pPlayer.getName());
                            delay = 3000;
                        }
                        else
                        {
                            int oddsToWin;
                            if (pPlayer.hasSTWCard((int)ShareTheWealthCard.ShareTheWealth.kSpin2Win4))
                            {
                                oddsToWin = 40;
                                pPlayer.useSTWCard((int)ShareTheWealthCard.ShareTheWealth.kSpin2Win4);
                            }
                            else if (pPlayer.hasSTWCard((int)ShareTheWealthCard.ShareTheWealth.kSpin2Win2))
                            {
                                oddsToWin = 20;
                                pPlayer.useSTWCard((int)ShareTheWealthCard.ShareTheWealth.kSpin2Win2);
                            }
                            else
                            {
                                oddsToWin = odds;
                            }
                            // rand % 100 gives 0 to 99, so an oddsToWin of 20 wins on 0 to 19.
                            int rand = LifeEngine.Instance.rand() % 100;

                            if (rand < oddsToWin)
                            {
                                int amountWon = bet * 10;
                                Hud.drawMoney(amountWon, out m_scratchStr1, 128);
                                string pMessage = Localization.Instance.GetString("S_AI_WONSPIN");
                                m_scratchStr = pMessage.Replace("\\0", pPlayer.getName());
                                m_scratchStr = m_scratchStr.Replace("\\1", m_scratchStr1);
                                // Waits at least 3 seconds, or longer if the transfer animation
                                // takes longer.
                                delay = (int)MathHelper.Max(3000, m_game.HUD.EnterMoneyTransferWithBank(pPlayer.getCharacter(), amountWon, false));
                                pPlayer.transactCash(amountWon);
                                SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerGetCash, false);
                            }
                            else
                            {
                                Hud.drawMoney(bet, out m_scratchStr1, 128);
                                string pMessage = Localization.Instance.GetString("S_AI_LOSTSPIN");
                                m_scratchStr = pMessage.Replace("\\0", pPlayer.getName());
                                m_scratchStr = m_scratchStr.Replace("\\1", m_scratchStr1);
                                delay = (int)MathHelper.Max(3000, m_game.HUD.EnterMoneyTransferWithBank(pPlayer.getCharacter(), -bet, false));
                                pPlayer.transactCash(-bet);
                            }
                        }
                        // A win, a loss and a declined bet all share this popup and the kDelay
                        // wait.
                        m_game.HUD.ShowPopup(m_scratchStr, false, false);
                        m_game.m_infoPopupTimer.start(3000);
                        m_game.m_infoPopupIsOnTimer = true;
                        setCurrState(State.kDelay);
                        m_timer.start(delay);
                        m_delayNextState = State.kFreeMove;
                    }
                    break;
                // A human asked to look ahead before choosing a fork. The branch UI reopens in
                // look-ahead mode.
                case (int)State.kStateLookaheadBranchPending:
                    {
                        BoardSpace pSpace = m_pCurrPlayer.getCar().GetSpace();
                        m_pLookAheadSpace = pSpace;
                        setCurrState(State.kStateLookAheadBranch);
                        // The branch screen reopens for the same fork, and the
                        // kStateLookAheadBranch case handles its answer.
                        m_game.m_modeBranch.init(pSpace.m_branchType, "", "");
                        m_game.m_activeMode = m_game.m_modeBranch;
                        m_game.HUD.SetHudMode(Hud.HudMode.kHudHide);
                    }
                    break;

                case (int)State.kStateBranchPending:
                    // The fork is applied only once m_drew is true. The states that lead here set
                    // it to false first.
                    if (m_drew)
                    {
                        doBranchSpace(m_pCurrPlayer);
                    }
                    break;
                // The life-card pile is empty, so a token is stolen. An AI takes one from the
                // richest eligible player.
                case (int)State.kStealingLifeCard:
                    if (m_pCurrPlayer.isAI())
                    {
                        int delay = 3000;
                        // Picks the richest eligible other player, or null when no one has a token
                        // to give.
                        Player pPayee = playerToStealLifeTokenFrom(m_currPlayerIdx);

                        if (pPayee == null)
                        {
                            m_scratchStr = Localization.Instance.GetString("S_NO_LIFETILES_LEFT");
                        }
                        else
                        {
                            LifeCard pCard = pPayee.takeLifeCard();
                            m_pCurrPlayer.addLifeCard(pCard);
                            int val = 0;
                            // The denomination is shown only when a human is involved, so AI-only
                            // steals stay hidden.
                            if (!pPayee.isAI() || !m_pCurrPlayer.isAI())
                            {
                                val = pCard.m_denom;
                            }
                            // Waits at least 3 seconds, or for the card animation if that is
                            // longer.
                            delay = (int)MathHelper.Max(delay, m_game.HUD.EnterLifeCardTransferWithPlayer(pPayee.getCharacter(), true, val, true));

                            playRandomGoodSound();
                            if (pPayee.isAI())
                            {
                                string pMessage = Localization.Instance.GetString("S_AI_STOLE_AI");
                                m_scratchStr = pMessage.Replace("\\0", m_pCurrPlayer.getName());
                                m_scratchStr = m_scratchStr.Replace("\\1", pPayee.getName());
                            }
                            else
                            {
                                string pMessage = Localization.Instance.GetString("S_AI_STOLE_YOU");
                                m_scratchStr = pMessage.Replace("\\0", m_pCurrPlayer.getName());
                            }
                        }
                        SkipManager.Instance.AddToReport(m_scratchStr);
                        m_game.HUD.ShowPopup(m_scratchStr, false, false);
                        m_game.m_infoPopupTimer.start(3000);
                        m_game.m_infoPopupIsOnTimer = true;

                        m_timer.start(delay);
                        setCurrState(State.kDelay);
                        m_delayNextState = State.kFreeMove;
                    }
                    else
                    {
                        //display payee selection ui
                        Player[] players = new Player[4];
                        int count = 0;
                        // Position of the current player in the filtered list, which is given to
                        // the chooser.
                        int prev = 0;
                        for (int i = 0; i < m_numPlayers; i++)
                        {
                            Player pTmp = m_ppPlayers[i];
                            if (i == m_currPlayerIdx)
                            {
                                prev = count;
                                players[count++] = m_ppPlayers[i];
                            }
                            else if (!(pTmp.isRetired() && pTmp.getRetirementHome() == 1))//filterout nursing home goes here
                            {
                                // Players without life cards are left out, since they have nothing
                                // to give.
                                if (pTmp.getNumLifeCards() != 0)
                                {
                                    players[count++] = m_ppPlayers[i];
                                }
                            }

                        }
                        // Only the current player is on the list, so there is no one to steal
                        // from.
                        if (count == 1)
                        {
                            m_game.HUD.ShowPopup(Localization.Instance.GetString("S_NO_LIFETILES_LEFT"), false, false);
                            m_game.m_infoPopupTimer.start(3000);
                            m_game.m_infoPopupIsOnTimer = true;
                            m_timer.start(3000);
                            setCurrState(State.kDelay);
                            m_delayNextState = State.kFreeMove;
                            break;
                        }
                        for (int i = count; i < 4; i++)
                        {
                            players[i] = null;
                        }
                        // Exactly one victim, so the steal happens without asking.
                        if (count == 2)
                        {
                            Player pPayee;
                            // With two entries, the victim is whichever entry is not the current
                            // player.
                            if (prev == 0)
                            {
                                pPayee = players[1];
                            }
                            else
                            {
                                pPayee = players[0];
                            }
                            LifeCard pCard = pPayee.takeLifeCard();
                            m_pCurrPlayer.addLifeCard(pCard);
                            int val = 0;
                            if (!pPayee.isAI() || !m_pCurrPlayer.isAI())
                            {
                                val = pCard.m_denom;
                            }
                            string pMessage = Localization.Instance.GetString("S_HUM_STOLE");
                            m_scratchStr = pMessage.Replace("\\0", pPayee.getName());
                            m_game.HUD.ShowPopup(m_scratchStr, false, false);
                            m_game.m_infoPopupTimer.start(3000);
                            m_game.m_infoPopupIsOnTimer = true;
                            int delay = (int)MathHelper.Max(3000, m_game.HUD.EnterLifeCardTransferWithPlayer(pPayee.getCharacter(), true, val, true));
                            m_timer.start(delay);
                            setCurrState(State.kDelay);
                            m_delayNextState = State.kFreeMove;
                            playRandomGoodSound();
                            if(m_isPNP)
                            {
                                pPayee.addEvent(new Event(m_pCurrPlayer.getPassNPlayId(), (int)Event.EventType.kStealLifeToken));
                            }
                        }
                        else
                        {
                            int flags = 72;
                            if (m_isPNP)
                            {
                               flags |= 128;
                            }
                            // The chooser is given prev so it can skip the current player.
                            // activate() rebuilds the same list, and it must filter the same way
                            // for the chosen index to line up.
                            LifeEngine.Instance.InitModeChoosePlayer(players, m_pHud, prev, flags);
                            FGModeManager.Instance.pushMode("ModeChoosePlayer");
                            setCurrState(State.kChoosingLifeTokenSteal);
                        }
                    }



                    break;
                case (int)State.kShowingBabyGifts:
                    if (DoneWaiting())
                    {
                        // Handles a steal that was deferred on the baby path. doneSpinningForGifts
                        // handles the wedding path.
                        if (m_waitingToSteal)
                        {
                            m_waitingToSteal = false;
                            setCurrState(State.kStealingLifeCard);
                        }
                        else
                        {
                            setCurrState(State.kFreeMove);
                        }
                    }
                    break;
                case (int)State.kShowingOtherPayPerChild:
                    if (DoneWaiting())
                    {
                        setCurrState(State.kFreeMove);
                    }
                    break;
                // Draws one Share-the-Wealth card. If the pile is empty, the turn goes on without one.
                case (int)State.kGiveShareTheWealth:
                    if (DoneWaiting())
                    {
                        ShareTheWealthCard stwCard = (ShareTheWealthCard)m_pShareTheWealthCardPile.drawOne();
                        if (stwCard != null)
                        {
                            // The card is added before it is shown, so the player keeps it even
                            // when the display is skipped.
                            m_pCurrPlayer.addShareTheWealth(stwCard);
                            if (!m_pCurrPlayer.isAI())
                            {
                                List<ShareTheWealthCard> lst = new List<ShareTheWealthCard>();
                                lst.Add(stwCard);
                                m_game.m_modeShowSTW.init(lst, -1);
                                m_game.m_activeMode = m_game.m_modeShowSTW;
                                m_game.HUD.SetHudVisible(false);
                                setCurrState(State.kShowingShareTheWealth);
                            }
                            else
                            {
                                //Let the player know he got a STW card
                                string pMessage = Localization.Instance.GetString("S_AI_STW");
                                m_scratchStr = pMessage.Replace("\\0", m_pCurrPlayer.getName());
                                m_game.HUD.ShowPopup(m_scratchStr, false, false);
                                m_game.m_infoPopupTimer.start(3000);
                                m_game.m_infoPopupIsOnTimer = true;
                                setCurrState(State.kDelay);
                                m_timer.start(3000);
                                m_delayNextState = State.kFreeMove;
                            }
                        }
                        else
                        {
                            setCurrState(State.kFreeMove);
                        }
                    }
                   
                    break;
                case (int)State.kPanFromCarToEvent:
                    if (DoneWaiting() && (Camera.Instance.DestinationReached()))
                    {
                        processSpacePostAnim();
                    }
                    break;
            }

            // The skid marks clear once their fade timer ends after the car stops.
            if (m_currSkidFrame == 1)
            {
                if (m_skidTimer.isOver())
                {
                    m_pSkidSpace = null;
                }
            }
        }

        void displayCurrSpace(int nextState, int duration)
        {
            displayCurrSpace(nextState, duration, null);
        }

        /// <summary>
        /// Shows the landing space's text unless the turn is being skipped. If nextState is not -1,
        /// it enters that state and starts the given timer (m_timer when null) for the same
        /// duration.
        /// </summary>
        void displayCurrSpace(int nextState, int duration, FGTimer pTimer)
        {
            BoardSpace pSpace = m_pCurrPlayer.getCar().GetSpace();
            if (!SkipManager.Instance.IsSkipping())
            {
                m_game.m_spaceInfoPopupCompleted = false;
                // The popup colour comes from the space, and the text from its localised m_textId.
                m_game.m_eventPopup.init((Hud.HudColor)pSpace.GetHudColor(), Localization.Instance.GetString(pSpace.m_textId), duration);
                m_arrowPopupTimer.start(duration);
            }
            // A nextState of -1 only shows the text and leaves the state and the timers alone.
            if (nextState != -1)
            {
                setCurrState((State)nextState);

                if (pTimer == null)
                {
                    m_timer.start(duration);
                }
                else
                {
                    pTimer.start(duration);
                }
            }
        }

        /// <summary>
        /// Manual panning is allowed only in the first state, kFreeMove.
        /// </summary>
        void moveViewport(int deltaX, int deltaY)
        {
            if (m_currState != 0)
            {
                return;
            }
            // The origin moves by the drag delta, and m_ulx and m_uly follow as its negation.
            m_viewportUlx += deltaX;
            m_viewportUly += deltaY;

            m_ulx = -m_viewportUlx;
            m_uly = -m_viewportUly;
        }

        /// <summary>
        /// Puts the car on the college or career start space and waits until it has been placed.
        /// Returns the chosen index.
        /// </summary>
        public int placeCarForStart(Car pCar, bool college)
        {
            int index;
            if (college)
            {
                index = COLLEGE_START;
            }
            else
            {
                index = CAREER_START;
            }
            // Place begins the placement, and tick moves to kProcessSpace once the car reports
            // IsPlaced.
            pCar.Place(m_spaces[index]);
            setCurrState(State.kInitialPlacement);
            return index;
        }

        public void centerOnCar(Car pCar)
        {
            centerOnCar(pCar, false);
        }

        public void centerOnCar(Car pCar, bool freeLook)
        {
            // A car that is not placed, or a retired current player, has no position to follow, so
            // the camera shows the spinner instead.
            if (!pCar.IsPlaced() || m_pCurrPlayer != null && m_pCurrPlayer.isRetired())
            {
                centerOnSpinner();
                return;
            }

            Vector3 vec = pCar.GetAdjustedCenterPos();
            Camera.Instance.PanToCar(pCar, freeLook);
        }

        public void centerOnSpinner()
        {
            Camera.Instance.PanToSpinner(false);
        }

        private void centreOnEvent(Car pCar, bool marriage)
        {
            // Pans to where the car is drawn. The marriage flag is passed through to the camera.
            Camera.Instance.PanToEvent(pCar.GetDrawPos(), marriage);
        }

        /// <summary>
        /// Starts a spin that lasts pct percent of kSpinTime, or a random percentage when pct is
        /// -1. If panning is on, the camera pans to the spinner first and kWaitingForSpin fires
        /// spin() when m_spinTimer ends. The wait is never shorter than the pan.
        /// </summary>
        public void startSpin(int time, int pct)
        {
            // Spinner input is turned off first, so a second spin cannot start while this one is
            // being set up.
            Spinner.Instance.SetEnable(false);
            if (m_game != null)
            {
                m_game.HUD.EnableHud(false);
            }

            if (pct == -1)
            {
                // For example, a rand result of 42 makes the wheel run for 42 percent of
                // kSpinTime, which is 546 ms.
                m_spinPct = LifeEngine.Instance.rand() % 100;
            }
            else
            {
                m_spinPct = pct;
            }



            m_spinnerValue = -1;
            if (m_panSpinner)
            {
                m_pHud.hideArrowPopupText();
                m_timer.start((int)TimerVal.kPanSpinnerTime);
                m_panSpinnerTime = (int)TimerVal.kPanSpinnerTime;
                setCurrState(State.kPanFromCarToSpinner);
                m_panStartX = m_viewportUlx;
                m_panStartY = m_viewportUly;
                centerOnSpinner();
                m_panDX = m_viewportUlx - m_panStartX;
                m_panDY = m_viewportUly - m_panStartY;
                if (time < (int)TimerVal.kPanSpinnerTime)
                {
                    time = (int)TimerVal.kPanSpinnerTime;
                }
                m_spinTimer.start(time);
                return;
            }
            // Without pans, the spin starts in this call.
            spin();
        }

        /// <summary>
        /// Like the other overload but without choosing a duration. It always waits exactly the pan
        /// time, and val is unused.
        /// </summary>
        public void startSpin(int val)
        {
            Spinner.Instance.SetEnable(false);

            // This overload reads m_game.HUD directly, so the page is looked up first if tick has
            // not found it yet.
            if (m_game == null)
            {
                Microsoft.Phone.Controls.PhoneApplicationPage pPage =
                    (((App)System.Windows.Application.Current).RootFrame).Content as Microsoft.Phone.Controls.PhoneApplicationPage; // Getting my page
                m_game = pPage as ModeGame;
            }

            m_game.HUD.EnableHud(false);
            m_spinnerValue = -1;
            if (m_panSpinner)
            {
                m_pHud.hideArrowPopupText();
                m_timer.start((int)TimerVal.kPanSpinnerTime);
                m_panSpinnerTime = (int)TimerVal.kPanSpinnerTime;
                setCurrState(State.kPanFromCarToSpinner);
                m_panStartX = m_viewportUlx;
                m_panStartY = m_viewportUly;
                centerOnSpinner();
                m_panDX = m_viewportUlx - m_panStartX;
                m_panDY = m_viewportUly - m_panStartY;
                m_spinTimer.start((int)TimerVal.kPanSpinnerTime);
                return;
            }
            spin();
        }

        void forceSpin(int val)
        {
            Spinner.Instance.SetEnable(false);
            // Skips any pan and reads m_game.HUD directly, so m_game must already be set.
            m_game.HUD.EnableHud(false);
            m_spinnerValue = -1;
            spin();
        }

        /// <summary>
        /// For AI turns the wheel spin is started here. If DoRandomSpin refuses, it is retried on
        /// the next call. tick's kSpinning state reads the result once the wheel stops.
        /// </summary>
        private void spin()
        {
            centerOnSpinner();
            // Only an AI that is not already spinning triggers DoRandomSpin here, and a remote AI
            // passes its flag to it.
            if (!Spinner.Instance.IsSpinning() && m_pCurrPlayer.isAI())
            {
                if (Spinner.Instance.DoRandomSpin(m_pCurrPlayer.isRemote()) == false)
                {
                    // Returning leaves the state unchanged. In kWaitingForSpin, m_spinTimer is
                    // already over, so spin() is called again on the next tick.
                    return;
                }
            }
            // kSpinning polls the Spinner on each tick until the wheel stops.
            setCurrState(State.kSpinning);
            int val;

            {
                if (m_spinnerValue == -1)
                {
                    // With no preset value the duration is pct percent of the spin time. For
                    // example, 50 gives 650 ms.
                    val = (m_spinPct * (int)TimerVal.kSpinTime) / 100;
                    int tmp = (LifeEngine.Instance.rand() % 3) - 1;
                }
                else
                {
                    // Otherwise the duration is between 25% and 124% of kSpinTime, which is 325 to
                    // 1612 ms.
                    int tmp = LifeEngine.Instance.rand() % 100;
                    tmp += 25;
                    val = (tmp * (int)TimerVal.kSpinTime) / 100;
                }
            }
            // m_timer is started with the computed length, while kSpinning itself waits on the
            // Spinner.
            m_timer.start(val);
            m_pHud.hideArrowPopupText();
            m_pHud.hideInfoPopupText();
            m_game.HUD.HidePopup();
            m_spinSoundTimer.start(700);
        }

        /// <summary>
        /// Applies spin side effects for every player. A 10 on a normal movement spin makes the
        /// current player pay kBabyGiftAmount to any other player whose job id is 2. Investment
        /// holders whose number came up collect the same amount from the bank.
        /// </summary>
        void endSpin()
        {
            LifeEngine engine = LifeEngine.Instance;
            // The result display starts before the payouts. An investment win below restarts
            // m_timer at 3 seconds.
            setCurrState(State.kShowingSpinner);
            m_timer.start((int)TimerVal.kShowSpinnerTime);

            int delay;

            for (int i = 0; i < m_numPlayers; ++i)
            {
                Player pPlayer = m_ppPlayers[i];
                if (pPlayer != null)
                {
                    if (pPlayer.getJob() != null && !m_spinningForGifts && !m_spinningToWin && !m_spinningForPension && m_spinnerValue == 10 && pPlayer.getJob().m_id == (int)CareerCard.Career.kPoliceOfficer)
                    {
                        // The spinning player never pays the fine to themselves when they hold
                        // that job.
                        if (pPlayer != m_pCurrPlayer)
                        {
                            // MathHelper.Max with 0 keeps a negative animation length away from
                            // the popup timer.
                            delay = (int)MathHelper.Max(0, m_game.HUD.EnterMoneyTransferWithPlayer(pPlayer.getCharacter(), -kBabyGiftAmount, false));
                            m_pCurrPlayer.transactCash(-kBabyGiftAmount);
                            pPlayer.transactCash(kBabyGiftAmount);
                            if (!pPlayer.isAI())
                            {
                                XBLAService.Instance.UnlockAchievement(XBLAService.AchievementId.OnPatrol);

                                string pMessage = Localization.Instance.GetString("S_AI_SPEED_HUM_COP");
                                m_scratchStr = pMessage.Replace("\\0", m_pCurrPlayer.getName());
                            }
                            else if (!m_pCurrPlayer.isAI())
                            {
                                string pMessage = Localization.Instance.GetString("S_HUM_SPEED_AI_COP");
                                m_scratchStr = pMessage.Replace("\\0", pPlayer.getName());
                            }
                            else
                            {
                                string pMessage = Localization.Instance.GetString("S_AI_SPEED_AI_COP");
                                m_scratchStr = pMessage.Replace("\\0", m_pCurrPlayer.getName());
                                m_scratchStr = m_scratchStr.Replace("\\1", pPlayer.getName());
                            }
                            m_game.HUD.ShowPopup(m_scratchStr, true, true);
                            m_game.m_infoPopupIsOnTimer = true;
                            m_game.m_infoPopupTimer.start(delay);
                        }
                    }
                    // Investment payouts are checked on every kind of spin, including gift,
                    // pension and spin-to-win spins.
                    if ((pPlayer.hasInvestment()) && (pPlayer.wonInvestment(m_spinnerValue))) //winning spin
                    {
                        if (m_isPNP)
                        {
                            // In pass-and-play the current player gets the player message, and the
                            // others are named through makePassNPlayName from their car colour.
                            if (pPlayer == m_pCurrPlayer)
                            {
                                m_scratchStr = Localization.Instance.GetString("S_PLYR_WON_INVEST");
                            }
                            else
                            {
                                String text;
                                Player.makePassNPlayName(out text, pPlayer.getCarColor(), false, true, false);
                                String pMessage1 = Localization.Instance.GetString("S_AI_WON_INVEST");
                                m_scratchStr = pMessage1.Replace("\\0", text);
                            }
                        }
                        else
                        {
                            if (pPlayer.isAI())
                            {
                                string pMessage1 = Localization.Instance.GetString("S_AI_WON_INVEST");
                                m_scratchStr = pMessage1.Replace("\\0", pPlayer.getName());
                            }
                            else
                            {
                                m_scratchStr = Localization.Instance.GetString("S_PLYR_WON_INVEST");
                            }
                        }
                        m_game.HUD.ShowPopup(m_scratchStr, true, false);
                        m_game.m_infoPopupTimer.start(3000);
                        m_game.m_infoPopupIsOnTimer = true;
                        // Each win restarts m_timer at 3 seconds, so several winners in one spin
                        // still share a single 3-second wait.
                        m_timer.start(3000);

                        int amount = kBabyGiftAmount;
                        m_game.HUD.EnterMoneyTransferWithBank(pPlayer.getCharacter(), amount, false);
                        pPlayer.transactCash(amount);
                        if (!pPlayer.isAI())
                        {
                            pPlayer.m_investmentWonNum++;
                            // The achievement fires on exactly the fifth human investment win.
                            if (pPlayer.m_investmentWonNum == 5)
                            {
                                XBLAService.Instance.UnlockAchievement(XBLAService.AchievementId.MoneyMoneyMoney);
                            }
                        }
                        m_game.HUD.EnableHud(false);
                        SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerGetCash, false);
                    }
                }
            }
        }

        /// <summary>
        /// Free-look picking: chooses the nearest space that the touch ray hits, and does nothing
        /// when the ray hits no space.
        /// </summary>
        public void TryPickSpace(Ray ray)
        {
            BoardSpace pPick = null;
            float bestDist = float.MaxValue;
            // Every space is tested, and the smallest value returned by Intersect wins.
            for (int i = 0; i < kNumBoardSpaces; ++i)
            {
                BoardSpace pCurr = getBoardSpaces()[i];
                float? intersect = pCurr.Intersect(ray);
                if (intersect != null && intersect < bestDist && intersect.HasValue)
                {
                    bestDist = (float)intersect;
                    pPick = pCurr;
                }
            }

            if (pPick != null)
            {
                SpacePicked(pPick);
                
            }
        }


        /// <summary>
        /// Collapses the marker quad back to the origin so that it draws nothing.
        /// </summary>
        public void HideMarker()
        {
            markerVertexArray[0].Position.X = 0;
            markerVertexArray[0].Position.Y = 0;
            markerVertexArray[0].Position.Z = 0;

            markerVertexArray[1].Position.X = 0;
            markerVertexArray[1].Position.Y =0; 
            markerVertexArray[1].Position.Z = 0;
            
            markerVertexArray[2].Position.X = 0;
            markerVertexArray[2].Position.Y = 0;
            markerVertexArray[2].Position.Z = 0;
            
            markerVertexArray[3].Position.X = 0;
            markerVertexArray[3].Position.Y = 0;
            markerVertexArray[3].Position.Z = 0;

            System.Windows.Media.CompositeTransform currentTransform = new System.Windows.Media.CompositeTransform();
            currentTransform.TranslateY = 480;
        }

        /// <summary>
        /// Puts a 200 x 200 marker 25 units above the picked space and shows that space's text.
        /// </summary>
        void SpacePicked(BoardSpace pSpace)
        {
            // Turns on the marker animation in tick.
            m_freeLook = true;
            // The corners match the texture order from the constructor: 0 and 1 on the +Z edge, 2
            // and 3 on the -Z edge, each 100 units from the space centre.
            markerVertexArray[0].Position = pSpace.m_WorldPosition+new Vector3(-100,25,100);
            markerVertexArray[1].Position = pSpace.m_WorldPosition+new Vector3(100,25,100);
            markerVertexArray[2].Position = pSpace.m_WorldPosition+new Vector3(-100,25,-100);
            markerVertexArray[3].Position = pSpace.m_WorldPosition+new Vector3(100,25,-100);

            // Unlike displayCurrSpace, this popup call passes no duration.
            m_game.m_eventPopup.init((Hud.HudColor)pSpace.GetHudColor(), Localization.Instance.GetString(pSpace.m_textId));
        }

        public Player GetCurrPlayer()
        {
            return m_pCurrPlayer;
        }

        /// <summary>
        /// Changes the active player. A human gets a free-look camera on their car; an AI gets a
        /// follow camera.
        /// </summary>
        public void setCurrPlayer(int playerNum)
        {
            m_currPlayerIdx = playerNum;
            // playerNum must index a bound player.
            m_pCurrPlayer = m_ppPlayers[playerNum];

            // m_game can still be null early in a game, so the HUD is updated only when it exists.
            if (m_game != null)
            {
                m_game.HUD.SetCurrPlayer(m_pCurrPlayer.getCharacter(), true);
            }

            if (m_pCurrPlayer.isAI())
            {
                centerOnCar(m_pCurrPlayer.getCar());
            }
            else
            {
                centerOnCar(m_pCurrPlayer.getCar(), true);
            }
        }

        public bool isSpinning()
        {
            // Covers the spin, its result display and the move, but not the pans before and after
            // them.
            switch (m_currState)
            {
                case (int)State.kSpinning:
                case (int)State.kShowingSpinner:
                case (int)State.kShowingMove:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Queues the car's path. While the last space of the move is taken by another car, one
        /// extra step is added, so a move never ends on an occupied space. The end of the board (a
        /// null next space) stops the walk early.
        /// </summary>
        private void doCarCalcs(BoardSpace pSpace)
        {
            Car pCar = m_pCurrPlayer.getCar();
            // The first step is queued before the loop, so remaining starts one lower. For
            // example, a spin of 3 over empty spaces queues three; if the third space is taken, a
            // fourth is added.
            int remaining = m_remainingMoves - 1;
            BoardSpace pNextSpace = getNextSpace(pSpace);
            // Only this first step passes true to AddToPath.
            pCar.AddToPath(pNextSpace, true);
            // The first step always happens, even when m_remainingMoves is 1.
            if (remaining == 0 && !spaceEmpty(pNextSpace))
            {
                remaining = 1;
            }
            while(remaining != 0 && pNextSpace !=null)
            {
                pNextSpace = getNextSpace(pNextSpace);
                if (pNextSpace != null)
                {
                    pCar.AddToPath(pNextSpace);
                    remaining--;
                    if (remaining == 0 && !spaceEmpty(pNextSpace))
                    {
                        remaining = 1;
                    }
                }
            }
            // Go starts the car along the queued path, and kShowingMove then watches its state.
            pCar.Go();

            // The car's space at this point becomes the skid-mark space. Frame 0 stops the fade
            // check in tick from clearing it until the stop sets frame 1.
            m_pSkidSpace = pCar.GetSpace();
            m_currSkidFrame = 0;
        }

        public void AddFireworkEmitter(Vector3 pos)
        {
            ContentManager content = (System.Windows.Application.Current as App).Content;
            // The texture is requested on each call, and ContentManager returns the cached copy
            // after the first load.
            Texture2D fireworkTexture = content.Load<Texture2D>("ingame/effects/starBurst");
            ParticleEmitter fwEmitter = new ParticleEmitter(fireworkTexture, ParticleEmitter.eParticleType.Fireworks, pos);
            fwEmitter.SetTimer(1500);
            // Alternates between the two firework slots, so a new burst replaces the older of the
            // two.
            activeFirework = (activeFirework + 1) % 2;
            fireworkEmitter[activeFirework] = fwEmitter;
        }

        /// <summary>
        /// Returns the next space, or null at the end of the board. While branching it goes through
        /// the chosen fork. Outside look-ahead, the fork is used once and then m_branching is
        /// cleared, so every later step follows the normal links.
        /// </summary>
        public BoardSpace getNextSpace(BoardSpace pSpace)
        {
            int nextIdx;

            if (m_branching)
            {
                // During look-ahead, the fork is taken each time the walk reaches
                // m_pLookAheadSpace, and m_branching stays set for later walks.
                if (m_currState == (int)Board.State.kStateLookAhead || m_currState == (int)Board.State.kStateLookAheadBranch)
                {
                    if (pSpace == m_pLookAheadSpace)
                    {
                        nextIdx = m_branchSpace;
                    }
                    else
                    {
                        nextIdx = pSpace.nextSpace();
                    }
                }
                else
                {
                    // Outside look-ahead, the step is taken to start at the fork, so m_branchSpace
                    // is returned without checking pSpace.
                    nextIdx = m_branchSpace;
                    m_branching = false;
                }
            }
            else
            {
                nextIdx = pSpace.nextSpace();
            }
            // -1 is the end-of-board link.
            if (nextIdx == -1)
            {
                return null;
            }

            return m_spaces[nextIdx];

        }

        private void prepareToMove()
        {
            prepareToMove(-1);
        }

        /// <summary>
        /// A moveCount of -1 uses the spinner value. Otherwise it moves a fixed number of spaces,
        /// as when eloping.
        /// </summary>
        private void prepareToMove(int moveCount)
        {
            setCurrState(State.kShowingMove);
            m_timer.start((int)TimerVal.kMoveSpaceTime);
            if (moveCount == -1)
            {
                // The spinner value read in kSpinning becomes the number of spaces to move.
                m_remainingMoves = m_spinnerValue;
            }
            else
            {
                m_remainingMoves = moveCount;
            }
            BoardSpace pSpace = m_pCurrPlayer.getCar().GetSpace();
            doCarCalcs(pSpace);
        }

        void startPan(int dir)
        {
            m_panningViewport = true;
            m_viewportPanningDir = dir;
            m_pHud.hideArrowPopupText();
        }

        void endPan()
        {
            m_panningViewport = false;
        }

        /// <summary>
        /// Called when a pushed chooser mode returns. It finishes the pending action using the
        /// index that LifeEngine's hack value returns; -1 means cancelled where that is handled.
        /// </summary>
        public void activate()
        {
            State state = (State)m_currState;
            switch (state)
            {
                case State.kPickingPayCardTarget:
                    {
                        int val = LifeEngine.Instance.GetHackVal();
                        if (val == -1)
                        {
                            val = 0;
                            setCurrState(State.kFreeMove);
                            return;
                        }
                        else
                        {
                            // val indexes m_ppPlayers directly, so the chooser's index is a seat
                            // number.
                            useSTWCard(m_pCurrPlayer, m_ppPlayers[val], 1, m_pendingSTWAmount);
                        }
                    }
                    return;
                case State.kChoosingLawsuitPlayer:
                    {
                        int val = LifeEngine.Instance.GetHackVal();
                        // The chooser's index is used directly as a seat in m_ppPlayers.
                        suePlayer(m_pCurrPlayer, m_ppPlayers[val]);
                    }
                    return;
                case State.kSpinningToWin:
                    {
                        int val = LifeEngine.Instance.GetHackVal();
                        if (val == -1)
                        {
                            setCurrState(State.kFreeMove);
                            return;
                        }
                        else
                        {
                            setCurrState(State.kWaitingForSpinToWin);
                            m_spinningToWin = true;
                        }
                    }
                    return;
                case State.kPlayerRetiring:
                    if (m_isPNP)
                    {
                        return;
                    }
                    if (!m_game.m_modeBranch.IsActivated())
                    {
                        int val = LifeEngine.Instance.GetHackVal();
                        return;
                    }
                    break;
                case State.kShowingSmallCardsChange:
                    // Finishing the small-card picker deals the real career cards, as the
                    // kShowingSmallCardsChange case in tick also does.
                    setCurrState(State.kChangingCareers);
                    chooseCollegeCareer();
                    return;
                case State.kChoosingLifeTokenSteal:
                    {
                        int val = LifeEngine.Instance.GetHackVal();
                        // Must rebuild exactly the list the chooser was given in
                        // kStealingLifeCard, or val will pick the wrong player.
                        Player[] players = new Player[4];
                        int count = 0;
                        for (int i = 0; i < m_numPlayers; i++)
                        {
                            Player pTmp = m_ppPlayers[i];
                            if (i == m_currPlayerIdx)
                            {
                                players[count++] = m_ppPlayers[i];
                            }
                            else if (!(pTmp.isRetired() && pTmp.getRetirementHome() == 1))//filterout nursing home goes here
                            {
                                if (pTmp.getNumLifeCards() != 0)
                                {
                                    players[count++] = m_ppPlayers[i];
                                }
                            }
                        }
                        // val indexes the filtered list, not m_ppPlayers.
                        Player pPlayer = players[val];
                        LifeCard pCard = pPlayer.takeLifeCard();
                        m_pCurrPlayer.addLifeCard(pCard);
                        int tux = 0;
                        if (!pPlayer.isAI() || !m_pCurrPlayer.isAI())
                        {
                            tux = pCard.m_denom;
                        }
                        playRandomGoodSound();
                        setCurrState(State.kDelay);
                        m_delayNextState = State.kFreeMove;
                        if (m_isPNP)
                        {
                            pPlayer.addEvent(new Event(m_pCurrPlayer.getPassNPlayId(), (int)Event.EventType.kStealLifeToken));
                        }
                    }
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Deals the college career choice. With fewer than two cards left, slot 0 holds the last
        /// card or the current job and slot 1 is null. An AI takes the higher-salaried card at
        /// once; a human picks in ModeChooseCareer, and tick finishes the pick.
        /// </summary>
        public void chooseCollegeCareer()
        {
            Card pCard1 = new Card();
            if (m_pCollegeCareerCardPile.getNumCards() < 2)
            {
                m_OnlyOneCareerCard = true;
                if (m_pCollegeCareerCardPile.getNumCards() == 1)
                {
                    m_pCareerCards[0] = (CareerCard)m_pCollegeCareerCardPile.drawOne();
                }
                else
                {
                    m_pCareerCards[0] = m_pCurrPlayer.getJob();
                }
                m_pCareerCards[1] = null;
            }
            else
            {
                m_OnlyOneCareerCard = false;
                Card[] arrCC = new Card[2];
                arrCC[0] = m_pCareerCards[0];
                arrCC[1] = m_pCareerCards[0];
                // drawTwo fills both slots from the pile.
                m_pCollegeCareerCardPile.drawTwo(out arrCC[0], out arrCC[1]);
                m_pCareerCards[0] = arrCC[0] as CareerCard;
                m_pCareerCards[1] = arrCC[1] as CareerCard;
            }
            int delay = 0;
            if (!m_pCurrPlayer.isAI())
            {
                // A human's career screen gets -1 as its delay, while an AI's announcement uses
                // 3000.
                delay = -1;
            }
            else if (m_pCurrPlayer.isAI())
            {
                // kAIAnnounce shows the choice until m_timer ends.
                setCurrState(State.kAIAnnounce);
                // Slot 0 is chosen when slot 1 is empty or pays less; equal salaries choose slot 1.
                if (m_pCareerCards[1] == null || m_pCareerCards[0].m_salary > m_pCareerCards[1].m_salary)
                {
                    pCard1 = m_pCareerCards[0];
                }
                else
                {
                    pCard1 = m_pCareerCards[1];
                }
                // The old job goes back to the pile before the chosen card is pulled, so that an
                // AI keeping the same job does not lose it.
                m_pCurrPlayer.loseJob(m_pCareerCardPile, m_pCollegeCareerCardPile);
                m_pCollegeCareerCardPile.drawThisCard(pCard1);
                m_pCurrPlayer.takeJob((CareerCard)pCard1, true);
                delay = 3000;
                m_timer.start(delay);
            }

            if (!m_pCurrPlayer.isAI())
            {
                m_game.m_modeChooseCareer.init(delay);
                if (m_pCareerCards[1] != null)
                {
                    m_game.m_modeChooseCareer.SetCards(m_pCareerCards[0], m_pCareerCards[1]);
                }
                else
                {
                    m_game.m_modeChooseCareer.ShowJob(m_pCareerCards[0]);
                }
                m_game.m_activeMode = m_game.m_modeChooseCareer;
            }
            else if (!SkipManager.Instance.IsSkipping())
            {
                m_game.m_modeChooseCareer.init(delay);
                m_game.m_modeChooseCareer.ShowJob((CareerCard)pCard1);
                m_game.m_activeMode = m_game.m_modeChooseCareer;
            }
            m_game.HUD.SetHudMode(Hud.HudMode.kHudHide);
        }

        void startMoveAnimation()
        {
            // kPlayingStartAnim waits for this animation before prepareToMove queues the path.
            setCurrState(State.kPlayingStartAnim);
            Car pCar = m_pCurrPlayer.getCar();
            pCar.PlayStartAnim();
        }

        /// <summary>
        /// A human picks from the starter-house chooser. An AI takes the top card and the choice is
        /// shown unless the turn is being skipped.
        /// </summary>
        void buyStarterHome()
        {

            if (!m_pCurrPlayer.isAI())
            {
                m_game.m_modeChooseHouse.init(m_pStarterHouseCardPile, m_pCurrPlayer, -1);
                m_game.m_activeMode = m_game.m_modeChooseHouse;
                setCurrState(State.kBuyingStarterHome);
            }
            else
            {
                // The AI takes the top card of the starter pile without choosing.
                Card pCard = m_pStarterHouseCardPile.drawOne();
                m_pCurrPlayer.buyHouse((HouseCard)pCard);
                if (!SkipManager.Instance.IsSkipping())
                {
                    m_game.m_modeChooseHouse.ShowHouse(pCard, 3000, m_pCurrPlayer);
                    m_game.m_activeMode = m_game.m_modeChooseHouse;
                }
                m_game.HUD.SetHudVisible(false);
                // No timer is started here. kAIAnnounce ends once m_timer is over and the house
                // reveal has closed, since DoneWaiting also checks the house chooser.
                setCurrState(State.kAIAnnounce);
            }
            m_game.HUD.SetHudVisible(false);
        }

        /// <summary>
        /// A human is asked whether to trade up. An AI trades up on a coin flip, selling its
        /// current house first.
        /// </summary>
        void buyBetterHome()
        {
            if (!m_pCurrPlayer.isAI())
            {
                setCurrState(State.kAskingToBuyBetterHome);
                m_game.HUD.SetHudMode(Hud.HudMode.kHudHide);
                BoardSpace pSpace = m_pCurrPlayer.getCar().GetSpace();
                // The prompt shows the current house's price and its sale price.
                Hud.drawMoney(m_pCurrPlayer.getHouse().m_salePrice, out m_scratchStr1, 32);
                String temp;
                Hud.drawMoney(m_pCurrPlayer.getHouse().m_price, out temp, 32);
                String pMessageFmt = Localization.Instance.GetString("S_BTRHM2");
                m_scratchStr = pMessageFmt.Replace("\\0", temp + "\n");
                m_scratchStr = m_scratchStr.Replace("\\1", m_scratchStr1);
                m_game.m_modeYesNo.init("S_BTRHM", Localization.Instance.GetString("S_BTRHM1"), m_scratchStr, m_pHud, true, false);
                m_game.m_activeMode = m_game.m_modeYesNo;
                m_game.HUD.SetHudVisible(false);
            }
            else
            {
                int val = LifeEngine.Instance.rand() % 2;
                if (val != 0)
                {
                    Card pCard = m_pBetterHouseCardPile.drawOne();
                    // The old house is sold before the new one is bought, the same order as the
                    // human path.
                    m_pCurrPlayer.sellHouse();
                    m_pCurrPlayer.buyHouse((HouseCard)pCard);
                    setCurrState(State.kAIAnnounce);
                    if (!SkipManager.Instance.IsSkipping())
                    {
                        m_game.m_modeChooseHouse.ShowHouse(pCard, 3000, m_pCurrPlayer);
                        m_game.m_activeMode = m_game.m_modeChooseHouse;
                    }
                    m_game.HUD.SetHudVisible(false);
                }
                else
                {
                    setCurrState(State.kAIAnnounce);
                    m_timer.start(3000);
                    m_scratch = m_pCurrPlayer.getName();
                    m_scratch += " ";
                    m_scratch += Localization.Instance.GetString("S_AI_NOSELL");
                    m_game.HUD.ShowPopup(m_scratch, false, false);
                    m_game.m_infoPopupTimer.start(3000);
                    m_game.m_infoPopupIsOnTimer = true;
                }
            }
        }

        /// <summary>
        /// A human chooses in the branch UI. An AI flips a coin between a new college career and
        /// two pay raises.
        /// </summary>
        void changeCareer()
        {
            if (!m_pCurrPlayer.isAI())
            {
                m_game.m_modeBranch.init(m_pCurrPlayer.getCar().GetSpace().m_branchType, "", "");
                m_game.m_activeMode = m_game.m_modeBranch;
                m_game.HUD.SetHudMode(Hud.HudMode.kHudHide);
                setCurrState(State.kAskingToChangeCareer);
            }
            else
            {
                int val = LifeEngine.Instance.rand() % 2;
                if (val == 0)
                {
                    setCurrState(State.kChangingCareers);
                    chooseCollegeCareer();
                }
                else
                {
                    m_pCurrPlayer.payRaise();
                    m_pCurrPlayer.payRaise();
                    setCurrState(State.kAIAnnounce);
                    m_scratch = m_pCurrPlayer.getName();
                    m_scratch += " ";
                    m_scratch += Localization.Instance.GetString("S_20K");
                    m_game.HUD.ShowPopup(m_scratch, false, false);
                    m_game.m_infoPopupTimer.start(3000);
                    m_game.m_infoPopupIsOnTimer = true;
                    m_timer.start(3000);
                }
            }
        }

        /// <summary>
        /// Applies the landing space's base effect, then starts the follow-up state for its type.
        /// Each case must leave the machine in a state that eventually returns to kFreeMove.
        /// </summary>
        void processSpace()
        {
            Player pPlayer = m_pCurrPlayer;
            BoardSpace pSpace = pPlayer.getCar().GetSpace();
            pSpace.Process(pPlayer, m_pHud);
            switch (pSpace.m_spaceType)
            {
                // Pay and holiday spaces go through payBank, which may offer a pay card.
                case BoardSpace.SpaceType.kPayBank:
                case BoardSpace.SpaceType.kHoliday:
                    payBank(pPlayer, pSpace);
                    return;
                case BoardSpace.SpaceType.kCollectFromBank:
                case BoardSpace.SpaceType.kWinCompetition:
                    collectFromBank(pPlayer, pSpace);
                    return;
                case BoardSpace.SpaceType.kLife:
                case BoardSpace.SpaceType.kHolidayLifeEvent:
                    m_pHud.hideBank();
                    LifeCard pCard = (LifeCard)m_pLifeCardPile.drawOne();
                    // An empty life pile turns the reward into a steal from another player.
                    if (pCard == null)
                    {
                        setCurrState(State.kStealLifeCard);
                    }
                    else
                    {
                        setCurrState(State.kShowLifeCard);
                        int val = 0;
                        // Only a human's card value is shown; an AI's transfer shows 0.
                        if (!pPlayer.isAI() && pCard != null)
                        {
                            val = pCard.m_denom;
                        }
                        m_game.HUD.EnterLifeCardTransferFromBank(val, false);
                        pPlayer.addLifeCard(pCard);
                        displayCurrSpace((int)State.kShowLifeCard, (int)TimerVal.kShowLifeTime);
                        if (pSpace.m_spaceType == BoardSpace.SpaceType.kHolidayLifeEvent)
                        {
                            SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerHoliday, false);
                        }
                        else
                        {
                            playRandomGoodSound();
                        }
                    }
                    // Some life spaces also charge a fee.
                    if (pSpace.m_parm != 0)
                    {
                        int val = pSpace.m_parm;
                        m_game.HUD.EnterMoneyTransferWithBank(m_pCurrPlayer.getCharacter(), -val, false);
                        m_pCurrPlayer.transactCash(-val);
                        payBank(m_pCurrPlayer, pSpace);
                    }
                    return;
                case BoardSpace.SpaceType.kCollegeCareer:
                    // A human sees the small-card picker first, while an AI deals the career cards
                    // at once.
                    setCurrState(State.kShowingSmallCards);
                    if (m_pCurrPlayer.isAI())
                    {
                        SoundManager.Instance.PlaySound(SoundManager.Sounds.eGoodSound, false);
                        setCurrState(State.kChooseCollegeCareer);
                        chooseCollegeCareer();
                        return;
                    }
                    else
                    {
                        m_game.m_modeChooseSmallCard.init(CareerCard.CareerType.eCollegeCareer, m_pCollegeCareerCardPile.getNumCards(), false);
                        m_game.m_activeMode = m_game.m_modeChooseSmallCard;
                        m_game.HUD.SetHudVisible(false);
                        m_pHud.hideSpinner();
                        return;
                    }

                case BoardSpace.SpaceType.kLoseJob:
                    if (pPlayer.getSex() == Player.kMale)
                    {
                        SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerLoseJobF, false);
                    }
                    else
                    {
                        SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerLoseJobM, false);
                    }
                    displayCurrSpace((int)Board.State.kLosingJob, (int)TimerVal.kLoseJobTime);
                    return;
                case BoardSpace.SpaceType.kBranch:
                case BoardSpace.SpaceType.kBranchOrPay50K:
                    m_pHud.hideBank();
                    doBranchSpace(pPlayer);
                    return;
                case BoardSpace.SpaceType.kElope:
                    // After the text, kEloping counts the links to the wedding space and moves the
                    // car there.
                    displayCurrSpace((int)State.kEloping, (int)TimerVal.kShowSpaceTextTime);
                    return;
                case BoardSpace.SpaceType.kBuyStarterHome:
                    m_pHud.hideBank();
                    SoundManager.Instance.PlaySound(SoundManager.Sounds.eGoodSound, false);
                    buyStarterHome();
                    return;
                case BoardSpace.SpaceType.kBuyBetterHome:
                    SoundManager.Instance.PlaySound(SoundManager.Sounds.eGoodSound, false);
                    buyBetterHome();
                    return;
                // Baby and wedding spaces pan to the event first. processSpacePostAnim handles
                // them once the pan ends.
                case BoardSpace.SpaceType.kBaby:
                    {
                        setCurrState(State.kPanFromCarToEvent);
                        m_timer.start((int)TimerVal.kPanEventTime);
                        centreOnEvent(m_pCurrPlayer.getCar(), false);
                    }
                    break;

                case BoardSpace.SpaceType.kGetMarried:
                    {
                        setCurrState(State.kPanFromCarToEvent);
                        m_timer.start((int)TimerVal.kPanEventTime);
                        centreOnEvent(m_pCurrPlayer.getCar(), true);
                    }
                    break;

                case BoardSpace.SpaceType.kRetire:
                    if (!m_pCurrPlayer.isAI())
                    {
                        String pMessage1, pMessage2;
                        // The first message depends on whether any reserved tokens remain.
                        if (m_pMillionTokens != null && m_pMillionTokens.Count > 0)
                        {
                            pMessage1 = "S_GAIN_LIFE_CARD_I3D";
                        }
                        else
                        {
                            pMessage1 = "S_GAIN_NO_LIFE_CARD_UNSAFE_I3D";
                        }
                        pMessage2 = "S_GAIN_NO_LIFE_CARD_I3D";

                        m_game.m_modeBranch.init(ModeBranchNew.BranchType.eRetirementHome, pMessage1, pMessage2);
                        m_game.m_activeMode = m_game.m_modeBranch;
                        m_game.HUD.SetHudMode(Hud.HudMode.kHudHide);
    		            // ModeGame's retire flow starts at kInit, and tick polls it until it
    		            // reports kFinished.
    		            m_game.m_retireState = ModeGame.EStateRetire.kInit;
                        setCurrState(State.kPlayerRetiring);

		                SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerRetire, false);
                    }
                    else
                    {
                        int died;
                        // With no reserved tokens left, an AI always takes the option that gives
                        // no token. Otherwise it flips a coin.
                        if (m_pMillionTokens.Count == 0)
                        {
                            died = 1;
                        }
                        else
                        {
                            died = LifeEngine.Instance.rand() % 2;
                        }
                        String msg;
                        if (died == 0)
                        {
                            msg = Localization.Instance.GetString("S_MILLION");
                            // Moves a reserved token to the AI before net worth is computed.
                            ModeRetire.takeLargestLifeToken(m_pCurrPlayer, m_pMillionTokens);
                        }
                        else
                        {
                            msg = Localization.Instance.GetString("S_COUNT");
                        }
                        int netWorth = ModeRetire.calcNetWorth(m_pCurrPlayer, false);
                        Hud.drawMoney(netWorth, out m_scratchStr1, 128);

                        String temp = m_pCurrPlayer.getNumLifeCards().ToString();
                        string pMessage = Localization.Instance.GetString("S_AI_RETIRE_MILL");
                        m_scratchStr = pMessage.Replace("\\0", m_pCurrPlayer.getName());
                        m_scratchStr = m_scratchStr.Replace("\\1", msg);
                        m_scratchStr = m_scratchStr.Replace("\\2", m_scratchStr1);
                        m_scratchStr = m_scratchStr.Replace("\\3", temp);
                        SkipManager.Instance.AddToReport(m_scratchStr);


                        m_game.HUD.ShowPopup(m_scratchStr, false, false);
                        m_game.m_infoPopupTimer.start(3000);
                        m_game.m_infoPopupIsOnTimer = true;
                        // retire receives the 0 or 1 chosen above.
                        m_pCurrPlayer.retire(died);
                        setCurrState(State.kDelay);
                        m_timer.start(3000);
                        m_delayNextState = State.kFreeMove;
                        // The retiring AI's car fades out over kSkidFadeTime.
                        m_pCurrPlayer.getCar().Fade(true, (int)TimerVal.kSkidFadeTime);
                    }
                    return;
                case BoardSpace.SpaceType.kChangeCareer:
                    changeCareer();
                    return;
                case BoardSpace.SpaceType.kShareTheWealth:
                    displayCurrSpace((int)Board.State.kGiveShareTheWealth, (int)TimerVal.kShowSpaceTextTime);
                    return;
                case BoardSpace.SpaceType.kLawsuit:
                    displayCurrSpace((int)State.kDelay, (int)TimerVal.kShowSpaceTextTime);
                    m_delayNextState = State.kChoosingLawsuitPlayer;
                    return;
                case BoardSpace.SpaceType.kSpinToWin:
                    displayCurrSpace((int)State.kDelay, (int)TimerVal.kShowSpaceTextTime);
                    m_delayNextState = State.kSpinningToWin;
                    return;
                case BoardSpace.SpaceType.kPayPerChild:
                case BoardSpace.SpaceType.kPaySchoolFees:
                case BoardSpace.SpaceType.kHolidayWithKids:
                    payBank(pPlayer, pSpace);
                    return;
                case BoardSpace.SpaceType.kSpinAgain:
                    displayCurrSpace((int)State.kDelay, (int)TimerVal.kShowSpaceTextTime);
                    m_delayNextState = State.kSpinAgain;
                    SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerSchool, false);
                    return;
                case BoardSpace.SpaceType.kOtherPayPerChild:
                    displayCurrSpace((int)State.kDelay, (int)TimerVal.kShowSpaceTextTime);
                    m_delayNextState = State.kShowingOtherPayPerChild;
                    return;
                case BoardSpace.SpaceType.kPension:
                    displayCurrSpace((int)State.kDelay, (int)TimerVal.kShowSpaceTextTime);
                    m_delayNextState = State.kSpinningForPension;
                    return;
                default:
                    // The start spaces show no text.
                    if (pSpace.m_id == CAREER_START || pSpace.m_id == COLLEGE_START)
                    {
                        setCurrState(State.kFreeMove);
                        return;
                    }
                    else
                    {
                        displayCurrSpace((int)State.kShowSpaceText, (int)TimerVal.kShowSpaceTextTime);
                    }
                    break;
            }
        }

        /// <summary>
        /// Second half of the baby and wedding spaces. It runs after the camera has reached the
        /// event.
        /// </summary>
        void processSpacePostAnim()
        {
            Player pPlayer = m_pCurrPlayer;
            BoardSpace pSpace = pPlayer.getCar().GetSpace();
            // ProcessPostAnim applies the rest of the space effect once the camera has arrived.
            pSpace.ProcessPostAnim(pPlayer, m_pHud);
            switch (pSpace.m_spaceType)
            {
                case BoardSpace.SpaceType.kBaby:
                    // Event type 5 is a baby; m_parm is 0 for a boy, 1 for a girl and 2 for twins.
                    handleSpaceEvent(pPlayer, (int)Board.State.kStateShowingBaby, (int)Event.EventType.kHaveBaby, pSpace.m_parm);
                    {
                        string actionMsg = pPlayer.getName();
                        actionMsg += " ";
                        // Any other m_parm value adds nothing after the name.
                        switch (pSpace.m_parm)
                        {
                            case 0:
                                actionMsg += Localization.Instance.GetString("S_HADBOY");
                                break;
                            case 1:
                                actionMsg += Localization.Instance.GetString("S_HADGRL");
                                break;
                            case 2:
                                actionMsg += Localization.Instance.GetString("S_HADTWN");
                                break;
                        }
                        SkipManager.Instance.AddToReport(actionMsg);
                    }
                    return;
                case BoardSpace.SpaceType.kGetMarried:
                    // Event type 4 is a wedding.
                    handleSpaceEvent(pPlayer, (int)State.kShowingWeddingAnim, (int)Event.EventType.kGetMarried);
                    {
                        string actionMsg = pPlayer.getName();
                        actionMsg += " ";
                        actionMsg += Localization.Instance.GetString("S_GTMRRY_M");
                        SkipManager.Instance.AddToReport(actionMsg);
                    }
                    return;
            }
        }

        void handleSpaceEvent(Player pPlayer, int state, int eventType)
        {
            // -1 means the event carries no parameter.
            handleSpaceEvent(pPlayer, state, eventType, -1);
        }

        /// <summary>
        /// Gives a life card for the event, or flags a steal that runs after the gift spin or
        /// display when the pile is empty. In pass-and-play every other player is told about the
        /// event.
        /// </summary>
        void handleSpaceEvent(Player pPlayer, int state, int eventType, int eventParam)
        {
            m_pHud.hideBank();
            setCurrState((State)state);
            m_timer.start((int)TimerVal.kPegAnimTime);
            if (m_pLifeCardPile.getNumCards() > 0)
            {
                LifeCard pCard = (LifeCard)m_pLifeCardPile.drawOne();
                int val = 0;
                if (!pPlayer.isAI() && pCard != null)
                {
                    val = pCard.m_denom;
                }
                m_game.HUD.EnterLifeCardTransferFromBank(val, false);
                pPlayer.addLifeCard(pCard);
            }
            else
            {
                m_waitingToSteal = true;
            }
            
            if(m_isPNP)
            {
                // Every other player gets an Event naming the current player's pass-and-play id,
                // the event type and its parameter.
                for (int i = 0; i < m_numPlayers; i++)
                {
                    if (i != m_currPlayerIdx)
                    {
                        m_ppPlayers[i].addEvent(new Event(m_ppPlayers[m_currPlayerIdx].getPassNPlayId(), eventType, eventParam));
                    }
                }
            }
        }
        /// <summary>
        /// Hides the HUD and waits stateTime. The popup is skipped when the turn is being skipped.
        /// </summary>
        void showSpaceEvent(int state, int stateTime, string pSubPage, bool setBodyText)
        {
            setCurrState((State)state);
            m_timer.start(stateTime);
            m_game.HUD.SetHudMode(Hud.HudMode.kHudHide);
            m_game.HUD.EnableHud(false);
            if (SkipManager.Instance.IsSkipping())
            {
                return;
            }

            // Only the wedding and baby popup states show a popup. Other states just hide the HUD
            // and wait.
            switch ((Board.State)state)
	        {
                case Board.State.kShowingWeddingHud:
                m_game.m_eventPopup.ShowWeddingPopup();
                break;

                case Board.State.kStateShowingBabyHud:
                {
                    BoardSpace pSpace = m_pCurrPlayer.getCar().GetSpace();
			        switch (pSpace.m_parm)
			        {
				        case 0:
					        m_game.m_eventPopup.ShowBabyPopup(false, false);
					        break;
				        case 1:
					        m_game.m_eventPopup.ShowBabyPopup(false, true);
					        break;
				        case 2:
					        m_game.m_eventPopup.ShowBabyPopup(true, false);
					        break;
			        }
                }
		        break;
	        }
			if (setBodyText)
			{
				BoardSpace pSpace = m_pCurrPlayer.getCar().GetSpace();
			}
        }

        void hideSpaceEvent(int state)
        {
            // Starts the popup's exit animation and shows the card stack again before changing
            // state.
            m_game.m_eventPopup.StartAnimDown();
            m_game.HUD.SetCardstackVisible(true);
            setCurrState((State)state);
        }

        void SpawnEventExplosion(string pEmitterName)
        {

        }

        /// <summary>
        /// Plays a Share-the-Wealth card from pUser against pUsee. Only types 0 (collect) and 1
        /// (pay) are handled; any other type is used up without effect. An exemption card (type 2)
        /// held by the target can block it.
        /// </summary>
        void useSTWCard(Player pUser, Player pUsee, int cardType, int amount)
        {
            Localization loc = Localization.Instance;
            // The user's card is spent first, even if the target then blocks it.
            pUser.useSTWCard(cardType);
            // Read before anything else is decided, so each branch below agrees on whether the
            // card is blocked.
            bool exempted = pUsee.hasSTWCard((int)ShareTheWealthCard.ShareTheWealth.kExemption);
            if (cardType == 0 || cardType == 1)
            {
                string pCardType;
                if (cardType == 0)
                {
                    pCardType = loc.GetString("S_CLCT");
                }
                else
                {
                    pCardType = loc.GetString("S_PAY");
                }

                if (m_isPNP)
                {
				    // In pass-and-play the current player is the one holding the device. The other
				    // side finds out through an event.
				    if(pUser == m_pCurrPlayer)//user is human
				    {
						doHumanUseSTW(pUser, pUsee, amount, exempted);
						// The target is told half the amount and whether it blocked, as 1 or 0.
						pUsee.addEvent(new Event(pUser.getPassNPlayId(), (int)Event.EventType.kSTWUsedOnYou, amount/2, exempted?1:0));
				    }
				    else//user is ai
				    {
					    doAIvsHumanUseSTW(pUser, pUsee, amount, cardType, pCardType, exempted);
					    if(!exempted)
					    {
						    // A blocked AI card sends no Event here; the human's answer in
						    // kAskingToBlock sends it.
						    pUser.addEvent(new Event(pUsee.getPassNPlayId(), (int)Event.EventType.kUseSTW, amount/2, 0));
					    }
				    }
                }
                else
                {
                    // With two AIs, the result is decided at once and only reported.
                    if (pUser.isAI() && pUsee.isAI())
                    {
                        string pMessage = loc.GetString("S_USE_CARD");
                        m_scratchStr = pMessage.Replace("\\0", pUser.getName());
                        m_scratchStr = m_scratchStr.Replace("\\1", pCardType);
                        m_scratchStr = m_scratchStr.Replace("\\2", pUsee.getName());
                        int delay = 1500;
                        if (exempted)
                        {
                            // The target's exemption card is spent, and the popup is still shown.
                            pUsee.useSTWCard((int)ShareTheWealthCard.ShareTheWealth.kExemption);
                        }
                        else
                        {
                            if (cardType == 1)
                            {
                                // Half of the amount moves from the target to the user.
                                int val = amount >> 1;
                                delay = (int)MathHelper.Max(delay, m_game.HUD.EnterMoneyTransferSTWPay(pUser.getCharacter(), pUsee.getCharacter(), val, false));
                                pUser.transactCash(val);
                                pUsee.transactCash(-val);
                            }
                            else
                            {
                                bool pllUserIsHuman = (pUser == m_pCurrPlayer);
                                if (pllUserIsHuman)
                                {
                                    delay = (int)MathHelper.Max(delay, m_game.HUD.EnterMoneyTransferWithPlayer(pUsee.getCharacter(), amount >> 1, false));
                                }
                                else
                                {
                                    delay = (int)MathHelper.Max(delay, m_game.HUD.EnterMoneyTransferWithPlayer(pUser.getCharacter(), -(amount >> 1), false));
                                }
                                // For example, an amount of 40000 moves 20000 from the target to
                                // the user.
                                pUser.transactCash(amount / 2);
                                pUsee.transactCash(-(amount / 2));
                            }
                            SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerGetCash, false);
                        }

                        m_timer.start(delay);
                        SkipManager.Instance.AddToReport(m_scratchStr);

                        m_game.HUD.ShowPopup(m_scratchStr, false, false);
                        m_game.m_infoPopupTimer.start(3000);
                        m_game.m_infoPopupIsOnTimer = true;
                        setCurrState(State.kDelay);
                        m_delayNextState = State.kFreeMove;
                        return;
                    }
                    // A human target may block, and doAIvsHumanUseSTW asks whether to.
                    if (pUser.isAI() && !pUsee.isAI())
                    {
                        doAIvsHumanUseSTW(pUser, pUsee, amount, cardType, pCardType, exempted);
                    }
                    if (!pUser.isAI())
                    {
                        doHumanUseSTW(pUser, pUsee, amount, exempted);
                    }
                }
            }
        }



        /// <summary>
        /// An AI plays a card against a human. If the human can block, a yes/no prompt opens;
        /// otherwise half of the amount moves at once.
        /// </summary>
        void doAIvsHumanUseSTW(Player pUser, Player pUsee, int amount, int cardType, string pCardType, bool exempted)
        {
            string spaceMsg;
            String moreMsg = "";
            Localization loc = Localization.Instance;
            String pMessage = loc.GetString("S_PL_CARD");
            spaceMsg = pMessage.Replace("\\0", pUser.getName());
            spaceMsg = spaceMsg.Replace("\\1", pCardType);
            // Stored for kAskingToBlock, which also reads m_pendingSTWCard as set earlier by
            // payBank or collectFromBank.
            m_pPendingSTWPlayer = pUser;
            m_pendingSTWAmount = amount;
            if (exempted)
            {
                moreMsg = loc.GetString("S_PL_EXMPT");
                m_game.m_modeYesNo.init("S_USE_EXMPT", spaceMsg, moreMsg, m_pHud, true, false);
                m_game.m_activeMode = m_game.m_modeYesNo;
                m_game.HUD.SetHudMode(Hud.HudMode.kHudHide);
                setCurrState(State.kAskingToBlock);
            }
            else
            {

                // Unblocked: half the amount moves at once, and the popup stays for at least 1.5
                // seconds.
                int delay = 1500;
                m_game.HUD.SetHudVisible(true);
                if (cardType == 1)
                {
                    delay = (int)MathHelper.Max(delay, m_game.HUD.EnterMoneyTransferSTWPay(pUser.getCharacter(), pUsee.getCharacter(), amount >> 1, false));
                    pUser.transactCash(amount / 2);
                    pUsee.transactCash(-(amount / 2));
                    SoundManager.Instance.PlaySound(SoundManager.Sounds.eLostMoney, false);
                }
                else
                {
                    bool pllUserIsHuman = (pUser == m_pCurrPlayer);
                    if (pllUserIsHuman)
                    {
                        delay = (int)MathHelper.Max(delay, m_game.HUD.EnterMoneyTransferWithPlayer(pUsee.getCharacter(), amount >> 1, false));
                    }
                    else
                    {
                        delay = (int)MathHelper.Max(delay, m_game.HUD.EnterMoneyTransferWithPlayer(pUser.getCharacter(), -(amount >> 1), false));
                    }
                    pUsee.transactCash(-(amount / 2));
                    pUser.transactCash(amount / 2);
                    SoundManager.Instance.PlaySound(SoundManager.Sounds.eLostMoney, false);
                }
                m_timer.start(delay);
                SkipManager.Instance.AddToReport(spaceMsg);
                m_game.HUD.ShowPopup(spaceMsg, false, false);
                m_game.m_infoPopupTimer.start(3000);
                m_game.m_infoPopupIsOnTimer = true;
                setCurrState(State.kDelay);
                m_delayNextState = State.kFreeMove;
            }
        }

        /// <summary>
        /// A human plays a card. An exemption is used automatically; otherwise half of the amount
        /// moves to the human.
        /// </summary>
        void doHumanUseSTW(Player pUser, Player pUsee, int amount, bool exempted)
        {
            Localization loc = Localization.Instance;
            string moreMsg;
            if (exempted)
            {
                string pMessage = loc.GetString("S_USE_EXMPT_CRD");
                moreMsg = pMessage.Replace("\\0", pUsee.getName());
                pUsee.useSTWCard((int)ShareTheWealthCard.ShareTheWealth.kExemption);
                // Blocked: the wait is 3 seconds, with the exemption message.
                m_timer.start(3000);
                m_game.HUD.ShowPopup(moreMsg, false, false);
                m_game.m_infoPopupTimer.start(3000);
                m_game.m_infoPopupIsOnTimer = true;
            }
            else
            {
                m_game.HUD.SetHudVisible(true);
                // The animation length is the wait; there is no 1.5-second minimum here.
                int delay = m_game.HUD.EnterMoneyTransferSTWPay(pUser.getCharacter(), pUsee.getCharacter(), amount >> 1, false);
                pUser.transactCash(amount / 2);
                pUsee.transactCash(-(amount / 2));
                SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerGetCash, false);
                m_timer.start(delay);
            }
            setCurrState(State.kDelay);
            m_delayNextState = State.kFreeMove;
        }

        /// <summary>
        /// Returns the richest player other than askingPlayer. If none is found, it returns index
        /// 0.
        /// </summary>
        Player playerWithMostCash(int askingPlayer)
        {
            // Starts far below zero, so a player in debt can still be chosen. For example, a
            // player at -500000 beats the start value.
            int bestCash = -1000000;
            int bestPlayer = 0;
            for (int i = 0; i < m_numPlayers; i++)
            {
                // Ties keep the earlier seat, because the comparison is strict.
                if (i != askingPlayer && m_ppPlayers[i].getCash() > bestCash)
                {
                    bestCash = m_ppPlayers[i].getCash();
                    bestPlayer = i;
                }
            }
            return m_ppPlayers[bestPlayer];
        }

        /// <summary>
        /// Returns the richest other player who can be stolen from, or null when none qualifies.
        /// Players retired to home 1 are excluded.
        /// </summary>
        Player playerToStealLifeTokenFrom(int askingPlayer)
        {
            int bestCash = -1000000;
            int bestPlayer = -1;
            for (int i = 0; i < m_numPlayers; i++)
            {
                // Only players with life cards are compared, and ties keep the earlier seat.
                if (i != askingPlayer && m_ppPlayers[i].getCash() > bestCash && m_ppPlayers[i].getNumLifeCards() != 0)
                {
                    if (!(m_ppPlayers[i].isRetired() && m_ppPlayers[i].getRetirementHome() == 1))//filterout nursing home goes here
                    {
                        bestCash = m_ppPlayers[i].getCash();
                        bestPlayer = i;
                    }
                }
            }
            if (bestPlayer == -1)
            {
                return null;
            }
            return m_ppPlayers[bestPlayer];
        }

        /// <summary>
        /// Charges the space's cost. If the player holds a pay card, the cost can be redirected.
        /// Child-based spaces with no children charge nothing and only show the text.
        /// </summary>
        void payBank(Player pPlayer, BoardSpace pSpace)
        {
            int val = 0;
            if (pSpace.m_spaceType == BoardSpace.SpaceType.kPayPerChild || pSpace.m_spaceType == BoardSpace.SpaceType.kPaySchoolFees || pSpace.m_spaceType == BoardSpace.SpaceType.kHolidayWithKids)
            {
                val = BoardSpace.calcPayPerChild(pPlayer, pSpace.m_parm);
                if (val == 0)
                {
                    displayCurrSpace((int)Board.State.kShowSpaceText, (int)TimerVal.kShowSpaceTextTime);
                    return;
                }
            }
	        // Vibrates for every charged space, whether or not a card is offered.
	        SoundManager.Instance.Vibrate(SoundManager.kVibrateTime);
            if (pPlayer.hasSTWCard((int)ShareTheWealthCard.ShareTheWealth.kPay))
            {
                if (pPlayer.isAI())
                {
                    int rand = LifeEngine.Instance.rand() % 100;
					// rand is overwritten to 0, so an AI holding a pay card always plays it on the
					// richest player.
					rand = 0;
                    if (rand < 70)
                    {
                        // The richest other player becomes the target of the pay card.
                        Player pTarget = playerWithMostCash(m_currPlayerIdx);
                        // The text shows first, and kSpaceDoPendingSTW then plays the card using
                        // the pending fields set below.
                        displayCurrSpace((int)State.kDelay, (int)TimerVal.kShowSpaceTextTime);
                        m_delayNextState = State.kSpaceDoPendingSTW;
                        m_pPendingSTWUser = pPlayer;
                        m_pPendingSTWUsee = pTarget;
                        if (pSpace.m_spaceType == BoardSpace.SpaceType.kPayPerChild || pSpace.m_spaceType == BoardSpace.SpaceType.kPaySchoolFees || pSpace.m_spaceType == BoardSpace.SpaceType.kHolidayWithKids)
                        {
                            m_pendingSTWAmount = val;
                        }
                        else
                        {
                            m_pendingSTWAmount = pSpace.m_parm;
                        }
                        m_pendingSTWCard = 1;
                        return;
                    }
                    displayCurrSpace((int)State.kShowSpaceText, (int)TimerVal.kShowSpaceTextTime);
                    return;
                }
                else
                {
                    // A human is asked after the text, in kAskForPaySTW.
                    displayCurrSpace((int)State.kDelay, (int)TimerVal.kShowSpaceTextTime);
                    m_delayNextState = State.kAskForPaySTW;
                    return;
                }
            }
            displayCurrSpace((int)State.kShowSpaceText, (int)TimerVal.kShowSpaceTextTime);
        }

        /// <summary>
        /// Collect space. Another player holding a collect card may claim half. In single-device
        /// play the human is asked first when an AI lands; AI holders are then chosen at random. At
        /// most three players can be recorded as holders.
        /// </summary>
        void collectFromBank(Player pPlayer, BoardSpace pSpace)
        {
            int val = 0;
            int[] cnt;
            // Seats of eligible collect-card holders. The lander is never counted, so three slots
            // hold every other seat of a four-seat game.
            cnt = new int[3];
            Localization p = Localization.Instance;
            if (!m_isPNP)
            {

                // The human seat is offered the collect first whenever someone else has landed.
                if (pPlayer != m_ppPlayers[m_humanIdx] && m_ppPlayers[m_humanIdx].hasSTWCard((int)ShareTheWealthCard.ShareTheWealth.kCollect))
                {
                    m_pPendingSTWPlayer = pPlayer;
                    displayCurrSpace((int)State.kDelay, (int)TimerVal.kShowSpaceTextTime);
                    m_delayNextState = State.kAskUseCollect;
                    return;
                }
                cnt[0] = cnt[1] = cnt[2] = 0;
                for (int i = 0; i < m_numPlayers; i++)
                {
                    // The human seat and the lander are left out, so only the remaining seats are
                    // counted.
                    if (i != m_humanIdx && m_ppPlayers[i] != pPlayer && m_ppPlayers[i].hasSTWCard((int)ShareTheWealthCard.ShareTheWealth.kCollect))
                    {
                        cnt[val] = i;
                        val++;
                    }
                }
            }
            else
            {

                cnt[0] = cnt[1] = cnt[2] = 0;

                for (int i = 0; i < m_numPlayers; i++)
                {
                    // In pass-and-play, every seat except the current one can collect.
                    if (i != m_currPlayerIdx && m_ppPlayers[i].hasSTWCard((int)ShareTheWealthCard.ShareTheWealth.kCollect))
                    {
                        cnt[val] = i;
                        val++;
                    }
                }
            }
            if (val != 0)
            {
                // One holder is picked at random. For example, with two holders rand() % 2 picks
                // cnt[0] or cnt[1].
                int choice = LifeEngine.Instance.rand() % val;
                int playerIdx = cnt[choice];
                {
                    int rand = LifeEngine.Instance.rand() % 100;
                    // Forced to 0, so a chosen holder always plays the card.
                    rand = 0;
                    if (m_isPNP)
                    {
                        rand = 0;
                    }
                    if (rand < 70)
                    {
                        displayCurrSpace((int)State.kDelay, (int)TimerVal.kShowSpaceTextTime);
                        m_delayNextState = State.kSpaceDoPendingSTW;
                        // The holder is the card user and the lander is the target, with card type
                        // 0.
                        m_pPendingSTWUser = m_ppPlayers[playerIdx];
                        m_pPendingSTWUsee = pPlayer;
                        m_pendingSTWAmount = pSpace.m_parm;
                        m_pendingSTWCard = 0;
                        return;
                    }
                }
            }
            displayCurrSpace((int)State.kShowSpaceText, (int)TimerVal.kShowSpaceTextTime);
        }

        /// <summary>
        /// The plaintiff takes 100000 from the defendant. A local human who can block is asked
        /// first; in every other case an exemption is used automatically.
        /// </summary>
        void suePlayer(Player pPlaintiff, Player pDefendant)
        {
	        SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerSued, false);
            string pMessage, spaceMsg, moreMsg;
            // exempted is read once and decides both the prompt and the automatic block.
            bool exempted = pDefendant.hasSTWCard((int)ShareTheWealthCard.ShareTheWealth.kExemption);
            // Only a local human defendant outside pass-and-play is asked, and kAskingToBlockSue
            // handles the answer.
            if (exempted && !pDefendant.isAI() && !m_isPNP)
            {
                Localization loc = Localization.Instance;

                m_pPendingSuePlaintiff = pPlaintiff;
                m_pPendingSueDefendant = pDefendant;
                pMessage = loc.GetString("S_AI_SUE");
                spaceMsg = pMessage.Replace("\\0", pPlaintiff.getName());
                spaceMsg = spaceMsg.Replace("\\1", loc.GetString("S_YOU"));
                moreMsg = loc.GetString("S_PL_EXMPT");
                m_game.m_modeYesNo.init("S_USE_EXMPT", spaceMsg, moreMsg, m_pHud, true, false);
                m_game.m_activeMode = m_game.m_modeYesNo;
                m_game.HUD.SetHudMode(Hud.HudMode.kHudHide);
                setCurrState(State.kAskingToBlockSue);
            }
            else
            {
                int delay = 1500;

                if (exempted)
                {
                    if(!pPlaintiff.isAI())
                    {
                        pMessage = Localization.Instance.GetString("S_PLYR_SUE");
                        pMessage = pMessage.Replace("!", "");
                        spaceMsg = pMessage.Replace("\\0", pDefendant.getName());
                        String moreMsg1 = Localization.Instance.GetString("S_BUT_USE_EXMPT");
                        moreMsg1 = moreMsg1.Replace("\\0", pDefendant.getName());
                        spaceMsg += moreMsg1;
                    }
                    else
                    {

                        pMessage = Localization.Instance.GetString("S_AI_SUE");
                        pMessage = pMessage.Replace("!", "");
                        String spaceMsg1 = pMessage.Replace("\\0", pPlaintiff.getName());
                        spaceMsg = spaceMsg1.Replace("\\1", pDefendant.getName());
                        String moreMsg1 = Localization.Instance.GetString("S_BUT_USE_EXMPT");
                        moreMsg1 = moreMsg1.Replace("\\0", pDefendant.getName());
                        spaceMsg += moreMsg1;
                    }
                    pDefendant.useSTWCard((int)ShareTheWealthCard.ShareTheWealth.kExemption);
                    if (m_isPNP)
                    {
                        pDefendant.addEvent(new Event(pPlaintiff.getPassNPlayId(), (int)Event.EventType.kLawsuit, 100000, 1));
                    }
                }
                else
                {
                    if (!pPlaintiff.isAI())
                    {
                        pMessage = Localization.Instance.GetString("S_PLYR_SUE");
                        spaceMsg = pMessage.Replace("\\0", pDefendant.getName());
		                SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerGetCash, false);
                    }
                    else
                    {
                        pMessage = Localization.Instance.GetString("S_AI_SUE");
                        String spaceMsg1 = pMessage.Replace("\\0", pPlaintiff.getName());
                        spaceMsg = spaceMsg1.Replace("\\1", pDefendant.isAI() ? pDefendant.getName() : Localization.Instance.GetString("S_YOU"));
                        if (!pDefendant.isAI())
                        {
				            SoundManager.Instance.PlaySound(SoundManager.Sounds.eLostMoney, false);
				            SoundManager.Instance.Vibrate(SoundManager.kVibrateTime);
                        }
                    }
                    int amount = 100000;
                    // As in kAskingToBlockSue, the animation's counterpart and sign depend on
                    // whether the plaintiff is the current player.
                    bool pllPlaintiffIsHuman = (pPlaintiff == m_pCurrPlayer);
                    if (pllPlaintiffIsHuman)
                    {
                        delay = (int)MathHelper.Max(delay, m_game.HUD.EnterMoneyTransferWithPlayer(pDefendant.getCharacter(), amount, false));
                    }
                    else
                    {
                        delay = (int)MathHelper.Max(delay, m_game.HUD.EnterMoneyTransferWithPlayer(pPlaintiff.getCharacter(), -amount, false));
                    }
                    pPlaintiff.transactCash(100000);
                    pDefendant.transactCash(-100000);
                    if (m_isPNP)
                    {
                        pDefendant.addEvent(new Event(pPlaintiff.getPassNPlayId(), (int)Event.EventType.kLawsuit, 100000, 0));
                    }
                }
                SkipManager.Instance.AddToReport(spaceMsg);
                m_game.HUD.ShowPopup(spaceMsg, false, true);
                m_game.m_infoPopupTimer.start(3000);
                m_game.m_infoPopupIsOnTimer = true;
                setCurrState(State.kDelay);
                m_timer.start(delay);
                m_delayNextState = State.kFreeMove;
            }
        }
        /// <summary>
        /// Wins if any chosen number plus 1 equals the spin. A win pays ten times the wager, and a
        /// wager of 0 defaults to 5000. For example, a 50000 wager wins 500000, which unlocks the
        /// achievement.
        /// </summary>
        void calcSpin2WinResults()
        {
            Player pPlayer = m_pCurrPlayer;
            bool won = false;
            // The stored choices are one lower than the wheel number. For example, a spin of 7
            // matches a stored 6.
            for (int i = 0; i < pPlayer.m_numSpin2WinChoices; ++i)
            {
                if (m_spinnerValue - 1 == pPlayer.m_spin2WinNums[i])
                {
                    won = true;
                    break;
                }
            }
            if (pPlayer.m_spin2WinWager == 0)
            {
                pPlayer.m_spin2WinWager = kBabyGiftAmount;
            }
            int delay = 3000;
            if (won)
            {
                int amount = pPlayer.m_spin2WinWager * 10;
                Hud.drawMoney(amount, out m_scratchStr1, 128);
                string pMessage = Localization.Instance.GetString("S_PLYR_WON_S2W");
                m_scratchStr = pMessage.Replace("\\0", m_scratchStr1);
                delay = (int)MathHelper.Max(delay, m_game.HUD.EnterMoneyTransferWithBank(pPlayer.getCharacter(), amount, false));
                pPlayer.transactCash(amount);
                SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerGetCash, false);
                SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerWinCompetition, false);
                if (amount == 500000)
                {
                    XBLAService.Instance.UnlockAchievement(XBLAService.AchievementId.InItToWinIt);
                }
            }
            else
            {
                Hud.drawMoney(pPlayer.m_spin2WinWager, out m_scratchStr1, 128);
                string pMessage = Localization.Instance.GetString("S_PLYR_LOSE_S2W");
                m_scratchStr = pMessage.Replace("\\0", m_scratchStr1);
                delay = (int)MathHelper.Max(delay, m_game.HUD.EnterMoneyTransferWithBank(pPlayer.getCharacter(), -pPlayer.m_spin2WinWager, false));
                pPlayer.transactCash(-pPlayer.m_spin2WinWager);
				SoundManager.Instance.Vibrate(SoundManager.kVibrateTime);
                SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerGetCash, false);
                SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerLoseCash, false);
            }
            m_game.HUD.ShowPopup(m_scratchStr, false, false);
            m_game.m_infoPopupTimer.start(3000);
            m_game.m_infoPopupIsOnTimer = true;
            setCurrState(State.kDelay);
            m_timer.start(delay);
            m_delayNextState = State.kFreeMove;
            // Cleared last, so the next kShowingSpinner treats the spin as an ordinary one.
            m_spinningToWin = false;
        }

        public int EnterMoneyTransferWithBank(Player.Character player, int amount)
        {
            return m_game.HUD.EnterMoneyTransferWithBank(player, amount, false);
        }

        /// <summary>
        /// Returns the first car found on the space, optionally ignoring the current player's car.
        /// </summary>
        public Car getCarInSpace(BoardSpace pSpace, bool ignoreCurrentPlayer)
        {
            Car pCar;
            for (int i = 0; i < m_numPlayers; i++)
            {
                if (ignoreCurrentPlayer == false || i != m_currPlayerIdx)
                {
                    pCar = m_ppPlayers[i].getCar();
                    if (pCar.GetSpace() == pSpace)
                    {
                        return pCar;
                    }
                }
            }
            return null;
        }

        public List<Car> getCarsInSpace(BoardSpace pSpace)
        {
            List<Car> cars = new List<Car>();
            for (int iDex = 0; iDex < this.m_numPlayers; ++iDex)
            {
                Car pCar = m_ppPlayers[iDex].getCar();
                if (pCar.GetSpace() == pSpace)
                {
                    cars.Add(pCar);
                }
            }
            return cars;
        }

        public bool spaceEmpty(BoardSpace pSpace)
        {
            // The current player's own car is ignored, since it is the one moving.
            return getCarInSpace(pSpace, true) == null;
        }

        public bool IsSpaceInfoPopupVisible()
        {
            return m_game.m_eventPopup.IsActivated();
        }
        
        static public void playRandomGoodSound()
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eGoodSound, false);
        }

        void getViewport(out int ulx, out int uly, out int width, out int height)
        {
            ulx = m_viewportUlx;
            uly = m_viewportUly;
            width = m_viewportWidth;
            height = m_viewportHeight;
        }

        public State getState()
        {
            return (State)m_currState;
        }

        public int getSpinnerValue()
        {
            return m_spinnerValue;
        }


        public void setNumPlayers(int numPlayers)
        {
            // Changes the count without touching m_ppPlayers.
            m_numPlayers = numPlayers;

        }

        public void setHumanIndex(int idx)
        {
            m_humanIdx = idx;
        }

        public void setIsPNP()
        {
            // Nothing here sets it back to false; init does that.
            m_isPNP = true;
        }

        void startLookAhead()
        {
            // Starts at distance 1 with no branch chosen.
            setCurrState(State.kStateLookAhead);
            m_currLookAhead = 1;
            m_lookAheadStopped = false;
            m_lookAheadChoseBranch = false;
        }

        void decrementLookahead()
        {
            m_currLookAhead--;
            if (m_currLookAhead < 1)
            {
                m_currLookAhead = 1;
            }
        }

        void incrementLookAhead()
        {
            bool atEnd = false;
            // The distance is capped at 10.
            m_currLookAhead++;
            if (m_currLookAhead > 10)
            {
                atEnd = false;
                m_currLookAhead = 10;
            }

            if (m_lookAheadStopped || atEnd)
            {
                // With a branch chosen, control returns to the car and waits in
                // kStateBranchPending.
                if (m_currState == (int)Board.State.kStateLookAhead && m_lookAheadChoseBranch)
                {
                    centerOnCar(m_pCurrPlayer.getCar());
                    setCurrState(State.kStateBranchPending);
                    m_waitingForDraw = true;
                    m_drew = false;
                }
                if (!atEnd)
                {
                    m_currLookAhead--;
                }
                m_lookAheadStopped = false;
            }
        }

        void cancelLookAheadBranch()
        {
            // Returns the camera to the car and waits in kStateBranchPending for the fork to be
            // applied.
            centerOnCar(m_pCurrPlayer.getCar());
            setCurrState(State.kStateBranchPending);
            m_waitingForDraw = true;
            m_drew = false;
        }

        void cancelLookAhead()
        {
            centerOnCar(m_pCurrPlayer.getCar());
            setCurrState(State.kFreeMove);
        }

        /// <summary>
        /// True while the current spin is a special spin (gifts, pension or spin-to-win) rather
        /// than a move.
        /// </summary>
        bool ignoreLookAhead()
        {
            if (m_currState == (int)Board.State.kSpinForWeddingPrizes && m_spinningForGifts ||
                m_currState == (int)Board.State.kSpinningForPension && m_spinningForPension ||
                m_currState == (int)Board.State.kWaitingForSpinToWin && m_spinningToWin)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Opens the branch UI for a human and then waits in the branch state. An AI resolves the
        /// fork in tick.
        /// </summary>
        void doBranchSpace(Player pPlayer)
        {
            BoardSpace pSpace = pPlayer.getCar().GetSpace();
            if (!pPlayer.isAI())
            {
                m_game.m_modeBranch.init(pPlayer.getCar().GetSpace().m_branchType, "", "");
                m_game.m_activeMode = m_game.m_modeBranch;
                m_game.HUD.SetHudMode(Hud.HudMode.kHudHide);
            }
            // The pay-50K space has its own state, so tick can charge for the alternate route.
            if (pSpace.m_spaceType == BoardSpace.SpaceType.kBranchOrPay50K)
            {
                setCurrState(State.kBranchOrPay50K);
                return;
            }
            setCurrState(State.kBranching);
        }

        /// <summary>
        /// Returns false when a deferred life-token steal now takes over the turn.
        /// </summary>
        public bool doneSpinningForGifts()
        {
            m_spinningForGifts = false;
            if (m_waitingToSteal)
            {
                m_waitingToSteal = false;
                setCurrState(State.kStealingLifeCard);
                return false;
            }
            return true;
        }

        public void doneSpinningForPension()
        {
            m_spinningForPension = false;
        }

        int getPlayerIndex(Player pPlayer)
        {
            for (int i = 0; i < m_numPlayers; i++)
            {
                if (pPlayer == m_ppPlayers[i])
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Also waits while the house chooser is open, so that an AI house reveal holds the turn.
        /// </summary>
        bool DoneWaiting()
        {
            return m_timer.isOver() && !m_game.m_modeChooseHouse.IsActivated();
        }


        //---------------------------------------------------------------------------
        //	Manage State
        //---------------------------------------------------------------------------
        public void setCurrState(State newState)
        {
            // The value is stored before the entry actions run, so they see the new state.
            m_currState = (int)newState;

            switch ((State)m_currState)
            {
                // Marks a gift spin, which kShowingSpinner and endSpin check.
                case State.kSpinForWeddingPrizes:
                    m_game.HUD.SetCurrPlayer(m_ppPlayers[m_currPlayerIdx].getCharacter(), true);
                    m_game.HUD.EnableHud(false);
                    m_spinningForGifts = true;
                    break;
                case State.kSpinningForPension:
                    m_spinningForPension = true;
                    break;
                case State.kShowingBabyGifts:
                    {
                        int val = kBabyGiftAmount;
                        // Every other player pays the baby gift. The returned value is the
                        // animation length.
                        int delay = m_game.HUD.EnterMoneyTransferWithAllPlayers(val, false);
                        if (m_pCurrPlayer.isAI())
                        {
                            string pMessage = Localization.Instance.GetString("S_AI_BABY_GIFT");
                            m_scratchStr = pMessage.Replace("\\0", m_pCurrPlayer.getName());
                            m_game.HUD.ShowPopup(m_scratchStr, false, false);
                            m_game.m_infoPopupTimer.start(delay);
                            m_game.m_infoPopupIsOnTimer = true;
                        }
                        else
                        {
                            m_game.HUD.ShowPopup(Localization.Instance.GetString("S_HUM_BABY_GIFT"), false, true);
                            m_game.m_infoPopupTimer.start(delay);
                            m_game.m_infoPopupIsOnTimer = true;
                            playRandomGoodSound();
                        }
                        // m_timer is set to the animation length, so kShowingBabyGifts waits for
                        // it.
                        m_timer.start(delay);
                    }
                    break;
                case State.kShowingOtherPayPerChild:
                    {
                        // On this space, m_parm is the amount per child.
                        int amountToPay = m_pCurrPlayer.getCar().GetSpace().m_parm;
                        // Every other player pays per child. -1 means no one has children.
                        int delay = m_game.HUD.EnterMoneyTransferWithAllPlayers(amountToPay, true);
                        if (delay == -1)
                        {
                            m_game.HUD.ShowPopup(Localization.Instance.GetString("S_NO_KIDS"), false, false);
                            m_game.m_infoPopupTimer.start(3000);
                            m_game.m_infoPopupIsOnTimer = true;
                            m_timer.start(3000);
                            // Assigned directly so the entry actions do not run again.
                            m_currState = (int)State.kDelay;
                            m_delayNextState = State.kFreeMove;
                            return;
                        }
                        Hud.drawMoney(amountToPay, out m_scratchStr1, 128);

                        if (m_pCurrPlayer.isAI())
                        {
                            string pMessage = Localization.Instance.GetString("S_AI_OPPC");
                            m_scratchStr = pMessage.Replace("\\0", m_pCurrPlayer.getName());
                            m_scratchStr = m_scratchStr.Replace("\\1", m_scratchStr1);
                        }
                        else
                        {
                            string pMessage = Localization.Instance.GetString("S_HUM_OPPC");
                            m_scratchStr = pMessage.Replace("\\0", m_scratchStr1);
                        }
                        m_game.HUD.ShowPopup(m_scratchStr, false, false);
                        m_game.m_infoPopupTimer.start(delay);
                        m_game.m_infoPopupIsOnTimer = true;
                        playRandomGoodSound();
                        if (m_isPNP)
                        {
                            for (int i = 0; i < m_numPlayers; i++)
                            {
                                if (i != m_currPlayerIdx && m_ppPlayers[i].getNumChildren() > 0)
                                {
                                    // For example, 10000 per child and a player with 2 children
                                    // gives an Event for 20000.
                                    int amount = amountToPay * m_ppPlayers[i].getNumChildren();
                                    m_ppPlayers[i].addEvent(new Event(m_ppPlayers[m_currPlayerIdx].getPassNPlayId(), (int)Event.EventType.kOpenDaycare, amount, 0));
                                }
                            }
                        }
                        else
                        {
                            // Outside pass-and-play, only the human seat's share is reported, and
                            // only when an AI landed.
                            if (m_pCurrPlayer.isAI())
                            {
                                int par = amountToPay * m_ppPlayers[m_humanIdx].getNumChildren();
                                string pMessage = Localization.Instance.GetString("S_OPNDYCR");
                                string reportMsg = pMessage.Replace("\\0", m_pCurrPlayer.getName());
                                if (par > 0)
                                {
                                    if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ja-JP")
                                    {
                                        reportMsg += " ";
                                        String x;
                                        Hud.drawMoney(par, out x, 32);
                                        reportMsg += x;
                                        reportMsg += " ";
                                        reportMsg += Localization.Instance.GetString("S_HAD2PAY");
                                    }
                                    else
                                    {
                                        reportMsg += " ";
                                        reportMsg += Localization.Instance.GetString("S_HAD2PAY");
                                        reportMsg += " ";
                                        String x;
                                        Hud.drawMoney(par, out x, 32);
                                        reportMsg += x;
                                    }
                                }
                                SkipManager.Instance.AddToReport(reportMsg);
                            }
                        }
                        m_timer.start(delay);
                    }
                    break;
            }
        }

        void keyReleased(int key)
        {

        }

        bool isLookAheadBranch()
        {
            // && binds tighter than ||, so m_lookAheadChoseBranch applies only to kStateLookAhead.
            return (m_currState == (int)State.kStateLookAheadBranch || m_currState == (int)State.kStateLookaheadBranchPending || m_currState == (int)State.kStateLookAhead && m_lookAheadChoseBranch);
        }

        /// <summary>
        /// Gives each space a world position from the straight splines, then a distance along the
        /// curved splines. m_WorldPosition.X = int.MaxValue marks a space no straight spline has
        /// reached.
        /// </summary>
        private void ParseBoardSplines()
        {
            int i = 0;
            // The offsets must exist before the curved pass reads them.
            SetDistanceOffsets();

            for (i = 0; i < kNumBoardSpaces; ++i)
            {
                // Every position starts at the marker value before either pass.
                m_spaces[i].m_WorldPosition.X = int.MaxValue;
            }

            List<CBoardSpline> m_DelayedSplines = new List<CBoardSpline>();

            for (int iSpline = 0; iSpline < m_splines.m_splines.Count; ++iSpline)
            {
                CBoardSpline spline = m_splines.m_splines[iSpline];
                if (spline.m_nurb.Points.Count > 0)
                {
                    // Curved splines are handled second, because they compare against the
                    // positions that the straight pass sets.
                    m_DelayedSplines.Add(spline);
                    continue;
                }
                int iBegin = spline.GetStartSpace();
                // A start index outside 0 to kNumBoardSpaces - 1 skips the spline.
                bool bValid = iBegin >= 0 && iBegin < kNumBoardSpaces;
                if (bValid)
                {
                    int iCurr = iBegin;
                    for (int iPoint = 0; iPoint < spline.m_line.Points.Count; ++iPoint)
                    {
                        // A negative link ends the walk before the points run out.
                        if (iCurr < 0)
                        {
                            break;
                        }
                        // Point k of the line goes to the k-th space from the start, following
                        // m_nextSpace.
                        m_spaces[iCurr].m_WorldPosition = spline.m_line.Points[iPoint].p;
                        iCurr = m_spaces[iCurr].m_nextSpace;
                    }
                }
            }

            for (int iSpline = 0; iSpline < m_DelayedSplines.Count; ++iSpline)
            {
                CBoardSpline spline = m_DelayedSplines[iSpline];

                Vector3 vec = new Vector3();
                int pICurr = spline.GetStartSpace();
                bool bValid = pICurr >= 0 && pICurr < kNumBoardSpaces;

                bool bBeginning = true;


                if (bValid)
                {
                    int itICurr = pICurr;
                    float pathDistance = 0.0f;
                    Carpath path = new Carpath();
                    path.Init(m_DelayedSplines[iSpline].m_nurb.Points, m_DelayedSplines[iSpline].m_nurb.Length);
                    // Walks the curve in steps of 0.05. A space is assigned when the point walked
                    // past it, which is when the dot product with the direction turns negative.
                    for (; pathDistance < spline.m_nurb.GetLength(); pathDistance += 0.05f)
                    {
                        if (itICurr < 0)
                        {
                            break;
                        }
                        Vector3 pos = path.GetCarPositionOnPath(pathDistance);
                        Vector3 dir = path.CalcCarDirectionOnPath(pathDistance);

                        // diff points from the current curve point to the space.
                        Vector3 diff = (m_spaces[itICurr].m_WorldPosition - pos);
                        float dot = Vector3.Dot(diff, dir);
                        if (dot < 0.0f)
                        {
                            // The space keeps both the raw curve and the Carpath built from it.
                            m_spaces[itICurr].m_CarPath = spline.GetNurb();
                            m_spaces[itICurr].m_CarPath_new = path;
                            // The compound assignment adds the offset to pathDistance first, so
                            // both assignments store the same sum. For example, a crossing found
                            // at 3.05 with an offset of 0.3 stores 3.35, and the next test is at
                            // 3.40.
                            m_spaces[itICurr].m_Distance = pathDistance += distanceOffsets[m_spaces[itICurr].m_id];

                            // Overwrites the offset sum from the line above, so the stored
                            // distance is the raw walk position. The offset still advances
                            // pathDistance for the next spaces.
                            m_spaces[itICurr].m_Distance = pathDistance;
                            vec = path.GetCarPositionOnPath(pathDistance);

                            // Only the first space assigned from each curve is marked as the
                            // curve's start.
                            m_spaces[itICurr].m_CarPathStart = bBeginning;
                            bBeginning = false;

                            // The walk moves on to the next space along the same curve.
                            itICurr = m_spaces[itICurr].m_nextSpace;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Per-space additions to the walk position, indexed by space id. The table has 200 slots,
        /// which covers all 153 spaces.
        /// </summary>
        private void SetDistanceOffsets()
        {
            int length = 200;
            distanceOffsets = new float[length];
            for (int i = 0; i < length; ++i)
            {
                // Space ids not listed below get 0.3.
                distanceOffsets[i] = 0.3f;
            }
            distanceOffsets[16] = 0.5f;
            distanceOffsets[28] = 0.2f;
            distanceOffsets[30] = 0.5f;
            distanceOffsets[31] = 0.5f;
            distanceOffsets[32] = 0.5f;
            distanceOffsets[54] = 0.2f;
            distanceOffsets[69] = 0.2f;
            distanceOffsets[80] = 0.2f;
            distanceOffsets[83] = 0.2f;
            distanceOffsets[91] = 0.0f;
            distanceOffsets[92] = 2.5f;
            distanceOffsets[96] = 0.3f;
            distanceOffsets[121] = 0.4f;
            distanceOffsets[124] = 1.0f;
            distanceOffsets[150] = 0.2f;
        }

        public void GenerateWaterTextures()
        {
        }
       


        /// <summary>
        /// Draws the board with animated water, then the spinner and the cars. A fading car (alpha
        /// below 1) is drawn again after the marker so that it blends over the scene.
        /// </summary>
        public void draw(BoundingFrustum boundingFrustum, GraphicsDevice graphicDevice, SpriteBatch spriteBatch)
        {
            // Bone transforms are copied into a new array every frame.
            Matrix[] modelTransforms = new Matrix[m_boardModel.Bones.Count];
            m_boardModel.CopyAbsoluteBoneTransformsTo(modelTransforms);


            foreach (ModelMesh mesh in m_boardModel.Meshes)
            {

                // The water, river and pool effects are found by fixed mesh-part indices and
                // cached on first use. Changing the board model moves these indices.
                if (waterEffect == null)
                {
                    waterEffect = mesh.MeshParts[49].Effect as BasicEffect;
                }
                // Each frame, the three water effects get the texture for m_activeWaterFrame.
                waterEffect.Texture = m_waterTextures[m_activeWaterFrame];

                if (riverEffect == null)
                {
                    riverEffect = mesh.MeshParts[30].Effect as BasicEffect;
                }
                riverEffect.Texture = m_riverTextures[m_activeWaterFrame];

                if (poolEffect == null)
                {
                    poolEffect = mesh.MeshParts[61].Effect as BasicEffect;
                }
                poolEffect.Texture = m_poolTextures[m_activeWaterFrame];

                // foreach casts each effect to BasicEffect, so any other effect type in the board
                // model would throw.
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.DiffuseColor = new Vector3(0.6f, 0.6f, 0.6f);
                    effect.AmbientLightColor = new Vector3(0.7f, 0.7f, 0.7f);
                    effect.LightingEnabled = true;
                    // The world matrix applies the bone transform, then the rotation about Y, then
                    // the translation.
                    effect.World = modelTransforms[mesh.ParentBone.Index]*Matrix.CreateRotationY(modelRotation) * Matrix.CreateTranslation(modelPosition);
                    effect.View = Camera.Instance.GetViewMatrix();
                    effect.Projection = Camera.Instance.GetProjectionMatrix();
                }
                mesh.Draw();
            }

            Spinner.Instance.Draw(boundingFrustum);

            // Only the last fading car found is kept.
            Car unrenderedCar = null;
            for (int i = 0; i < m_numPlayers; ++i)
            {
                if (m_ppPlayers[i].getCar().GetAlpha() < 1.0f)
                {
                    unrenderedCar = m_ppPlayers[i].getCar();
                }
                else
                {
                    m_ppPlayers[i].getCar().Draw(boundingFrustum, 0, 0);
                }
            }

            gameModels.DrawGroup(Camera.Instance.GetViewMatrix(), Camera.Instance.GetProjectionMatrix(), boundingFrustum, graphicDevice);
            m_clicker.Draw(boundingFrustum, spriteBatch);

            for (int i = 0; i < m_numPlayers; ++i)
            {
                m_ppPlayers[i].getCar().Draw(boundingFrustum, 0, 0);
            }

            gameRiggedModels.DrawGroup(Camera.Instance.GetViewMatrix(), Camera.Instance.GetProjectionMatrix(), boundingFrustum, graphicDevice);


            markerEffect.View = Camera.Instance.GetViewMatrix();
            markerEffect.Projection = Camera.Instance.GetProjectionMatrix();
            foreach (EffectPass pass in markerEffect.CurrentTechnique.Passes)
            {
                pass.Apply();
                // The marker quad is drawn with culling off so that it shows from either side; the
                // default cull mode is restored afterwards.
                markerEffect.GraphicsDevice.RasterizerState = RasterizerState.CullNone;
                // Draws four vertices as two triangles from markerIndexes.
                markerEffect.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, markerVertexArray, 0, 4, markerIndexes, 0, 2);
                markerEffect.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
            }

            if (unrenderedCar != null)
            {
                unrenderedCar.Draw(boundingFrustum, 0, 0);
            }

            // Particles are drawn after the board, the cars and the marker.
            leafEmitter.Draw(Camera.Instance.GetViewMatrix(), Camera.Instance.GetProjectionMatrix(), boundingFrustum, spriteBatch);
            snowEmitter.Draw(Camera.Instance.GetViewMatrix(), Camera.Instance.GetProjectionMatrix(), boundingFrustum, spriteBatch);
            fireworkEmitter[0].Draw(Camera.Instance.GetViewMatrix(), Camera.Instance.GetProjectionMatrix(), boundingFrustum, spriteBatch);
            fireworkEmitter[1].Draw(Camera.Instance.GetViewMatrix(), Camera.Instance.GetProjectionMatrix(), boundingFrustum, spriteBatch);
            for (int i = 0; i < 12; i++)
            {
                steamEmitters[i].Draw(Camera.Instance.GetViewMatrix(), Camera.Instance.GetProjectionMatrix(), boundingFrustum, spriteBatch);
            }
            gameRiggedModels.DrawSnowmanHands(Camera.Instance.GetViewMatrix(), Camera.Instance.GetProjectionMatrix(), boundingFrustum, graphicDevice);
        }
    }
}
