/*
 * Runs a Game of Life program on the XNA game loop as a state machine: gameState decides which
 * Update routine reads input each frame and which Draw routine renders the result. Each routine
 * treats a press as a release, comparing current keyboard and gamepad state with the copies it
 * saved at the end of the previous frame. All modes share one Grid, which InitializeGameGrid
 * rebuilds and sizes to the title-safe area. Generations advance when a frame counter reaches the
 * grid's WaitTime. Trial limits switch to a popup state that keeps the mode beneath in
 * lastGameState, so the popup draws over that mode and B returns to it.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace GameOfLife
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Life : Microsoft.Xna.Framework.Game
    {
        #region Constant Values

        // Simulation Values
        private const int iDefaultWaitTimeForSimulation = 6;

        // Board Resolution/Scaling Values
        private const int iDefaultSafeXResolution = 1024;
        /// <summary>
        /// With the width above, this is the safe-area size that the default cell, font and picture
        /// sizes are tuned for. InitializeGameGrid divides the measured safe area by these values.
        /// A 1280 x 720 window has an estimated safe area of 80 percent, 1024 x 576, so its factors
        /// are exactly 1.0.
        /// </summary>
        private const int iDefaultSafeYResolution = 576;

        /// <summary>
        /// The cell sprite scale and the 10-pixel cell size below are divided by the same grid
        /// factor in InitializeGameGrid, so a sprite shrinks in step with the cell it fills as the
        /// grid grows.
        /// </summary>
        private const float fDefaultCellScale = 0.5f;
        private const float fDefaultCellWidth = 10;
        private const float fDefaultCellHeight = 10;
        /// <summary>
        /// Button glyphs, shoulder-button glyphs and text each have a default scale.
        /// InitializeGameGrid multiplies all three by the vertical safe-area factor only, so text
        /// grows with screen height but not with width.
        /// </summary>
        private const float fDefaultButtonFontScale = 0.4f;
        private const float fDefaultShoulderButtonFontScale = 0.25f;
        private const float fDefaultFontScale = 1.0f;
        private const float fDefaultSplashScreenCellWidth = 30;
        private const float fDefaultSplashScreenCellHeight = 30;
        /// <summary>
        /// Besides sizing splash cells, this 1.5 is reused as a 1.5-line spacing factor to place
        /// the screensaver controls, the tutorial command line and a gap in the side panel.
        /// Changing it also moves that text.
        /// </summary>
        private const float fDefaultSplashScreenCellScale = 1.5f;

        /// <summary>
        /// Grid sizes change by iMinGridWidth and iMinGridHeight (10) per press, so these also act
        /// as the resize step. A simulation or screensaver grid grows only while both sides are
        /// under 200, and shrinks only while both are over 10.
        /// </summary>
        private const int iMinGridWidth = 10;
        private const int iMinGridHeight = 10;
        private const int iMaxGridWidth = 200;
        private const int iMaxGridHeight = 200;

        // Trial Mode Values
        private const int iMinTrialGridWidth = 40;
        /// <summary>
        /// Trial simulation grids are held between 40 and 60. Starting from the default 50 with
        /// 10-cell steps, that leaves exactly three sizes: 40, 50 and 60.
        /// </summary>
        private const int iMinTrialGridHeight = 40;
        private const int iMaxTrialGridWidth = 60;
        private const int iMaxTrialGridHeight = 60;
        /// <summary>
        /// In trial mode, simulation and screensaver grids stop advancing once NumGenerations
        /// reaches this count. The grid stays on screen but frozen.
        /// </summary>
        private const int iMaxTrialGenerations = 100;
        /// <summary>
        /// Trial players may run only patterns whose index is below this count, that is indexes 0
        /// to 4. Browsing past them is still allowed.
        /// </summary>
        private const int iMaxTrialPatterns = 5;
        /// <summary>
        /// This is the total number of experiment starts allowed in trial mode. The counter is
        /// never reset, so restarts after a stop also use up the allowance.
        /// </summary>
        private const int iMaxTrialSimulations = 5;

        // Experiment Values
        private const int iMinExperimentGridWidth = 10;
        /// <summary>
        /// Experiment grids range from 10 to 50 in 10-cell steps, and only the full game can resize
        /// them. The starting size, 20, comes from iDefaultExperimentGridWidth and
        /// iDefaultExperimentGridHeight.
        /// </summary>
        private const int iMinExperimentGridHeight = 10;
        private const int iMaxExperimentGridWidth = 50;
        private const int iMaxExperimentGridHeight = 50;

        // Tutorial Values
        private const int iNumTutorialPages = 6;

        // String Parsing Info
        private const string strNewLineToken = " NEW_LINE ";

        // Tutorial Picture Info
        private const int iDefaultTutorialPictureWidth = 100;
        /// <summary>
        /// The tutorial pictures are 100 pixels at the reference layout, and InitializeGameGrid
        /// scales them with the safe area.
        /// </summary>
        private const int iDefaultTutorialPictureHeight = 100;

        // Screen Saver Values
        private const int iNumGenerationsToCheckForStability = 10;
        /// <summary>
        /// A reseed needs 50 consecutive generations judged stable by FIsScreensaverStable. Judging
        /// begins only after more than 10 generations, the length of the history, have run.
        /// </summary>
        private const int iMaxStableGenerations = 50;

        // Thumbstick values
        private const int iThumbstickMaxWaitTime = 3; // Three cycles per input

        #endregion

        #region Graphic Member Variables

        // Video Section
        GraphicsDeviceManager graphics;
        /// <summary>
        /// Created in LoadContent. Draw calls Begin before the per-state routines and End after
        /// them, so every drawing helper in this class assumes the batch is already open.
        /// </summary>
        SpriteBatch spriteBatch;

        // Textures
        private Texture2D cellTexture;
        /// <summary>
        /// Living cells whose IsOld flag is set are drawn with this texture, and the rest with
        /// cellTexture, in both DrawSimulation and DrawScreenSaver.
        /// </summary>
        private Texture2D oldCellTexture;
        /// <summary>
        /// The two splash textures are passed to SplashScreen as a list in LoadContent. Each
        /// SplashCell then carries the texture it is drawn with.
        /// </summary>
        private Texture2D splashScreenCellTexture;
        private Texture2D splashScreenCellTexture2;
        /// <summary>
        /// The main-menu background goes to the Menu object. The mnu textures that follow are
        /// attached one per entry to the menu items.
        /// </summary>
        private Texture2D txtMainMenuBackground;
        private Texture2D txtSimulationMenu;
        private Texture2D txtSimulationBackground;
        /// <summary>
        /// DrawSimulation stretches the grid background to the fixed frame size. Of the two cursor
        /// highlights, the small one is used when the grid is 30 or more cells wide.
        /// </summary>
        private Texture2D txtGridBackground;
        private Texture2D txtGridSquareHighlighted;
        private Texture2D txtGridSquareHighlightedSmall;
        private Texture2D txtExperimentMenu;
        private Texture2D txtTutorialMenu;
        private Texture2D txtExitingMenu;
        private Texture2D txtPatternMenu;
        private Texture2D txtScreenSaverMenu;
        private Texture2D txtPurchaseMenu;
        /// <summary>
        /// The paper texture is the tutorial background and also the panel behind the trial popup.
        /// </summary>
        private Texture2D txtTutorialBackground;

        /// <summary>
        /// Pages 0 and 1 of the tutorial each show two of these four pictures side by side: One and
        /// Two on page 0, Three and Four on page 1.
        /// </summary>
        private Texture2D txtTutorialNeighborExampleOne;
        private Texture2D txtTutorialNeighborExampleTwo;
        private Texture2D txtTutorialNeighborExampleThree;
        private Texture2D txtTutorialNeighborExampleFour;
        /// <summary>
        /// These textures are stretched into one-pixel-wide rectangles to draw lines. The dark one
        /// rules the experiment grid, and the white one outlines the simulation frame.
        /// </summary>
        private Texture2D txtPixelDark;
        private Texture2D txtPixelWhite;

        #endregion

        #region Sound Member Variables

        // Sound Section
        SoundEffect seClick;
        /// <summary>
        /// Click plays when the menu selection moves, button when a command is accepted, and error
        /// when one is refused, such as at a size limit, under a trial restriction or without
        /// purchase privilege.
        /// </summary>
        SoundEffect seError;
        SoundEffect seButton;
        /// <summary>
        /// Experiment, Simulation, Screensaver and Pattern modes each start one of these two songs
        /// when entered from the menu.
        /// </summary>
        Song sBackgroundMusic;
        Song sBackgroundMusic2;

        #endregion

        #region Other Member Variables

        // Core Game Members
        private Grid gameGrid;
        /// <summary>
        /// Previous-frame input snapshots. Each Update routine compares current input with these
        /// and overwrites them at its end, so a release is seen once. All routines share them, so
        /// the routine that runs after a state change compares against what the previous routine
        /// saved.
        /// </summary>
        private KeyboardState kbsOld;
        private GamePadState gpsOld;
        /// <summary>
        /// The splash screen keeps a snapshot for each of the four pads, because it runs before a
        /// controller has been chosen. The other screens use only gpsOld.
        /// </summary>
        private GamePadState[] gpsOldTemp = new GamePadState[4];
        private SpriteFont sfMenuOption;
        private SpriteFont sfMenuDescription;
        private SpriteFont sfSplashScreen;
        private SpriteFont sfSimulation;
        private SpriteFont sfSimulationHeading;
        /// <summary>
        /// The controller font renders the button glyphs that are mixed into the FontString lines.
        /// </summary>
        private SpriteFont sfXboxController;
        private SpriteFont sfTutorial;

        // Game State Variables
        private GameState gameState;
        /// <summary>
        /// The mode shown beneath the trial popup. Draw renders it under the dialog,
        /// InitializeGameGrid and DrawSimulation consult it while the popup is up, and
        /// UpdateTrialMode restores it when the popup closes.
        /// </summary>
        GameState.State lastGameState;

        // Shortcuts to Game State
        private SplashScreen splashScreen;
        /// <summary>
        /// Null until LoadContent builds it. InitializeGameGrid tests for null to decide whether
        /// the splash cell scale may still change. The first rebuild, in Initialize, sets that
        /// scale, and later rebuilds leave it alone.
        /// </summary>
        private Menu mnuMainMenu;
        /// <summary>
        /// Computed once in Initialize and used by the drawing code to place text and the
        /// experiment grid. The iSafe fields below hold the same four values.
        /// </summary>
        private Rectangle rectTitleSafeArea;
        private PlayerIndex playerIndex;

        // Screens in Game
        private List<FontString> lstfsSplashScreen = new List<FontString>();
        /// <summary>
        /// Each list is one line of mixed glyph and text pieces, built once in LoadContent and
        /// drawn centred by DrawComplexString. The scales are passed as plain numbers when the
        /// lists are built, so later changes to fFontScale or the button scales do not reach them.
        /// </summary>
        private List<FontString> lstfsSimulationLineOne = new List<FontString>();
        private List<FontString> lstfsSimulationLineTwo = new List<FontString>();
        private List<FontString> lstfsSimulationLineThree = new List<FontString>();
        private List<FontString> lstfsExperimentLineOne = new List<FontString>();
        /// <summary>
        /// Each OptionTwo variant differs from the line above it only in offering Stop instead of
        /// Start. DrawSimulation picks one by fExperimentRunning.
        /// </summary>
        private List<FontString> lstfsExperimentLineOneOptionTwo = new List<FontString>();
        private List<FontString> lstfsPatternLineOne = new List<FontString>();
        private List<FontString> lstfsPatternLineOneOptionTwo = new List<FontString>();
        private List<FontString> lstfsTutorial = new List<FontString>();
        /// <summary>
        /// The first-page and last-page lines leave out the previous and next commands. This
        /// matches UpdateTutorial, which ignores those commands at those ends.
        /// </summary>
        private List<FontString> lstfsTutorialFirstPage = new List<FontString>();
        private List<FontString> lstfsTutorialLastPage = new List<FontString>();
        private List<FontString> lstfsScreensaver = new List<FontString>();
        private List<FontString> lstfsTrial = new List<FontString>();
        /// <summary>
        /// The limited line offers only the return command. DrawTrialDialog uses it when
        /// fTrialUserIsLimited is set.
        /// </summary>
        private List<FontString> lstfsTrialLimited = new List<FontString>();

        // Trial and Limited Trial Mode Values
        private bool fShownPatternLimitPopup = false;
        /// <summary>
        /// These popup flags, like the pattern flag above, are set when their popup first opens and
        /// are never cleared. Each explanation therefore appears once per run of the program, and
        /// afterwards the refused action is either silent or only plays the error sound.
        /// </summary>
        private bool fShownExperimentGridSizePopup = false;
        private bool fShownSimulationGridSizePopup = false;
        private bool fShownSimulationGenerationLimitPopup = false;
        /// <summary>
        /// Counts every experiment start across all visits, including starts that are refused. It
        /// is never reset.
        /// </summary>
        private int iNumExperimentsRun = 0;
        /// <summary>
        /// Guards the screensaver's generation-limit popup. Unlike the other flags,
        /// InitializeGameGrid clears it on every rebuild.
        /// </summary>
        private bool fShownTrialDialog = false;
        /// <summary>
        /// Set when the marketplace refused the profile. While set, the popup hides the purchase
        /// command and A does nothing there. ShowTrialModePopup and ShowUserMarketplace clear it
        /// before acting.
        /// </summary>
        private bool fTrialUserIsLimited = false;
        /// <summary>
        /// The popup's message. DrawTrialDialog splits it on single spaces and wraps it word by
        /// word.
        /// </summary>
        private string strTrialModeMessage = string.Empty;

        // Screen Parameters
        private int iSafeStartX;
        /// <summary>
        /// Integer copies of rectTitleSafeArea. The layout arithmetic in the drawing code and the
        /// scale factors in InitializeGameGrid use them.
        /// </summary>
        private int iSafeStartY;
        private int iSafeWidth;
        private int iSafeHeight;
        private float fSplashScreenCellScale = fDefaultSplashScreenCellScale;
        /// <summary>
        /// These start at the defaults, and every InitializeGameGrid call overwrites them. The cell
        /// sizes depend on both the safe area and the current grid size.
        /// </summary>
        private float fCellScale = fDefaultCellScale;
        private float fCellWidth = fDefaultCellWidth;
        private float fCellHeight = fDefaultCellHeight;
        private float fButtonFontScale = fDefaultButtonFontScale;
        private float fShoulderButtonFontScale = fDefaultShoulderButtonFontScale;
        private float fFontScale = fDefaultFontScale;
        
        // Simulation Parameters
        private int iCyclesWaited = 0;
        /// <summary>
        /// The 50 x 50 default is the starting simulation grid. It is also the reference every grid
        /// is compared with when sizing cells, and the trial popup texts derive the allowed sizes
        /// from it.
        /// </summary>
        private int iDefaultSimulationGridWidth = 50;
        private int iDefaultSimulationGridHeight = 50;
        /// <summary>
        /// Experiment Mode opens at this size, and the pattern library uses it when opening pattern
        /// 0.
        /// </summary>
        private int iDefaultExperimentGridWidth = 20;
        private int iDefaultExperimentGridHeight = 20;

        // Experiment Parameters
        private int iSelectedX = 0;
        /// <summary>
        /// The experiment cursor, in cell coordinates. UpdateExperiment keeps it within 0..Width -
        /// 1 and 0..Height - 1, and every rebuild outside Simulation and ScreenSaver sets it back
        /// to 0.
        /// </summary>
        private int iSelectedY = 0;
        /// <summary>
        /// The running flag shared by Experiment and Pattern modes. A rebuild in those modes clears
        /// it, which stops the simulation.
        /// </summary>
        private bool fExperimentRunning = false;
        /// <summary>
        /// Filled once in LoadContent. Its order is the browsing order, and it decides which
        /// patterns trial players may run.
        /// </summary>
        private List<Pattern> lstPatterns = new List<Pattern>();
        /// <summary>
        /// Not reset when the library is entered again from the menu, so the library reopens on the
        /// last pattern viewed.
        /// </summary>
        private int iCurrentPattern = 0;

        // Standard Grid Size Parameters
        // Used to determine grid sizes matching the grid size from the simulation
        // to allow for border drawing of the simulation grid for better seeing the cells.
        private int iStandardGridWidth = 500;
        /// <summary>
        /// Set once in Initialize to the pixel size of the 50 x 50 grid at the default cell size
        /// (500 at reference scale), and never changed afterwards. Every grid outside the
        /// screensaver spans this same width, so DrawSimulation draws a frame of fixed size.
        /// </summary>
        private int iStandardGridHeight = 500;
        /// <summary>
        /// The cell size of the default grid, saved in Initialize. The screensaver divides the
        /// viewport by it to decide how many cells fit.
        /// </summary>
        private float fStandardCellWidth = fDefaultCellWidth;
        private float fStandardCellHeight = fDefaultCellHeight;

        // Tutorial Values
        private int iCurrentTutorialPage = 0;
        /// <summary>
        /// Both arrays are indexed by iCurrentTutorialPage and must hold iNumTutorialPages entries.
        /// </summary>
        private string[] strTutorialDescriptions;
        private string[] strTutorialTitles;
        /// <summary>
        /// InitializeGameGrid recomputes these from the default 100 pixels, using the current
        /// safe-area and grid factors.
        /// </summary>
        private int iTutorialPictureWidth = iDefaultTutorialPictureWidth;
        private int iTutorialPictureHeight = iDefaultTutorialPictureHeight;

        // Screensaver Mode Values
        // This structure keeps track of the stability of the Cell Colony
        // by keeping track of the number of living cells for the last ten
        // generations and checking for either a stable colony (no change in
        // the last ten generations) or a back-and-forth pattern between two
        // states (e.g. 400 cells, 300 cells, 400 cells, 300 cells).
        private int[] iNumCellsInScreensaver = new int[10];
        /// <summary>
        /// The length of the current run of stable generations in the screensaver. Any unstable
        /// generation resets it, as do a reseed at the limit and every screensaver grid rebuild.
        /// </summary>
        private int iNumStableGenerations = 0;
        /// <summary>
        /// Toggled by a stick click or Space. Only DrawScreenSaver reads it, and it keeps its value
        /// between visits.
        /// </summary>
        private bool fShowControlsInScreensaverMode = true;

        // Thumbstick Timing Values
        private int iThumbstickWaitTime = 0;

        #endregion

        #region Game Functions

        /// <summary>
        /// Initializes a new Life game object and sets up content and graphics pointers
        /// </summary>
        public Life()
        {
            // Pointers to Content and Graphics Objects
            graphics = new GraphicsDeviceManager(this);
            // The back buffer requests the window's current client size, so the viewport measured
            // in Initialize matches the window.
            graphics.PreferredBackBufferWidth = this.Window.ClientBounds.Width;
            graphics.PreferredBackBufferHeight = this.Window.ClientBounds.Height;
            IsMouseVisible = true;
            // Any song started later loops until it is stopped.
            MediaPlayer.IsRepeating = true;
            // Guide members used throughout, such as IsTrialMode and ShowMarketplace, need this
            // gamer services component to be registered.
            Components.Add(new GamerServicesComponent(this));
            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Initializes the GameGrid and State PropertiesAllows the game to
        /// perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any
        /// non-graphic related content.  Calling base.Initialize will enumerate
        /// through any components and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // gameState must exist before InitializeGameGrid runs, because that method reads
            // CurrentState to choose its sizing and clearing rules.
            gameState = new GameState();

            // Determine the title safe area -- if the returned area starts at the origin,
            // then the program is executing in the Windows environment.
            Rectangle rectTemporaryTitleSafeArea;
            rectTemporaryTitleSafeArea = GraphicsDevice.Viewport.TitleSafeArea;

            if (rectTemporaryTitleSafeArea.Left == 0 && rectTemporaryTitleSafeArea.Top == 0)
            {
                // The Title Safe Area is a rectangle determining the area on the television
                // that is safe for textual display of important content.  The Xbox 360 does
                // not correctly display text near the edges of the screen because the edges
                // may not be visible under older analog displays or slightly clipped under
                // newer digital displays.  If we are in the Windows environment, the Title
                // Safe Area will be equal in size to the viewport, so we need to use our
                // own estimates to determine the Title Safe Area.
                iSafeStartX = (int)(GraphicsDevice.Viewport.Width * 0.10f);
                // Example: a 1280 x 720 viewport gives a safe area starting at (128, 72) and
                // measuring 1024 x 576, a 10 percent margin on each side.
                iSafeStartY = (int)(GraphicsDevice.Viewport.Height * 0.10f);
                iSafeWidth = (int)(GraphicsDevice.Viewport.Width * 0.80f);
                iSafeHeight = (int)(GraphicsDevice.Viewport.Height * 0.8f);

                // The rectangle and the four integer fields always hold the same values. Some
                // drawing code reads one form and some the other.
                rectTitleSafeArea = new Rectangle(iSafeStartX, iSafeStartY, iSafeWidth, iSafeHeight);
            }
            // Otherwise we are probably debugging in the Xbox 360 environment.
            // Use the area returned from GraphicsDevice.Viewport.TitleSafeArea.
            else
            {
                iSafeStartX = rectTemporaryTitleSafeArea.Left;
                iSafeStartY = rectTemporaryTitleSafeArea.Top;
                iSafeWidth = rectTemporaryTitleSafeArea.Width;
                iSafeHeight = rectTemporaryTitleSafeArea.Height;

                rectTitleSafeArea = rectTemporaryTitleSafeArea;
            }

            // Initialize the GameGrid with which to play the simulation
            InitializeGameGrid(iDefaultSimulationGridWidth, iDefaultSimulationGridHeight);
            // Order matters here. InitializeGameGrid runs before base.Initialize, which is where
            // the framework calls LoadContent. So the splash scale is set while splashScreen is
            // still null, and the cell width read here belongs to the default grid. Example: with
            // a 1024-wide safe area the cell is 10 pixels, and the standard grid width is 10 * 50
            // = 500.
            iStandardGridWidth = (int)(fCellWidth * iDefaultSimulationGridWidth);
            iStandardGridHeight = (int)(fCellHeight * iDefaultSimulationGridHeight);
            fStandardCellWidth = fCellWidth;
            fStandardCellHeight = fCellHeight;

            base.Initialize();
        }

        /// <summary>
        /// Reinitializes the game grid with a new height and width.
        /// </summary>
        /// <param name="iWidth">New GameGrid Width</param>
        /// <param name="iHeight">New GameGrid Height.</param>
        private void InitializeGameGrid(int iWidth, int iHeight)
        {
            // Calculate the font scale before setting the cell sizes
            // as the scaling factor using in cell scaling is also used
            // for font sizing.
            float scalingFactorX = (float)this.iSafeWidth / (float)iDefaultSafeXResolution;
            // Example: a 1920 x 1080 window has an estimated safe area of 1536 x 864, which gives
            // factors of 1.5 on both axes. The reference 1280 x 720 window gives 1.0.
            float scalingFactorY = (float)this.iSafeHeight / (float)iDefaultSafeYResolution;
            // The grid-size factor compares the requested grid with the default 50-cell grid. A
            // 60-wide grid gives 60 / 50 = 1.2, so each cell shrinks to 1 / 1.2 of its default
            // width.
            float fGridToDefaultSizeXFactor = (float)iWidth / (float)iDefaultSimulationGridWidth;
            float fGridToDefaultSizeYFactor = (float)iHeight / (float)iDefaultSimulationGridHeight;
            // The font scales depend only on the safe area, not on the grid, so rebuilds on the
            // same screen leave them unchanged. The FontString lists built in LoadContent keep the
            // values from the first call.
            fFontScale = fDefaultFontScale * scalingFactorY;
            fShoulderButtonFontScale = fDefaultShoulderButtonFontScale * scalingFactorY;
            fButtonFontScale = fDefaultButtonFontScale * scalingFactorY;
            
            // Screensaver mode has a number of characteristics that can mess up
            // drawing the board correctly.  Set a number of values to pre-defined
            // settings -- these may have to change after "on the fly" resizing of
            // the screen.
            if (gameState.CurrentState == GameState.State.ScreenSaver)
            {
                // Determine the number of cells that should be displayed on the screen.
                int iNumXCells = (int)(GraphicsDevice.Viewport.Width / fStandardCellWidth);
                // With a 720-pixel-high viewport and 10-pixel standard cells this gives 72 rows.
                // The width line likewise gives 128 columns for 1280 pixels.
                int iNumYCells = (int)(GraphicsDevice.Viewport.Height / fStandardCellHeight);

                // Make grids scale to the 720p screen and not the scaled screen
                scalingFactorX = (float)GraphicsDevice.Viewport.Width / 1280.0f;
                // The screensaver grid fills the whole viewport rather than the safe area, so its
                // factors compare the viewport with a 1280 x 720 reference.
                scalingFactorY = (float)GraphicsDevice.Viewport.Height / 720.0f;

                // Override values while screensaver is going
                fGridToDefaultSizeXFactor = (float)iWidth / iNumXCells;
                // The requested size is compared with the number of standard cells that fit, so
                // cells shrink as columns are added and the grid keeps its span. Example: on a
                // 1280 x 720 viewport with 10-pixel standard cells, 138 columns get 10 / (138 /
                // 128) ≈ 9.28 pixels each, which again totals 1280 pixels.
                fGridToDefaultSizeYFactor = (float)iHeight / iNumYCells;

                // A new screensaver grid starts with no stability history, so a reseed is not
                // triggered by the count carried over from the previous grid.
                iNumStableGenerations = 0;
            }

            // Set cell size and scaling
            fCellWidth = fDefaultCellWidth / fGridToDefaultSizeXFactor * scalingFactorX;
            // Outside the screensaver, a grid of any size spans the same width: iWidth cells of 10
            // * 50 / iWidth pixels, times the safe-area factor. Example: at reference scale, 60 x
            // 60 gives cells of 10 / 1.2 ≈ 8.33 pixels, and 60 * 8.33 = 500 pixels, the width of
            // the fixed frame.
            fCellHeight = fDefaultCellHeight / fGridToDefaultSizeYFactor * scalingFactorY;
            // Cell sprite scale uses only the X factors, so cell sprites stay square even when the
            // cell width and height differ.
            fCellScale = fDefaultCellScale / fGridToDefaultSizeXFactor * scalingFactorX;
            // The splash layout is built once in LoadContent, so its cell scale is set only before that.
            if (splashScreen == null)
                fSplashScreenCellScale = fDefaultSplashScreenCellScale / fGridToDefaultSizeXFactor * scalingFactorX;
            // Small grids would make the splash cells larger than their default scale. Whenever
            // that happens, they are reduced to 80 percent so they do not dominate the splash
            // screen.
            if(splashScreen == null && fSplashScreenCellScale >= fDefaultSplashScreenCellScale )
                fSplashScreenCellScale *= 0.8f;

            // Decide the picture sizes for the Tutorial Mode
            iTutorialPictureWidth = (int)(iDefaultTutorialPictureWidth / fGridToDefaultSizeXFactor * scalingFactorX);
            // The tutorial always rebuilds at 50 x 50, where the grid factor is 1, so its pictures
            // are 100 pixels times the safe-area factor.
            iTutorialPictureHeight = (int)(iDefaultTutorialPictureHeight / fGridToDefaultSizeYFactor * scalingFactorY);

            // Setup initial flags for popup windows
            fShownTrialDialog = false;
            
            // Setup Game Grid
            gameGrid = new Grid(iWidth, iHeight,
                (gameGrid == null ? iDefaultWaitTimeForSimulation : gameGrid.WaitTime),
                fCellWidth, fCellHeight,
                (gameState.CurrentState != GameState.State.ScreenSaver ? iSafeStartX : 0),
                (gameState.CurrentState != GameState.State.ScreenSaver ? iSafeStartY : 0));

            // Cell storage must be allocated before Populate or AddCell touch the new grid.
            gameGrid.AllocateCellMemory();

            // Populate Grid
            gameGrid.Populate();

            // Clear Out Memory
            if (gameState.CurrentState != GameState.State.Simulation && gameState.CurrentState != GameState.State.ScreenSaver)
            {
                // Every mode other than Simulation and ScreenSaver starts empty. Reset clears the
                // random cells that Populate just added, and the cursor and running flag return to
                // their defaults. The popup state also lands here, since it is neither of those
                // two.
                gameGrid.Reset();
                iSelectedX = 0;
                iSelectedY = 0;
                fExperimentRunning = false;
            }

            // Initialize pattern to current block grid
            if (gameState.CurrentState == GameState.State.Pattern ||
                (gameState.CurrentState == GameState.State.TrialPopup &&
                    lastGameState == GameState.State.Pattern))
            {
                // Pattern cells are added after the Reset above. Reversing the order would wipe
                // the pattern. Coordinates must lie inside the pattern's own grid size, which
                // callers pass as the width and height.
                foreach (Coordinate c in lstPatterns[iCurrentPattern].Coordinates)
                {
                    // Coordinates are used directly as grid cell positions, X as the column and Y
                    // as the row, with no offset.
                    gameGrid.AddCell(c.X, c.Y);
                }
            }
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Load Textures
            cellTexture = Content.Load<Texture2D>("Cell");
            oldCellTexture = Content.Load<Texture2D>("OldCell");
            splashScreenCellTexture = Content.Load<Texture2D>("cellSplashScreen");
            splashScreenCellTexture2 = Content.Load<Texture2D>("cellSplashScreen2");
            // Asset names resolve under the Content root set in the constructor. If an asset is
            // missing, Content.Load throws and LoadContent stops at that line.
            txtMainMenuBackground = Content.Load<Texture2D>("blurredblue");
            txtSimulationMenu = Content.Load<Texture2D>("mnuSimulation");
            txtSimulationBackground = Content.Load<Texture2D>("galaxy");
            txtGridBackground = Content.Load<Texture2D>("GridBackground");
            txtGridSquareHighlighted = Content.Load<Texture2D>("GridHighlight");
            txtGridSquareHighlightedSmall = Content.Load<Texture2D>("GridHighlightSmall");
            txtExperimentMenu = Content.Load<Texture2D>("mnuExperiment");
            txtTutorialMenu = Content.Load<Texture2D>("mnuTutorial");
            txtExitingMenu = Content.Load<Texture2D>("xboxControllerButtonGuide");
            txtPatternMenu = Content.Load<Texture2D>("mnuPattern");
            txtScreenSaverMenu = Content.Load<Texture2D>("mnuScreenSaver");
            txtPurchaseMenu = Content.Load<Texture2D>("mnuPurchase");
            txtTutorialBackground = Content.Load<Texture2D>("paper");

            txtTutorialNeighborExampleOne = Content.Load<Texture2D>("tutorialNeighborExampleOne");
            txtTutorialNeighborExampleTwo = Content.Load<Texture2D>("tutorialNeighborExampleTwo");
            txtTutorialNeighborExampleThree = Content.Load<Texture2D>("tutorialNeighborExampleThree");
            txtTutorialNeighborExampleFour = Content.Load<Texture2D>("tutorialNeighborExampleFour");
            txtPixelDark = Content.Load<Texture2D>("Pixel");
            txtPixelWhite = Content.Load<Texture2D>("PixelWhite");

            // Load Sound Effects 
            seClick = Content.Load<SoundEffect>("click");
            seError = Content.Load<SoundEffect>("error");
            seButton = Content.Load<SoundEffect>("button");
            // The two background songs. UpdateMainMenu picks one each time a mode is entered.
            sBackgroundMusic = Content.Load<Song>("simulationBackgroundMusic");
            sBackgroundMusic2 = Content.Load<Song>("simulationBackgroundMusic2");

            // Load FontStrings
            sfMenuOption = Content.Load<SpriteFont>("MenuOption");
            sfMenuDescription = Content.Load<SpriteFont>("Arial");
            sfSplashScreen = Content.Load<SpriteFont>("Arial");
            sfSimulation = Content.Load<SpriteFont>("Arial");
            sfSimulationHeading = Content.Load<SpriteFont>("SimulationHeading");
            sfXboxController = Content.Load<SpriteFont>("xboxControllerSpriteFont");
            sfTutorial = Content.Load<SpriteFont>("Arial");

            // Setup Splash Screen
            List<Texture2D> textures = new List<Texture2D>();
            // SplashScreen receives the textures as a list, and each SplashCell carries the
            // texture it is drawn with.
            textures.Add(splashScreenCellTexture);
            textures.Add(splashScreenCellTexture2);
            // Built with the window size, the safe rectangle from Initialize and the splash scale
            // computed there. Once this field is non-null, InitializeGameGrid stops changing that
            // scale, so the splash cells and their drawing scale stay in step.
            splashScreen = new SplashScreen(this.Window.ClientBounds.Width,
                this.Window.ClientBounds.Height, textures, rectTitleSafeArea, fSplashScreenCellScale);
            splashScreen.PopulateSplashScreen();

            // Setup Main Menu
            List<MenuItem> lstMenuItems = new List<MenuItem>();
            // Each item pairs a title, a description and a picture with the state entered when it
            // is chosen. The last argument marks entries meant only for trial mode. The Menu
            // receives Guide.IsTrialMode when it moves the selection and when it draws.
            lstMenuItems.Add(new MenuItem("Experimentation Mode", "Place cells anywhere you like to create your own Life patterns.  Then, start the simulation to see what you've created!", txtExperimentMenu, GameState.State.Experiment, false));
            lstMenuItems.Add(new MenuItem("Simulation Mode", "This mode lets you run as many Life simulations as you'd like.  Set up a simulation as you wish and let it work for you.", txtSimulationMenu, GameState.State.Simulation, false));
            lstMenuItems.Add(new MenuItem("Screensaver Mode", "Use your whole screen as a Life simulation!  Launch this mode, sit back, and enjoy!", txtScreenSaverMenu, GameState.State.ScreenSaver, false));
            lstMenuItems.Add(new MenuItem("Pattern Library", "Browse the built-in library of Life patterns to see how intricate and beautiful the game can be.", txtPatternMenu, GameState.State.Pattern, false));
            lstMenuItems.Add(new MenuItem("Tutorial", "Learn about the rules for the game and get explanations for each of the game modes.", txtTutorialMenu, GameState.State.Tutorial, false));
            // The only entry marked trial-only. Choosing it runs ShowUserMarketplace from
            // UpdateMainMenu.
            lstMenuItems.Add(new MenuItem("Purchase Full Game", "Remove all Trial Mode limitations by purchasing the Full Game now!", txtPurchaseMenu, GameState.State.Purchase, true /* Trial Mode Only */));
            lstMenuItems.Add(new MenuItem("Exit to Game Library", "Exit out of the game and return back to the XBox 360 Game Library.", txtExitingMenu, GameState.State.Exiting, false));
            mnuMainMenu = new Menu(txtMainMenuBackground, sfMenuOption, sfMenuDescription, lstMenuItems);

            // Fill Out Tutorial Pages
            strTutorialTitles = new string[iNumTutorialPages]
            {
                "Cell Life Rules",
                "Cell Life Rules (Continued)",
                "Experimentation Mode",
                "Simulation Mode",
                "Screensaver Mode",
                "Pattern Library"
            };
            // Paragraph breaks are written with strNewLineToken, a word padded with spaces.
            // DrawTutorial splits each description on single spaces, so the token arrives as a
            // word of its own and is matched after trimming. Because the array size is given
            // explicitly, the compiler rejects a list whose count differs from iNumTutorialPages.
            strTutorialDescriptions = new string[iNumTutorialPages]
            {
                "Cell Life is a life simulation based on John Conway's \"Game of Life\".  The game is played " +
                    "on a two-dimensional grid with each grid square representing a cell that is either alive or dead." +
                    strNewLineToken + strNewLineToken +

                    "A cell can have anywhere from zero to eight neighbors and evolves as follows:" + strNewLineToken +

                    "1) Any live cell with fewer than two live neighbors dies on the following generation." + strNewLineToken +
                    "2) Any live cell with more than three live neighbors dies on the following generation." + strNewLineToken +
                    "3) Any live cell with exactly two or three live neighbors lives on to the following generation." + strNewLineToken +
                    "4) Any dead cell with exactly three live neighbors comes to life on the following generation." + strNewLineToken + strNewLineToken +

                    "In the example on the left below, there are three living cells.  The middle cell has two neighbors " +
                    "so continues to live.  The other cells only have one neighbor and die.  In addition, two of the dead cells have exactly " +
                    "three neighbors and will come to life, producing the pattern on the bottom right.  This pattern is called a blinker and " +
                    "occurs often in the Game of Life." + strNewLineToken,
                "All updates to the cells in the game grid happen at once in what are known as generations.  As the " +
                    "generations progress, the simulation becomes more stable over time.  In most cases the simulation will " +
                    "eventually stabilize into a set of still life patterns (those that are static and no longer change) and " +
                    "oscillators that repeat their pattern over a certain number of generations." + strNewLineToken + strNewLineToken +

                    "In Cell Life, blue cells represent newly born cells while green cells represent cells that have survived for " +
                    "multiple generations.  To continue the example from the previous page, the images below have been updated to " +
                    "show what they would look like during a simulation in Cell Life.  The middle cell in the blinker is stable " +
                    "between generations (and is therefore green) while the blue cells are reborn in a new location each generation." + strNewLineToken,
                "Experimentation mode allows you to create your own patterns and watch them evolve before your eyes." +
                    strNewLineToken + strNewLineToken +

                    "You can choose from a variety of grid sizes and then draw your own custom pattern using either the left thumbstick or " +
                    "the directional pad for navigation.  Once you are done, you can start and stop the simulation at will to watch it evolve.  " +
                    "Additionally, you can control the simulation speed to better observe the growth of your colony." + strNewLineToken + strNewLineToken +

                    "FUN TIP: You can interact with the simulation as it is running!  Try placing cells down on the grid as the colony is evolving!  " +
                    "This may be easier in slower simulation speeds." + strNewLineToken + strNewLineToken +

                    "NOTE: Changing the grid size will erase any cells you have made before the grid size change." + strNewLineToken,
                "Simulation mode allows you to run simulations of the Game of Life on multiple grid sizes and at varying " +
                    "speeds to observe the results." + strNewLineToken + strNewLineToken +

                    "Simulation mode begins by randomly populating the grid with cells and allowing you to watch the simulation " +
                    "progress.  At any time, you can make the grid size (and therefore the number of cells) larger or smaller.  " +
                    "In fact, you can have as many as tens of thousands of cells active at once!  You can also slow down or speed up " +
                    "the simulation or repopulate the colony with a random population of cells at any time." + strNewLineToken + strNewLineToken +

                    "NOTE: Changing the grid size will automatically reseed the cell population." + strNewLineToken,
                "Screensaver mode lets you use your entire screen as a life simulation!" + strNewLineToken + strNewLineToken +

                    "In this mode, the game will automatically detect when the colony has been stable for a " +
                    "number of generations and will reseed the colony to keep the screensaver going." + strNewLineToken + strNewLineToken +

                    "The controls in this mode are the same as in Simulation Mode.  You can slow down or speed up the simulation, " +
                    "increase or decrease the number of cells on the screen, or force a reseeding of the colony to occur at any time.  You can " +
                    "also press either thumbstick to toggle the display of the controls on top of the screen." + strNewLineToken,
                "This mode allows you to browse the built-in pattern library to observe the evolution of " +
                    "a variety of patterns discovered by Game of Life enthusiasts over the years." + strNewLineToken + strNewLineToken +

                    "Using the right and left triggers, you can browse through the Cell Life pattern collection.  Once you have found a pattern " +
                    "you would like to see, simply choose to start the simulation and watch it evolve!" + strNewLineToken + strNewLineToken +
                
                    "The grid size is fixed in pattern mode to ensure that pattern viewing is optimal.  You can still choose to increase or " +
                    "decrease the simulation speed to get a better view of how the pattern evolves over time.  You can also restart the " +
                    "pattern back to its initial state at any time." + strNewLineToken + strNewLineToken,
            };

            // Setup Splash Screen FontString
            lstfsSplashScreen.Add(new FontString(sfSplashScreen, "Press ", fFontScale, Color.Black, false));
            // In the splash prompt, text pieces use the font scale and black, while glyph pieces
            // use the button scale and white. The last constructor argument is true only for glyph
            // pieces.
            lstfsSplashScreen.Add(new FontString(sfXboxController, "'", fButtonFontScale, Color.White, true));
            lstfsSplashScreen.Add(new FontString(sfSplashScreen, " to Start", fFontScale, Color.Black, false));

            // Setup Simulation FontString
            lstfsSimulationLineOne.Add(new FontString(sfXboxController, "'", fButtonFontScale, Color.White, true));
            // Line one is drawn centred below the grid. Lines two and three are drawn in the side
            // panel, after the size or pattern entries and after the delay value.
            lstfsSimulationLineOne.Add(new FontString(sfSimulation, " - Randomize Cells  ", fFontScale, Color.White, false));
            lstfsSimulationLineOne.Add(new FontString(sfXboxController, ")", fButtonFontScale, Color.White, true));
            lstfsSimulationLineOne.Add(new FontString(sfSimulation, " - Main Menu  ", fFontScale, Color.White, false));
            lstfsSimulationLineTwo.Add(new FontString(sfXboxController, ",", fShoulderButtonFontScale, Color.White, true));
            lstfsSimulationLineTwo.Add(new FontString(sfSimulation, " - / + ", fFontScale, Color.White, false));
            lstfsSimulationLineTwo.Add(new FontString(sfXboxController, "+", fShoulderButtonFontScale, Color.White, true));
            lstfsSimulationLineThree.Add(new FontString(sfXboxController, "-", fShoulderButtonFontScale, Color.White, true));
            lstfsSimulationLineThree.Add(new FontString(sfSimulation, " - / + ", fFontScale, Color.White, false));
            lstfsSimulationLineThree.Add(new FontString(sfXboxController, "*", fShoulderButtonFontScale, Color.White, true));

            // Setup Experiment FontString
            lstfsExperimentLineOne.Add(new FontString(sfXboxController, "'", fButtonFontScale, Color.White, true));
            lstfsExperimentLineOne.Add(new FontString(sfSimulation, " - Place Cell  ", fFontScale, Color.White, false));
            lstfsExperimentLineOne.Add(new FontString(sfXboxController, "(", fButtonFontScale, Color.White, true));
            lstfsExperimentLineOne.Add(new FontString(sfSimulation, " - Reset Grid  ", fFontScale, Color.White, false));
            lstfsExperimentLineOne.Add(new FontString(sfXboxController, "&", fButtonFontScale, Color.White, true));
            lstfsExperimentLineOne.Add(new FontString(sfSimulation, " - Start Simulation  ", fFontScale, Color.White, false));
            lstfsExperimentLineOne.Add(new FontString(sfXboxController, ")", fButtonFontScale, Color.White, true));
            lstfsExperimentLineOne.Add(new FontString(sfSimulation, " - Main Menu", fFontScale, Color.White, false));
            lstfsExperimentLineOneOptionTwo.Add(new FontString(sfXboxController, "'", fButtonFontScale, Color.White, true));
            lstfsExperimentLineOneOptionTwo.Add(new FontString(sfSimulation, " - Place Cell  ", fFontScale, Color.White, false));
            lstfsExperimentLineOneOptionTwo.Add(new FontString(sfXboxController, "(", fButtonFontScale, Color.White, true));
            lstfsExperimentLineOneOptionTwo.Add(new FontString(sfSimulation, " - Reset Grid  ", fFontScale, Color.White, false));
            lstfsExperimentLineOneOptionTwo.Add(new FontString(sfXboxController, "&", fButtonFontScale, Color.White, true));
            lstfsExperimentLineOneOptionTwo.Add(new FontString(sfSimulation, " - Stop Simulation  ", fFontScale, Color.White, false));
            lstfsExperimentLineOneOptionTwo.Add(new FontString(sfXboxController, ")", fButtonFontScale, Color.White, true));
            lstfsExperimentLineOneOptionTwo.Add(new FontString(sfSimulation, " - Main Menu", fFontScale, Color.White, false));

            // Setup Tutorial FontString
            lstfsTutorial.Add(new FontString(sfXboxController, "'", fButtonFontScale, Color.White, true));
            lstfsTutorial.Add(new FontString(sfTutorial, " - Next Page  ", fFontScale, Color.Black, false));
            lstfsTutorial.Add(new FontString(sfXboxController, "&", fButtonFontScale, Color.White, true));
            lstfsTutorial.Add(new FontString(sfTutorial, " - Previous Page ", fFontScale, Color.Black, false));
            lstfsTutorial.Add(new FontString(sfXboxController, ")", fButtonFontScale, Color.White, true));
            lstfsTutorial.Add(new FontString(sfTutorial, " - Main Menu", fFontScale, Color.Black, false));
            lstfsTutorialFirstPage.Add(new FontString(sfXboxController, "'", fButtonFontScale, Color.White, true));
            lstfsTutorialFirstPage.Add(new FontString(sfTutorial, " - Next Page  ", fFontScale, Color.Black, false));
            lstfsTutorialFirstPage.Add(new FontString(sfXboxController, ")", fButtonFontScale, Color.White, true));
            lstfsTutorialFirstPage.Add(new FontString(sfTutorial, " - Main Menu", fFontScale, Color.Black, false));
            lstfsTutorialLastPage.Add(new FontString(sfXboxController, "&", fButtonFontScale, Color.White, true));
            lstfsTutorialLastPage.Add(new FontString(sfTutorial, " - Previous Page ", fFontScale, Color.Black, false));
            lstfsTutorialLastPage.Add(new FontString(sfXboxController, ")", fButtonFontScale, Color.White, true));
            lstfsTutorialLastPage.Add(new FontString(sfTutorial, " - Main Menu", fFontScale, Color.Black, false));

            // Setup Pattern FontString
            lstfsPatternLineOne.Add(new FontString(sfXboxController, "(", fButtonFontScale, Color.White, true));
            // The pattern lines have no Place Cell command, because UpdatePattern has no command
            // that places cells.
            lstfsPatternLineOne.Add(new FontString(sfSimulation, " - Reset Pattern  ", fFontScale, Color.White, false));
            lstfsPatternLineOne.Add(new FontString(sfXboxController, "&", fButtonFontScale, Color.White, true));
            lstfsPatternLineOne.Add(new FontString(sfSimulation, " - Start Simulation  ", fFontScale, Color.White, false));
            lstfsPatternLineOne.Add(new FontString(sfXboxController, ")", fButtonFontScale, Color.White, true));
            lstfsPatternLineOne.Add(new FontString(sfSimulation, " - Main Menu", fFontScale, Color.White, false));
            lstfsPatternLineOneOptionTwo.Add(new FontString(sfXboxController, "(", fButtonFontScale, Color.White, true));
            lstfsPatternLineOneOptionTwo.Add(new FontString(sfSimulation, " - Reset Pattern  ", fFontScale, Color.White, false));
            lstfsPatternLineOneOptionTwo.Add(new FontString(sfXboxController, "&", fButtonFontScale, Color.White, true));
            lstfsPatternLineOneOptionTwo.Add(new FontString(sfSimulation, " - Stop Simulation  ", fFontScale, Color.White, false));
            lstfsPatternLineOneOptionTwo.Add(new FontString(sfXboxController, ")", fButtonFontScale, Color.White, true));
            lstfsPatternLineOneOptionTwo.Add(new FontString(sfSimulation, " - Main Menu", fFontScale, Color.White, false));

            // Setup ScreenSaver FontString
            lstfsScreensaver.Add(new FontString(sfXboxController, "'", fButtonFontScale, Color.White, true));
            // Shown near the bottom of the safe area while fShowControlsInScreensaverMode is set.
            // Some glyph pieces hold two glyphs, matching the "- / +" text after them.
            lstfsScreensaver.Add(new FontString(sfSimulation, " - Randomize  ", fFontScale, Color.White, false));
            lstfsScreensaver.Add(new FontString(sfXboxController, ")", fButtonFontScale, Color.White, true));
            lstfsScreensaver.Add(new FontString(sfSimulation, " - Back  ", fFontScale, Color.White, false));
            lstfsScreensaver.Add(new FontString(sfXboxController, ",+", fShoulderButtonFontScale, Color.White, true));
            lstfsScreensaver.Add(new FontString(sfSimulation, " - / + Size  ", fFontScale, Color.White, false));
            lstfsScreensaver.Add(new FontString(sfXboxController, "-*", fShoulderButtonFontScale, Color.White, true));
            lstfsScreensaver.Add(new FontString(sfSimulation, " - / + Speed  ", fFontScale, Color.White, false));
            lstfsScreensaver.Add(new FontString(sfXboxController, " ", fShoulderButtonFontScale, Color.White, true));
            lstfsScreensaver.Add(new FontString(sfSimulation, " - Hide Controls", fFontScale, Color.White, false));

            // Setup Trial Mode FontString
            lstfsTrial.Add(new FontString(sfXboxController, "'", fButtonFontScale, Color.White, true));
            // The full trial line offers purchase and return. The limited line below drops the
            // purchase command.
            lstfsTrial.Add(new FontString(sfSimulation, " - Purchase Full Game  ", fFontScale, Color.Black, false));
            lstfsTrial.Add(new FontString(sfXboxController, ")", fButtonFontScale, Color.White, true));
            lstfsTrial.Add(new FontString(sfSimulation, " - Return to Trial", fFontScale, Color.Black, false));

            lstfsTrialLimited.Add(new FontString(sfXboxController, ")", fButtonFontScale, Color.White, true));
            lstfsTrialLimited.Add(new FontString(sfSimulation, " - Return to Trial", fFontScale, Color.Black, false));

            // Setup Patterns
            Pattern patternGlider = new Pattern(20, 20, "Glider", 68);
                // Pattern arguments are grid width, grid height, display name and, when present,
                // the restart count checked by UpdatePattern. List order fixes the browsing order,
                // the displayed numbers and which five patterns trial players can run. The
                // glider's five cells sit in the 3 x 3 corner at columns 0-2, rows 0-2.
                patternGlider.AddCoordinate(new Coordinate(2, 0));
                patternGlider.AddCoordinate(new Coordinate(2, 1));
                patternGlider.AddCoordinate(new Coordinate(2, 2));
                patternGlider.AddCoordinate(new Coordinate(0, 1));
                patternGlider.AddCoordinate(new Coordinate(1, 2));
            lstPatterns.Add(patternGlider);

            // Cells come in pairs mirrored across both axes, column x with 19 - x and row y with
            // 19 - y, so the 28-cell shape is centred in the 20 x 20 grid.
            Pattern patternCross = new Pattern(20, 20, "Cross");
                patternCross.AddCoordinate(new Coordinate( 6,  8));
                patternCross.AddCoordinate(new Coordinate( 6,  9));
                patternCross.AddCoordinate(new Coordinate( 6, 10));
                patternCross.AddCoordinate(new Coordinate( 6, 11));
                patternCross.AddCoordinate(new Coordinate(13,  8));
                patternCross.AddCoordinate(new Coordinate(13,  9));
                patternCross.AddCoordinate(new Coordinate(13, 10));
                patternCross.AddCoordinate(new Coordinate(13, 11));
                patternCross.AddCoordinate(new Coordinate( 7,  8));
                patternCross.AddCoordinate(new Coordinate( 7, 11));
                patternCross.AddCoordinate(new Coordinate(12,  8));
                patternCross.AddCoordinate(new Coordinate(12, 11));
                patternCross.AddCoordinate(new Coordinate( 8,  6));
                patternCross.AddCoordinate(new Coordinate( 8,  7));
                patternCross.AddCoordinate(new Coordinate( 8,  8));
                patternCross.AddCoordinate(new Coordinate( 8, 11));
                patternCross.AddCoordinate(new Coordinate( 8, 12));
                patternCross.AddCoordinate(new Coordinate( 8, 13));
                patternCross.AddCoordinate(new Coordinate(11,  6));
                patternCross.AddCoordinate(new Coordinate(11,  7));
                patternCross.AddCoordinate(new Coordinate(11,  8));
                patternCross.AddCoordinate(new Coordinate(11, 11));
                patternCross.AddCoordinate(new Coordinate(11, 12));
                patternCross.AddCoordinate(new Coordinate(11, 13));
                patternCross.AddCoordinate(new Coordinate( 9,  6));
                patternCross.AddCoordinate(new Coordinate( 9, 13));
                patternCross.AddCoordinate(new Coordinate(10,  6));
                patternCross.AddCoordinate(new Coordinate(10, 13));
            lstPatterns.Add(patternCross);

            // Twelve cells in columns 2-6 near the left edge and rows 18-21 near the middle of a
            // 40 x 40 grid. The pattern reloads after 68 generations.
            Pattern patternLightweightSpaceship = new Pattern(40, 40, "Lightweight Spaceship", 68);
                patternLightweightSpaceship.AddCoordinate(new Coordinate(2, 19));
                patternLightweightSpaceship.AddCoordinate(new Coordinate(2, 20));
                patternLightweightSpaceship.AddCoordinate(new Coordinate(3, 19));
                patternLightweightSpaceship.AddCoordinate(new Coordinate(3, 20));
                patternLightweightSpaceship.AddCoordinate(new Coordinate(3, 21));
                patternLightweightSpaceship.AddCoordinate(new Coordinate(4, 18));
                patternLightweightSpaceship.AddCoordinate(new Coordinate(4, 20));
                patternLightweightSpaceship.AddCoordinate(new Coordinate(4, 21));
                patternLightweightSpaceship.AddCoordinate(new Coordinate(5, 18));
                patternLightweightSpaceship.AddCoordinate(new Coordinate(5, 19));
                patternLightweightSpaceship.AddCoordinate(new Coordinate(5, 20));
                patternLightweightSpaceship.AddCoordinate(new Coordinate(6, 19));
            lstPatterns.Add(patternLightweightSpaceship);

            // The cells in columns 32-43 repeat those in columns 7-18, shifted by +25 columns and
            // -4 rows. The five cells in columns 21-23 appear only once. No restart count is
            // given.
            Pattern patternRelay = new Pattern(50, 50, "Relay");
                patternRelay.AddCoordinate(new Coordinate( 7, 27));
                patternRelay.AddCoordinate(new Coordinate( 8, 26));
                patternRelay.AddCoordinate(new Coordinate( 8, 27));
                patternRelay.AddCoordinate(new Coordinate( 8, 28));
                patternRelay.AddCoordinate(new Coordinate( 9, 26));
                patternRelay.AddCoordinate(new Coordinate( 9, 27));
                patternRelay.AddCoordinate(new Coordinate( 9, 28));
                patternRelay.AddCoordinate(new Coordinate( 9, 25));
                patternRelay.AddCoordinate(new Coordinate( 9, 29));
                patternRelay.AddCoordinate(new Coordinate(16, 26));
                patternRelay.AddCoordinate(new Coordinate(16, 27));
                patternRelay.AddCoordinate(new Coordinate(16, 28));
                patternRelay.AddCoordinate(new Coordinate(16, 25));
                patternRelay.AddCoordinate(new Coordinate(16, 29));
                patternRelay.AddCoordinate(new Coordinate(17, 26));
                patternRelay.AddCoordinate(new Coordinate(17, 27));
                patternRelay.AddCoordinate(new Coordinate(17, 28));
                patternRelay.AddCoordinate(new Coordinate(18, 27));
                patternRelay.AddCoordinate(new Coordinate(21, 27));
                patternRelay.AddCoordinate(new Coordinate(22, 25));
                patternRelay.AddCoordinate(new Coordinate(22, 26));
                patternRelay.AddCoordinate(new Coordinate(23, 26));
                patternRelay.AddCoordinate(new Coordinate(23, 27));
                patternRelay.AddCoordinate(new Coordinate(32, 23));
                patternRelay.AddCoordinate(new Coordinate(33, 22));
                patternRelay.AddCoordinate(new Coordinate(33, 23));
                patternRelay.AddCoordinate(new Coordinate(33, 24));
                patternRelay.AddCoordinate(new Coordinate(34, 22));
                patternRelay.AddCoordinate(new Coordinate(34, 23));
                patternRelay.AddCoordinate(new Coordinate(34, 24));
                patternRelay.AddCoordinate(new Coordinate(34, 21));
                patternRelay.AddCoordinate(new Coordinate(34, 25));
                patternRelay.AddCoordinate(new Coordinate(41, 22));
                patternRelay.AddCoordinate(new Coordinate(41, 23));
                patternRelay.AddCoordinate(new Coordinate(41, 24));
                patternRelay.AddCoordinate(new Coordinate(41, 21));
                patternRelay.AddCoordinate(new Coordinate(41, 25));
                patternRelay.AddCoordinate(new Coordinate(42, 22));
                patternRelay.AddCoordinate(new Coordinate(42, 23));
                patternRelay.AddCoordinate(new Coordinate(42, 24));
                patternRelay.AddCoordinate(new Coordinate(43, 23));
            lstPatterns.Add(patternRelay);

            // Six cells near the centre of a 60 x 60 grid (columns 29-32, rows 29-31). The pattern
            // reloads after 120 generations.
            Pattern patternCentury = new Pattern(60, 60, "Century", 120);
                patternCentury.AddCoordinate(new Coordinate(29, 30));
                patternCentury.AddCoordinate(new Coordinate(30, 30));
                patternCentury.AddCoordinate(new Coordinate(30, 31));
                patternCentury.AddCoordinate(new Coordinate(31, 29));
                patternCentury.AddCoordinate(new Coordinate(31, 30));
                patternCentury.AddCoordinate(new Coordinate(32, 29));
            lstPatterns.Add(patternCentury);

            // Mirrored about column 10 and row 10 (x with 20 - x, y with 20 - y), so the 36-cell
            // shape is centred on cell (10, 10).
            Pattern patternStar = new Pattern(20, 20, "Star");
                patternStar.AddCoordinate(new Coordinate( 5, 10));
                patternStar.AddCoordinate(new Coordinate(15, 10));
                patternStar.AddCoordinate(new Coordinate( 6,  9));
                patternStar.AddCoordinate(new Coordinate( 6, 10));
                patternStar.AddCoordinate(new Coordinate( 6, 11));
                patternStar.AddCoordinate(new Coordinate(14,  9));
                patternStar.AddCoordinate(new Coordinate(14, 10));
                patternStar.AddCoordinate(new Coordinate(14, 11));
                patternStar.AddCoordinate(new Coordinate( 7,  7));
                patternStar.AddCoordinate(new Coordinate( 7,  8));
                patternStar.AddCoordinate(new Coordinate( 7,  9));
                patternStar.AddCoordinate(new Coordinate( 7, 11));
                patternStar.AddCoordinate(new Coordinate( 7, 12));
                patternStar.AddCoordinate(new Coordinate( 7, 13));
                patternStar.AddCoordinate(new Coordinate(13,  7));
                patternStar.AddCoordinate(new Coordinate(13,  8));
                patternStar.AddCoordinate(new Coordinate(13,  9));
                patternStar.AddCoordinate(new Coordinate(13, 11));
                patternStar.AddCoordinate(new Coordinate(13, 12));
                patternStar.AddCoordinate(new Coordinate(13, 13));
                patternStar.AddCoordinate(new Coordinate( 8,  7));
                patternStar.AddCoordinate(new Coordinate( 8, 13));
                patternStar.AddCoordinate(new Coordinate(12,  7));
                patternStar.AddCoordinate(new Coordinate(12, 13));
                patternStar.AddCoordinate(new Coordinate( 9,  6));
                patternStar.AddCoordinate(new Coordinate( 9,  7));
                patternStar.AddCoordinate(new Coordinate( 9, 13));
                patternStar.AddCoordinate(new Coordinate( 9, 14));
                patternStar.AddCoordinate(new Coordinate(11,  6));
                patternStar.AddCoordinate(new Coordinate(11,  7));
                patternStar.AddCoordinate(new Coordinate(11, 13));
                patternStar.AddCoordinate(new Coordinate(11, 14));
                patternStar.AddCoordinate(new Coordinate(10,  5));
                patternStar.AddCoordinate(new Coordinate(10,  6));
                patternStar.AddCoordinate(new Coordinate(10, 14));
                patternStar.AddCoordinate(new Coordinate(10, 15));
            lstPatterns.Add(patternStar);

            // Uses the same 40 x 40 grid and starting columns as the lightweight ship but reaches
            // one column further (2-7). It reloads after 64 generations.
            Pattern patternMiddleweightSpaceship = new Pattern(40, 40, "Middleweight Spaceship", 64);
                patternMiddleweightSpaceship.AddCoordinate(new Coordinate(2, 19));
                patternMiddleweightSpaceship.AddCoordinate(new Coordinate(2, 20));
                patternMiddleweightSpaceship.AddCoordinate(new Coordinate(3, 18));
                patternMiddleweightSpaceship.AddCoordinate(new Coordinate(3, 19));
                patternMiddleweightSpaceship.AddCoordinate(new Coordinate(3, 20));
                patternMiddleweightSpaceship.AddCoordinate(new Coordinate(4, 18));
                patternMiddleweightSpaceship.AddCoordinate(new Coordinate(4, 19));
                patternMiddleweightSpaceship.AddCoordinate(new Coordinate(4, 20));
                patternMiddleweightSpaceship.AddCoordinate(new Coordinate(5, 18));
                patternMiddleweightSpaceship.AddCoordinate(new Coordinate(5, 19));
                patternMiddleweightSpaceship.AddCoordinate(new Coordinate(5, 21));
                patternMiddleweightSpaceship.AddCoordinate(new Coordinate(6, 19));
                patternMiddleweightSpaceship.AddCoordinate(new Coordinate(6, 20));
                patternMiddleweightSpaceship.AddCoordinate(new Coordinate(6, 21));
                patternMiddleweightSpaceship.AddCoordinate(new Coordinate(7, 20));
            lstPatterns.Add(patternMiddleweightSpaceship);

            // Twenty cells within columns 6-14 and rows 5-14 of a 20 x 20 grid.
            Pattern patternFrenchKiss = new Pattern(20, 20, "French Kiss");
                patternFrenchKiss.AddCoordinate(new Coordinate( 6, 14));
                patternFrenchKiss.AddCoordinate(new Coordinate( 7, 14));
                patternFrenchKiss.AddCoordinate(new Coordinate( 7, 13));
                patternFrenchKiss.AddCoordinate(new Coordinate( 7, 12));
                patternFrenchKiss.AddCoordinate(new Coordinate( 8, 11));
                patternFrenchKiss.AddCoordinate(new Coordinate( 9,  8));
                patternFrenchKiss.AddCoordinate(new Coordinate( 9,  9));
                patternFrenchKiss.AddCoordinate(new Coordinate( 9, 12));
                patternFrenchKiss.AddCoordinate(new Coordinate(10,  7));
                patternFrenchKiss.AddCoordinate(new Coordinate(10,  9));
                patternFrenchKiss.AddCoordinate(new Coordinate(10, 10));
                patternFrenchKiss.AddCoordinate(new Coordinate(10, 12));
                patternFrenchKiss.AddCoordinate(new Coordinate(11,  7));
                patternFrenchKiss.AddCoordinate(new Coordinate(11, 10));
                patternFrenchKiss.AddCoordinate(new Coordinate(11, 11));
                patternFrenchKiss.AddCoordinate(new Coordinate(12,  8));
                patternFrenchKiss.AddCoordinate(new Coordinate(13,  5));
                patternFrenchKiss.AddCoordinate(new Coordinate(13,  6));
                patternFrenchKiss.AddCoordinate(new Coordinate(13,  7));
                patternFrenchKiss.AddCoordinate(new Coordinate(14,  5));
            lstPatterns.Add(patternFrenchKiss);

            // Forty cells packed into columns 51-68, near the right edge of a 70 x 70 grid, and
            // rows 31-39. The pattern reloads after 100 generations.
            Pattern patternSchickEngine = new Pattern(70, 70, "Schick Engine", 100);
                patternSchickEngine.AddCoordinate(new Coordinate(51,31));
                patternSchickEngine.AddCoordinate(new Coordinate(51,32));
                patternSchickEngine.AddCoordinate(new Coordinate(51,33));
                patternSchickEngine.AddCoordinate(new Coordinate(51,37));
                patternSchickEngine.AddCoordinate(new Coordinate(51,38));
                patternSchickEngine.AddCoordinate(new Coordinate(51,39));
                patternSchickEngine.AddCoordinate(new Coordinate(52,31));
                patternSchickEngine.AddCoordinate(new Coordinate(52,39));
                patternSchickEngine.AddCoordinate(new Coordinate(52,34));
                patternSchickEngine.AddCoordinate(new Coordinate(52,36));
                patternSchickEngine.AddCoordinate(new Coordinate(53,31));
                patternSchickEngine.AddCoordinate(new Coordinate(53,39));
                patternSchickEngine.AddCoordinate(new Coordinate(54,31));
                patternSchickEngine.AddCoordinate(new Coordinate(54,39));
                patternSchickEngine.AddCoordinate(new Coordinate(55,32));
                patternSchickEngine.AddCoordinate(new Coordinate(55,34));
                patternSchickEngine.AddCoordinate(new Coordinate(55,36));
                patternSchickEngine.AddCoordinate(new Coordinate(55,38));
                patternSchickEngine.AddCoordinate(new Coordinate(57,35));
                patternSchickEngine.AddCoordinate(new Coordinate(58,34));
                patternSchickEngine.AddCoordinate(new Coordinate(58,35));
                patternSchickEngine.AddCoordinate(new Coordinate(58,36));
                patternSchickEngine.AddCoordinate(new Coordinate(59,34));
                patternSchickEngine.AddCoordinate(new Coordinate(59,35));
                patternSchickEngine.AddCoordinate(new Coordinate(59,36));
                patternSchickEngine.AddCoordinate(new Coordinate(63,33));
                patternSchickEngine.AddCoordinate(new Coordinate(63,37));
                patternSchickEngine.AddCoordinate(new Coordinate(64,33));
                patternSchickEngine.AddCoordinate(new Coordinate(64,37));
                patternSchickEngine.AddCoordinate(new Coordinate(65,32));
                patternSchickEngine.AddCoordinate(new Coordinate(65,34));
                patternSchickEngine.AddCoordinate(new Coordinate(65,36));
                patternSchickEngine.AddCoordinate(new Coordinate(65,38));
                patternSchickEngine.AddCoordinate(new Coordinate(66,34));
                patternSchickEngine.AddCoordinate(new Coordinate(66,35));
                patternSchickEngine.AddCoordinate(new Coordinate(66,36));
                patternSchickEngine.AddCoordinate(new Coordinate(67,34));
                patternSchickEngine.AddCoordinate(new Coordinate(67,35));
                patternSchickEngine.AddCoordinate(new Coordinate(67,36));  
                patternSchickEngine.AddCoordinate(new Coordinate(68,35));
            lstPatterns.Add(patternSchickEngine);

            // Seventeen cells within columns 7-13 and rows 7-13.
            Pattern patternSmiley = new Pattern(20, 20, "Smiley");
                patternSmiley.AddCoordinate(new Coordinate( 7,  7));
                patternSmiley.AddCoordinate(new Coordinate( 7, 12));
                patternSmiley.AddCoordinate(new Coordinate( 8,  7));
                patternSmiley.AddCoordinate(new Coordinate( 8,  8));
                patternSmiley.AddCoordinate(new Coordinate( 8, 10));
                patternSmiley.AddCoordinate(new Coordinate( 9,  7));
                patternSmiley.AddCoordinate(new Coordinate( 9, 12));
                patternSmiley.AddCoordinate(new Coordinate( 9, 13));
                patternSmiley.AddCoordinate(new Coordinate(10,  8));
                patternSmiley.AddCoordinate(new Coordinate(11,  7));
                patternSmiley.AddCoordinate(new Coordinate(11, 12));
                patternSmiley.AddCoordinate(new Coordinate(11, 13));
                patternSmiley.AddCoordinate(new Coordinate(12,  7));
                patternSmiley.AddCoordinate(new Coordinate(12,  8));
                patternSmiley.AddCoordinate(new Coordinate(12, 10));
                patternSmiley.AddCoordinate(new Coordinate(13,  7));
                patternSmiley.AddCoordinate(new Coordinate(13, 12));
            lstPatterns.Add(patternSmiley);

            // Twenty-five cells in the lower-right corner of a 60 x 60 grid (columns 46-58, rows
            // 46-57). The pattern reloads after 176 generations.
            Pattern patternCrab = new Pattern(60, 60, "Crab", 176);
                patternCrab.AddCoordinate(new Coordinate(46, 54));
                patternCrab.AddCoordinate(new Coordinate(47, 53));
                patternCrab.AddCoordinate(new Coordinate(47, 54));
                patternCrab.AddCoordinate(new Coordinate(48, 53));
                patternCrab.AddCoordinate(new Coordinate(48, 55));
                patternCrab.AddCoordinate(new Coordinate(50, 56));
                patternCrab.AddCoordinate(new Coordinate(50, 57));
                patternCrab.AddCoordinate(new Coordinate(51, 56));
                patternCrab.AddCoordinate(new Coordinate(51, 57));
                patternCrab.AddCoordinate(new Coordinate(53, 47));
                patternCrab.AddCoordinate(new Coordinate(53, 54));
                patternCrab.AddCoordinate(new Coordinate(53, 55));
                patternCrab.AddCoordinate(new Coordinate(54, 46));
                patternCrab.AddCoordinate(new Coordinate(54, 47));
                patternCrab.AddCoordinate(new Coordinate(54, 53));
                patternCrab.AddCoordinate(new Coordinate(54, 56));
                patternCrab.AddCoordinate(new Coordinate(55, 46));
                patternCrab.AddCoordinate(new Coordinate(55, 48));
                patternCrab.AddCoordinate(new Coordinate(55, 52));
                patternCrab.AddCoordinate(new Coordinate(55, 53));
                patternCrab.AddCoordinate(new Coordinate(55, 55));
                patternCrab.AddCoordinate(new Coordinate(56, 50));
                patternCrab.AddCoordinate(new Coordinate(57, 49));
                patternCrab.AddCoordinate(new Coordinate(58, 49));
                patternCrab.AddCoordinate(new Coordinate(58, 52));
            lstPatterns.Add(patternCrab);

            // Thirty-five cells within columns 4-15 and rows 4-15 of a 20 x 20 grid.
            Pattern patternClock = new Pattern(20, 20, "Clock");
                patternClock.AddCoordinate(new Coordinate(4, 8));
                patternClock.AddCoordinate(new Coordinate(4, 9));
                patternClock.AddCoordinate(new Coordinate(5, 8));
                patternClock.AddCoordinate(new Coordinate(5, 9));
                patternClock.AddCoordinate(new Coordinate(7, 8));
                patternClock.AddCoordinate(new Coordinate(7, 9));
                patternClock.AddCoordinate(new Coordinate(7, 10));
                patternClock.AddCoordinate(new Coordinate(7, 11));
                patternClock.AddCoordinate(new Coordinate(8, 7));
                patternClock.AddCoordinate(new Coordinate(8, 12));
                patternClock.AddCoordinate(new Coordinate(8, 14));
                patternClock.AddCoordinate(new Coordinate(8, 15));
                patternClock.AddCoordinate(new Coordinate(9, 7));
                patternClock.AddCoordinate(new Coordinate(9, 11));
                patternClock.AddCoordinate(new Coordinate(9, 12));
                patternClock.AddCoordinate(new Coordinate(9, 14));
                patternClock.AddCoordinate(new Coordinate(9, 15));
                patternClock.AddCoordinate(new Coordinate(10, 4));
                patternClock.AddCoordinate(new Coordinate(10, 5));
                patternClock.AddCoordinate(new Coordinate(10, 7));
                patternClock.AddCoordinate(new Coordinate(10, 9));
                patternClock.AddCoordinate(new Coordinate(10, 10));
                patternClock.AddCoordinate(new Coordinate(10, 12));
                patternClock.AddCoordinate(new Coordinate(11, 4));
                patternClock.AddCoordinate(new Coordinate(11, 5));
                patternClock.AddCoordinate(new Coordinate(11, 7));
                patternClock.AddCoordinate(new Coordinate(11, 12));
                patternClock.AddCoordinate(new Coordinate(12, 8));
                patternClock.AddCoordinate(new Coordinate(12, 9));
                patternClock.AddCoordinate(new Coordinate(12, 10));
                patternClock.AddCoordinate(new Coordinate(12, 11));
                patternClock.AddCoordinate(new Coordinate(14, 10));
                patternClock.AddCoordinate(new Coordinate(14, 11));
                patternClock.AddCoordinate(new Coordinate(15, 10));
                patternClock.AddCoordinate(new Coordinate(15, 11));
             lstPatterns.Add(patternClock);

            // Extends the middleweight layout one more column (2-8) on the same 40 x 40 grid, and
            // also reloads after 64 generations.
            Pattern patternHeavyweightSpaceship = new Pattern(40, 40, "Heavyweight Spaceship", 64);
                patternHeavyweightSpaceship.AddCoordinate(new Coordinate(2, 19));
                patternHeavyweightSpaceship.AddCoordinate(new Coordinate(2, 20));
                patternHeavyweightSpaceship.AddCoordinate(new Coordinate(3, 18));
                patternHeavyweightSpaceship.AddCoordinate(new Coordinate(3, 19));
                patternHeavyweightSpaceship.AddCoordinate(new Coordinate(3, 20));
                patternHeavyweightSpaceship.AddCoordinate(new Coordinate(4, 18));
                patternHeavyweightSpaceship.AddCoordinate(new Coordinate(4, 19));
                patternHeavyweightSpaceship.AddCoordinate(new Coordinate(4, 20));
                patternHeavyweightSpaceship.AddCoordinate(new Coordinate(5, 18));
                patternHeavyweightSpaceship.AddCoordinate(new Coordinate(5, 19));
                patternHeavyweightSpaceship.AddCoordinate(new Coordinate(5, 20));
                patternHeavyweightSpaceship.AddCoordinate(new Coordinate(6, 18));
                patternHeavyweightSpaceship.AddCoordinate(new Coordinate(6, 19));
                patternHeavyweightSpaceship.AddCoordinate(new Coordinate(6, 21));
                patternHeavyweightSpaceship.AddCoordinate(new Coordinate(7, 19));
                patternHeavyweightSpaceship.AddCoordinate(new Coordinate(7, 20));
                patternHeavyweightSpaceship.AddCoordinate(new Coordinate(7, 21));
                patternHeavyweightSpaceship.AddCoordinate(new Coordinate(8, 20));
            lstPatterns.Add(patternHeavyweightSpaceship);

            // Sixteen cells mirrored like the cross (x with 19 - x, y with 19 - y), centred in the
            // 20 x 20 grid.
            Pattern patternDiamond = new Pattern(20, 20, "Diamond");
                patternDiamond.AddCoordinate(new Coordinate( 6,  9));
                patternDiamond.AddCoordinate(new Coordinate( 6, 10));
                patternDiamond.AddCoordinate(new Coordinate(13,  9));
                patternDiamond.AddCoordinate(new Coordinate(13, 10));
                patternDiamond.AddCoordinate(new Coordinate( 7,  8));
                patternDiamond.AddCoordinate(new Coordinate( 7, 11));
                patternDiamond.AddCoordinate(new Coordinate(12,  8));
                patternDiamond.AddCoordinate(new Coordinate(12, 11));
                patternDiamond.AddCoordinate(new Coordinate( 8,  7));
                patternDiamond.AddCoordinate(new Coordinate( 8, 12));
                patternDiamond.AddCoordinate(new Coordinate(11,  7));
                patternDiamond.AddCoordinate(new Coordinate(11, 12));
                patternDiamond.AddCoordinate(new Coordinate( 9,  6));
                patternDiamond.AddCoordinate(new Coordinate( 9, 13));
                patternDiamond.AddCoordinate(new Coordinate(10,  6));
                patternDiamond.AddCoordinate(new Coordinate(10, 13));
            lstPatterns.Add(patternDiamond);

            // Thirty-six cells mirrored about the line between columns 30 and 31 (x with 61 - x),
            // in rows 47-57 near the bottom of a 60 x 60 grid. The pattern reloads after 163
            // generations.
            Pattern patternWeekender = new Pattern(60, 60, "Weekender", 163);
                patternWeekender.AddCoordinate(new Coordinate(23, 49));
                patternWeekender.AddCoordinate(new Coordinate(24, 47));
                patternWeekender.AddCoordinate(new Coordinate(24, 48));
                patternWeekender.AddCoordinate(new Coordinate(24, 50));
                patternWeekender.AddCoordinate(new Coordinate(24, 51));
                patternWeekender.AddCoordinate(new Coordinate(25, 49));
                patternWeekender.AddCoordinate(new Coordinate(25, 52));
                patternWeekender.AddCoordinate(new Coordinate(25, 54));
                patternWeekender.AddCoordinate(new Coordinate(26, 54));
                patternWeekender.AddCoordinate(new Coordinate(27, 54));
                patternWeekender.AddCoordinate(new Coordinate(27, 56));
                patternWeekender.AddCoordinate(new Coordinate(28, 54));
                patternWeekender.AddCoordinate(new Coordinate(28, 57));
                patternWeekender.AddCoordinate(new Coordinate(29, 52));
                patternWeekender.AddCoordinate(new Coordinate(29, 53));
                patternWeekender.AddCoordinate(new Coordinate(29, 57));
                patternWeekender.AddCoordinate(new Coordinate(30, 52));
                patternWeekender.AddCoordinate(new Coordinate(30, 53));
                patternWeekender.AddCoordinate(new Coordinate(31, 52));
                patternWeekender.AddCoordinate(new Coordinate(31, 53));
                patternWeekender.AddCoordinate(new Coordinate(32, 52));
                patternWeekender.AddCoordinate(new Coordinate(32, 53));
                patternWeekender.AddCoordinate(new Coordinate(32, 57));
                patternWeekender.AddCoordinate(new Coordinate(33, 54));
                patternWeekender.AddCoordinate(new Coordinate(33, 57));
                patternWeekender.AddCoordinate(new Coordinate(34, 54));
                patternWeekender.AddCoordinate(new Coordinate(34, 56));
                patternWeekender.AddCoordinate(new Coordinate(35, 54));
                patternWeekender.AddCoordinate(new Coordinate(36, 49));
                patternWeekender.AddCoordinate(new Coordinate(36, 52));
                patternWeekender.AddCoordinate(new Coordinate(36, 54));
                patternWeekender.AddCoordinate(new Coordinate(37, 47));
                patternWeekender.AddCoordinate(new Coordinate(37, 48));
                patternWeekender.AddCoordinate(new Coordinate(37, 50));
                patternWeekender.AddCoordinate(new Coordinate(37, 51));
                patternWeekender.AddCoordinate(new Coordinate(38, 49 ));
            lstPatterns.Add(patternWeekender);

            // Ten columns, 5 to 14, along row 10. Columns 7 and 12 hold two cells, one above and
            // one below the row, instead of a cell on it.
            Pattern patternPentadecathlon = new Pattern(20, 20, "Pentadecathlon");
                patternPentadecathlon.AddCoordinate(new Coordinate( 5, 10));
                patternPentadecathlon.AddCoordinate(new Coordinate( 6, 10));
                patternPentadecathlon.AddCoordinate(new Coordinate( 7,  9));
                patternPentadecathlon.AddCoordinate(new Coordinate( 7, 11));
                patternPentadecathlon.AddCoordinate(new Coordinate( 8, 10));
                patternPentadecathlon.AddCoordinate(new Coordinate( 9, 10));
                patternPentadecathlon.AddCoordinate(new Coordinate(10, 10));
                patternPentadecathlon.AddCoordinate(new Coordinate(11, 10));
                patternPentadecathlon.AddCoordinate(new Coordinate(12,  9));
                patternPentadecathlon.AddCoordinate(new Coordinate(12, 11));
                patternPentadecathlon.AddCoordinate(new Coordinate(13, 10));
                patternPentadecathlon.AddCoordinate(new Coordinate(14, 10));
            lstPatterns.Add(patternPentadecathlon);

            // Six cells near the centre of a 40 x 40 grid (columns 18-21, rows 18-20). The pattern
            // reloads after 175 generations.
            Pattern patternBlockAndGlider = new Pattern(40, 40, "Block and Glider", 175);
                patternBlockAndGlider.AddCoordinate(new Coordinate(18, 18));
                patternBlockAndGlider.AddCoordinate(new Coordinate(18, 19));
                patternBlockAndGlider.AddCoordinate(new Coordinate(19, 18));
                patternBlockAndGlider.AddCoordinate(new Coordinate(20, 19));
                patternBlockAndGlider.AddCoordinate(new Coordinate(20, 20));
                patternBlockAndGlider.AddCoordinate(new Coordinate(21, 20));
            lstPatterns.Add(patternBlockAndGlider);

            // Twenty-two cells in rows 8-13, mirrored about the line between columns 10 and 11 (x
            // with 21 - x).
            Pattern patternFumarole = new Pattern(20, 20, "Fumarole");
                patternFumarole.AddCoordinate(new Coordinate( 7, 12));
                patternFumarole.AddCoordinate(new Coordinate( 7, 13));
                patternFumarole.AddCoordinate(new Coordinate(14, 12));
                patternFumarole.AddCoordinate(new Coordinate(14, 13));
                patternFumarole.AddCoordinate(new Coordinate( 8,  9));
                patternFumarole.AddCoordinate(new Coordinate( 8, 10));
                patternFumarole.AddCoordinate(new Coordinate( 8, 13));
                patternFumarole.AddCoordinate(new Coordinate(13,  9));
                patternFumarole.AddCoordinate(new Coordinate(13, 10));
                patternFumarole.AddCoordinate(new Coordinate(13, 13));
                patternFumarole.AddCoordinate(new Coordinate( 9,  8));
                patternFumarole.AddCoordinate(new Coordinate( 9,  9));
                patternFumarole.AddCoordinate(new Coordinate( 9, 11));
                patternFumarole.AddCoordinate(new Coordinate( 9, 12));
                patternFumarole.AddCoordinate(new Coordinate(12,  8));
                patternFumarole.AddCoordinate(new Coordinate(12,  9));
                patternFumarole.AddCoordinate(new Coordinate(12, 11));
                patternFumarole.AddCoordinate(new Coordinate(12, 12));
                patternFumarole.AddCoordinate(new Coordinate(10,  8));
                patternFumarole.AddCoordinate(new Coordinate(10,  9));
                patternFumarole.AddCoordinate(new Coordinate(11,  8));
                patternFumarole.AddCoordinate(new Coordinate(11,  9));
            lstPatterns.Add(patternFumarole);

            // Nine cells in columns 8-10 around row 35 form the left end. The loop below adds the
            // repeated groups.
            Pattern patternWasherWoman = new Pattern(70, 70, "Washer Woman", 100);
                patternWasherWoman.AddCoordinate(new Coordinate(8,33));
                patternWasherWoman.AddCoordinate(new Coordinate(8,34));
                patternWasherWoman.AddCoordinate(new Coordinate(8,35));
                patternWasherWoman.AddCoordinate(new Coordinate(8,36));
                patternWasherWoman.AddCoordinate(new Coordinate(8,37));
                patternWasherWoman.AddCoordinate(new Coordinate(9,34));
                patternWasherWoman.AddCoordinate(new Coordinate(9,35));
                patternWasherWoman.AddCoordinate(new Coordinate(9,36));
                patternWasherWoman.AddCoordinate(new Coordinate(10,35));
                // Eight groups of four cells, 6 columns apart. i = 1 adds (13, 35), (15, 35), (14,
                // 34) and (14, 36), four cells around the empty (14, 35), and i = 8 reaches
                // columns 55-57. With the nine cells above, the pattern has 41 cells.
                for (int i = 1; i <= 8; i++)
                {
                    patternWasherWoman.AddCoordinate(new Coordinate(13 + 6 * (i - 1), 35));
                    patternWasherWoman.AddCoordinate(new Coordinate(15 + 6 * (i - 1), 35));
                    patternWasherWoman.AddCoordinate(new Coordinate(14 + 6 * (i - 1), 34));
                    patternWasherWoman.AddCoordinate(new Coordinate(14 + 6 * (i - 1), 36));
                }
            lstPatterns.Add(patternWasherWoman);

            // Thirty-two cells within columns 6-14 and rows 6-14 of a 20 x 20 grid.
            Pattern patternKoksGalaxy = new Pattern(20, 20, "Kok's Galaxy");
                patternKoksGalaxy.AddCoordinate(new Coordinate( 6,  7));
                patternKoksGalaxy.AddCoordinate(new Coordinate( 6,  8));
                patternKoksGalaxy.AddCoordinate(new Coordinate( 6, 10));
                patternKoksGalaxy.AddCoordinate(new Coordinate( 6, 11));
                patternKoksGalaxy.AddCoordinate(new Coordinate( 6, 13));
                patternKoksGalaxy.AddCoordinate(new Coordinate( 7,  6));
                patternKoksGalaxy.AddCoordinate(new Coordinate( 7,  7));
                patternKoksGalaxy.AddCoordinate(new Coordinate( 7, 10));
                patternKoksGalaxy.AddCoordinate(new Coordinate( 7, 11));
                patternKoksGalaxy.AddCoordinate(new Coordinate( 7, 13));
                patternKoksGalaxy.AddCoordinate(new Coordinate( 7, 14));
                patternKoksGalaxy.AddCoordinate(new Coordinate( 8, 14));
                patternKoksGalaxy.AddCoordinate(new Coordinate( 9,  6));
                patternKoksGalaxy.AddCoordinate(new Coordinate( 9,  7));
                patternKoksGalaxy.AddCoordinate(new Coordinate(10,  6));
                patternKoksGalaxy.AddCoordinate(new Coordinate(10,  7));
                patternKoksGalaxy.AddCoordinate(new Coordinate(10, 13));
                patternKoksGalaxy.AddCoordinate(new Coordinate(10, 14));
                patternKoksGalaxy.AddCoordinate(new Coordinate(11, 13));
                patternKoksGalaxy.AddCoordinate(new Coordinate(11, 14));
                patternKoksGalaxy.AddCoordinate(new Coordinate(12,  6));
                patternKoksGalaxy.AddCoordinate(new Coordinate(13,  6));
                patternKoksGalaxy.AddCoordinate(new Coordinate(13,  7));
                patternKoksGalaxy.AddCoordinate(new Coordinate(13,  9));
                patternKoksGalaxy.AddCoordinate(new Coordinate(13, 10));
                patternKoksGalaxy.AddCoordinate(new Coordinate(13, 13));
                patternKoksGalaxy.AddCoordinate(new Coordinate(13, 14));
                patternKoksGalaxy.AddCoordinate(new Coordinate(14,  7));
                patternKoksGalaxy.AddCoordinate(new Coordinate(14,  9));
                patternKoksGalaxy.AddCoordinate(new Coordinate(14, 10));
                patternKoksGalaxy.AddCoordinate(new Coordinate(14, 12));
                patternKoksGalaxy.AddCoordinate(new Coordinate(14, 13));
            lstPatterns.Add(patternKoksGalaxy);

            // Seven cells near the middle of a 70 x 70 grid (columns 34-37, rows 24-26). The
            // pattern reloads after 180 generations.
            Pattern patternBHeptomino = new Pattern(70, 70, "B-Heptomino", 180);
                patternBHeptomino.AddCoordinate(new Coordinate(34, 25));
                patternBHeptomino.AddCoordinate(new Coordinate(34, 24));
                patternBHeptomino.AddCoordinate(new Coordinate(35, 26));
                patternBHeptomino.AddCoordinate(new Coordinate(35, 25));
                patternBHeptomino.AddCoordinate(new Coordinate(36, 25));
                patternBHeptomino.AddCoordinate(new Coordinate(36, 24));
                patternBHeptomino.AddCoordinate(new Coordinate(37, 24));
            lstPatterns.Add(patternBHeptomino);

            // Sixteen cells within columns 8-13 and rows 7-12.
            Pattern patternQuad = new Pattern(20, 20, "Quad");
                patternQuad.AddCoordinate(new Coordinate( 8,  7));
                patternQuad.AddCoordinate(new Coordinate( 8,  8));
                patternQuad.AddCoordinate(new Coordinate( 8, 11));
                patternQuad.AddCoordinate(new Coordinate( 8, 12));
                patternQuad.AddCoordinate(new Coordinate(13,  7));
                patternQuad.AddCoordinate(new Coordinate(13,  8));
                patternQuad.AddCoordinate(new Coordinate(13, 11));
                patternQuad.AddCoordinate(new Coordinate(13, 12));
                patternQuad.AddCoordinate(new Coordinate( 9,  7));
                patternQuad.AddCoordinate(new Coordinate( 9,  9));
                patternQuad.AddCoordinate(new Coordinate( 9, 12));
                patternQuad.AddCoordinate(new Coordinate(12,  7));
                patternQuad.AddCoordinate(new Coordinate(12, 10));
                patternQuad.AddCoordinate(new Coordinate(12, 12));
                patternQuad.AddCoordinate(new Coordinate(10, 11));
                patternQuad.AddCoordinate(new Coordinate(11,  8));
            lstPatterns.Add(patternQuad);

            // Thirty-six cells along the top of a 60 x 60 grid (columns 1-36, rows 1-9). No
            // restart count is given.
            Pattern patternGosperGliderGun = new Pattern(60, 60, "Gosper Glider Gun");
                patternGosperGliderGun.AddCoordinate(new Coordinate( 1,  5));
                patternGosperGliderGun.AddCoordinate(new Coordinate( 1,  6));
                patternGosperGliderGun.AddCoordinate(new Coordinate( 2,  5));
                patternGosperGliderGun.AddCoordinate(new Coordinate( 2,  6));
                patternGosperGliderGun.AddCoordinate(new Coordinate(11,  5));
                patternGosperGliderGun.AddCoordinate(new Coordinate(11,  6));
                patternGosperGliderGun.AddCoordinate(new Coordinate(11,  7));
                patternGosperGliderGun.AddCoordinate(new Coordinate(12,  4));
                patternGosperGliderGun.AddCoordinate(new Coordinate(12,  8));
                patternGosperGliderGun.AddCoordinate(new Coordinate(13,  3));
                patternGosperGliderGun.AddCoordinate(new Coordinate(13,  9));
                patternGosperGliderGun.AddCoordinate(new Coordinate(14,  3));
                patternGosperGliderGun.AddCoordinate(new Coordinate(14,  9));
                patternGosperGliderGun.AddCoordinate(new Coordinate(15,  6));
                patternGosperGliderGun.AddCoordinate(new Coordinate(16,  4));
                patternGosperGliderGun.AddCoordinate(new Coordinate(16,  8));
                patternGosperGliderGun.AddCoordinate(new Coordinate(17,  5));
                patternGosperGliderGun.AddCoordinate(new Coordinate(17,  6));
                patternGosperGliderGun.AddCoordinate(new Coordinate(17,  7));
                patternGosperGliderGun.AddCoordinate(new Coordinate(18,  6));
                patternGosperGliderGun.AddCoordinate(new Coordinate(21,  3));
                patternGosperGliderGun.AddCoordinate(new Coordinate(21,  4));
                patternGosperGliderGun.AddCoordinate(new Coordinate(21,  5));
                patternGosperGliderGun.AddCoordinate(new Coordinate(22,  3));
                patternGosperGliderGun.AddCoordinate(new Coordinate(22,  4));
                patternGosperGliderGun.AddCoordinate(new Coordinate(22,  5));
                patternGosperGliderGun.AddCoordinate(new Coordinate(23,  2));
                patternGosperGliderGun.AddCoordinate(new Coordinate(23,  6));
                patternGosperGliderGun.AddCoordinate(new Coordinate(25,  1));
                patternGosperGliderGun.AddCoordinate(new Coordinate(25,  7));
                patternGosperGliderGun.AddCoordinate(new Coordinate(25,  2));
                patternGosperGliderGun.AddCoordinate(new Coordinate(25,  6));
                patternGosperGliderGun.AddCoordinate(new Coordinate(35,  3));
                patternGosperGliderGun.AddCoordinate(new Coordinate(35,  4));
                patternGosperGliderGun.AddCoordinate(new Coordinate(36,  3));
                patternGosperGliderGun.AddCoordinate(new Coordinate(36,  4));
            lstPatterns.Add(patternGosperGliderGun);

            // Thirty-three cells within columns 9-21 and rows 9-21 of a 30 x 30 grid.
            Pattern patternDinnerTable = new Pattern(30, 30, "Dinner Table");
                patternDinnerTable.AddCoordinate(new Coordinate( 9, 20));
                patternDinnerTable.AddCoordinate(new Coordinate(10,  9));
                patternDinnerTable.AddCoordinate(new Coordinate(10, 10));
                patternDinnerTable.AddCoordinate(new Coordinate(10, 18));
                patternDinnerTable.AddCoordinate(new Coordinate(10, 19));
                patternDinnerTable.AddCoordinate(new Coordinate(10, 20));
                patternDinnerTable.AddCoordinate(new Coordinate(11, 10));
                patternDinnerTable.AddCoordinate(new Coordinate(11, 17));
                patternDinnerTable.AddCoordinate(new Coordinate(12, 10));
                patternDinnerTable.AddCoordinate(new Coordinate(12, 12));
                patternDinnerTable.AddCoordinate(new Coordinate(12, 18));
                patternDinnerTable.AddCoordinate(new Coordinate(13, 11));
                patternDinnerTable.AddCoordinate(new Coordinate(13, 12));
                patternDinnerTable.AddCoordinate(new Coordinate(13, 15));
                patternDinnerTable.AddCoordinate(new Coordinate(13, 18));
                patternDinnerTable.AddCoordinate(new Coordinate(14, 15));
                patternDinnerTable.AddCoordinate(new Coordinate(15, 14));
                patternDinnerTable.AddCoordinate(new Coordinate(15, 17));
                patternDinnerTable.AddCoordinate(new Coordinate(16, 15));
                patternDinnerTable.AddCoordinate(new Coordinate(17, 19));
                patternDinnerTable.AddCoordinate(new Coordinate(18, 12));
                patternDinnerTable.AddCoordinate(new Coordinate(18, 13));
                patternDinnerTable.AddCoordinate(new Coordinate(18, 17));
                patternDinnerTable.AddCoordinate(new Coordinate(18, 18));
                patternDinnerTable.AddCoordinate(new Coordinate(18, 20));
                patternDinnerTable.AddCoordinate(new Coordinate(19, 13));
                patternDinnerTable.AddCoordinate(new Coordinate(19, 20));
                patternDinnerTable.AddCoordinate(new Coordinate(20, 10));
                patternDinnerTable.AddCoordinate(new Coordinate(20, 11));
                patternDinnerTable.AddCoordinate(new Coordinate(20, 12));
                patternDinnerTable.AddCoordinate(new Coordinate(20, 20));
                patternDinnerTable.AddCoordinate(new Coordinate(20, 21));
                patternDinnerTable.AddCoordinate(new Coordinate(21, 10));
            lstPatterns.Add(patternDinnerTable);

            // This pattern is built entirely by the loop below and reloads after 30 generations.
            Pattern patternAnts = new Pattern(60, 60, "Ants", 30);
                // Nine groups of eight cells, 5 columns apart, in rows 28-31. i = 1 covers columns
                // 8-11 and i = 9 covers columns 48-51, for 72 cells in all.
                for (int i = 1; i <= 9; i++)
                {
                    patternAnts.AddCoordinate(new Coordinate(8 + 5 * (i - 1), 28));
                    patternAnts.AddCoordinate(new Coordinate(8 + 5 * (i - 1), 31));
                    patternAnts.AddCoordinate(new Coordinate(9 + 5 * (i - 1), 28));
                    patternAnts.AddCoordinate(new Coordinate(9 + 5 * (i - 1), 31));
                    patternAnts.AddCoordinate(new Coordinate(10 + 5 * (i - 1), 29));
                    patternAnts.AddCoordinate(new Coordinate(10 + 5 * (i - 1), 30));
                    patternAnts.AddCoordinate(new Coordinate(11 + 5 * (i - 1), 29));
                    patternAnts.AddCoordinate(new Coordinate(11 + 5 * (i - 1), 30));
                }
            lstPatterns.Add(patternAnts);
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        #endregion

        #region Update Functions

        /// <summary>
        /// Reads all four gamepads and the keyboard, because no controller has been chosen yet. The
        /// first pad to release A, or the keyboard, sets playerIndex and moves to the main menu.
        /// While the state is still SplashScreen, the splash cells are animated.
        /// </summary>
        private void UpdateSplashScreen()
        {
            // States for pads One to Four, stored at indexes 0-3 to match gpsOldTemp.
            GamePadState[] gpsTemporaryArray = new GamePadState[4];
            gpsTemporaryArray[0] = GamePad.GetState(PlayerIndex.One);
            gpsTemporaryArray[1] = GamePad.GetState(PlayerIndex.Two);
            gpsTemporaryArray[2] = GamePad.GetState(PlayerIndex.Three);
            gpsTemporaryArray[3] = GamePad.GetState(PlayerIndex.Four);
            KeyboardState kbsTemporary = Keyboard.GetState();

            // Move to the next state if player presses 'A' on any connected device or on the keyboard
            for (int iPlayerIteration = 1; iPlayerIteration <= 4; iPlayerIteration++)
            {
                // A key or button counts only on release: it must have been down in the previous
                // frame and up now. Holding a key does not repeat the action. The keyboard test is
                // the same on every pass, so a keyboard press is always credited to player one on
                // the first pass.
                if (!(kbsOld.IsKeyDown(Keys.A) && kbsTemporary.IsKeyUp(Keys.A)))
                   if(gpsOldTemp[iPlayerIteration - 1].Buttons.A != ButtonState.Pressed || gpsTemporaryArray[iPlayerIteration - 1].Buttons.A != ButtonState.Released)
                       continue;

                // Reaching this line means the keyboard A or this pad's A went from pressed to
                // released. Otherwise the nested test above skips to the next pad.
                gameState.CurrentState = GameState.State.MainMenu;
                // The controller that started the game becomes the only one read by the other
                // screens. Every later GetState call uses playerIndex.
                switch (iPlayerIteration)
                {
                    case 1:
                        playerIndex = PlayerIndex.One;
                        break;
                    case 2:
                        playerIndex = PlayerIndex.Two;
                        break;
                    case 3:
                        playerIndex = PlayerIndex.Three;
                        break;
                    case 4:
                        playerIndex = PlayerIndex.Four;
                        break;
                }
                seButton.Play();
                // Only the first controller found is accepted. Stopping here keeps a simultaneous
                // press on another pad from taking over playerIndex.
                break;
            }

            // The previous states are saved every frame, whether or not A was pressed. Without
            // this, the release test would compare against stale state.
            kbsOld = kbsTemporary;
            for (int iPlayerIteration = 1; iPlayerIteration <= 4; iPlayerIteration++)
                gpsOldTemp[iPlayerIteration - 1] = gpsTemporaryArray[iPlayerIteration - 1];

            // Update splash screen cells
            if (gameState.CurrentState == GameState.State.SplashScreen)
            {
                // This test sees the state change made above, so the cells are not moved on the
                // frame that leaves for the menu.
                foreach (SplashCell sc in splashScreen.SplashCells)
                {
                    sc.MoveToFinalLocation();
                }

                splashScreen.RepopulateCellsAsNeeded();
            }
        }

        /// <summary>
        /// Random-population mode. At most one command runs per frame: the first release found in
        /// the else-if chain. Then input is saved, and a generation runs when iCyclesWaited reaches
        /// WaitTime, unless the trial generation limit has been reached.
        /// </summary>
        private void UpdateSimulation()
        {
            GamePadState gamePadState = GamePad.GetState(playerIndex);
            KeyboardState keyState = Keyboard.GetState();

            // Regenerate Random Cells
            if ((kbsOld.IsKeyDown(Keys.A) && keyState.IsKeyUp(Keys.A)) ||
                (gpsOld.Buttons.A == ButtonState.Pressed && gamePadState.Buttons.A == ButtonState.Released))
            {
                // Populate refills the same grid object, so the grid keeps its size.
                gameGrid.Populate();
                seButton.Play();
            }
            // Leave screen
            else if ((kbsOld.IsKeyDown(Keys.B) && keyState.IsKeyUp(Keys.B)) ||
                (gpsOld.Buttons.B == ButtonState.Pressed && gamePadState.Buttons.B == ButtonState.Released))
            {
                // After this change, the state test below skips the generation step, and
                // UpdateMainMenu runs on the next frame.
                gameState.CurrentState = GameState.State.MainMenu;
                seButton.Play();
            }
            // Increase grid size
            else if ((kbsOld.IsKeyDown(Keys.Up) && keyState.IsKeyUp(Keys.Up)) ||
                        (gpsOld.Triggers.Right >= 0.5 && gamePadState.Triggers.Right <= 0.5))
            {
                // In trial mode, the simulation grid may only be 40, 50 or 60 cells wide. Any grid
                // at or above 60 refuses to grow.
                if (Guide.IsTrialMode && (gameGrid.Width >= iMaxTrialGridWidth || gameGrid.Height >= iMaxTrialGridHeight))
                {
                    // The explanatory popup is shown once per run. Later attempts only play the
                    // error sound.
                    if (!fShownSimulationGridSizePopup)
                    {
                        // The allowed sizes are derived from the constants: 50 - 10 = 40, 50, and
                        // 50 + 10 = 60, with full-game limits of 10 and 200. The shrink branch
                        // uses the same text.
                        ShowTrialModePopup("In Trial Mode, the available grid sizes are " +
                            (iDefaultSimulationGridWidth - iMinGridWidth).ToString() + " x " +
                            (iDefaultSimulationGridHeight - iMinGridHeight).ToString() + ", " +
                            iDefaultSimulationGridWidth.ToString() + " x " + iDefaultSimulationGridHeight.ToString() + ", and " +
                            (iDefaultSimulationGridWidth + iMinGridWidth).ToString() + " x " + (iDefaultSimulationGridHeight + iMinGridHeight).ToString() +
                            ".  To get grid sizes as small as " + iMinGridWidth.ToString() + " x " + iMinGridHeight.ToString() +
                            " and as large as " + iMaxGridWidth.ToString() + " x " + iMaxGridHeight.ToString() +
                            ", please purchase the Full Game.");
                        fShownSimulationGridSizePopup = true;
                    }
                    else
                    {
                        seError.Play();
                    }
                }
                else if (gameGrid.Width < iMaxGridWidth && gameGrid.Height < iMaxGridHeight)
                {
                    // Resizing rebuilds the grid with a new random population and recomputes the
                    // cell sizes. Because the state is Simulation, the random cells are kept.
                    InitializeGameGrid(gameGrid.Width + iMinGridWidth, gameGrid.Height + iMinGridHeight);
                    seButton.Play();
                }
                else
                {
                    // Full game: at least one side has already reached 200.
                    seError.Play();
                }
            }
            // Decrease grid size
            else if ((kbsOld.IsKeyDown(Keys.Down) && keyState.IsKeyUp(Keys.Down)) ||
                        (gpsOld.Triggers.Left >= 0.5 && gamePadState.Triggers.Left <= 0.5))
            {
                // In trial mode, any grid at or below 40 refuses to shrink, which gives the lower
                // end of the 40-60 range.
                if (Guide.IsTrialMode && (gameGrid.Width <= iMinTrialGridWidth || gameGrid.Height <= iMinTrialGridHeight))
                {
                    if (!fShownSimulationGridSizePopup)
                    {
                        ShowTrialModePopup("In Trial Mode, the available grid sizes are " +
                            (iDefaultSimulationGridWidth - iMinGridWidth).ToString() + " x " +
                            (iDefaultSimulationGridHeight - iMinGridHeight).ToString() + ", " +
                            iDefaultSimulationGridWidth.ToString() + " x " + iDefaultSimulationGridHeight.ToString() + ", and " +
                            (iDefaultSimulationGridWidth + iMinGridWidth).ToString() + " x " + (iDefaultSimulationGridHeight + iMinGridHeight).ToString() +
                            ".  To get grid sizes as small as " + iMinGridWidth.ToString() + " x " + iMinGridHeight.ToString() +
                            " and as large as " + iMaxGridWidth.ToString() + " x " + iMaxGridHeight.ToString() +
                            ", please purchase the Full Game.");
                        fShownSimulationGridSizePopup = true;
                    }
                    else
                    {
                        seError.Play();
                    }
                }
                else if (gameGrid.Width > iMinGridWidth && gameGrid.Height > iMinGridHeight)
                {
                    // Example: 50 x 50 becomes 40 x 40 with a fresh random population. The cells
                    // grow so the grid keeps its 500-pixel span at reference scale.
                    InitializeGameGrid(gameGrid.Width - iMinGridWidth, gameGrid.Height - iMinGridHeight);
                    seButton.Play();
                }
                else
                {
                    // Full game: at least one side is already 10.
                    seError.Play();
                }
            }
            // Increase simulation delay
            else if ((kbsOld.IsKeyDown(Keys.Right) && keyState.IsKeyUp(Keys.Right)) ||
                        (gpsOld.Buttons.RightShoulder == ButtonState.Pressed && gamePadState.Buttons.RightShoulder == ButtonState.Released))
            {
                // A larger WaitTime means more Update calls between generations, so the simulation
                // runs slower. The step is 2 cycles and has no upper bound.
                gameGrid.WaitTime += 2;
                seButton.Play();
            }
            // Decrease simulation delay
            else if ((kbsOld.IsKeyDown(Keys.Left) && keyState.IsKeyUp(Keys.Left)) ||
                        (gpsOld.Buttons.LeftShoulder == ButtonState.Pressed && gamePadState.Buttons.LeftShoulder == ButtonState.Released))
            {
                // WaitTime moves in steps of 2 from its starting value (6 by default), so it
                // reaches 0 and never goes negative. At 0, a generation runs on every Update call.
                if (gameGrid.WaitTime > 0)
                {
                    gameGrid.WaitTime -= 2;
                    seButton.Play();
                }
                else
                {
                    seError.Play();
                }
            }

            // Save state of buttons for key state mechanism
            kbsOld = keyState;
            // Saving after the chain means every branch compared against the same previous frame,
            // and a command that changed the state cannot skip the save.
            gpsOld = gamePadState;

            // Update life cycle
            iCyclesWaited++;
            // Example: WaitTime 6 runs a generation on every sixth call, and WaitTime 0 runs one
            // on every call. iCyclesWaited is shared by all modes and is not reset when a mode is
            // entered, so the first generation after entering may come after fewer calls.
            if (gameState.CurrentState == GameState.State.Simulation && iCyclesWaited >= gameGrid.WaitTime)
            {
                // In trial mode, generations stop at 100. The grid keeps drawing but no longer
                // evolves.
                if (!Guide.IsTrialMode || gameGrid.NumGenerations < iMaxTrialGenerations)
                    gameGrid.Update();

                iCyclesWaited = 0;
            }

            // Show Trial Mode Popup if Trial Mode and # generations > some value for Trial Mode.
            if (Guide.IsTrialMode && gameGrid.NumGenerations >= iMaxTrialGenerations && !fShownSimulationGenerationLimitPopup)
            {
                // The flag is never cleared, so a later simulation that reaches 100 generations
                // stops without a popup.
                fShownSimulationGenerationLimitPopup = true;
                ShowTrialModePopup("Simulations can only run for " + iMaxTrialGenerations.ToString() + " generations in Trial Mode.  To allow the simulations to run for an infinite number of generations, please purchase the Full Game.");
            }
        }

        /// <summary>
        /// Pattern library. Triggers browse the list and reload the grid, Y reloads the current
        /// pattern, X starts or stops it, and the shoulder buttons change speed. Generations
        /// advance only while fExperimentRunning is set, and a pattern with a restart count reloads
        /// itself when that count is reached.
        /// </summary>
        private void UpdatePattern()
        {
            GamePadState gamePadState = GamePad.GetState(playerIndex);
            KeyboardState keyState = Keyboard.GetState();

            // Leave screen
            if ((kbsOld.IsKeyDown(Keys.B) && keyState.IsKeyUp(Keys.B)) ||
                (gpsOld.Buttons.B == ButtonState.Pressed && gamePadState.Buttons.B == ButtonState.Released))
            {
                gameState.CurrentState = GameState.State.MainMenu;
                seButton.Play();
            }
            // Reset pattern
            else if ((kbsOld.IsKeyDown(Keys.Y) && keyState.IsKeyUp(Keys.Y)) ||
                (gpsOld.Buttons.Y == ButtonState.Pressed && gamePadState.Buttons.Y == ButtonState.Released))
            {
                // Resetting reloads the grid at the pattern's own size, which restores the
                // pattern's starting cells and sets the generation count back to zero.
                InitializeGameGrid(lstPatterns[iCurrentPattern].GridWidth, lstPatterns[iCurrentPattern].GridHeight);
                seButton.Play();
            }
            // Move to next pattern
            else if ((kbsOld.IsKeyDown(Keys.Up) && keyState.IsKeyUp(Keys.Up)) ||
                        (gpsOld.Triggers.Right >= 0.5 && gamePadState.Triggers.Right <= 0.5))
            {
                // The purchase popup appears when the player moves past the last trial pattern
                // (the fifth, index 4). Browsing still continues, so trial players can view the
                // other patterns but cannot run them.
                if (Guide.IsTrialMode && iCurrentPattern >= iMaxTrialPatterns - 1 
                    && !fShownPatternLimitPopup)
                {
                    // With the 25 patterns in the list, the message reads "all 25 patterns".
                    ShowTrialModePopup("You can only run simulations on the " +
                        "first " + iMaxTrialPatterns.ToString() + " patterns in Trial Mode.  To be able to run " +
                        "simulations on all " + lstPatterns.Count + " patterns, please purchase the Full Game.  " +
                        "You can still view the other patterns in Trial Mode, but you will not be able to run their simulations.");
                    fShownPatternLimitPopup = true;
                }

                // Browsing does not wrap around. At the last pattern, the error sound plays.
                if (iCurrentPattern < lstPatterns.Count - 1)
                {
                    // If the popup just opened, the state is already TrialPopup.
                    // InitializeGameGrid still loads the new pattern's cells, because it also
                    // accepts the popup shown over Pattern.
                    iCurrentPattern++;
                    // Changing pattern rebuilds the grid, which also stops a running simulation
                    // because InitializeGameGrid clears fExperimentRunning outside simulation
                    // modes.
                    InitializeGameGrid(lstPatterns[iCurrentPattern].GridWidth, lstPatterns[iCurrentPattern].GridHeight);
                    seButton.Play();
                }
                else
                {
                    // Already at the last pattern, index Count - 1.
                    seError.Play();
                }
            }
            // Move to previous pattern
            else if ((kbsOld.IsKeyDown(Keys.Down) && keyState.IsKeyUp(Keys.Down)) ||
                        (gpsOld.Triggers.Left >= 0.5 && gamePadState.Triggers.Left <= 0.5))
            {
                if (iCurrentPattern > 0)
                {
                    iCurrentPattern--;
                    InitializeGameGrid(lstPatterns[iCurrentPattern].GridWidth, lstPatterns[iCurrentPattern].GridHeight);
                    seButton.Play();
                }
                else
                {
                    // Already at the first pattern.
                    seError.Play();
                }
            }
            // Increase simulation delay
            else if ((kbsOld.IsKeyDown(Keys.Right) && keyState.IsKeyUp(Keys.Right)) ||
                        (gpsOld.Buttons.RightShoulder == ButtonState.Pressed && gamePadState.Buttons.RightShoulder == ButtonState.Released))
            {
                gameGrid.WaitTime += 2;
                seButton.Play();
            }
            // Decrease simulation delay
            else if ((kbsOld.IsKeyDown(Keys.Left) && keyState.IsKeyUp(Keys.Left)) ||
                (gpsOld.Buttons.LeftShoulder == ButtonState.Pressed && gamePadState.Buttons.LeftShoulder == ButtonState.Released))
            {
                if (gameGrid.WaitTime > 0)
                {
                    gameGrid.WaitTime -= 2;
                    seButton.Play();
                }
                else
                {
                    seError.Play();
                }
            }
            // Start / Stop Simulation
            else if ((kbsOld.IsKeyDown(Keys.X) && keyState.IsKeyUp(Keys.X)) ||
                (gpsOld.Buttons.X == ButtonState.Pressed && gamePadState.Buttons.X == ButtonState.Released))
            {
                // Patterns with index 5 or higher cannot be started in trial mode. Only the first
                // five patterns run.
                if (Guide.IsTrialMode && iCurrentPattern > iMaxTrialPatterns - 1)
                {
                    // This popup has no shown-once flag, so it opens on every start attempt for a
                    // locked pattern.
                    ShowTrialModePopup("You can only run simulations on the " +
                        "first " + iMaxTrialPatterns.ToString() + " patterns in Trial Mode.  To be able to run " +
                        "simulations on all " + lstPatterns.Count + " patterns, please purchase the Full Game.");
                }
                else
                {
                    // Starting and stopping keep the current generation. Only Y or a change of
                    // pattern reloads the grid.
                    fExperimentRunning = !fExperimentRunning;
                    seButton.Play();
                }
            }

            // Save state of buttons for key state mechanism
            kbsOld = keyState;
            gpsOld = gamePadState;

            // Update life cycle
            if (fExperimentRunning)
            {
                // The pattern library advances generations only after the player has started it
                // with X.
                iCyclesWaited++;
                // If a command above opened the popup or left for the menu, the state is no longer
                // Pattern and no generation runs this frame, though the counter has still
                // advanced.
                if (gameState.CurrentState == GameState.State.Pattern && iCyclesWaited >= gameGrid.WaitTime)
                {
                    gameGrid.Update();

                    iCyclesWaited = 0;

                    // GenerationsUntilLoop = 0 means the pattern never restarts. Otherwise, the
                    // pattern reloads when the count is reached. Example: the Glider, built with
                    // 68, restarts after 68 generations.
                    if (lstPatterns[iCurrentPattern].GenerationsUntilLoop != 0 && gameGrid.NumGenerations >= (ulong)lstPatterns[iCurrentPattern].GenerationsUntilLoop)
                    {
                        // InitializeGameGrid clears fExperimentRunning for the Pattern state. The
                        // loop sets it again on the next line so the restarted pattern keeps
                        // playing without a new press.
                        InitializeGameGrid(lstPatterns[iCurrentPattern].GridWidth, lstPatterns[iCurrentPattern].GridHeight);
                        fExperimentRunning = true;
                    }
                }
            }
        }

        /// <summary>
        /// Editor mode. A cursor, moved by stick or pad at a throttled rate, selects where cells
        /// are placed. The buttons clear the grid, start or stop it, resize it (full game only) and
        /// change the speed. Generations run only while fExperimentRunning is set.
        /// </summary>
        private void UpdateExperiment()
        {
            GamePadState gamePadState = GamePad.GetState(playerIndex);
            KeyboardState keyState = Keyboard.GetState();

            // Time how often to accept input from the control sticks
            iThumbstickWaitTime++;
            // Example: with iThumbstickMaxWaitTime 3, the stick and pad are read on every third
            // call, so holding a direction moves the cursor one cell every three frames.
            if (iThumbstickWaitTime >= iThumbstickMaxWaitTime)
            {
                iThumbstickWaitTime = 0;

                // Left thumbstick movements
                if (gamePadState.ThumbSticks.Left.X > 0.7 && iSelectedX < gameGrid.Width - 1)
                {
                    // Each move is checked against the grid bounds, keeping X within 0..Width - 1
                    // and Y within 0..Height - 1.
                    iSelectedX++;
                }
                else if (gamePadState.ThumbSticks.Left.X < -0.7 && iSelectedX > 0)
                {
                    iSelectedX--;
                }

                // The thumbstick's Y axis points up, while grid rows count downward. A negative Y
                // therefore moves the cursor to a higher row index.
                if (gamePadState.ThumbSticks.Left.Y < -0.7 && iSelectedY < gameGrid.Height - 1)
                {
                    iSelectedY++;
                }
                else if (gamePadState.ThumbSticks.Left.Y > 0.7 && iSelectedY > 0)
                {
                    iSelectedY--;
                }

                // Directional pad movements
                if (gamePadState.DPad.Up == ButtonState.Pressed && iSelectedY > 0)
                {
                    // The pad directions form one else-if chain, so only one pad direction applies
                    // per tick. That move adds to any stick movement, so stick and pad together
                    // can move the cursor two cells in one tick.
                    iSelectedY--;
                }
                else if (gamePadState.DPad.Down == ButtonState.Pressed && iSelectedY < gameGrid.Height - 1)
                {
                    iSelectedY++;
                }
                else if (gamePadState.DPad.Right == ButtonState.Pressed && iSelectedX < gameGrid.Width - 1)
                {
                    iSelectedX++;
                }
                else if (gamePadState.DPad.Left == ButtonState.Pressed && iSelectedX > 0)
                {
                    iSelectedX--;
                }               
            }

            // Place cell on selected tile
            if ((kbsOld.IsKeyDown(Keys.A) || gamePadState.Buttons.A == ButtonState.Pressed) &&
                 iSelectedX != -1 && iSelectedY != -1)
            {
                // This test reads the previous frame's key and the current pad button. Holding A
                // therefore places a cell on every frame and blocks all the commands below for
                // that frame.
                gameGrid.AddCell(iSelectedX, iSelectedY);
            }
            // Clear out memory
            else if ((kbsOld.IsKeyDown(Keys.Y) && keyState.IsKeyUp(Keys.Y)) ||
                (gpsOld.Buttons.Y == ButtonState.Pressed && gamePadState.Buttons.Y == ButtonState.Released))
            {
                // Reset works on the same grid object, so the grid size and the cursor stay as
                // they are.
                gameGrid.Reset();
                // After a reset, the simulation is stopped, so newly placed cells are not evolved
                // before the player starts again.
                fExperimentRunning = false;
                seButton.Play();
            }
            // Leave screen
            else if ((kbsOld.IsKeyDown(Keys.B) && keyState.IsKeyUp(Keys.B)) ||
                (gpsOld.Buttons.B == ButtonState.Pressed && gamePadState.Buttons.B == ButtonState.Released))
            {
                gameState.CurrentState = GameState.State.MainMenu;
                seButton.Play();
            }
            // Start/Stop experiment
            else if ((kbsOld.IsKeyDown(Keys.X) && keyState.IsKeyUp(Keys.X)) ||
                (gpsOld.Buttons.X == ButtonState.Pressed && gamePadState.Buttons.X == ButtonState.Released))
            {
                fExperimentRunning = !fExperimentRunning;
                if (fExperimentRunning)
                {
                    // Every start counts toward the trial limit, including restarts after a stop.
                    // The sixth start in trial mode is refused.
                    iNumExperimentsRun++;
                    if (Guide.IsTrialMode && iNumExperimentsRun > iMaxTrialSimulations)
                    {
                        fExperimentRunning = false;

                        // This refusal has no shown-once flag, so every refused start opens the
                        // popup again, and each one still increments the counter.
                        ShowTrialModePopup("You can only run " + iMaxTrialSimulations + " experiments in Trial Mode.  To run an unlimited number of experiments, please purchase the Full Game.");
                    }
                    else
                    {
                        seButton.Play();
                    }
                }
            }
            // Increase grid size
            else if ((kbsOld.IsKeyDown(Keys.Up) && keyState.IsKeyUp(Keys.Up)) ||
                        (gpsOld.Triggers.Right >= 0.5 && gamePadState.Triggers.Right <= 0.5))
            {
                // In trial mode, the experiment grid stays at its starting size. The first attempt
                // explains this, and later attempts only play the error sound.
                if (Guide.IsTrialMode && !fShownExperimentGridSizePopup)
                {
                    // Example: on the default experiment grid, the message names 20 x 20, with
                    // full-game limits of 10 x 10 and 50 x 50.
                    ShowTrialModePopup("The current grid size, " + gameGrid.Width.ToString() + " x " + gameGrid.Height.ToString() +
                        ", is the only grid size available in Trial Mode.  To get grid sizes as small as " + iMinGridWidth.ToString() + " x " + iMinGridHeight.ToString() +
                        " and as large as " + iMaxExperimentGridWidth.ToString() + " x " + iMaxExperimentGridHeight.ToString() + ", please purchase the Full Game.");
                    fShownExperimentGridSizePopup = true;
                }
                else if (Guide.IsTrialMode)
                {
                    seError.Play();
                }
                else if (gameGrid.Width < iMaxExperimentGridWidth && gameGrid.Height < iMaxExperimentGridHeight)
                {
                    // Example: 20 x 20 becomes 30 x 30. Because the state is Experiment, the
                    // rebuild clears every placed cell and stops the simulation.
                    InitializeGameGrid(gameGrid.Width + iMinGridWidth, gameGrid.Height + iMinExperimentGridHeight);
                    seButton.Play();
                }
                else
                {
                    // At least one side has reached 50.
                    seError.Play();
                }
            }
            // Decrease grid size
            else if ((kbsOld.IsKeyDown(Keys.Down) && keyState.IsKeyUp(Keys.Down)) ||
                        (gpsOld.Triggers.Left >= 0.5 && gamePadState.Triggers.Left <= 0.5))
            {
                if (Guide.IsTrialMode && !fShownExperimentGridSizePopup)
                {
                    ShowTrialModePopup("The current grid size, " + gameGrid.Width.ToString() + " x " + gameGrid.Height.ToString() +
                        ", is the only grid size available in Trial Mode.  To get grid sizes as small as " + iMinGridWidth.ToString() + " x " + iMinGridHeight.ToString() +
                        " and as large as " + iMaxExperimentGridWidth.ToString() + " x " + iMaxExperimentGridHeight.ToString() + ", please purchase the Full Game.");
                    fShownExperimentGridSizePopup = true;
                }
                else if (Guide.IsTrialMode)
                {
                    seError.Play();
                }
                else if (gameGrid.Width > iMinExperimentGridWidth && gameGrid.Height > iMinExperimentGridHeight)
                {
                    InitializeGameGrid(gameGrid.Width - iMinGridWidth, gameGrid.Height - iMinExperimentGridHeight);
                    seButton.Play();
                }
                else
                {
                    // At least one side is at 10.
                    seError.Play();
                }
            }
            // Increase simulation delay
            else if ((kbsOld.IsKeyDown(Keys.Right) && keyState.IsKeyUp(Keys.Right)) ||
                (gpsOld.Buttons.RightShoulder == ButtonState.Pressed && gamePadState.Buttons.RightShoulder == ButtonState.Released))
            {
                gameGrid.WaitTime += 2;
                seButton.Play();
            }
            // Decrease simulation delay
            else if ((kbsOld.IsKeyDown(Keys.Left) && keyState.IsKeyUp(Keys.Left)) ||
                (gpsOld.Buttons.LeftShoulder == ButtonState.Pressed && gamePadState.Buttons.LeftShoulder == ButtonState.Released))
            {
                if (gameGrid.WaitTime > 0)
                {
                    gameGrid.WaitTime -= 2;
                    seButton.Play();
                }
                else
                {
                    seError.Play();
                }
            }

            // Save state of buttons for key state mechanism
            kbsOld = keyState;
            gpsOld = gamePadState;
            
            // Update life cycle
            if (fExperimentRunning)
            {
                iCyclesWaited++;
                // The state check stops generations from running on the frame the player leaves
                // for the menu or a popup.
                if (gameState.CurrentState == GameState.State.Experiment &&
                    iCyclesWaited >= gameGrid.WaitTime)
                {
                    gameGrid.Update();
                    iCyclesWaited = 0;
                }
            }
        }

        /// <summary>
        /// Tutorial pager. A moves forward only below the last page, and X moves back only above
        /// the first. At either end the press is ignored without a sound. B returns to the menu.
        /// </summary>
        private void UpdateTutorial()
        {
            GamePadState gamePadState = GamePad.GetState(playerIndex);
            KeyboardState keyState = Keyboard.GetState();

            // Leave screen
            if ((kbsOld.IsKeyDown(Keys.B) && keyState.IsKeyUp(Keys.B)) ||
                (gpsOld.Buttons.B == ButtonState.Pressed && gamePadState.Buttons.B == ButtonState.Released))
            {
                gameState.CurrentState = GameState.State.MainMenu;
                seButton.Play();
            }
                // Move to next page
            else if (((kbsOld.IsKeyDown(Keys.A) && keyState.IsKeyUp(Keys.A)) ||
                (gpsOld.Buttons.A == ButtonState.Pressed && gamePadState.Buttons.A == ButtonState.Released)) &&
                iCurrentTutorialPage < iNumTutorialPages - 1)
            {
                iCurrentTutorialPage++;
                seButton.Play();
            }
                // Move to previous page
            else if ((kbsOld.IsKeyDown(Keys.X) && keyState.IsKeyUp(Keys.X)) ||
                (gpsOld.Buttons.X == ButtonState.Pressed && gamePadState.Buttons.X == ButtonState.Released))
            {
                if (iCurrentTutorialPage > 0)
                {
                    iCurrentTutorialPage--;
                    seButton.Play();
                }
            }

            // Save state of buttons for key state mechanism
            kbsOld = keyState;
            gpsOld = gamePadState;
        }

        /// <summary>
        /// Opens the marketplace for the chosen controller. On a privilege failure it plays the
        /// error sound and switches to a popup that offers only the return command, leaving
        /// fTrialUserIsLimited set for the caller to test.
        /// </summary>
        private void ShowUserMarketplace()
        {
            // The flag is cleared first. It ends up true only if the marketplace call fails below.
            fTrialUserIsLimited = false;

            try
            {
                // Opening the marketplace requires a profile allowed to purchase. Without that
                // privilege, the call throws GamerPrivilegeException.
                Guide.ShowMarketplace(playerIndex);
            }
            catch (GamerPrivilegeException)
            {
                seError.Play();
                // lastGameState is restored before ShowTrialModePopup saves it again. This keeps
                // the popup from recording TrialPopup as its own return state.
                gameState.CurrentState = lastGameState;
                ShowTrialModePopup("You do not have permissions to access the XBox Live Marketplace.  " +
                    "Please sign in to the XBox 360 with a Profile that can purchase content if you wish " +
                    "to purchase the Full Game.");
                // This is set after ShowTrialModePopup, which clears it. The popup then offers
                // only "Return to Trial".
                fTrialUserIsLimited = true;
            }
        }
        
        /// <summary>
        /// Input for the popup. B restores lastGameState, and A tries the marketplace unless this
        /// profile has already been refused. The mode beneath does not update while this runs.
        /// </summary>
        private void UpdateTrialMode()
        {
            GamePadState gamePadState = GamePad.GetState(playerIndex);
            KeyboardState keyState = Keyboard.GetState();

            // Leave screen and return to last game state
            if ((kbsOld.IsKeyDown(Keys.B) && keyState.IsKeyUp(Keys.B)) ||
                (gpsOld.Buttons.B == ButtonState.Pressed && gamePadState.Buttons.B == ButtonState.Released))
            {
                // Nothing is rebuilt on return, so the mode resumes exactly as the popup left it.
                gameState.CurrentState = lastGameState;
                seButton.Play();
            }
            // XBox 360 Marketplace
            else if ((kbsOld.IsKeyDown(Keys.A) && keyState.IsKeyUp(Keys.A)) ||
                (gpsOld.Buttons.A == ButtonState.Pressed && gamePadState.Buttons.A == ButtonState.Released))
            {
                // A limited user has already failed to reach the marketplace, so pressing A again
                // does nothing.
                if (!fTrialUserIsLimited)
                {
                    ShowUserMarketplace();

                    // If the user is allowed to look at the Marketplace, leave
                    // the Trial Mode screen.
                    if (!fTrialUserIsLimited)
                        gameState.CurrentState = lastGameState;
                }
            }

            // Save state of buttons for key state mechanism
            kbsOld = keyState;
            gpsOld = gamePadState;
        }

        /// <summary>
        /// Switches to the popup with the given message. Callers that show a popup only once set
        /// their own flags.
        /// </summary>
        private void ShowTrialModePopup(string strMessage)
        {
            // A new popup always starts by offering the purchase option.
            fTrialUserIsLimited = false;
            strTrialModeMessage = strMessage;
            // The current mode is saved so that B can return to it, and so Draw can keep rendering
            // it underneath the dialog.
            lastGameState = gameState.CurrentState;
            gameState.CurrentState = GameState.State.TrialPopup;
        }

        /// <summary>
        /// Full-screen simulation with the Simulation Mode controls plus a toggle for the controls
        /// line. After each generation it records the living-cell count, and it reseeds the colony
        /// once the history has looked stable for 50 consecutive generations.
        /// </summary>
        private void UpdateScreenSaver()
        {
            GamePadState gamePadState = GamePad.GetState(playerIndex);
            KeyboardState keyState = Keyboard.GetState();

            // Regenerate Random Cells
            if ((kbsOld.IsKeyDown(Keys.A) && keyState.IsKeyUp(Keys.A)) ||
                (gpsOld.Buttons.A == ButtonState.Pressed && gamePadState.Buttons.A == ButtonState.Released))
            {
                // A manual reseed leaves the stability streak and the history as they are.
                gameGrid.Populate();
                seButton.Play();
            }
            // Leave screen
            else if ((kbsOld.IsKeyDown(Keys.B) && keyState.IsKeyUp(Keys.B)) ||
                (gpsOld.Buttons.B == ButtonState.Pressed && gamePadState.Buttons.B == ButtonState.Released))
            {
                gameState.CurrentState = GameState.State.MainMenu;
                seButton.Play();
            }
            // Increase grid size
            else if ((kbsOld.IsKeyDown(Keys.Up) && keyState.IsKeyUp(Keys.Up)) ||
                        (gpsOld.Triggers.Right >= 0.5 && gamePadState.Triggers.Right <= 0.5))
            {
                if (gameGrid.Width < iMaxGridWidth && gameGrid.Height < iMaxGridHeight)
                {
                    // Example: on a 1280 x 720 viewport the grid opens at 128 x 72. One press
                    // makes it 138 x 82, with smaller cells so it still covers the screen.
                    InitializeGameGrid(gameGrid.Width + iMinGridWidth, gameGrid.Height + iMinGridHeight);
                    seButton.Play();
                }
                else
                {
                    seError.Play();
                }
            }
            // Decrease grid size
            else if ((kbsOld.IsKeyDown(Keys.Down) && keyState.IsKeyUp(Keys.Down)) ||
                        (gpsOld.Triggers.Left >= 0.5 && gamePadState.Triggers.Left <= 0.5))
            {
                if (gameGrid.Width > iMinGridWidth && gameGrid.Height > iMinGridHeight)
                {
                    // Example: 128 x 72 shrinks to 118 x 62, with larger cells that cover the same
                    // screen.
                    InitializeGameGrid(gameGrid.Width - iMinGridWidth, gameGrid.Height - iMinGridHeight);
                    seButton.Play();
                }
                else
                {
                    seError.Play();
                }
            }
            // Increase simulation delay
            else if ((kbsOld.IsKeyDown(Keys.Right) && keyState.IsKeyUp(Keys.Right)) ||
                        (gpsOld.Buttons.RightShoulder == ButtonState.Pressed && gamePadState.Buttons.RightShoulder == ButtonState.Released))
            {
                gameGrid.WaitTime += 2;
                seButton.Play();
            }
             // Decrease simulation delay
            else if ((kbsOld.IsKeyDown(Keys.Left) && keyState.IsKeyUp(Keys.Left)) ||
                        (gpsOld.Buttons.LeftShoulder == ButtonState.Pressed && gamePadState.Buttons.LeftShoulder == ButtonState.Released))
            {
                if (gameGrid.WaitTime > 0)
                {
                    gameGrid.WaitTime -= 2;
                    seButton.Play();
                }
                else
                {
                    seError.Play();
                }
            }
            // Toggle Command Display on Top of ScreenSaver Mode
            else if ((kbsOld.IsKeyDown(Keys.Space) && keyState.IsKeyUp(Keys.Space)) ||
                (gpsOld.Buttons.LeftStick == ButtonState.Pressed && gamePadState.Buttons.LeftStick == ButtonState.Released) ||
                (gpsOld.Buttons.RightStick == ButtonState.Pressed && gamePadState.Buttons.RightStick == ButtonState.Released))
            {
                fShowControlsInScreensaverMode = !fShowControlsInScreensaverMode;
                seButton.Play();
            }

            // Save state of buttons for key state mechanism
            kbsOld = keyState;
            gpsOld = gamePadState;

            // Update life cycle
            iCyclesWaited++;

            // The state test keeps a generation from running on the frame B left for the menu.
            if (gameState.CurrentState == GameState.State.ScreenSaver && iCyclesWaited >= gameGrid.WaitTime)
            {
                // The trial generation limit also stops the screensaver at 100 generations.
                if (!Guide.IsTrialMode || gameGrid.NumGenerations < iMaxTrialGenerations)
                {
                    gameGrid.Update();

                    // Shift Array Down by One
                    for (int i = 0; i < 9; i++)
                        iNumCellsInScreensaver[i] = iNumCellsInScreensaver[i + 1];

                    // Set Last Array Value to Number of Living Cells
                    iNumCellsInScreensaver[9] = gameGrid.LivingCells.Count;

                    // Stability is checked only after 10 generations have run, so the history
                    // array is full of real counts.
                    if (gameGrid.NumGenerations > iNumGenerationsToCheckForStability && FIsScreensaverStable())
                    {
                        iNumStableGenerations++;
                        // The colony is reseeded after 50 stable generations in a row. Any
                        // unstable generation resets the streak.
                        if (iNumStableGenerations >= iMaxStableGenerations)
                        {
                            // The streak restarts at 0, but the ten-entry history keeps its
                            // pre-reseed counts until new generations replace them.
                            iNumStableGenerations = 0;
                            gameGrid.Populate();
                        }
                    }
                    else
                    {
                        iNumStableGenerations = 0;
                    }
                }

                // The counter resets even when the trial limit skipped the generation.
                iCyclesWaited = 0;
            }

            // Show Trial Mode Popup if Trial Mode and # generations > some value for Trial Mode.
            if (Guide.IsTrialMode && gameGrid.NumGenerations >= iMaxTrialGenerations && !fShownTrialDialog)
            {
                // InitializeGameGrid clears this flag on every rebuild, so resizing the
                // screensaver or entering it again lets this popup appear again when the new grid
                // reaches 100 generations.
                fShownTrialDialog = true;
                ShowTrialModePopup("Simulations can only run for " + iMaxTrialGenerations.ToString() + " generations in Trial Mode.  To allow the simulations to run for an infinite number of generations, please purchase the Full Game.");
            }
        }

        /// <summary>
        /// A colony counts as stable when the last ten living-cell counts are constant, alternate
        /// between two values, or cycle through three. It compares only counts, not cell positions,
        /// so two different layouts with equal counts also count as stable.
        /// </summary>
        private bool FIsScreensaverStable()
        {
            // Array is completely stable
            int iLastCellQuantity = iNumCellsInScreensaver[9];
            // The newest count is the reference. The first older entry that differs from it ends
            // the constant test.
            bool fCompletelyStable = true;
            for (int i = 0; i < 9; i++)
            {
                if (iNumCellsInScreensaver[i] != iLastCellQuantity)
                {
                    fCompletelyStable = false;
                    break;
                }
            }
            // A constant history returns here. A constant history also satisfies both oscillation
            // tests below, so this only shortcuts them.
            if (fCompletelyStable == true)
            {
                return true;
            }
            // For a period of 2, even and odd positions must each hold one value. Example: 400,
            // 300, 400, 300, … 300.
            if (// Oscillation of 2 (A - B - A - B - A - B - A - B - A )
                (iNumCellsInScreensaver[0] == iNumCellsInScreensaver[2] &&
                iNumCellsInScreensaver[2] == iNumCellsInScreensaver[4] &&
                iNumCellsInScreensaver[4] == iNumCellsInScreensaver[6] &&
                iNumCellsInScreensaver[6] == iNumCellsInScreensaver[8] &&
                iNumCellsInScreensaver[1] == iNumCellsInScreensaver[3] &&
                iNumCellsInScreensaver[3] == iNumCellsInScreensaver[5] &&
                iNumCellsInScreensaver[5] == iNumCellsInScreensaver[7] &&
                iNumCellsInScreensaver[7] == iNumCellsInScreensaver[9])
                ||
                // Oscillation of 3 (A - B - C - A - B - C - A - B - C )
                (iNumCellsInScreensaver[0] == iNumCellsInScreensaver[3] &&
                iNumCellsInScreensaver[3] == iNumCellsInScreensaver[6] &&
                iNumCellsInScreensaver[6] == iNumCellsInScreensaver[9] &&
                iNumCellsInScreensaver[1] == iNumCellsInScreensaver[4] &&
                iNumCellsInScreensaver[4] == iNumCellsInScreensaver[7] &&
                iNumCellsInScreensaver[2] == iNumCellsInScreensaver[5] &&
                iNumCellsInScreensaver[5] == iNumCellsInScreensaver[8])
                )
            {
                // Example for a period of 3: 12, 15, 9, 12, 15, 9, 12, 15, 9, 12 passes, because
                // indexes 0/3/6/9, 1/4/7 and 2/5/8 each hold a single value.
                return true;
            }

            // Any other history, such as a colony that is still growing, counts as unstable, and
            // UpdateScreenSaver then resets the streak.
            return false;
        }

        /// <summary>
        /// Moves the menu selection and, on Enter or A, enters the chosen mode. The state is set
        /// first, then the grid is rebuilt for that mode and a song starts.
        /// </summary>
        private void UpdateMainMenu()
        {
            GamePadState gamePadState = GamePad.GetState(playerIndex);
            KeyboardState keyState = Keyboard.GetState();

            // Music is stopped on every menu frame. Each mode starts its song again when it is
            // entered.
            MediaPlayer.Stop();

            // Leave screen and go back to splash screen
            if ((kbsOld.IsKeyDown(Keys.B) && keyState.IsKeyUp(Keys.B)) ||
                (gpsOld.Buttons.B == ButtonState.Pressed && gamePadState.Buttons.B == ButtonState.Released))
            {
                // The splash screen is not rebuilt, so it resumes with its cells as they were.
                gameState.CurrentState = GameState.State.SplashScreen;
                seButton.Play();
            }
                // Select Previous Menu Item
            else if ((kbsOld.IsKeyDown(Keys.Up) && keyState.IsKeyUp(Keys.Up)) ||
                (gpsOld.DPad.Up == ButtonState.Pressed && gamePadState.DPad.Up == ButtonState.Released) ||
                (gpsOld.ThumbSticks.Left.Y >= 0.5 && gamePadState.ThumbSticks.Left.Y <= 0.5))
            {
                // The trial flag lets the menu skip the entry marked as trial-only once the full
                // game is owned.
                mnuMainMenu.SelectPreviousMenuItem(Guide.IsTrialMode);
                // The stick branch fires when Y falls from at least 0.5 to at most 0.5, so a push
                // moves the selection once, as the stick returns toward the centre.
                seClick.Play();
            }
                // Select Next Menu Item
            else if ((kbsOld.IsKeyDown(Keys.Down) && keyState.IsKeyUp(Keys.Down)) ||
                (gpsOld.DPad.Down == ButtonState.Pressed && gamePadState.DPad.Down == ButtonState.Released) ||
                (gpsOld.ThumbSticks.Left.Y <= -0.5 && gamePadState.ThumbSticks.Left.Y >= -0.5))
            {
                mnuMainMenu.SelectNextMenuItem(Guide.IsTrialMode);
                seClick.Play();
            }
                // Enter Selected Menu
            else if ((kbsOld.IsKeyDown(Keys.Enter) && keyState.IsKeyUp(Keys.Enter)) ||
                (gpsOld.Buttons.A == ButtonState.Pressed && gamePadState.Buttons.A == ButtonState.Released))
            {
                // The state switches before the case below runs. InitializeGameGrid reads the new
                // state, so each mode gets its own sizing and its own clear/keep rule.
                gameState.CurrentState = mnuMainMenu.SelectedMenuItem.NextState;
                seButton.Play();

                // States with no case here, such as Exiting, need no setup. Update calls Exit on
                // the next frame.
                switch (gameState.CurrentState)
                {
                    case GameState.State.Experiment:
                        // Experiment opens at 20 x 20, empty and stopped, with the cursor at (0,
                        // 0).
                        InitializeGameGrid(iDefaultExperimentGridWidth, iDefaultExperimentGridHeight);
                        // The song is chosen from the clock's seconds: 0-30 plays the first track
                        // and 31-59 plays the second.
                        MediaPlayer.Play(System.DateTime.Now.Second <= 30 ? sBackgroundMusic : sBackgroundMusic2);                       
                        break;
                    case GameState.State.Simulation:
                        // Simulation keeps the random population from Populate, because the state
                        // is already Simulation when the grid is rebuilt.
                        InitializeGameGrid(iDefaultSimulationGridWidth, iDefaultSimulationGridHeight);
                        MediaPlayer.Play(System.DateTime.Now.Second <= 30 ? sBackgroundMusic : sBackgroundMusic2);
                        break;
                    case GameState.State.ScreenSaver:
                        {
                            // Determine the number of cells that should be displayed on the screen.
                            int iNumXCells = (int)(GraphicsDevice.Viewport.Width / fStandardCellWidth);
                            // This repeats the cell count that InitializeGameGrid computes for the
                            // screensaver, so the grid factor comes out as 1 and the cells start
                            // at the standard size.
                            int iNumYCells = (int)(GraphicsDevice.Viewport.Height / fStandardCellHeight);

                            InitializeGameGrid(iNumXCells, iNumYCells);
                            MediaPlayer.Play(System.DateTime.Now.Second <= 30 ? sBackgroundMusic : sBackgroundMusic2);
                        }
                        break;
                    case GameState.State.Pattern:
                        {
                            // Pattern 0 is opened at the default experiment size (20 x 20), which
                            // matches the Glider's own grid. Other patterns use their stored size.
                            InitializeGameGrid(iCurrentPattern == 0 ? iDefaultExperimentGridWidth : lstPatterns[iCurrentPattern].GridWidth,
                                iCurrentPattern == 0 ? iDefaultExperimentGridHeight : lstPatterns[iCurrentPattern].GridHeight
                                );
                            MediaPlayer.Play(System.DateTime.Now.Second <= 30 ? sBackgroundMusic : sBackgroundMusic2);
                        }
                        break;
                    case GameState.State.Tutorial:
                        {
                            // The tutorial gets a default-size empty grid, which also resets the
                            // experiment cursor and running flag.
                            InitializeGameGrid(iDefaultSimulationGridWidth, iDefaultSimulationGridHeight);
                            iCurrentTutorialPage = 0;
                        }
                        break;
                    case GameState.State.Purchase:
                        // The main menu is the state to return to if the marketplace refuses the
                        // profile and a popup is shown instead.
                        lastGameState = GameState.State.MainMenu;
                        ShowUserMarketplace();
                        // On success, the game returns directly to the menu. On failure,
                        // ShowUserMarketplace has already switched to the popup.
                        if (!fTrialUserIsLimited)
                            gameState.CurrentState = GameState.State.MainMenu;
                            break;
                }
            }

            // Save KeyboardState for keystate tracking
            kbsOld = keyState;
            gpsOld = gamePadState;
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Purchase has no case of its own, because UpdateMainMenu resolves it on the frame it
            // is chosen.
            switch (gameState.CurrentState)
            {
                // Exactly one routine runs per frame, chosen by the state left after the previous
                // frame. A state change made inside a routine takes effect on the next call.
                case GameState.State.SplashScreen:
                    UpdateSplashScreen();
                    break;
                case GameState.State.MainMenu:
                    UpdateMainMenu();
                    break;
                case GameState.State.Simulation:
                    UpdateSimulation();
                    break;
                case GameState.State.Experiment:
                    UpdateExperiment();
                    break;
                case GameState.State.Tutorial:
                    UpdateTutorial();
                    break;
                case GameState.State.Pattern:
                    UpdatePattern();
                    break;
                case GameState.State.ScreenSaver:
                    UpdateScreenSaver();
                    break;
                // While the popup is up, the mode beneath gets no Update, so its simulation
                // pauses.
                case GameState.State.TrialPopup:
                    UpdateTrialMode();
                    break;
                case GameState.State.Exiting:
                    // Exit is called on every frame while this state holds, until the game loop
                    // stops.
                    Exit();
                    break;
            }
            base.Update(gameTime);
        }

        #endregion

        #region Draw Functions

        /// <summary>
        /// Draws a list of FontString pieces as one line centred on iStartX, with iStartY as the
        /// top. It first sums the widths, then draws left to right starting from iStartX minus half
        /// the total. Example: pieces 30, 100 and 30 wide, centred at 640, start at 560, 590 and
        /// 690.
        /// </summary>
        private void DrawComplexString(List<FontString> lstfs, int iStartX, int iStartY)
        {
            // Determine width of screen
            int iWidth = 0;
            foreach (FontString fs in lstfs)
            {
                iWidth += fs.Width;
            }

            // Write strings from left to right
            int iOffsetX = iStartX - iWidth / 2;
            int iOffsetY = iStartY;
            foreach (FontString fs in lstfs)
            {
                // YAdjustment shifts a piece vertically so button glyphs from the controller font
                // line up with the surrounding text.
                spriteBatch.DrawString(fs.Font, fs.Text, new Vector2(iOffsetX, iOffsetY - fs.YAdjustment), fs.TextColor, 0, Vector2.Zero, fs.Scale, SpriteEffects.None, 1);
                iOffsetX += fs.Width;
            }
        }

        private void DrawTitleSafeRectangle(Texture2D txtPixel)
        {
        }
        
        /// <summary>
        /// Splash screen: a white background, the splash cells at the frozen splash scale, the
        /// start prompt, and a smaller credit line beneath it.
        /// </summary>
        private void DrawSplashScreen()
        {
            // Clear backbuffer
            GraphicsDevice.Clear(Color.White);

            // Draw Cells
            foreach (SplashCell sc in splashScreen.SplashCells)
            {
                spriteBatch.Draw(sc.CellTexture, new Vector2(sc.X, sc.Y), null, Color.White, 0, Vector2.Zero, fSplashScreenCellScale, SpriteEffects.None, 1);
            }

            // Write "Press A to Start"
            DrawComplexString(lstfsSplashScreen, GraphicsDevice.Viewport.Width / 2, ((splashScreen.Bottom + rectTitleSafeArea.Height) / 2 + rectTitleSafeArea.Top) - sfSplashScreen.LineSpacing / 2);
            // The credit line's top sits 1.5 line spacings below the prompt's top, and it is drawn
            // at 85 percent size. Example for the prompt's y: if splashScreen.Bottom were 400,
            // with a safe area 576 high starting at 72, y would be (400 + 576) / 2 + 72 = 560,
            // less half a line.
            DrawStringCenteredFromOrigin(
                GraphicsDevice.Viewport.Width / 2, 
                ((splashScreen.Bottom + rectTitleSafeArea.Height) / 2 + rectTitleSafeArea.Top) - sfSplashScreen.LineSpacing / 2 + 
                sfSplashScreen.LineSpacing + sfSplashScreen.LineSpacing / 2,
                "Copyright (c) 2010 Jane Doe.  Sound effects by John Roe.", 
                sfSplashScreen, 
                Color.Black,
                0.85f);
            
            // Draw Title Safe Rectangle (used for cell placement calculations)
            DrawTitleSafeRectangle(txtPixelDark);
        }

        /// <summary>
        /// Centres text on iStartX at fFontScale times fReduction, with iStartY as the top of the
        /// text. Example: a string 200 pixels wide unscaled, with fFontScale 1.5 and a reduction of
        /// 1, is 300 wide and starts 150 pixels left of iStartX.
        /// </summary>
        private void DrawStringCenteredFromOrigin(int iStartX, int iStartY, string s, SpriteFont sf, Color c, float fReduction)
        {
            // Find out how wide 's' is so we can draw the text in the correct location
            float fStringWidth = sf.MeasureString(s).X * fFontScale * fReduction;

            // Offset X position to make sure it's centered on the screen
            int iNewStartX = iStartX - (int)(fStringWidth / 2);

            // Write centered at position
            spriteBatch.DrawString(sf, s, new Vector2(iNewStartX, iStartY), c, 0, Vector2.Zero, fFontScale * fReduction, SpriteEffects.None, 1);
        }

        /// <summary>
        /// Full-size form of the method above, with a reduction of 1.
        /// </summary>
        private void DrawStringCenteredFromOrigin(int iStartX, int iStartY, string s, SpriteFont sf, Color c)
        {
            DrawStringCenteredFromOrigin(iStartX, iStartY, s, sf, c, 1.0f);
        }

        /// <summary>
        /// Shared screen for Simulation, Experiment and Pattern modes. It draws the background and
        /// a fixed-size frame, then either a white outline (Simulation, Pattern) or ruled lines
        /// with the cursor (Experiment), the living cells, a side panel of values, and the mode's
        /// command line under the frame. Positions come from the fixed standard size, not from the
        /// current grid, which always spans that width.
        /// </summary>
        private void DrawSimulation()
        {
            // Draw Outer Borders
            spriteBatch.Draw(txtSimulationBackground, new Rectangle(0, 0, this.Window.ClientBounds.Width, this.Window.ClientBounds.Height), Color.White);
            // The grid frame is sized from the standard 50 x 50 grid (500 pixels at default
            // scale), not the current grid. The frame stays the same while the cell count changes.
            // The +3 and +2 leave room for the border lines.
            spriteBatch.Draw(txtGridBackground, new Rectangle(iSafeStartX, iSafeStartY, iStandardGridWidth + 3, iStandardGridHeight + 2), Color.White);

            // Draw Inner Grid
            if (gameState.CurrentState == GameState.State.Simulation || gameState.CurrentState == GameState.State.Pattern ||
                (gameState.CurrentState == GameState.State.TrialPopup && 
                    (lastGameState == GameState.State.Simulation || lastGameState == GameState.State.Pattern)))
            {
                // Four one-pixel edges: top and left start at the corner, the bottom is at +2 and
                // the right at +3. The right edge is one pixel taller than the left, so it reaches
                // the bottom edge's row.
                spriteBatch.Draw(txtPixelWhite, new Rectangle(iSafeStartX, iSafeStartY, iStandardGridWidth + 3, 1), Color.White);
                spriteBatch.Draw(txtPixelWhite, new Rectangle(iSafeStartX, iSafeStartY, 1, iStandardGridHeight + 2), Color.White);
                spriteBatch.Draw(txtPixelWhite, new Rectangle(iSafeStartX, iSafeStartY + iStandardGridHeight + 2, iStandardGridWidth + 3, 1), Color.White);
                spriteBatch.Draw(txtPixelWhite, new Rectangle(iSafeStartX + iStandardGridWidth + 3, iSafeStartY, 1, iStandardGridHeight + 3), Color.White);
            }
            else
            {                
                // Lines start one pixel right of the safe area's left edge, matching the cursor
                // offset below. Width + 1 lines are drawn so both outer edges are closed.
                float fPosition = 1 + rectTitleSafeArea.Left;
                // Example: a 20-wide experiment grid with 25-pixel cells draws 21 lines, the last
                // one 500 pixels to the right of the first.
                for (int i = 0; i <= gameGrid.Width; i++)
                {
                    // Draw vertical line
                    spriteBatch.Draw(txtPixelDark, new Rectangle((int)fPosition, 
                        rectTitleSafeArea.Top, 1, (int)(gameGrid.Height * fCellHeight) + 1), Color.White);

                    // Positions add up as floats and are cast only when drawing. Casting each step
                    // would let fractional cell widths drift across the grid.
                    fPosition += fCellWidth;
                }

                // Horizontal lines start at the safe top itself, while vertical lines start one
                // pixel to the right of the safe left edge.
                fPosition = rectTitleSafeArea.Top;
                for (int i = 0; i <= gameGrid.Height; i++)
                {
                    spriteBatch.Draw(txtPixelDark, new Rectangle(1 + rectTitleSafeArea.Left, 
                        (int)fPosition, (int)(gameGrid.Width * fCellWidth) + 1, 1), Color.White);
                        fPosition += fCellHeight;
                }

                // Draw Highlighted Region
                Texture2D highlight = gameGrid.Width >= 30 ? txtGridSquareHighlightedSmall : txtGridSquareHighlighted;
                // The highlight covers its cell together with both bounding lines, which is why it
                // is one pixel wider and taller than a cell.
                spriteBatch.Draw(highlight, new Rectangle( (int) (1 + rectTitleSafeArea.Left + fCellWidth * iSelectedX),
                    (int)(rectTitleSafeArea.Top + fCellHeight * iSelectedY), (int)(fCellWidth + 1), 
                    (int)(fCellHeight + 1)), Color.White);
            }

            // Draw Cells
            foreach (Cell cell in gameGrid.LivingCells)
            {
                // Old cells and newly born cells use different textures, which gives the survivor
                // and newborn colours described in the tutorial.
                spriteBatch.Draw(cell.IsOld ? oldCellTexture : cellTexture, cell.Vector, null, Color.White, 0, Vector2.Zero, fCellScale, SpriteEffects.None, 1);
            }

            // Information Numbers
            bool fIsPattern = gameState.CurrentState == GameState.State.Pattern ||
                (gameState.CurrentState == GameState.State.TrialPopup &&
                    lastGameState == GameState.State.Pattern);

            float fHeading =      !fIsPattern ? 6.25f : 5.5f;
            float fHeadingOffset =!fIsPattern ? 2f : 2.5f;
            // The side panel is centred in the space between the right edge of the grid frame and
            // the right edge of the safe area.
            int iXStart = (iStandardGridWidth + 3 + iSafeWidth) / 2 + iSafeStartX;
            // The block starts above the frame's vertical centre by a fixed number of lines.
            // Patterns show one more entry, so they use smaller multipliers to keep the block
            // centred.
            int iYStart = (int)((iStandardGridHeight + 2 + iSafeStartY + iSafeStartY) / 2 - sfSimulation.LineSpacing * fFontScale * fHeading - sfSimulationHeading.LineSpacing * fFontScale * fHeadingOffset);
            // Patterns use 2 lines between entries instead of 3, because they show an extra name
            // and number entry.
            int iYDelta = (int)((!fIsPattern ? 3 : 2) * fFontScale * sfSimulation.LineSpacing);
            // Headings use this colour, and values are white. With the reference layout, the panel
            // centre is (500 + 3 + 1024) / 2 + 128 = 891 pixels from the left.
            Color c = Color.MediumSeaGreen;

            // Draw Generations
            DrawStringCenteredFromOrigin(iXStart, iYStart, "Generations", sfSimulationHeading, c);
            // Each value sits one heading line below its heading, and iYDelta then adds the gap
            // before the next heading.
            iYStart += (int)(this.sfSimulationHeading.LineSpacing * fFontScale);
            DrawStringCenteredFromOrigin(iXStart, iYStart, gameGrid.NumGenerations.ToString(), sfSimulation, Color.White);
            iYStart += iYDelta;
            DrawStringCenteredFromOrigin(iXStart, iYStart, "Living Cells", sfSimulationHeading, c);
            iYStart += (int)(this.sfSimulationHeading.LineSpacing * fFontScale);
            DrawStringCenteredFromOrigin(iXStart, iYStart, gameGrid.NumLivingCells.ToString(), sfSimulation, Color.White);
            iYStart += iYDelta;
            if (!fIsPattern)
            {
                DrawStringCenteredFromOrigin(iXStart, iYStart, "Grid Size", sfSimulationHeading, c);
                iYStart += (int)(this.sfSimulationHeading.LineSpacing * fFontScale);
                DrawStringCenteredFromOrigin(iXStart, iYStart, gameGrid.Width.ToString() + " x " + gameGrid.Height.ToString(), sfSimulation, Color.White);
            }
            else
            {
                DrawStringCenteredFromOrigin(iXStart, iYStart, "Pattern Name", sfSimulationHeading, c);
                iYStart += (int)(this.sfSimulationHeading.LineSpacing * fFontScale);
                DrawStringCenteredFromOrigin(iXStart, iYStart, lstPatterns[iCurrentPattern].Name, sfSimulation, Color.White);
                iYStart += iYDelta;

                DrawStringCenteredFromOrigin(iXStart, iYStart, "Pattern Number", sfSimulationHeading, c);
                iYStart += (int)(this.sfSimulationHeading.LineSpacing * fFontScale);
                // Shown 1-based, so index 0 appears as "1 of 25".
                DrawStringCenteredFromOrigin(iXStart, iYStart, (iCurrentPattern + 1).ToString() + " of " + lstPatterns.Count.ToString(), sfSimulation, Color.White);
            }

            // The splash-cell scale constant (1.5) is used here only as a 1.5-line spacing factor.
            iYStart += (int)(this.sfSimulation.LineSpacing * fDefaultSplashScreenCellScale * fFontScale);
            DrawComplexString(lstfsSimulationLineTwo, iXStart, iYStart);
            iYStart += iYDelta;
            DrawStringCenteredFromOrigin(iXStart, iYStart, "Simulation Delay", sfSimulationHeading, c);
            iYStart += (int)(this.sfSimulationHeading.LineSpacing * fFontScale);
            // The delay is shown in Update cycles, the same units as WaitTime.
            DrawStringCenteredFromOrigin(iXStart, iYStart, gameGrid.WaitTime.ToString() + " Cycles", sfSimulation, Color.White);
            iYStart += (int)(this.sfSimulation.LineSpacing * fFontScale);
            DrawComplexString(lstfsSimulationLineThree, iXStart, iYStart);

            // Draw Game Commands below Play Field
            if (gameState.CurrentState == GameState.State.Simulation ||
                (gameState.CurrentState == GameState.State.TrialPopup &&
                    lastGameState == GameState.State.Simulation))
            {
                // The command line is centred between the bottom of the grid frame and the bottom
                // of the safe area.
                DrawComplexString(lstfsSimulationLineOne, GraphicsDevice.Viewport.Width / 2, (iStandardGridHeight + 2 + iSafeHeight) / 2 - sfSimulation.LineSpacing / 2 + iSafeStartY);
            }
            else if (gameState.CurrentState == GameState.State.Experiment ||
                   (gameState.CurrentState == GameState.State.TrialPopup &&
                       lastGameState == GameState.State.Experiment))
            {
                DrawComplexString(fExperimentRunning == true ? lstfsExperimentLineOneOptionTwo : lstfsExperimentLineOne,
                    GraphicsDevice.Viewport.Width / 2, (iStandardGridHeight + 2 + iSafeHeight) / 2 - sfSimulation.LineSpacing / 2 + iSafeStartY);
            }
            else
            {
                // Draw calls this method only for the three grid modes, directly or beneath the
                // popup, so this final branch covers Pattern.
                DrawComplexString(fExperimentRunning ? lstfsPatternLineOneOptionTwo : lstfsPatternLineOne, 
                    GraphicsDevice.Viewport.Width / 2, (iStandardGridHeight + 2 + iSafeHeight) / 2 - sfSimulation.LineSpacing / 2 + iSafeStartY);
            }
            DrawTitleSafeRectangle(txtPixelWhite);
        }

        /// <summary>
        /// Draws only the cells, with no background or grid lines, over the black clear done in
        /// Draw, plus the controls line when it is enabled.
        /// </summary>
        private void DrawScreenSaver()
        {
            // Draw Cells
            foreach (Cell c in gameGrid.LivingCells)
            {
                spriteBatch.Draw(c.IsOld ? oldCellTexture : cellTexture, c.Vector, null, Color.White, 0, Vector2.Zero, fCellScale, SpriteEffects.None, 1);
            }

            // Write Commands
            if (fShowControlsInScreensaverMode)
            {
                // The controls sit 1.5 lines above the bottom of the safe area, so they stay
                // visible on televisions that crop the screen edges.
                DrawComplexString(lstfsScreensaver, GraphicsDevice.Viewport.Width / 2, (int)(iSafeHeight + iSafeStartY - sfSimulation.LineSpacing * fFontScale * fDefaultSplashScreenCellScale));
                
            }

            DrawTitleSafeRectangle(txtPixelWhite);
        }

        /// <summary>
        /// Clears to dark blue over Draw's black clear and lets the Menu draw itself. It passes the
        /// same trial flag the menu receives when the selection moves.
        /// </summary>
        private void DrawMainMenu() 
        {
            // Clear the GraphicsDevice
            GraphicsDevice.Clear(Color.DarkBlue);
            
            // Draw Menu Bar
            mnuMainMenu.Draw(spriteBatch, this.Window.ClientBounds.Width, this.Window.ClientBounds.Height, rectTitleSafeArea, fFontScale, Guide.IsTrialMode);

            // Draw Title Safe Rectangle (used for cell placement calculations)
            DrawTitleSafeRectangle(txtPixelWhite);
        }

        /// <summary>
        /// Popup drawn over the mode beneath: a paper panel covering the middle half of the
        /// viewport, the message wrapped word by word inside it, and the purchase-or-return line.
        /// </summary>
        private void DrawTrialDialog()
        {
            // Draw Background
            spriteBatch.Draw(txtTutorialBackground, new Rectangle(GraphicsDevice.Viewport.Width / 4, GraphicsDevice.Viewport.Height / 4, GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), Color.White);

            // Putting the text in the valid region
            int iStartX = (int)(GraphicsDevice.Viewport.Width / 4 * 1.18f);
            // Example: on 1280 x 720 the panel is 640 x 360 at (320, 180), and the text starts at
            // (377, 240). The width is divided by 4 as an integer before the 1.18 factor is
            // applied.
            int iStartY = (int)(GraphicsDevice.Viewport.Height / 3.0f);
            
            // A space's width at the current scale is used as the gap between words, because words
            // are drawn one at a time.
            int iDivider = (int)(sfSimulation.MeasureString(" ").X * fFontScale);
            
            // Find out how wide the message is so we can draw the text in the correct location
            string[] strTemp = strTrialModeMessage.Split(' ');

            // Double spaces in a message split into an empty word, which draws nothing but still
            // advances by one space, so the gaps between sentences are kept.
            int iWidth;

            // Parse it by spaces until we're in the center, then go to the write
            // until we're at the far right side of the page when we go from left to right
            foreach (string str in strTemp)
            {
                iWidth = (int)(sfSimulation.MeasureString(str).X * fFontScale);
                // A word that would pass 71.5 percent of the viewport width (915 on a 1280-wide
                // viewport) wraps to a new line. A single word wider than the dialog still
                // overflows.
                if (iStartX + iWidth > GraphicsDevice.Viewport.Width * 0.715f - iDivider)
                {
                    iStartX = (int)(GraphicsDevice.Viewport.Width / 4 * 1.18f);
                    iStartY += (int)(sfSimulation.LineSpacing * fFontScale);
                }

                spriteBatch.DrawString(sfSimulation, str, new Vector2(iStartX, iStartY), Color.Black, 0, Vector2.Zero, fFontScale, SpriteEffects.None, 1);
                iStartX += iWidth + iDivider;
            }

            // A limited user only sees "Return to Trial", because the purchase option has already
            // failed for that profile.
            DrawComplexString(fTrialUserIsLimited ? lstfsTrialLimited : lstfsTrial, 
                (int)(GraphicsDevice.Viewport.Width / 2 * 1.02f), 
                (int)(GraphicsDevice.Viewport.Height * 2 / 3.0f - sfSimulation.LineSpacing * fFontScale));
        }

        
        private void DrawTutorial()
        {
            string strDescription = strTutorialDescriptions[iCurrentTutorialPage];
            // Text is indented 5 pixels inside the safe area, and every wrapped line returns to
            // this basis.
            int basis = iSafeStartX + 5;
            int iStartX = basis;
            // The title's top sits one body line below the safe top.
            int iStartY = (int)(iSafeStartY + sfTutorial.LineSpacing * fFontScale);
            int iDivider = (int)(sfTutorial.MeasureString(" ").X * fFontScale);

            // The background is drawn before any text on this page, so it lies beneath everything
            // that follows in the batch.
            spriteBatch.Draw(txtTutorialBackground, new Rectangle(0, 0, this.Window.ClientBounds.Width, this.Window.ClientBounds.Height), Color.White);
            
            // Putting the text in the valid region
            DrawStringCenteredFromOrigin(GraphicsDevice.Viewport.Width / 2, iStartY, strTutorialTitles[iCurrentTutorialPage], sfMenuOption, Color.Black);
            // The body starts three title lines below the title, which leaves a gap after it.
            iStartY += (int)(sfMenuOption.LineSpacing * 3 * fFontScale);

            // Find out how wide 's' is so we can draw the text in the correct location
            string[] strTemp = strDescription.Split(' ');

            int iWidth;

            // Parse it by spaces until we're in the center, then go to the write
            // until we're at the far right side of the page when we go from left to right
            foreach (string str in strTemp)
            {
                // A line-break word moves to the start of the next line and is not drawn.
                if (str == strNewLineToken.Trim())
                {
                    iStartX = basis;
                    iStartY += (int)(sfTutorial.LineSpacing * fFontScale);
                    continue;
                }

                iWidth = (int)(sfTutorial.MeasureString(str).X * fFontScale);
                // Words wrap at the right edge of the safe area minus one space, so text never
                // reaches the cropped screen edge.
                if (iStartX + iWidth > rectTitleSafeArea.Width + rectTitleSafeArea.Left - iDivider)
                {
                    iStartX = basis;
                    iStartY += (int)(sfTutorial.LineSpacing * fFontScale);
                }

                spriteBatch.DrawString(sfTutorial, str, new Vector2(iStartX, iStartY), Color.Black, 0, Vector2.Zero, fFontScale, SpriteEffects.None, 1);
                iStartX += iWidth + iDivider;
            }

            // Pages 0 and 1 share one layout with different pictures. The last page has no
            // pictures and no next command.
            if (iCurrentTutorialPage == 0)
            {
                // The two pictures are centred as a pair with half a picture width between them.
                // The left one starts 1.5 widths before the centre.
                iStartX = GraphicsDevice.Viewport.Width / 2 - (iTutorialPictureWidth + iTutorialPictureWidth / 2);
                // The pictures sit halfway between the end of the text and the command line, 1.5
                // lines above the safe bottom.
                int iPictureHeight = (int)((iStartY + iSafeHeight + iSafeStartY - sfTutorial.LineSpacing * fFontScale * fDefaultSplashScreenCellScale) / 2.0f - iTutorialPictureHeight / 2);

                spriteBatch.Draw(txtTutorialNeighborExampleOne, new Rectangle(iStartX, iPictureHeight, iTutorialPictureWidth, iTutorialPictureHeight), Color.White);
                // Example: with 100-pixel pictures on a 1280-wide viewport, the left picture
                // starts at 640 - 150 = 490 and the right one at 490 + 150 = 640, leaving a
                // 50-pixel gap.
                iStartX += iTutorialPictureWidth / 2 + iTutorialPictureWidth;
                spriteBatch.Draw(txtTutorialNeighborExampleTwo, new Rectangle(iStartX, iPictureHeight, iTutorialPictureWidth, iTutorialPictureHeight), Color.White);

                DrawComplexString(lstfsTutorialFirstPage, GraphicsDevice.Viewport.Width / 2, (int)(iSafeHeight + iSafeStartY - sfTutorial.LineSpacing * fFontScale * fDefaultSplashScreenCellScale));
            }
            else if (iCurrentTutorialPage == 1)
            {
                iStartX = GraphicsDevice.Viewport.Width / 2 - (iTutorialPictureWidth + iTutorialPictureWidth / 2);
                int iPictureHeight = (int)((iStartY + iSafeHeight + iSafeStartY - sfTutorial.LineSpacing * fFontScale * fDefaultSplashScreenCellScale) / 2.0f - iTutorialPictureHeight / 2);
                spriteBatch.Draw(txtTutorialNeighborExampleThree, new Rectangle(iStartX, iPictureHeight, iTutorialPictureWidth, iTutorialPictureHeight), Color.White);
                iStartX += iTutorialPictureWidth / 2 + iTutorialPictureWidth;
                spriteBatch.Draw(txtTutorialNeighborExampleFour, new Rectangle(iStartX, iPictureHeight, iTutorialPictureWidth, iTutorialPictureHeight), Color.White);

                DrawComplexString(lstfsTutorial, GraphicsDevice.Viewport.Width / 2, (int)(iSafeHeight + iSafeStartY - sfTutorial.LineSpacing * fFontScale * fDefaultSplashScreenCellScale));
            }
            else if (iCurrentTutorialPage == iNumTutorialPages - 1)
            {
                // The last page uses the line without the next command. Pages 2 to 4 use the full
                // line below.
                DrawComplexString(lstfsTutorialLastPage, GraphicsDevice.Viewport.Width / 2, (int)(iSafeHeight + iSafeStartY - sfTutorial.LineSpacing * fFontScale * fDefaultSplashScreenCellScale));
            }
            else
            {
                DrawComplexString(lstfsTutorial, GraphicsDevice.Viewport.Width / 2, (int)(iSafeHeight + iSafeStartY - sfTutorial.LineSpacing * fFontScale * fDefaultSplashScreenCellScale));
            }
            
            // Draw Title Safe Rectangle (used for cell placement calculations)
            DrawTitleSafeRectangle(txtPixelDark);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Clear the GraphicsDevice
            GraphicsDevice.Clear(Color.Black);

            // Begin batch drawing of objects and textures
            spriteBatch.Begin();

            // Draw the game
            switch ((gameState.CurrentState == GameState.State.TrialPopup) ? lastGameState : gameState.CurrentState)
            {
                // While the popup is up, the mode in lastGameState is drawn beneath it. States
                // with no case draw nothing beyond the black clear.
                case GameState.State.SplashScreen:
                    DrawSplashScreen();
                    break;
                case GameState.State.MainMenu:
                    DrawMainMenu();
                    break;
                case GameState.State.Experiment:
                    DrawSimulation();
                    break;
                case GameState.State.Pattern:
                    DrawSimulation();
                    break;
                case GameState.State.Tutorial:
                    DrawTutorial();
                    break;
                case GameState.State.Simulation:
                    DrawSimulation();
                    break;
                case GameState.State.ScreenSaver:
                    DrawScreenSaver();
                    break;
            }
            // The dialog is drawn last in the same batch, so it lies on top of the mode beneath.
            if (gameState.CurrentState == GameState.State.TrialPopup)
            {
                DrawTrialDialog();
            }

            // End batch drawing of objects and textures
            spriteBatch.End();

            base.Draw(gameTime);
        }

        #endregion
    }
}
