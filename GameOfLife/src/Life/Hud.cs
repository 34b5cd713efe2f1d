/*
 * Runs the game's on-screen HUD: the bottom player bar, the tap-to-play bar, the bank and
 * right-player tabs, the popups, the top bar and the AI skip and fast-forward controls, and it
 * animates money and life-card transfers between players and the bank. The constructor loads fonts
 * and textures. init builds the element tree and the transfer queue, and SetupPlayerOrder and
 * SetCurrPlayer supply the player array and tab index that nearly every other method reads through
 * m_ppPlayerOrder[m_CurrTopTabIndex]. The public Enter… methods capture starting cash or card
 * counts and add a delegate and packed-int entry to m_TransferQueue. On each tick, UpdateState
 * starts the head entry when idle, which sets m_TransferMode and zeroes m_TransferDuration; later
 * ticks advance the tally until OnTransferCompleted ends the transfer or chains into the next
 * stage. Draw renders the element list, then the flying bill or life card at a position derived
 * from m_TransferDuration, then the two popups.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using System.Threading;
using GameOfLife.Life.UI;

namespace GameOfLife.Life
{
public class Hud
{

    /// <summary>
    /// Several names share a value (1, 3 and 2 each appear twice), so converting a number back to a
    /// name is ambiguous.
    /// </summary>
    public enum SpinnerColor
    {
        kHudColor1 = 1,
        kHudColor2 = 1,
        kHudColor3 = 3,
        kHudColor4 = 3,
        kHudColor5 = 5,
        kHudColor6 = 6,
        kHudColor7 = 0,
        kHudColor8 = 4,
        kHudColor9 = 2,
        kHudColor10 = 2,
    };

    //Hud colors
    public enum HudColor {
        
        /// <summary>
        /// kHudDefault is 0 and the next six names number themselves 1 to 6, so kHudNumColors is 7
        /// and works as a count, not a colour. SetMessage gives only Orange, Green and Blue their
        /// own textures; every other value, this count included, gets the default box.
        /// </summary>
        kHudDefault = 0,
        kHudYellow,
        kHudGreen,
        kHudOrange,
        kHudBlue,
        kHudRed,
        kHudPurple,
        kHudNumColors
    };

    //Hud modes
    public enum HudMode {
        /// <summary>
        /// The values run from 0 to 5 in order. tick decides how the bottom bar and the tap-to-play
        /// bar scroll for each mode, and kHudSwapSides changes neither bar there.
        /// </summary>
        kHudHide,
        kHudTapToPlay,
        kHudNormal,
        kHudSwapSides,
        kHudAutoHide,
        kHudAutoHideTapToPlay,
    };

    //Transfer modes
    private enum TransferMode
    {
        /// <summary>
        /// Each value is set explicitly, is distinct and is below 32. IsInCashTransfer,
        /// IsInLifeCardTransfer and IsInTransferWithBank build bitmasks with 1 &lt;&lt; value, and
        /// they depend on that. eNotInTransfer is the idle state that UpdateState uses to start the
        /// next queued entry.
        /// </summary>
        eInCashTransferWithBank = 0,
        eInCashTransferWithPlayer = 1,
        eInCashTransferWithAllPlayers = 2,
        eInLifeCardTransferWithPlayer = 3,
        eInLifeCardTransferFromBank = 4,
        eInCashSTWTransferStage1 = 5,
        eInCashSTWTransferStage2 = 6,
        eNotInTransfer = 7,
    };

    /// <summary>
    /// One queued transfer. func is one of the _Enter… methods and pParams holds its arguments
    /// packed as ints, with bools stored as 1 or 0 and characters cast to int. DoNextTransfer calls
    /// func once and discards the int it returns.
    /// </summary>
    private struct TransferStruct
    {
        public Func<int[], int> func;
        public int[] pParams;
    };

    public readonly Microsoft.Xna.Framework.Color kBlueBkgColor = new Microsoft.Xna.Framework.Color(179,219,249);
    public readonly Microsoft.Xna.Framework.Color kDefaultBkgColor = new Microsoft.Xna.Framework.Color(179,180,249);
    public readonly Microsoft.Xna.Framework.Color kGreenBkgColor = new Microsoft.Xna.Framework.Color(179,249,179);
    public readonly Microsoft.Xna.Framework.Color kOrangeBkgColor = new Microsoft.Xna.Framework.Color(249,216,179);
    public readonly Microsoft.Xna.Framework.Color kPurpleBkgColor = new Microsoft.Xna.Framework.Color(215,179,249);
    public readonly Microsoft.Xna.Framework.Color kRedBkgColor = new Microsoft.Xna.Framework.Color(249,183,179);
    public readonly Microsoft.Xna.Framework.Color kYellowBkgColor = new Microsoft.Xna.Framework.Color(249,239,179);

    private static int[] kHudCarPegCoords = new int[] {    22, -3, 22,  4,
                                                           16, -3, 16,  4,
                                                           10, -3, 10,  4 };

    private static int[] kHudCarDrawOrder = new int[] { 0, 2, 4, 1, 3, 5 };

    private const int BUTTON_MENU = 0;
    private const int BUTTON_OK = 1;
    private const int BUTTON_INFO = 2;
    private const int NUM_UI_BUTTONS = 3;

    //HUD Dimensions
    public const int kHudYPadding       = 6;           // Yellow box padding

    //HUD Cars
    public HudMode m_nextHudMode { get; set; }

    // Wedding animation
    public const int kBellsFrameTime    = 200;
    public const int kHeartsFrameTime   = 200;
    public const int kWeddingCoupleFrameTime = 200;

    // Wedding animation dimensions
    public const int kWeddingBellsMediumX       = 29;
    public const int kWeddingBellsMediumY       = 22;
    public const int kWeddingCoupleMediumX       = 8;
    public const int kWeddingCoupleMediumY       = 53;
    public const int kWeddingHeartsMediumX      = 10;
    public const int kWeddingHeartsMediumY      = 40;

    //Baby animation
    public const int kBabyFrameTime             = 150;

    //Retire animation
    public const int kRetireFrameTime           = 200;

    public const int kFireworkFrameTime = 200;
    public const int kFireworkMinTime = 100;
    public const int kFireworkRandTime = 500;

    // Transfer animation timings
    private const int s_SingleTransferAnimDurationMs = 1500;
    /// <summary>
    /// Cash phase timeline measured from m_TransferDuration = 0: for 0 to 499 ms the start value is
    /// shown, for 500 to 1999 ms the tally runs and the bill flies, for 2000 to 2499 ms the final
    /// amount is held, and at 2500 ms the transfer completes (500 + 1500 + 500 = 2500).
    /// </summary>
    private const int s_MoneyAnimStartMs = 500;
    private const int s_MoneyAnimEndMs = 2000;
    private const int s_PostMoneyAnimPauseMs = 500;
    private const int s_MoneyAnimPhaseTimeMs = 2500;
    /// <summary>
    /// Life-card phase timeline: from 0 to 1499 ms the card flies, from 1500 to 1999 ms nothing
    /// moves, and at 2000 ms UpdateLifeCardTransfer calls OnTransferCompleted.
    /// </summary>
    private const int s_LifeCardAnimStartMs = 0;
    private const int s_LifeCardAnimEndMs = 1500;
    private const int s_PostLifeCardAnimPauseMs = 500;
    private const int s_LifeAnimPhaseTimeMs = 2000;
    /// <summary>
    /// Ten frames of 300 ms make a 3000 ms cycle, which is longer than the 1500 ms flight, so a
    /// single flight never shows the whole cycle.
    /// </summary>
    private const int s_FlyingMoneyFrameTimeMs = 300;
    /// <summary>
    /// Equal to s_MoneyAnimEndMs minus s_MoneyAnimStartMs (2000 - 500). GetCashTallyDelta divides
    /// by it, so elapsed tally time maps onto the full delta.
    /// </summary>
    private const int s_MoneyTallyDurationMs = 1500;

    /// <summary>
    /// Auto-hide countdown. ResetHudAutoHideTimer starts it at 5000 ms, and the auto-hide branches
    /// of tick poll isOver on it once the bottom bar is on screen.
    /// </summary>
    private readonly FGTimer m_HudTimer;
    /// <summary>
    /// Elements drawn and updated each frame, in the order they were added: the bank tab and the
    /// right-player tab first, then the top bar, the tap-to-play bar, the bottom bar, the FF
    /// button, skip, pause and the FF icon last, on top. popup and tutorialPopup are kept out of
    /// this list and handled on their own.
    /// </summary>
    private readonly List<Element> m_hudElements;
    private readonly Texture2D m_lifeTexture;
    /// <summary>
    /// Sprite sheet of 64x32 bill frames laid out two per row. Draw picks one cell and stretches it
    /// to 128x64.
    /// </summary>
    private readonly Texture2D m_pFlyingMoneyMultiBitmap;
    private readonly Texture2D m_pMsgBoxLeftBlue;
    private readonly Texture2D m_pMsgBoxLeftGreen;
    private readonly Texture2D m_pMsgBoxLeftOrange;
    /// <summary>
    /// The four "Org" textures make up the default message box set that SetMessage uses for any
    /// colour it does not match.
    /// </summary>
    private readonly Texture2D m_pMsgBoxLeftOrg;
    private readonly Texture2D m_pMsgBoxMidBlue;
    private readonly Texture2D m_pMsgBoxMidGreen;
    private readonly Texture2D m_pMsgBoxMidOrange;
    private readonly Texture2D m_pMsgBoxMidOrg;
    private readonly Texture2D m_pMsgBoxRightBlue;
    private readonly Texture2D m_pMsgBoxRightGreen;
    private readonly Texture2D m_pMsgBoxRightOrange;
    private readonly Texture2D m_pMsgBoxRightOrg;
    /// <summary>
    /// Bottom bar page. Its children are positioned relative to it, and tick scrolls it on and off
    /// screen according to m_HudMode.
    /// </summary>
    private HUDPage bottomElem;
    public Button buttonFF;
    public Button buttonInvest;
    public Button buttonMap;
    public Button buttonPause;
    public Button buttonSTW;
    public Button buttonSkip;
    public Button buttonSpin;
    /// <summary>
    /// Flat amount each payer pays in an all-players transfer. OnTransferCompleted multiplies it by
    /// the next payer's child count when m_AllPlayersPayPerChild is set.
    /// </summary>
    private int m_AllPlayersPayAmt;
    private bool m_AllPlayersPayPerChild;
    /// <summary>
    /// Signed amount of the active transfer, taken from the current player's side: positive means
    /// the current player gains. Cash transfers hold money, and life-card transfers hold only +1 or
    /// -1 to set the flight direction.
    /// </summary>
    private int m_CurrPlayerTransferDelta;
    /// <summary>
    /// Index into m_ppPlayerOrder of the player whose tab the left panel shows. SetCurrPlayer sets
    /// it, and EnableHud, tick, GetCurrPlayer and every transfer path index through it.
    /// </summary>
    private int m_CurrTopTabIndex;
    private bool m_DoHudOverlayDisplayCheck;
    private HudMode m_HudMode;
    /// <summary>
    /// Number of payers still to be animated in an all-players transfer. It also serves as one past
    /// the index of the next payer in m_AllPlayersPaying, which is why payers are read from the
    /// end.
    /// </summary>
    private int m_NumAllPlayersLeftToPay;
    /// <summary>
    /// Player count passed to SetupPlayerOrder. The all-players loops run to this count, while
    /// GetPlayerIndex scans the whole array length.
    /// </summary>
    private int m_NumTabs;
    /// <summary>
    /// The tab that was showing before a bank transfer switched to the paying or receiving player.
    /// kInvalidCharacter means there is nothing to restore.
    /// </summary>
    private Player.Character m_PreBankMoneyTransferPlayer;
    private Player.Character m_PreSTWPayPlayer;
    private int m_PreTransferCurrPlayerLifeCards;
    private int m_PreTransferTransfereeLifeCards;
    private Player.Character m_STWPay2ndPayeePlayer;
    private HUDTapToPlay m_TapToPlay;
    /// <summary>
    /// Milliseconds elapsed in the current transfer phase. Update methods add the frame time to it,
    /// SetNewTransferMode sets it to 0, and it is reset to 0 again between payers of an all-players
    /// transfer.
    /// </summary>
    private int m_TransferDuration;
    private TransferMode m_TransferMode;
    /// <summary>
    /// Created by init. IsTransferDone, UpdateState and tick read it, so init must run before any
    /// of them.
    /// </summary>
    private List<TransferStruct> m_TransferQueue;
    /// <summary>
    /// Index in m_ppPlayerOrder of the other party in a player transfer. ShowNewTransferee uses it
    /// to build the right tab, and the tallies use it for the second cash start value.
    /// </summary>
    private int m_TransfereePlayerIndex;
    private FGTimer m_babyTimer;
    private Texture2D m_bankTexture;
    private int m_churchBellX;
    private int m_churchBellY;
    private int m_coupleX;
    private int m_coupleY;
    private Player.Character m_currCharacter;
    private Player.Character m_currCharacterName;
    private Car.Color m_currColor;
    private Image m_currTabBg;
    private Image m_currTabPly;
    private char m_currency;
    private int m_eventBorderHeight;
    private int m_eventBorderWidth;
    private int m_eventBoxHeight;
    private int m_eventBoxWidth;
    private int m_eventBoxX;
    private int m_eventBoxY;
    private Image m_ffImage;
    private bool m_forceHideHUD;
    private SpriteFont m_funhouseFont;
    private SpriteFont m_georgiaFont;
    private bool m_hideBank;
    private string m_infoPopupText;
    private bool m_isTutorial;
    private Text m_leftCash;
    private Text m_leftLife;
    private int m_minBoxHeight;
    /// <summary>
    /// Spinner result saved by the first positional displaySpinner call, so that spinnerOverrideOff
    /// can put it back.
    /// </summary>
    private int m_oldResult;
    public Button m_pExploreButton;
    private Image m_pExploreButtonImage;
    private Text m_pInvestLabel;
    private Player m_pLeftPlayer;
    private Text m_pMessageLabel;
    private Image m_pMoneyButtonImage;
    private Image m_pMsgBoxLeft;
    private Image m_pMsgBoxMid;
    private Image m_pMsgBoxRight;
    private Image m_pPortraitInfoImage;
    private Player m_pRightPlayer;
    public Button m_pWheelButton;
    private Text m_playerName;
    /// <summary>
    /// Holds the caller's array reference as given to SetupPlayerOrder. finalize sets it to null,
    /// and after that tick returns at once until SetupPlayerOrder runs again.
    /// </summary>
    private Player[] m_ppPlayerOrder;
    private int m_retireAnimBottom;
    private bool m_retireMillionaire;
    private FGTimer m_retireTimer;
    private Text m_rightCash;
    private Player.Character m_rightCharacter;
    private Player.Character m_rightCharacterName;
    private Car.Color m_rightColor;
    private Element m_rightPlayer;
    private bool m_showBank;
    private bool m_showCardstack;
    private bool m_showHud;
    private bool m_showPlayerInfoBox;
    private bool m_showRightPlayer;
    private bool m_showTwinsTitle;
    private bool m_showingBabyAnim;
    private bool m_showingInfoPopup;
    private bool m_showingRetireAnim;
    public bool m_showingTutorial;
    private bool m_showingWeddingAnim;
    private bool m_spinnerOverride;
    private int m_spinnerResult;
    private char m_thousandSep;
    private int m_weddingAnimHeartsX;
    private int m_weddingAnimHeartsY;
    private FGTimer m_weddingTimer;
    public Button plyButton;
    public CustomElement popup;
    public CustomElement topBar;
    public CustomElement tutorialPopup;
    /// <summary>
    /// Scratch vector shared by the draw helpers to avoid per-call allocations. A helper that sets
    /// it must finish using it before calling another helper, which may overwrite it.
    /// </summary>
    private Vector2 tempVector;
    private Element bankElem;
    private Image infoButton;
    private bool m_HudEnabled;
    private Text m_pExploreText;
    private bool m_popupNextWaiting;
    private string m_popupNextWaitingText;

    /// <summary>
    /// Three slots, because with at most four tabs there are at most three opposing players. The
    /// same slots are reused each time an all-players transfer is entered or started.
    /// </summary>
    private readonly Player.Character[] m_AllPlayersPaying = new Player.Character[3];
    /// <summary>
    /// Cash per tab index captured before a transfer. The tallies add or subtract the interpolated
    /// delta from these values, so they must be set before the queued entry runs.
    /// </summary>
    private readonly int[] m_TransferPlayerCashStartValues = new int[4];
    /// <summary>
    /// Looked up from Localization when the field initializer runs, during construction, and shown
    /// as the label on the bank tab.
    /// </summary>
    private readonly string m_bank = Localization.Instance.GetString("S_BANK_UPPER_I3D");
    private readonly string[] m_characterNames = new string[4];
    private readonly Texture2D[] m_charactersTextures = new Texture2D[4];
    private readonly Texture2D[] m_tabTextures = new Texture2D[4];
    private string m_rightLife = "0";
    /// <summary>
    /// Fixed screen-pixel end points for the transfer sprites. GetCurrAnimPos picks a left and a
    /// right point and swaps them according to the sign of the delta. Both right life-card points
    /// hold the same coordinates.
    /// </summary>
    private readonly Vector2 m_LeftPosLifeAnim = new Vector2(125f, 360f);
    private readonly Vector2 m_LeftPosMonAnim = new Vector2(100f, 320f);
    private readonly Vector2 m_RightPosLifeAnim1 = new Vector2(760f, 160f);
    private readonly Vector2 m_RightPosLifeAnim2 = new Vector2(760f, 160f);
    private readonly Vector2 m_RightPosMonAnim = new Vector2(760f, 160f);
    private Vector2 m_BankTextPos = new Vector2(775f, 310f);
    private Microsoft.Xna.Framework.Rectangle m_bankTexPos = new Microsoft.Xna.Framework.Rectangle(635, 5, 200, 200);
    private Microsoft.Xna.Framework.Rectangle m_currPlyNamePos = new Microsoft.Xna.Framework.Rectangle(0, 145, 130, 50);
    private Microsoft.Xna.Framework.Rectangle m_currTabTexPos = new Microsoft.Xna.Framework.Rectangle(-35, 5, 200, 200);
    private Vector2 m_leftCashPos = new Vector2(10f, 330f);
    private Vector2 m_leftLifePos = new Vector2(120f, 390f);
    private Microsoft.Xna.Framework.Rectangle m_leftLifeTexPos = new Microsoft.Xna.Framework.Rectangle(-20, 390, 160, 45);
    private Vector2 m_rightCashPos = new Vector2(775f, 310f);
    private Vector2 m_rightLifePos = new Vector2(720f, 370f);
    private Microsoft.Xna.Framework.Rectangle m_rightPlyLifeTexPos = new Microsoft.Xna.Framework.Rectangle(585, 375, 160, 45);
    private Microsoft.Xna.Framework.Rectangle m_rightPlyNamePos = new Microsoft.Xna.Framework.Rectangle(670, 145, 130, 50);
    private Microsoft.Xna.Framework.Rectangle m_rightPlyTexPos = new Microsoft.Xna.Framework.Rectangle(635, 5, 200, 200);
    /// <summary>
    /// Scratch rectangle reused in Draw, first as the bill's source cell and then as the life
    /// card's destination.
    /// </summary>
    private Microsoft.Xna.Framework.Rectangle tempRect = new Microsoft.Xna.Framework.Rectangle(0, 0, 0, 0);

    //constructor
    public Hud()
    {
        tempVector = Vector2.Zero;

        m_forceHideHUD = false;

        m_HudTimer = new FGTimer();
        m_hudElements = new List<Element>();

        //hud setup
        m_hideBank = false;

        m_TransferMode = TransferMode.eNotInTransfer;

        // load new fonts
        ContentManager content = (System.Windows.Application.Current as App).Content;

        // All HUD assets come from the App's ContentManager, so the application must be set up
        // before a Hud is constructed.
        m_funhouseFont = content.Load<SpriteFont>("fonts/Funhouse");

        m_georgiaFont = content.Load<SpriteFont>("fonts/georgia");

        // load textures
        m_bankTexture = content.Load<Texture2D>("ui/bankTab");
        // The tab and character texture arrays have four slots indexed by the enum value cast to
        // int, so Car.Color and Player.Character values must lie in 0 to 3 for SetCurrPlayer and
        // ShowNewTransferee.
        m_tabTextures[(int)Car.Color.BLUE] /*blue*/ = content.Load<Texture2D>("ui/TabBgBlue");
        m_tabTextures[(int)Car.Color.GREEN] /*green*/ = content.Load<Texture2D>("ui/TabBgGreen");
        m_tabTextures[(int)Car.Color.RED] /*red*/ = content.Load<Texture2D>("ui/TabBgRed");
        m_tabTextures[(int)Car.Color.YELLOW] /*yellow*/ = content.Load<Texture2D>("ui/TabBgYellow");

        m_charactersTextures[(int)Player.Character.kBob] /*Bob*/ = content.Load<Texture2D>("ui/TabBob");
        m_charactersTextures[(int)Player.Character.kJohn] /*John*/ = content.Load<Texture2D>("ui/TabJohn");
        m_charactersTextures[(int)Player.Character.kMary] /*Mary*/ = content.Load<Texture2D>("ui/TabMary");
        m_charactersTextures[(int)Player.Character.kRachel] /*Rachel*/ = content.Load<Texture2D>("ui/TabRachel");

        // Display names are indexed the same way as m_charactersTextures, so the same character
        // value selects both its portrait and its name.
        m_characterNames[(int)Player.Character.kBob] = Localization.Instance.GetString("S_PLYR_BOB");
        m_characterNames[(int)Player.Character.kJohn] = Localization.Instance.GetString("S_PLYR_JOHN");
        m_characterNames[(int)Player.Character.kMary] = Localization.Instance.GetString("S_PLYR_MARY");
        m_characterNames[(int)Player.Character.kRachel] = Localization.Instance.GetString("S_PLYR_RACHEL");

        m_pFlyingMoneyMultiBitmap = content.Load<Texture2D>("ui/flyingBill");

        m_pMsgBoxLeftOrange = content.Load<Texture2D>("ui/UImessageBoxLeft_Oran");
        m_pMsgBoxMidOrange = content.Load<Texture2D>("ui/UImessageBoxMid_Oran");
        m_pMsgBoxRightOrange = content.Load<Texture2D>("ui/UImessageBoxRight_Oran");

        m_pMsgBoxLeftGreen = content.Load<Texture2D>("ui/UImessageBoxLeft_Green");
        m_pMsgBoxMidGreen = content.Load<Texture2D>("ui/UImessageBoxMid_Green");
        m_pMsgBoxRightGreen = content.Load<Texture2D>("ui/UImessageBoxRight_Green");

        m_pMsgBoxLeftBlue = content.Load<Texture2D>("ui/UImessageBoxLeft_Blue");
        m_pMsgBoxMidBlue = content.Load<Texture2D>("ui/UImessageBoxMid_Blue");
        m_pMsgBoxRightBlue = content.Load<Texture2D>("ui/UImessageBoxRight_Blue");

        m_pMsgBoxLeftOrg = content.Load<Texture2D>("ui/UImessageBoxLeft");
        m_pMsgBoxMidOrg = content.Load<Texture2D>("ui/UImessageBoxMid");
        m_pMsgBoxRightOrg = content.Load<Texture2D>("ui/UImessageBoxRight");

        string lifeTexName = "ui/LogoTitle";
        // The logo suffix depends only on the two-letter UI language. Any language that is not
        // listed loads the US logo.
        switch(System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
        {
            case "fr":
                lifeTexName += "French";
                break;
            case "de":
                lifeTexName += "German";
                break;
            case "es":
                lifeTexName += "Spain";
                break;
            case "ko":
                lifeTexName += "Korean";
                break;
            case "ru":
                lifeTexName += "Russian";
                break;
            default:
                lifeTexName += "US";
                break;
        }

        m_lifeTexture = content.Load<Texture2D>(lifeTexName);

        // The HUD starts hidden. ShowHud or SetHudVisible(true) sets m_showHud, and Draw renders
        // the element list only after that.
        m_showBank = false;
        m_showHud = false;
        m_showRightPlayer = false;
        m_showCardstack = true;
    }

    /// <summary>
    /// Call only after init, which creates m_TransferQueue.
    /// </summary>
    public bool IsTransferDone()
    {
        // Also false while transfers are still queued and none has started.
        return (m_TransferMode == TransferMode.eNotInTransfer) && (m_TransferQueue.Count == 0);
    }

    public void finalize()
    {
        // With the player order gone, tick returns early, so no transfer advances until
        // SetupPlayerOrder is called again.
        m_ppPlayerOrder = null;
        SetHudVisible(false);
    }

    public void init()
    {
        m_pLeftPlayer = m_pRightPlayer = null;
        // A new queue is created here, so any transfer still queued from a previous game is
        // dropped.
        m_TransferQueue = new List<TransferStruct>();
        m_isTutorial = false;
        m_showingInfoPopup = false;

        string currencyText = Localization.Instance.GetString("S_CURRENCY");
        // Only the first character of the currency string is kept. The thousands separator string
        // is read but not stored.
        m_currency = currencyText[0];
        currencyText = Localization.Instance.GetString("S_1000_SEP");

        //set boolean values
        m_showingWeddingAnim = false;
        m_showingRetireAnim = false;
        m_showingBabyAnim = false;

        //animation values
        m_weddingAnimHeartsX = kWeddingHeartsMediumX;
        m_weddingAnimHeartsY = kWeddingHeartsMediumY;
        

        // m_rightCash is built once here and reused: ShowNewTransferee adds this same object to
        // the right tab each time it rebuilds it.
        m_rightCash = new GameOfLife.Life.UI.Text(new Vector2(-150, 205), new Vector2(300, 50), Microsoft.Xna.Framework.Color.Black, "", Text.eTextStyle.border, Text.eTextAligment.right, "Funhouse");
        m_rightLife = "0";

        m_showPlayerInfoBox = true;

        m_showingTutorial = false;
        m_DoHudOverlayDisplayCheck = false;

        // The layout must be built before the SetEnable calls below, because the buttons do not
        // exist until CreateHUDLayout creates them.
        CreateHUDLayout();
        
        // The main buttons start disabled. EnableHud, called from SetCurrPlayer, enables them for
        // a human current player.
        buttonSpin.SetEnable(false);
        buttonMap.SetEnable(false);
        buttonSTW.SetEnable(false);
        buttonInvest.SetEnable(false);
        plyButton.SetEnable(false);
    }

    /// <summary>
    /// Five seconds from now the auto-hide modes in tick scroll the bottom bar away or hand over to
    /// the tap bar.
    /// </summary>
    private void ResetHudAutoHideTimer()
    {
        m_HudTimer.start(5000);
    }

    /// <summary>
    /// ShowTutorial, ShowTutorial2, ShowTutorial3 and ShowWealthPopup follow one pattern: set
    /// m_showingTutorial, make tutorialPopup visible, set its localized text and animate it to the
    /// centre with no offset. HidePopup and hideTutorial clear the flag.
    /// </summary>
    public void ShowTutorial ()
    {
        m_showingTutorial = true;
        tutorialPopup.SetVisible(true);
        tutorialPopup.SetText(Localization.Instance.GetString("S_GAME_START_I3D"));
        tutorialPopup.StartAnimCenter(0);
    }

    public void ShowTutorial2 ()
    {
        m_showingTutorial = true;
        tutorialPopup.SetVisible(true);
        tutorialPopup.SetText(Localization.Instance.GetString("S_1st_SPIN_I3D"));
        tutorialPopup.StartAnimCenter(0);
    }

    public void ShowTutorial3 ()
    {
        m_showingTutorial = true;
        tutorialPopup.SetVisible(true);
        tutorialPopup.SetText(Localization.Instance.GetString("S_1ST_ACTION_I3D"));
        tutorialPopup.StartAnimCenter(0);

        // kHudHide also hides the FF and skip buttons, and the next tick scrolls both bars off
        // screen.
        SetHudMode(HudMode.kHudHide);
    }

    public void ShowWealthPopup ()
    {
        m_showingTutorial = true;
        tutorialPopup.SetVisible(true);
        tutorialPopup.SetText(Localization.Instance.GetString("S_SHARE_THE_WEALTH_I3D"));
        tutorialPopup.StartAnimCenter(0);
    }

    /// <summary>
    /// Requests made while skipping are dropped, not deferred. The target (160,-40) matches the top
    /// bar's starting position in the non-CJK layout.
    /// </summary>
    public void ShowTopBar (string text)
    {
        if ( SkipManager.Instance.IsSkipping() )
            return;

        topBar.StartAnimToPos(new Vector2(160, -40));
        topBar.SetText(text);
        topBar.SetVisible(true);
    }

    public bool IsPopupNextWaiting()
    {
        return m_popupNextWaiting;
    }

    public void HideTopBar(bool force = false)
    {
        if(force)
        {
            // A forced hide places the bar exactly its own height above the top edge, with no
            // animation.
            topBar.SetPos(new Vector2(topBar.GetPos().X, -topBar.GetSize().Y));
            return;
        }
        
        topBar.StartAnimUp();
    }

    /// <summary>
    /// While skipping, the text is discarded outright. If the popup is already visible and
    /// checkVisible is false, the text is replaced and the centring animation restarts.
    /// </summary>
    public void ShowPopup(string text, bool checkVisible = false, bool sue = false)
    {
        if ( SkipManager.Instance.IsSkipping() )
            return;

        if(popup.IsVisible())
        {
            if(checkVisible)
            {
                // With checkVisible set, only the newest waiting text is kept;
                // ShowNextWaitingPopup shows it later.
                m_popupNextWaiting = true;
                m_popupNextWaitingText = text;
                return;
            }
        }

        popup.SetVisible(true);
        popup.SetText(text);
        // A sue popup sits 70 pixels above the usual centre.
        popup.StartAnimCenter(sue? -70: 0);
    }

    public void ShowNextWaitingPopup()
    {
        popup.SetVisible(false);
        m_popupNextWaiting = false;
        // ShowPopup is called with checkVisible false, so the waiting text is shown even if the
        // popup counts as visible. m_popupNextWaitingText keeps its value afterward.
        ShowPopup(m_popupNextWaitingText);
    }

    /// <summary>
    /// Popups that are not visible are left alone, so calling this twice does not restart an
    /// animation that is already running.
    /// </summary>
    public void HidePopup()
    {
        m_showingTutorial = false;

        if (popup.IsVisible())
            popup.StartAnimDown();
        if (tutorialPopup.IsVisible())
            tutorialPopup.StartAnimDown();
    }

    public void ShowSpinButton()
    {
    }

    public void HideSpinButton()
    {
    }

    public void ShowMapButton()
    {
        buttonMap.SetVisible(true);
    }

    /// <summary>
    /// The "Explore" caption is a separate Text laid over buttonMap, so its wording changes here
    /// and not through the button.
    /// </summary>
    public void SetMapButtonText (string text)
    {
        m_pExploreText.SetText(text);
    }

    public void SetFFButtonText (string text)
    {
        buttonFF.SetText(text);
    }
    public void HideMapButton()
    {
        buttonMap.SetVisible(false);
    }

    /// <summary>
    /// This only records the mode; tick performs the scrolling on the following frames.
    /// </summary>
    public void SetHudMode(HudMode aMode)
    {
        m_HudMode = aMode;
        if(m_HudMode == HudMode.kHudHide)
            HideAIButtons();
    }

    public HudMode GetHudMode()
    {
        return m_HudMode;
    }

    public void Draw(SpriteBatch spriteBatch)
    {
        // While skipping, the HUD elements and transfer sprites are not drawn at all, even if
        // m_showHud is true.
        if (m_showHud && !SkipManager.Instance.IsSkipping()) 
        {
            int i;
            // Elements draw in list order, so later entries such as the FF icon appear over the
            // bars.
            for (i = 0; i < m_hudElements.Count; i++) 
            {
                m_hudElements[i].Draw(spriteBatch, Vector2.Zero);
            }
            
            //flying money animations
            if(IsInFlyingMoneyAnimPhase())
            {
                Vector2 flyingMoneyPos = GetCurrAnimPos();
                // Advances the bill sprite sheet one frame every 300 ms, cycling through 10 frames
                // of 64x32 laid out two per row: frame 5 is at (64,64).
                int frameDuration = m_TransferDuration / s_FlyingMoneyFrameTimeMs;
                const int numFrames = 10;
                // The frame comes from the whole phase time, not the tally time: at 1700 ms, 1700
                // / 300 = 5 and 5 % 10 = 5. Over the 500 to 1999 ms window, frames 1 through 6 are
                // the only ones shown.
                frameDuration %= numFrames;
                switch(frameDuration)
                {
                    case 0:
                        tempRect.X=0;
                        tempRect.Y=0;
                        tempRect.Width=64;
                        tempRect.Height=32;
                        break;
                    case 1:
                        tempRect.X=64;
                        tempRect.Y=0;
                        tempRect.Width=64;
                        tempRect.Height=32;
                        break;
                    case 2:
                        tempRect.X=0;
                        tempRect.Y=32;
                        tempRect.Width=64;
                        tempRect.Height=32;
                        break;
                    case 3:
                        tempRect.X=64;
                        tempRect.Y=32;
                        tempRect.Width=64;
                        tempRect.Height=32;
                        break;
                    case 4:
                        tempRect.X=0;
                        tempRect.Y=64;
                        tempRect.Width=64;
                        tempRect.Height=32;
                        break;
                    case 5:
                        tempRect.X=64;
                        tempRect.Y=64;
                        tempRect.Width=64;
                        tempRect.Height=32;
                        break;
                    case 6:
                        tempRect.X=0;
                        tempRect.Y=96;
                        tempRect.Width=64;
                        tempRect.Height=32;
                        break;
                    case 7:
                        tempRect.X=64;
                        tempRect.Y=96;
                        tempRect.Width=64;
                        tempRect.Height=32;
                        break;
                    case 8:
                        tempRect.X=0;
                        tempRect.Y=128;
                        tempRect.Width=64;
                        tempRect.Height=32;
                        break;
                    case 9:
                        tempRect.X=64;
                        tempRect.Y=128;
                        tempRect.Width=64;
                        tempRect.Height=32;
                        break;
                }

                // Clamps the bill's left edge at x=160 so it does not fly off past the left HUD
                // column.
                if(flyingMoneyPos.X <160)
                    flyingMoneyPos.X = 160;

                // The destination is twice the cell size, with its top-left at the clamped
                // animation point.
                spriteBatch.Draw(m_pFlyingMoneyMultiBitmap, new Microsoft.Xna.Framework.Rectangle((int)flyingMoneyPos.X, (int)flyingMoneyPos.Y, 128, 64), tempRect, Microsoft.Xna.Framework.Color.White);
            }
            
            //Life card animations
            if(IsInLifeCardAnimPhase())
            {
                // The whole logo texture serves as the flying card, drawn at 160x46 from the
                // interpolated top-left point.
                Vector2 lifeCardPos = GetCurrAnimPos();
                tempRect.X = (int)lifeCardPos.X;
                tempRect.Y = (int)lifeCardPos.Y;
                tempRect.Width = 160;
                tempRect.Height = 46;
                spriteBatch.Draw(m_lifeTexture, tempRect, Microsoft.Xna.Framework.Color.White);
            }
        }

        // The popups are drawn last, so they sit over the HUD, and they are drawn whatever
        // m_showHud is and even while skipping.
        popup.Draw(spriteBatch, Vector2.Zero);
        tutorialPopup.Draw(spriteBatch, Vector2.Zero);
    }

    /// <summary>
    /// Only the first 1500 ms of the 2000 ms life-card phase draws a card; for the last 500 ms
    /// nothing is drawn.
    /// </summary>
    private bool IsInLifeCardAnimPhase()
    {
        if(!IsInLifeCardTransfer())
            return false;

        return (m_TransferDuration >= s_LifeCardAnimStartMs &&
            m_TransferDuration < s_LifeCardAnimEndMs);
    }

    /// <summary>
    /// Returns the top-left point of the sprite that is in flight, or Vector2.Zero when neither the
    /// life-card window nor the money window is active. X moves linearly from source to destination
    /// over 1500 ms, and Y moves linearly with a sine lift subtracted.
    /// </summary>
    private Vector2 GetCurrAnimPos()
    {
        bool lifeAnimPhase = IsInLifeCardAnimPhase();
        bool monAnimPhase = IsInFlyingMoneyAnimPhase();
        if(lifeAnimPhase || monAnimPhase)
        {
            // A positive delta means the current player gains, so the sprite travels from the
            // right (bank or other player) to the left tab.
            bool movingRight = (m_CurrPlayerTransferDelta > 0);
            Vector2 rightPos;
            Vector2 leftPos;
            if(lifeAnimPhase)
            {
                leftPos = m_LeftPosLifeAnim;
                // The two right-hand life-card points hold the same coordinates, so bank and
                // player card flights end at the same place.
                rightPos = IsInTransferWithBank() ? m_RightPosLifeAnim1 : m_RightPosLifeAnim2;
            }
            else
            {
                leftPos = m_LeftPosMonAnim;
                rightPos = m_RightPosMonAnim;
            }

            Vector2 sourcePos;
            Vector2 destPos;
            if(movingRight)
            {
                sourcePos = rightPos;
                destPos = leftPos;
            }
            else
            {
                sourcePos = leftPos;
                destPos = rightPos;
            }

            const double kAmplitude = 20.0;

            double pi = System.Math.PI;
            // Time is measured from the start of the animation phase: life cards from 0 ms, money
            // from 500 ms. Both use the same 1500 ms path length.
            int animDuration = m_TransferDuration - (lifeAnimPhase ? s_LifeCardAnimStartMs : s_MoneyAnimStartMs);
            double t = (double)animDuration;

            // Same value as s_SingleTransferAnimDurationMs and s_MoneyTallyDurationMs, so the
            // flight lasts exactly as long as the tally.
            const int kDuration = 1500;

            // The sine runs across half a period over 1500 ms, so the sprite rises by up to 20
            // pixels at mid-flight, 750 ms, and lands back on the straight line.
            double y = t * pi / (double)(kDuration);
            double v = System.Math.Sin(y); //This is [-1,1];
            double amp = kAmplitude;

            // At 750 ms a move from Y=320 to Y=160 gives -80 minus 20 for the arc, so the sprite
            // sits at Y=220.
            int yOut = (int) (animDuration * (destPos.Y - sourcePos.Y) /
                (float)(kDuration) - (v * amp));

            //interpolate points
            Vector2 result = Vector2.Zero;
            // Example: a bill from (100,320) to (760,160) at 750 ms has X = 100 + 660 * 750 / 1500
            // = 430.
            result.X = sourcePos.X + (destPos.X - sourcePos.X) * animDuration / (float)(kDuration);
            result.Y = sourcePos.Y + yOut;
            return result;
        }
        return Vector2.Zero;
    }

    /// <summary>
    /// The bill flies in exactly the window where the cash tally runs, from 500 to 1999 ms of a
    /// cash transfer phase.
    /// </summary>
    private bool IsInFlyingMoneyAnimPhase()
    {
        return IsInMoneyTransferTallyingPhase();
    }

    /// <summary>
    /// position.X is treated as the right edge: the measured string width is subtracted before
    /// drawing, so text of any length ends at the same X.
    /// </summary>
    void DrawRight(Vector2 position, string text, SpriteFont font, SpriteBatch spriteBatch, Microsoft.Xna.Framework.Color color)
    {
        Vector2 stringWidth = font.MeasureString(text);
        tempVector.X = position.X - stringWidth.X;
        tempVector.Y = position.Y;
        spriteBatch.DrawString(font, text, tempVector, color);
    }
    /// <summary>
    /// Centres the text horizontally inside the rectangle and aligns it to the rectangle's top
    /// edge, always in white.
    /// </summary>
    void DrawCentered(Microsoft.Xna.Framework.Rectangle rectangle, string text, SpriteFont font, SpriteBatch spriteBatch)
    {
        Vector2 stringWidth = font.MeasureString(text);
        tempVector.X = rectangle.X + (rectangle.Width / 2 - stringWidth.X / 2);
        tempVector.Y = rectangle.Y;
        spriteBatch.DrawString(font, text, tempVector, Microsoft.Xna.Framework.Color.White);
    }
    /// <summary>
    /// Left-aligned form of the outlined text helper.
    /// </summary>
    void DrawTextWithBorder(SpriteBatch spriteBatch, SpriteFont font, string text, Vector2 pos)
    {
        DrawTextWithBorder(spriteBatch, font, text, pos, false);
    }

    /// <summary>
    /// Draws eight white copies offset by 2 pixels in every direction, then the black text on top,
    /// which gives a 2-pixel outline. The black copy has to come last. pos + tempVector is
    /// evaluated before DrawRight reuses tempVector.
    /// </summary>
    void DrawTextWithBorder(SpriteBatch spriteBatch, SpriteFont font, string text, Vector2 pos, bool right)
    {
        
        if (right)
        {
            tempVector.X = 2;
            tempVector.Y = 0;
            DrawRight(pos + tempVector, text, font, spriteBatch, Microsoft.Xna.Framework.Color.White);

            tempVector.X = -2;
            tempVector.Y = 0;
            DrawRight(pos + tempVector, text, font, spriteBatch, Microsoft.Xna.Framework.Color.White);

            tempVector.X = 0;
            tempVector.Y = 2;
            DrawRight(pos + tempVector, text, font, spriteBatch, Microsoft.Xna.Framework.Color.White);

            tempVector.X = 0;
            tempVector.Y = -2;
            DrawRight(pos + tempVector, text, font, spriteBatch, Microsoft.Xna.Framework.Color.White);

            tempVector.X = 2;
            tempVector.Y = 2;
            DrawRight(pos + tempVector, text, font, spriteBatch, Microsoft.Xna.Framework.Color.White);

            tempVector.X = -2;
            tempVector.Y = -2;
            DrawRight(pos + tempVector, text, font, spriteBatch, Microsoft.Xna.Framework.Color.White);

            tempVector.X = -2;
            tempVector.Y = 2;
            DrawRight(pos + tempVector, text, font, spriteBatch, Microsoft.Xna.Framework.Color.White);

            tempVector.X = 2;
            tempVector.Y = -2;
            DrawRight(pos + tempVector, text, font, spriteBatch, Microsoft.Xna.Framework.Color.White);

            DrawRight(pos, text, font, spriteBatch, Microsoft.Xna.Framework.Color.Black);
        }
        else
        {
            tempVector.X = 2;
            tempVector.Y = 0;
            spriteBatch.DrawString(font, text, pos + tempVector, Microsoft.Xna.Framework.Color.White);

            tempVector.X = -2;
            tempVector.Y = 0;
            spriteBatch.DrawString(font, text, pos + tempVector, Microsoft.Xna.Framework.Color.White);

            tempVector.X = 0;
            tempVector.Y = 2;
            spriteBatch.DrawString(font, text, pos + tempVector, Microsoft.Xna.Framework.Color.White);

            tempVector.X = 0;
            tempVector.Y = -2;
            spriteBatch.DrawString(font, text, pos + tempVector, Microsoft.Xna.Framework.Color.White);

            tempVector.X = 2;
            tempVector.Y = 2;
            spriteBatch.DrawString(font, text, pos + tempVector, Microsoft.Xna.Framework.Color.White);

            tempVector.X = -2;
            tempVector.Y = -2;
            spriteBatch.DrawString(font, text, pos + tempVector, Microsoft.Xna.Framework.Color.White);

            tempVector.X = -2;
            tempVector.Y = 2;
            spriteBatch.DrawString(font, text, pos + tempVector, Microsoft.Xna.Framework.Color.White);

            tempVector.X = 2;
            tempVector.Y = -2;
            spriteBatch.DrawString(font, text, pos + tempVector, Microsoft.Xna.Framework.Color.White);

            spriteBatch.DrawString(font, text, pos, Microsoft.Xna.Framework.Color.Black);
        }
    }
    /// <summary>
    /// Sets the enabled state and the faded look of the bottom bar controls for the player on the
    /// current tab. SetCurrPlayer calls it with true only for human players.
    /// </summary>
    public void EnableHud(bool aEnable)
    {
        m_HudEnabled = aEnable;

        // Enabled is opaque white. Disabled halves every channel, alpha included, so images and
        // text dim to 128.
        Microsoft.Xna.Framework.Color enabledColor  = new Microsoft.Xna.Framework.Color(255,255,255,255);
        Microsoft.Xna.Framework.Color disabledColor = new Microsoft.Xna.Framework.Color(128,128,128,128);
        Microsoft.Xna.Framework.Color newColor;
        
        if(m_HudEnabled)
        {
            newColor = enabledColor;
        }
        else
        {
            newColor = disabledColor;
        }

        // Both flags stay false if the tab's slot is empty, so share-the-wealth and invest are
        // then disabled even when the HUD is enabled.
        bool bShareWealth = false;
        bool bFinancialActivity = false;

        // Assumes SetupPlayerOrder has run and the tab index is valid; the null check only covers
        // an empty slot.
        Player player = m_ppPlayerOrder[m_CurrTopTabIndex];
        if(player != null)
        {
            bShareWealth = (player.getShareTheWealthCards().Count != 0);
            bFinancialActivity = (player.inGame());
        }

        // Spin, map and the player button follow the HUD flag alone; share-the-wealth also needs
        // cards, and invest also needs the player still in the game.
        buttonSpin.SetEnable(m_HudEnabled);
        buttonMap.SetEnable(m_HudEnabled);
        buttonSTW.SetEnable(m_HudEnabled && bShareWealth);
        buttonInvest.SetEnable(m_HudEnabled && bFinancialActivity);
        plyButton.SetEnable(m_HudEnabled);

        //fade infobox colours.
        infoButton.SetColor(newColor);
		// The explore caption's alpha becomes 255 or 128 in step with the colour tint.
		m_pExploreText.SetTextAlpha(newColor.A);
        // The invest label dims unless the HUD is enabled and the player is still in the game.
        if(m_HudEnabled && bFinancialActivity != false)
			m_pInvestLabel.SetTextAlpha(255);
        else
			m_pInvestLabel.SetTextAlpha(128);

        buttonMap.SetImgColour(newColor);
        buttonSpin.SetImgColour(newColor);

        // The share-the-wealth icon stays grey whenever the player has no cards, even while the
        // HUD is enabled.
        if (bShareWealth)
            m_pMoneyButtonImage.SetColor(newColor);
        else
            m_pMoneyButtonImage.SetColor(disabledColor);

    }

    //create all the hud layout and enable 
    private void CreateHUDLayout()
    {
        // Builds every HUD element, attaches most of them to bottomElem and adds the top-level
        // ones to m_hudElements. It must run before anything touches the buttons, popups or
        // labels.
        Microsoft.Xna.Framework.Color baseTextColour = Microsoft.Xna.Framework.Color.Black;

        // create the FF button
        buttonFF = new Button(new Vector2(545,280), new Vector2(270,80), Microsoft.Xna.Framework.Color.White, Microsoft.Xna.Framework.Color.White, Localization.Instance.GetString("S_FAST_FORWARD"), "ui/button_hud", "", GameOfLife.Life.UI.Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaVerySmall");
        buttonFF.SetTextOffset(new Vector2(0,25));
        buttonFF.SetVisible(false);

        string skipTex = "ui/UISkipButton";
        string pauseTex = "ui/UIPauseButton";
        string bankTex = "ui/LogoTitle";
        string moneyTex = "ui/stwCardPay";
        // The full culture name selects the language suffix for the skip and pause images, the
        // logo shown beside the life count, and the share-the-wealth card image, which is euro or
        // pound for some cultures and otherwise the default set before the switch.
        switch (System.Threading.Thread.CurrentThread.CurrentUICulture.Name)
        {
            case "pt-BR":
                skipTex += "BR";
                pauseTex += "BR";
                bankTex += "US";                
                break;
            case "zh-CN":
                skipTex += "CN";
                pauseTex += "CN";
                bankTex += "US";
                break;
            case "de-DE":
                skipTex += "DE";
                pauseTex += "DE";
                bankTex += "German";
                moneyTex = "ui/stwCardEuro";
                break;
            case "en-EN":
                skipTex += "EN";
                pauseTex += "EN";
                bankTex += "US";
                moneyTex = "ui/stwCardPound";
                break;
            case "en-GB":
                skipTex += "EN";
                pauseTex += "EN";
                bankTex += "US";
                moneyTex = "ui/stwCardPound";
                break;
            case "en-US":
                skipTex += "EN";
                pauseTex += "EN";
                bankTex += "US";
                break;
            case "es-ES":
                skipTex += "ES";
                pauseTex += "ES";
                bankTex += "Spain";
                moneyTex = "ui/stwCardEuro";
                break;
            case "es-CO":
                skipTex += "ES";
                pauseTex += "ES";
                bankTex += "Spain";
                break;
            case "fr-FR":
                skipTex += "FR";
                pauseTex += "FR";
                bankTex += "French";
                // French uses the euro card unless LifeEngine reports Canada, in which case the
                // default card set before the switch stays.
                if(!LifeEngine.Instance.IsCanada())
                    moneyTex = "ui/stwCardEuro";
                break;
            case "it-IT":
                skipTex += "IT";
                pauseTex += "IT";
                bankTex += "US";
                moneyTex = "ui/stwCardEuro";
                break;
            case "ja-JP":
                skipTex += "JP";
                bankTex += "US";
                pauseTex += "JP";
                break;
            case "ko-KR":
                skipTex += "KO";
                pauseTex += "KO";
                bankTex += "Korean";
                break;
            case "pt-PT":
                skipTex += "PG";
                pauseTex += "PG";
                bankTex += "US";
                moneyTex = "ui/stwCardEuro";
                break;
            case "pl-PL":
                skipTex += "PL";
                pauseTex += "PL";
                bankTex += "US";
                break;
            case "ru-RU":
                skipTex += "RU";
                pauseTex += "RU";
                bankTex += "Russian";
                break;
            case "zh-TW":
            case "zh-HK":
                skipTex += "TW";
                pauseTex += "TW";
                bankTex += "US";
                break;
            // Any culture that is not listed falls back to the English skip and pause images and
            // the US logo, with the default card.
            default:
                skipTex += "EN";
                pauseTex += "EN";
                bankTex += "US";                
                break;
        }

        //create skip button
        buttonSkip = new Button(new Vector2(655,440), new Vector2(145,40), Microsoft.Xna.Framework.Color.White, Microsoft.Xna.Framework.Color.Red, "", skipTex, "", Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall");
        buttonSkip.SetVisible(false);

        //create pause button
        buttonPause = new Button(new Vector2(0, 0), new Vector2(160, 40), Microsoft.Xna.Framework.Color.White, Microsoft.Xna.Framework.Color.Red, "", pauseTex, "", Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.left, "georgia");

        //create top bar info
        if (
            (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "pl-PL") ||
            (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ja-JP") ||
            (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ko-KR") ||
            (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "zh-CN") ||
            (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "zh-TW") 
            )
        {
            // Polish, Japanese, Korean and Simplified and Traditional Chinese get a larger top bar
            // with a Helvetica font. The other cultures use the smaller bar that ShowTopBar
            // animates to (160,-40).
            topBar = new UI.CustomElement(new Vector2(140, -25), new Vector2(500, 160), Microsoft.Xna.Framework.Color.Black, "", "ui/popupYellow", Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.centerHV, "helveticaSmall", "", true);
            popup = new UI.CustomElement(new Vector2(180, 120), new Vector2(440, 96), Microsoft.Xna.Framework.Color.Black, "", "ui/popupYellow", Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.centerHV, "helvetica");
        }else{
            topBar = new UI.CustomElement(new Vector2(160, -40), new Vector2(460, 140), Microsoft.Xna.Framework.Color.Black, "", "ui/popupYellow", Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.centerHV, "font_hud");
            popup = new UI.CustomElement(new Vector2(180, 120), new Vector2(440, 96), Microsoft.Xna.Framework.Color.Black, "", "ui/popupYellow", Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.centerHV, "georgiaSmall");
        }
        // The top bar starts hidden and appears when ShowTopBar makes it visible.
        topBar.SetVisible(false);
        // The popup resizes to its text and waits at y=480 until ShowPopup makes it visible and
        // animates it.
        popup.SetPopup(true);
        popup.SetSizeToContent(true);
        popup.SetVisible(false);
        popup.SetPos(new Vector2(180,480));

        //centred visible popup
        tutorialPopup = new UI.CustomElement(new Vector2(150, 180), new Vector2(500, 420), Microsoft.Xna.Framework.Color.Black, "", "ui/ChoosePopup", Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.centerHV, "helvetica", Resources.localization.S_TUTORIAL_LABEL);
        tutorialPopup.SetPopup(true);
        tutorialPopup.SetVisible(false);

        //bottom buttons on the player side
        plyButton = new UI.Button(new Vector2(180,22), new Vector2(75,75), Microsoft.Xna.Framework.Color.White, Microsoft.Xna.Framework.Color.White, "", "", "", Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall");

        //page pointers
        bottomElem = new UI.HUDPage(new Vector2(0,345), new Vector2(800,180));
        bottomElem.AddChild(plyButton);

        // The bank tab shares the right-player tab's position and starts hidden. ShowNewTransferee
        // shows one of the two and hides the other.
        bankElem = new Element(new Vector2(635,5), new Vector2(150,150));
        bankElem.AddChild(new UI.Image(new Vector2(0,0), new Vector2(200,200), "ui/bankTab", Image.eImageStyle.normal));
        bankElem.AddChild(new UI.Text(new Vector2(0,205), new Vector2(150,50), Microsoft.Xna.Framework.Color.Black, m_bank, Text.eTextStyle.border, Text.eTextAligment.right, "Funhouse"));
        bankElem.SetVisible(false);

        // The bank and right-player tabs are added to the list first, so the later bars draw over
        // them.
        m_hudElements.Add(bankElem);

        m_rightPlayer = new Element(new Vector2(635, 5), new Vector2(150, 150));
        m_rightPlayer.SetVisible(false);

        m_hudElements.Add(m_rightPlayer);

        // The bar frame is three images: the left cap spans 149 to 181 and overlaps the middle
        // piece that starts at 177, and the middle piece ends at 633, where the right cap begins.
        bottomElem.AddChild(new UI.Image(new Vector2(149, 0), new Vector2(32, 180), "ui/HUDLeft", Image.eImageStyle.normal));
        bottomElem.AddChild(new UI.Image(new Vector2(177, 0), new Vector2(456, 180), "ui/HUDMid", Image.eImageStyle.normal));
        bottomElem.AddChild(new UI.Image(new Vector2(633, 0), new Vector2(32, 180), "ui/HUDRight", Image.eImageStyle.normal));

        buttonInvest = new Button(new Vector2(380,18), new Vector2(152,54), new Microsoft.Xna.Framework.Rectangle(380,18,142,34), Microsoft.Xna.Framework.Color.White, Microsoft.Xna.Framework.Color.White, "", "ui/HUDTabPurple", "", Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall");
        bottomElem.AddChild(buttonInvest);
        buttonSTW = new Button(new Vector2(516,18), new Vector2(132,54), new Microsoft.Xna.Framework.Rectangle(506,18,142,34), Microsoft.Xna.Framework.Color.White, Microsoft.Xna.Framework.Color.White, "", "ui/HUDTabGreen", "", Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall");
        bottomElem.AddChild(buttonSTW);

        // Japanese, Korean and Simplified Chinese get a plain bold font for the invest label.
        // Other cultures get the bordered Funhouse style.
        if ((System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ja-JP") ||
            (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ko-KR") ||
            (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "zh-CN"))
        {
            m_pInvestLabel = new GameOfLife.Life.UI.Text(new Vector2(362, 20), new Vector2(192, 50), Microsoft.Xna.Framework.Color.Black, Localization.Instance.GetString("S_INVEST"), Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmallBold");            
        }
        else
        {
            m_pInvestLabel = new GameOfLife.Life.UI.Text(new Vector2(362, 20), new Vector2(192, 50), Microsoft.Xna.Framework.Color.Black, Localization.Instance.GetString("S_INVEST"), Text.eTextStyle.border, Text.eTextAligment.center, "funhouse_hud");
        }

        // EnableHud and tick switch this image between full and dimmed colour depending on whether
        // the player has share-the-wealth cards.
        m_pMoneyButtonImage = new UI.Image(new Vector2(550,3), new Vector2(64,64), moneyTex, Image.eImageStyle.normal);
        bottomElem.AddChild(m_pMoneyButtonImage);
        bottomElem.AddChild(m_pInvestLabel);

        //avatar tabs
        m_currTabBg = new UI.Image(new Vector2(155, 23), new Vector2(110, 110), "ui/TabBgRed", Image.eImageStyle.normal);
        bottomElem.AddChild(m_currTabBg);
        m_currTabPly = new UI.Image(new Vector2(155, 23), new Vector2(110, 110), "ui/TabBob", Image.eImageStyle.normal);
        bottomElem.AddChild(m_currTabPly);

        infoButton = new UI.Image(new Vector2(260, 63), new Vector2(48, 48), "ui/HUD_InfoButton", Image.eImageStyle.normal);
        bottomElem.AddChild(infoButton);

        //info board
        bottomElem.AddChild(new UI.Image(new Vector2(257, 22), new Vector2(10, 108), "ui/HUDInfoBoxLeft", Image.eImageStyle.normal));
        bottomElem.AddChild(new UI.Image(new Vector2(267, 22), new Vector2(110, 108), "ui/HUDInfoBoxMid", Image.eImageStyle.normal));
        bottomElem.AddChild(new UI.Image(new Vector2(377, 22), new Vector2(10, 108), "ui/HUDInfoBoxRight", Image.eImageStyle.normal));

        // "Bob", "$10,000" and "life" are placeholder texts that SetCurrPlayer and
        // UpdatePlayerStats replace.
        m_playerName = new UI.Text(new Vector2(265, 17), new Vector2(150, 50), Microsoft.Xna.Framework.Color.Black, "Bob", Text.eTextStyle.normal, Text.eTextAligment.left, "helveticaSmall");

        bottomElem.AddChild(m_playerName);

        m_leftCash = new UI.Text(new Vector2(260,50), new Vector2(190,50), baseTextColour, "$10,000", Text.eTextStyle.normal, Text.eTextAligment.left, "helveticaSmall");
        bottomElem.AddChild(m_leftCash);

        // The logo chosen by culture above sits in front of the life-card count label.
        bottomElem.AddChild(new UI.Image(new Vector2(245,95), new Vector2(110,28), bankTex, Image.eImageStyle.normal));

        m_leftLife = new UI.Text(new Vector2(338,82), new Vector2(105,50), baseTextColour, "life", Text.eTextStyle.normal, Text.eTextAligment.left, "helveticaSmall");
        bottomElem.AddChild(m_leftLife);

        //spinner
        buttonSpin = new UI.Button(new Vector2(400,45), new Vector2(96,96), new Microsoft.Xna.Framework.Rectangle(410,55,86,86), Microsoft.Xna.Framework.Color.White, Microsoft.Xna.Framework.Color.White, "", "ui/smlSpinnerUI", "", Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall");
        bottomElem.AddChild(buttonSpin);

        buttonMap = new UI.Button(new Vector2(550,60), new Vector2(96,96), Microsoft.Xna.Framework.Color.White, Microsoft.Xna.Framework.Color.White, "", "ui/HUDExplore", "", Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall");
        bottomElem.AddChild(buttonMap);

        if ((System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ja-JP") ||
            (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ko-KR") ||
            (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "zh-CN"))
        {
            m_pExploreText = new UI.Text(new Vector2(514, 97), new Vector2(128, 40), Microsoft.Xna.Framework.Color.Black, Localization.Instance.GetString("S_I3D_EXPLORE"), Text.eTextStyle.normal, Text.eTextAligment.center, "funhouse_hud_bold");
        }
        else
        {
            m_pExploreText = new UI.Text(new Vector2(514, 97), new Vector2(128, 40), Microsoft.Xna.Framework.Color.Black, Localization.Instance.GetString("S_I3D_EXPLORE"), Text.eTextStyle.border, Text.eTextAligment.center, "funhouse_hud");
        }

        bottomElem.AddChild(m_pExploreText);

        // The message box is three pieces, 16 + 390 + 16 = 422 pixels wide, from x=190 to x=612.
        // SetMessage retextures all three together.
        m_pMsgBoxLeft = new UI.Image(new Vector2(190, 100), new Vector2(16, 48), "ui/UImessageBoxLeft", Image.eImageStyle.normal);
        m_pMsgBoxMid = new UI.Image(new Vector2(206, 100), new Vector2(390, 48), "ui/UImessageBoxMid", Image.eImageStyle.normal);
        m_pMsgBoxRight = new UI.Image(new Vector2(596, 100), new Vector2(16, 48), "ui/UImessageBoxRight", Image.eImageStyle.normal);

        m_pMessageLabel = new UI.Text(new Vector2(0, 103), new Vector2(415, 40), Microsoft.Xna.Framework.Color.Black, "", Text.eTextStyle.normal, Text.eTextAligment.center, "font_hud");

        // The message stays on one line and scrolls instead of wrapping, and it is positioned in
        // screen space, not relative to a parent.
        m_pMessageLabel.SetWrap(false);
        m_pMessageLabel.SetScrollable(true);
        m_pMessageLabel.SetIgnoreParentPos(true);
        // The message label clips to a 415-pixel-wide strip. Its height reuses the value 40, which
        // is also the hearts Y offset.
        Viewport v = new Viewport(195, 440, 415, kWeddingHeartsMediumY);
        m_pMessageLabel.SetViewport(v);

        // The tap bar starts at y=500 and scrolls on and off through the modes in tick. Tapping it
        // calls OnTapToPlayClick.
        m_TapToPlay = new HUDTapToPlay(new Vector2(0, 0 + 500), new Vector2(800, 130));
        m_TapToPlay.SetOnClick(OnTapToPlayClick);

        //create ff icon
        m_ffImage = new UI.Image(new Vector2(384, 224), new Vector2(32, 32), "ui/fastForward", Image.eImageStyle.normal);
        m_ffImage.SetFlick(true);
        m_ffImage.SetVisible(false);

        // The top bar, the tap bar and the bottom bar go into the update and draw list after the
        // tabs, so they draw above them.
        m_hudElements.Add(topBar);
        m_hudElements.Add(m_TapToPlay);
        m_hudElements.Add(bottomElem);

        //Cache these elements because they get out of sync with the hud page if we do partial memory destruction.
        m_hudElements.Add(buttonFF);
        m_hudElements.Add(buttonSkip);
        m_hudElements.Add(buttonPause);
        m_hudElements.Add(m_ffImage);
    }

    /// <summary>
    /// Only the two bars are hidden; m_showHud stays set, so the other list elements keep drawing.
    /// </summary>
    public void HideHud()
    {
        bottomElem.SetVisible(false);
        m_TapToPlay.SetVisible(false);
    }

    /// <summary>
    /// Same effect as HideAIOverlay; SetHudMode calls this one whenever it switches to kHudHide.
    /// </summary>
    public void HideAIButtons()
    {
        buttonFF.SetVisible(false);
        buttonSkip.SetVisible(false);
    }

    public void ShowHud()
    {
        // This also re-shows both bars after HideHud, though their on-screen position still
        // follows the mode in tick.
        m_showHud = true;
        bottomElem.SetVisible(true);
        m_TapToPlay.SetVisible(true);
    }

    /// <summary>
    /// Callback set on m_TapToPlay in CreateHUDLayout. It re-enables spinning for the current tab's
    /// player and for the shared Spinner, so m_CurrTopTabIndex must be valid when the bar is
    /// tapped.
    /// </summary>
    void OnTapToPlayClick()
    {
        // Tapping takes the mode that m_TapToPlay was given, so an auto-hide tap-to-play returns
        // to auto-hide rather than normal.
        m_HudMode = m_TapToPlay.GetNextMode();
        m_ppPlayerOrder[m_CurrTopTabIndex].SetSpinEnabled(true);
        Spinner.Instance.SetEnable(true);
        // The game state only moves forward when it is waiting for this tap.
        if(LifeEngine.Instance.Game.GetCurrState() == ModeGame.State.kWaitForPlayerTap) 
            LifeEngine.Instance.Game.setCurrState(ModeGame.State.kStateChoosePath);
    }

    public void SetHudVisible(bool val)
    {
        // While skipping, visibility requests are dropped, so the HUD keeps its state from before
        // the skip.
        if(m_showHud == val)
            return;
        if ( SkipManager.Instance.IsSkipping() )
            return;
        m_showHud = val;
    }

    public void SetCardstackVisible(bool val)
    {
        m_showCardstack = val;
    }

    //------------------------------------------------------------
    public void ShowAIOverlay(bool ffActive)
    {
        buttonFF.SetVisible(true);
        buttonSkip.SetVisible(true);
    }

    public void HideAIOverlay()
    {
         buttonFF.SetVisible(false);
        buttonSkip.SetVisible(false);
    }

    public void ShowFFOverlay()
    {
		m_ffImage.SetVisible(true);
    }

    public void HideFFOverlay()
    {
		m_ffImage.SetVisible(false);
    }

    /// <summary>
    /// True while any transfer is active, unless setforceHideHUD(true) was called.
    /// </summary>
    private bool IsHudOverlayReqd()
    {
        return (IsInTransfer() && (!m_forceHideHUD));
    }

    /// <summary>
    /// Records the start value now and queues the animation. The player's tab, the bank tab and the
    /// tally appear only once the queue reaches this entry.
    /// </summary>
    public int EnterMoneyTransferWithBank(Player.Character playerInTransfer, int playerCashDelta, bool cashAlreadyTransferred)
    {
        int playerInTransferIndex = GetPlayerIndex(playerInTransfer);
        // The start value is the cash before this transfer. When the cash has already moved, the
        // delta is backed out: cash 8000 after a delta of +2000 gives a start of 6000, and the
        // tally counts up to 8000.
        m_TransferPlayerCashStartValues[playerInTransferIndex] = cashAlreadyTransferred ? m_ppPlayerOrder[playerInTransferIndex].getCash() - playerCashDelta : m_ppPlayerOrder[playerInTransferIndex].getCash(); // To get around the bug caused by destroyAllPopups

        // The delegate and packed parameters are called later by DoNextTransfer;
        // _EnterMoneyTransferWithBank unpacks them in the same order.
        Func<int[],int> transferFunc = _EnterMoneyTransferWithBank;
        TransferStruct transfer = new TransferStruct();
        transfer.func = transferFunc;
        // Parameters are packed as ints for the queued entry: character, delta, and 1 or 0 for the
        // already-transferred flag.
        transfer.pParams = new int[] { (int)playerInTransfer, playerCashDelta, cashAlreadyTransferred ? 1:0};
        m_TransferQueue.Add(transfer);
        // The caller gets the full cash phase length (2500 ms) to wait on, even though the
        // animation only starts when the queue reaches this entry.
        return s_MoneyAnimPhaseTimeMs;
    }

    public int EnterLifeCardTransferWithPlayer(Player.Character otherPlayerInTransfer, bool currPlayerGainsCard, int cardVal, bool cardAlreadyTransferred)
    {
        int transfereePlayerIndex = GetPlayerIndex(otherPlayerInTransfer);
        int currPlayerTransferDelta = currPlayerGainsCard ? 1 : -1;
        // Life card counts are captured now, when the call is made, not when the queued entry
        // runs. A later queued life card transfer overwrites them.
        m_PreTransferCurrPlayerLifeCards = m_ppPlayerOrder[m_CurrTopTabIndex].getNumLifeCards();
        m_PreTransferTransfereeLifeCards = m_ppPlayerOrder[transfereePlayerIndex].getNumLifeCards();
        if (cardAlreadyTransferred) // destroyAllPopups can stuff up the cached transfer info so we get the current right away here
        {
            // Backs out a transfer that has already happened. If the current player gained a card
            // (delta +1), the card count before the transfer was one lower and the other player's
            // was one higher.
            m_PreTransferCurrPlayerLifeCards -= currPlayerTransferDelta;
            m_PreTransferTransfereeLifeCards += currPlayerTransferDelta;
        }
        Func<int[],int> transferFunc = _EnterLifeCardTransferWithPlayer;
        TransferStruct transfer = new TransferStruct();
        transfer.func = transferFunc;
        transfer.pParams = new int[] {(int)otherPlayerInTransfer, currPlayerGainsCard ? 1:0, cardVal, cardAlreadyTransferred?1:0};
        m_TransferQueue.Add(transfer);
        // Returns 0, unlike the bank version, so the caller is given no wait time for this
        // animation.
        return 0;
    }

    /// <summary>
    /// Cards from the bank always go to the current player, so an already moved card is backed out
    /// as one fewer. Unlike the player version, this returns the full 2000 ms life-card phase as
    /// the wait time.
    /// </summary>
    public int EnterLifeCardTransferFromBank(int cardVal, bool cardAlreadyTransferred)
    {
        m_PreTransferCurrPlayerLifeCards = m_ppPlayerOrder[m_CurrTopTabIndex].getNumLifeCards();
        if (cardAlreadyTransferred) // destroyAllPopups can stuff up the cached transfer info so we get the current right away here
        {
            m_PreTransferCurrPlayerLifeCards -= 1;
        }

        Func<int[],int> transferFunc = _EnterLifeCardTransferFromBank;
        TransferStruct transfer = new TransferStruct();
        transfer.func = transferFunc;
        transfer.pParams = new int[] {cardVal, cardAlreadyTransferred ? 1:0};
        m_TransferQueue.Add(transfer);
        return s_LifeAnimPhaseTimeMs;
    }

    public int EnterMoneyTransferWithPlayer(Player.Character otherPlayerInTransfer, int currPlayerCashDelta, bool cashAlreadyTransferred)
    {
        int otherPlayerIndex = GetPlayerIndex(otherPlayerInTransfer);
        // Nothing is recorded or queued unless the character is in the current player order.
        if(otherPlayerIndex >= 0)
        {
            m_TransfereePlayerIndex = otherPlayerIndex;
            m_CurrPlayerTransferDelta = currPlayerCashDelta;
            // The current player's and the other player's start values move in opposite
            // directions. With cash already moved and a delta of -500, the current player's start
            // is cash+500 and the other player's start is cash-500.
            m_TransferPlayerCashStartValues[m_CurrTopTabIndex] = cashAlreadyTransferred ? m_ppPlayerOrder[m_CurrTopTabIndex].getCash() - currPlayerCashDelta : m_ppPlayerOrder[m_CurrTopTabIndex].getCash(); // To  get around the destroyAllPopups bug
            m_TransferPlayerCashStartValues[m_TransfereePlayerIndex] = cashAlreadyTransferred ? m_ppPlayerOrder[m_TransfereePlayerIndex].getCash() + currPlayerCashDelta : m_ppPlayerOrder[m_TransfereePlayerIndex].getCash(); // To  get around the destroyAllPopups bug

            // The start values above are captured at call time, before any earlier queued transfer
            // has finished, and the tally later counts from them.
            Func<int[],int> transferFunc = _EnterMoneyTransferWithPlayer;
            TransferStruct transfer = new TransferStruct();
            transfer.func = transferFunc;
            transfer.pParams = new int[] {(int)otherPlayerInTransfer, currPlayerCashDelta, cashAlreadyTransferred ? 1:0};
            m_TransferQueue.Add(transfer);
            return s_MoneyAnimPhaseTimeMs;
        }
        // An unknown character queues nothing and returns 0.
        return 0;
    }
    
    public int EnterMoneyTransferWithAllPlayers(int cashPayAmtForEachOpposingPlayer, bool payPerChild)
    {
        // Pass one only counts payers so that -1 can be returned when nobody pays. The queued
        // entry builds the list again when it runs, so a change in players' children between now
        // and then changes who pays.
        m_NumAllPlayersLeftToPay = 0;
        int i;
        for(i = 0; i < m_NumTabs; i++)
        {
            if(i != m_CurrTopTabIndex)
            {
                if (!payPerChild || m_ppPlayerOrder[i].getNumChildren() != 0)
                {
                    m_AllPlayersPaying[m_NumAllPlayersLeftToPay] = m_ppPlayerOrder[i].getCharacter();
                    ++m_NumAllPlayersLeftToPay;
                }
            }

        }
        // -1 means no transfer was queued. With payPerChild, no opposing player has children.
        if(m_NumAllPlayersLeftToPay == 0)
            return -1;

        // cache the starting values
        for(i=0; i < m_NumTabs; i++)
            m_TransferPlayerCashStartValues[i] = m_ppPlayerOrder[i].getCash();

        Func<int[],int> transferFunc = _EnterMoneyTransferWithAllPlayers;
        TransferStruct transfer = new TransferStruct();
        transfer.func = transferFunc;
        transfer.pParams = new int[] {cashPayAmtForEachOpposingPlayer, payPerChild ? 1:0};
        m_TransferQueue.Add(transfer);
        // The total wait time is one cash phase per payer: three payers means 7500 ms.
        return s_MoneyAnimPhaseTimeMs * m_NumAllPlayersLeftToPay;
    }

    public int EnterMoneyTransferSTWPay(Player.Character bankMoneyReceiver, Player.Character bankMoneyPayer, int moneyPaid, bool cashAlreadyTransferred)
    {
    	// Both bank transfers are queued as already-untransferred, whatever cashAlreadyTransferred
    	// says. The payer's animation plays first, then the receiver's. The returned 5000 equals
    	// two 2500 ms cash phases.
    	EnterMoneyTransferWithBank(bankMoneyPayer, -moneyPaid, false);
    	EnterMoneyTransferWithBank(bankMoneyReceiver, moneyPaid, false);

        return 5000;
    }

    /// <summary>
    /// Stored for showLeftPortrait; the tab drawing itself works from m_ppPlayerOrder.
    /// </summary>
    public void setLeftPlayer (Player pPlayer)
    {
        m_pLeftPlayer = pPlayer;
    }

    void setRightPlayer (Player pPlayer)
    {
        m_pRightPlayer = pPlayer;
    }

    /// <summary>
    /// Runs from the queue. The cash start values were already captured by
    /// EnterMoneyTransferWithPlayer, so this only sets the mode, zeroes the phase timer and builds
    /// the right tab.
    /// </summary>
    private int _EnterMoneyTransferWithPlayer(int[] pParams)
    {
        int otherPlayerInTransfer = pParams[0];
        int currPlayerCashDelta = pParams[1];

        // The delta is assigned before the index check, so it changes even when the character is
        // not found and the transfer is cancelled.
        m_CurrPlayerTransferDelta = currPlayerCashDelta;
        int otherPlayerIndex = GetPlayerIndex((Player.Character) otherPlayerInTransfer);
	    if(otherPlayerIndex >= 0)
	    {
	        m_TransfereePlayerIndex = otherPlayerIndex;
	        SetNewTransferMode(TransferMode.eInCashTransferWithPlayer);
	        ShowNewTransferee();
            return s_MoneyAnimPhaseTimeMs;
	    }
	    else
	    {
	        SetNotInTransfer();
	    }
        return 0;
    }

    /// <summary>
    /// Unlike the other entries, this does not take m_TransfereePlayerIndex from its parameters;
    /// ShowNewTransferee shows the bank tab for this mode, and UpdateBankCashTransfer tallies only
    /// the left panel.
    /// </summary>
    private int _EnterMoneyTransferWithBank(int[] pParams)
    {
        int playerInTransfer = pParams[0];
        int playerCashDelta = pParams[1];

        m_CurrPlayerTransferDelta = playerCashDelta;
        m_PreBankMoneyTransferPlayer = GetCurrPlayer();
	    // The tab changes to the player whose cash moves. The HUD stays disabled here, and
	    // OnTransferCompleted switches back to the earlier player.
	    if(((int)m_PreBankMoneyTransferPlayer) != playerInTransfer)
	    {
	        SetCurrPlayer((Player.Character) playerInTransfer, false); // Don't enable the hud yet
	    }
	    SetNewTransferMode(TransferMode.eInCashTransferWithBank);
	    ShowNewTransferee();
        return 0;
    }

    /// <summary>
    /// Runs from the queue and rebuilds the payer list. The cash start values come from
    /// EnterMoneyTransferWithAllPlayers, so balances that change between queueing and running are
    /// not picked up.
    /// </summary>
    private int _EnterMoneyTransferWithAllPlayers(int[] pParams)
    {
        int cashPayAmtForEachOpposingPlayer = pParams[0];
        int payPerChild = pParams[1];


        m_NumAllPlayersLeftToPay = 0;
        int i;
        for(i = 0; i < m_NumTabs; i++)
        {
            if(i != m_CurrTopTabIndex)
            {
                if(payPerChild == 0 || m_ppPlayerOrder[i].getNumChildren() != 0)
                {
                    m_AllPlayersPaying[m_NumAllPlayersLeftToPay] = m_ppPlayerOrder[i].getCharacter();
                    ++m_NumAllPlayersLeftToPay;
                }
            }
        }
        if(m_NumAllPlayersLeftToPay == 0)
            return -1;

        // These two fields outlive this call: OnTransferCompleted uses them to work out each later
        // payer's delta.
        m_AllPlayersPayAmt = cashPayAmtForEachOpposingPlayer;
        m_AllPlayersPayPerChild = (payPerChild != 0);

        // Payers are taken from the end of the list backwards, using m_NumAllPlayersLeftToPay-1 as
        // the index. OnTransferCompleted decrements the count and picks up the next payer the same
        // way.
        m_TransfereePlayerIndex = GetPlayerIndex(m_AllPlayersPaying[m_NumAllPlayersLeftToPay-1]);
        Player transferee = m_ppPlayerOrder[m_TransfereePlayerIndex];
        // A positive delta means the current player receives money. Per child, a payer with 3
        // children and an amount of 1000 pays 3000.
        if(m_AllPlayersPayPerChild)
            m_CurrPlayerTransferDelta = transferee.getNumChildren() * m_AllPlayersPayAmt;
        else
            m_CurrPlayerTransferDelta = m_AllPlayersPayAmt;

        SetNewTransferMode(TransferMode.eInCashTransferWithAllPlayers);
        ShowNewTransferee();
        // The returned wait time is discarded by DoNextTransfer; UpdatePlayerCashTransfer drives
        // each payer through its own 2500 ms phase.
        return s_MoneyAnimPhaseTimeMs * m_NumAllPlayersLeftToPay;
    }

    /// <summary>
    /// Two-stage share-the-wealth path. Stage 1 animates the payer; OnTransferCompleted then moves
    /// to the receiver with the delta reversed.
    /// </summary>
    private int _EnterMoneyTransferSTWPay(int[] pParams)
    {
        int bankMoneyReceiver = pParams[0];
        int bankMoneyPayer = pParams[1];
        int moneyPaid = pParams[2];

        m_PreSTWPayPlayer = GetCurrPlayer();
        SetCurrPlayer((Player.Character) bankMoneyPayer, false); // Don't enable the hud yet
        m_STWPay2ndPayeePlayer = (Player.Character) bankMoneyReceiver;
        m_CurrPlayerTransferDelta = moneyPaid;
        SetNewTransferMode(TransferMode.eInCashSTWTransferStage1);
        ShowNewTransferee();
        return 5000;
    }

    private int _EnterLifeCardTransferWithPlayer(int[] pParams)
    {
        int otherPlayerInTransfer = pParams[0];
        int currPlayerGainsCard = pParams[1];
        int cardVal = pParams[2];

        // valText is formatted but never read, so the card value does not change what is shown.
        string valText = "\0";
        if(cardVal != 0)
        {
            drawMoney(cardVal, out valText, 32);
        }

        int otherPlayerIndex = GetPlayerIndex((Player.Character) otherPlayerInTransfer);
        if(otherPlayerIndex >= 0)
        {
            m_TransfereePlayerIndex = otherPlayerIndex;
            SetNewTransferMode(TransferMode.eInLifeCardTransferWithPlayer);
            // The delta is only a direction here: +1 means the card flies toward the current
            // player's side.
            m_CurrPlayerTransferDelta = (currPlayerGainsCard != 0) ? 1 : -1;
            ShowNewTransferee();
            return 2000;
        }
        else
        {
            SetNotInTransfer();
        }
        return 0; 
    }

    /// <summary>
    /// Shows the bank tab and flies the card toward the current player, so the direction is fixed
    /// at +1.
    /// </summary>
    private int _EnterLifeCardTransferFromBank(int[] pParams)
    {
        int cardVal = pParams[0];

        string valText = "\0";
        if(cardVal != 0)
        {
            drawMoney(cardVal, out valText, 32);
        }

	    SetNewTransferMode(TransferMode.eInLifeCardTransferFromBank);
	    m_CurrPlayerTransferDelta = 1;
	    ShowNewTransferee();
        return 2000;
    }

    public void hideArrowPopupText()
    {
    }

    // called to display text in the general pop
    private void displayInfoPopupText(int y, string pText, int duration)
    {
        m_infoPopupText = pText;
    }

    //------------------------------------------------------------
    private void displayInfoPopupTextLoc(string text)
    {
        displayInfoPopupTextLoc(text, -1);
    }

    //------------------------------------------------------------
    private void displayInfoPopupTextLoc(string text, int duration)
    {
        displayInfoPopupText(0, text, duration);
    }

    // called to hide the text in the general pop
    //------------------------------------------------------------
    public void hideInfoPopupText()
    {
        if (popup.IsVisible())
            popup.StartAnimDown();
        if (tutorialPopup.IsVisible())
            tutorialPopup.StartAnimDown();
    }

    //------------------------------------------------------------
    public bool isShowingInfoPopupText()
    {
        return m_showingInfoPopup;
    }

    /// <summary>
    /// Formatting comes entirely from ModeChoosePlayer.getMoneyString, and its result becomes
    /// pBuffer.
    /// </summary>
    public static void drawMoney(int value, out string pBuffer, int bufSize)
    {
        pBuffer = ModeChoosePlayer.getMoneyString(value);
    }

    int getLifeTokenX(int x, Player pPlayer)
    {
        return 0;
    }
    int getLifeTokenY(int y, Player pPlayer)
    {
        return 0;
    }

    // called to show the bank graphic
    private void showBank()
    {
    }

    public void hideBank()
    {
    }

    /// <summary>
    /// Sets the result directly and ends any override without restoring the saved value.
    /// </summary>
    private void displaySpinner(int result, int time)
    {
        m_spinnerOverride = false;
        m_spinnerResult = result;
    }
    /// <summary>
    /// Only the first override in a row saves the previous result. With 5 showing, overriding to 8
    /// and then to 3 keeps 5 saved, so spinnerOverrideOff returns to 5.
    /// </summary>
    private void displaySpinner(int result, int centerX, int topY)
    {
        if(m_spinnerOverride == false)
            m_oldResult = m_spinnerResult;
        m_spinnerOverride = true;
        m_spinnerResult = result;
    }

    private void spinnerOverrideOff()
    {
        if(m_spinnerOverride)
            m_spinnerResult = m_oldResult;
        m_spinnerOverride = false;
    }

    /// <summary>
    /// Clears the override flag without putting the saved result back.
    /// </summary>
    public void hideSpinner()
    {
        m_spinnerOverride = false;
    }

    private void showLeftPortrait(int portrait)
    {
        // With no left player set, the call does nothing.
        if (m_pLeftPlayer != null)
        {
            m_pLeftPlayer.setPortrait(portrait);
        }
    }

    private void showRightPortrait(int portrait)
    {
        m_pRightPlayer.setPortrait(portrait);
    }

    /// <summary>
    /// Sets the wedding flag and an 8x8 pink border size; hideWeddingAnim clears the flag only.
    /// </summary>
    private void showWeddingAnim(int duration)
    {
        m_showingWeddingAnim = true;

        // width and height of pink border
        m_eventBorderWidth = 8;
        m_eventBorderHeight = 8;
    }

    private void hideWeddingAnim()
    {
        m_showingWeddingAnim = false;
    }

    /// <summary>
    /// Records whether the baby event is twins, together with the same 8-pixel border size as the
    /// wedding.
    /// </summary>
    private void showBabyAnim(int duration, bool twins)
    {
        m_showingBabyAnim = true;
        m_showTwinsTitle = twins;

        m_eventBorderHeight = 8;
        m_eventBorderWidth = 8;
    }
    private void hideBabyAnim()
    {
        m_showingBabyAnim = false;
    }

    /// <summary>
    /// Records whether the player retires as a millionaire and sets the shared 8-pixel border size.
    /// </summary>
    private void showRetireAnim(int duration, bool millionaire)
    {
        m_showingRetireAnim = true;
        m_retireMillionaire = millionaire;

        m_eventBorderWidth = 8;
        m_eventBorderHeight = 8;
    }
    private void hidePlayerInfoBox()
    {
        m_showPlayerInfoBox = false;
    }

    private void showPlayerInfoBox()
    {
        m_showPlayerInfoBox = true;
    }

    public void hideTutorial()
    {
        hideInfoPopupText();
        m_showingTutorial = false;
    }

    private void keyReleased(int key)
    {
    }
    

    //setup the control of HUD
    public void setforceHideHUD(bool forceHideHUD)
    {
	    m_forceHideHUD = forceHideHUD;
    }

    /// <summary>
    /// Stores the reference as given. Every slot that GetPlayerIndex scans must hold a player,
    /// because it calls getCharacter on each slot until it finds a match.
    /// </summary>
    public void SetupPlayerOrder(Player[] playersOrder, int numPlayers)
    {
	    m_ppPlayerOrder = playersOrder;
	    m_NumTabs = numPlayers;
    }

    /// <summary>
    /// Switches the left tab to this player: cash, life count, name, tab and portrait textures, the
    /// tap bar's name and textures, and finally the enabled state. The transfer paths pass
    /// enableHud false so the controls stay dimmed while a tally runs.
    /// </summary>
    public void SetCurrPlayer(Player.Character currPlayer, bool enableHud = true)
    {
	    // An unknown character leaves the tab index at -1 and returns early. Later code that
	    // indexes m_ppPlayerOrder with m_CurrTopTabIndex would then be out of range.
	    m_CurrTopTabIndex = GetPlayerIndex(currPlayer);
        if(m_CurrTopTabIndex < 0)
            return;

        //Update money
        string cashString;
        // The cash and life labels show the live values; during a transfer, the tally update
        // overwrites the cash label on the next tick.
        drawMoney(m_ppPlayerOrder[m_CurrTopTabIndex].getCash(), out cashString, 32);
        m_leftCash.SetText(cashString);

        //set life in the text
        m_leftLife.SetText("x" + m_ppPlayerOrder[m_CurrTopTabIndex].getNumLifeCards().ToString());

        //get char
        m_currCharacter = m_ppPlayerOrder[m_CurrTopTabIndex].getCharacter();
        //get color
        m_currColor = (Car.Color)m_ppPlayerOrder[m_CurrTopTabIndex].getCarColor();
        m_currCharacterName = m_ppPlayerOrder[m_CurrTopTabIndex].getCharacter();

        m_playerName.SetText(m_characterNames[(int)m_currCharacterName]);

        // The colour and character values index the four-slot texture arrays loaded in the
        // constructor.
        m_currTabBg.SetTexture(m_tabTextures[(int)m_currColor]);
        m_currTabPly.SetTexture(m_charactersTextures[(int)m_currCharacter]);

        // The tap bar is given the same textures, so it matches the bottom bar when the mode
        // switches to tap-to-play.
        m_TapToPlay.SetPlayerName(m_ppPlayerOrder[m_CurrTopTabIndex]);
        m_TapToPlay.SetPlayerTextures(m_tabTextures[(int)m_currColor], m_charactersTextures[(int)m_currCharacter]);

        // enableHud false keeps the HUD greyed out during transfers. Otherwise, only human players
        // get an enabled HUD.
        if(enableHud) 
            EnableHud(!m_ppPlayerOrder[m_CurrTopTabIndex].isAI());
        else
            EnableHud(false);
    }

    /// <summary>
    /// Linear search over the player order. Returns -1 when the character is absent, and callers
    /// must check for it.
    /// </summary>
    private int GetPlayerIndex(Player.Character player)
    {
        int index = 0;
        // Stops at the first slot whose character matches, so with duplicates the lower index
        // wins.
        while (index < m_ppPlayerOrder.Length && m_ppPlayerOrder[index].getCharacter() != player)
            ++index;

        if(index >= m_ppPlayerOrder.Length)
            return -1;

        return index;
    }

    /// <summary>
    /// True for the first 500 ms of any active transfer, life-card transfers included, although
    /// only the cash tally reads it.
    /// </summary>
    private bool IsStartingTransferAnim()
    {
        return IsInTransfer() && (m_TransferDuration < s_MoneyAnimStartMs);        
    }

    private bool IsInTransfer()
    {
        return (m_TransferMode != TransferMode.eNotInTransfer);
    }
    /// <summary>
    /// True only from 500 to 1999 ms of a cash transfer. Life-card transfers and the idle state
    /// give false.
    /// </summary>
    private bool IsInMoneyTransferTallyingPhase()
    {
        if (!IsInCashTransfer())
            return false;

        return  (m_TransferDuration >= s_MoneyAnimStartMs && 
            m_TransferDuration < s_MoneyAnimEndMs);
    }

    private bool IsInCashTransfer()
    {
        // The mask tests membership with one bit per TransferMode value. This only works while the
        // enum values stay below 32 and are distinct.
        int inTransferTypeMask = (1 << (int) TransferMode.eInCashTransferWithBank) |
            (1 << (int) TransferMode.eInCashTransferWithPlayer) |
            (1 << (int) TransferMode.eInCashTransferWithAllPlayers) |
            (1 << (int) TransferMode.eInCashSTWTransferStage1) |
            (1 << (int) TransferMode.eInCashSTWTransferStage2);

        return (((1 << ((int) m_TransferMode)) & inTransferTypeMask) != 0);
    }


    private int GetCashTallyDelta()
    {
        // Before 500 ms the display holds the start value.
        if(IsStartingTransferAnim())
            return 0;
        
        if(!IsInMoneyTransferTallyingPhase())
        {
            // Outside the tally window (after 2000 ms), the full delta is shown so the display
            // settles on the final amount before the 2500 ms phase ends.
            return m_CurrPlayerTransferDelta;
        }

        // Integer interpolation across the 1500 ms tally. At 750 ms elapsed with a delta of 3000,
        // this gives 1500; the multiply happens first to keep precision.
        return m_CurrPlayerTransferDelta * GetTallyDurationElapsed() / s_MoneyTallyDurationMs;
    }

    /// <summary>
    /// Gives 0 at 500 ms and 1500 at 2000 ms, which is the range GetCashTallyDelta interpolates
    /// over.
    /// </summary>
    private int GetTallyDurationElapsed()
    {
        return m_TransferDuration - s_MoneyAnimStartMs;
    }

    /// <summary>
    /// Bank and player cash updates call this after they refresh the labels, so the last frame
    /// shows the full delta before completion.
    /// </summary>
    private void CheckCashTransferComplete()
    {
        // Completion waits for the full 2500 ms phase: 500 ms lead-in, 1500 ms tally and 500 ms
        // pause.
        if(m_TransferDuration >= s_MoneyAnimPhaseTimeMs)
        {
            OnTransferCompleted();
        }
    }

    /// <summary>
    /// During a transfer the tally code owns the left labels; refreshing them from live values then
    /// would jump straight to the final amount.
    /// </summary>
    private void UpdatePlayerStats()
    {
        Player player = m_ppPlayerOrder[m_CurrTopTabIndex];
        if (!IsInTransfer())
        {
            string cashString;
            drawMoney(player.getCash(), out cashString, 32);
            m_leftCash.SetText(cashString);

            //set life in the text
            m_leftLife.SetText("x" + player.getNumLifeCards().ToString());
        }
    }

    /// <summary>
    /// Hides both popups at once without the downward animation that HidePopup starts.
    /// </summary>
    public void ForceHidePopup()
    {
        popup.ForceHide();
        tutorialPopup.ForceHide();
    }

    /// <summary>
    /// Moves input, animation and transfer progress forward by one frame of the given length in
    /// milliseconds. tick calls it once per frame, or repeatedly with 4000 ms steps while skipping.
    /// </summary>
    private void UpdateState(int time, List<GestureSample> gestures)
    {
        if(m_showHud)
        {
            // Input reaches the popups and the visible list elements only while m_showHud is set.
            // Each gesture sample goes to every one of them.
            foreach(GestureSample sample in gestures)
            {
                popup.Update(time, sample, Vector2.Zero);
                tutorialPopup.Update(time, sample, Vector2.Zero);
                for (int i = 0; i < m_hudElements.Count; i++) 
                {
                    if(m_hudElements[i].IsVisible())
                    {
                        m_hudElements[i].Update(time, sample, Vector2.Zero);
                    }

                }
            }
        }

        {
            // Element, popup, bar and page animations advance every frame, whether the HUD is
            // shown or not, so scrolls finish while it is hidden.
            int i;
            for(i=0; i < m_hudElements.Count; i++)
            {
                m_hudElements[i].UpdateElement(time);
            }

            popup.UpdateAnim(time);
            topBar.UpdateAnim(time);
            tutorialPopup.UpdateAnim(time);
            m_TapToPlay.UpdateTapToSpin(time);

            bottomElem.UpdateHUDPage(time);

            // At most one transfer handler runs per frame. When idle, the next queued entry is
            // started here, and its first timed update happens on the following frame.
            switch(m_TransferMode)
            {
                case TransferMode.eInLifeCardTransferWithPlayer:
                case TransferMode.eInLifeCardTransferFromBank:
                    UpdateLifeCardTransfer(time);
                    break;
                case TransferMode.eInCashTransferWithBank:
                case TransferMode.eInCashSTWTransferStage1:
                case TransferMode.eInCashSTWTransferStage2:
                    UpdateBankCashTransfer(time);
                    break;
                case TransferMode.eInCashTransferWithPlayer:
                case TransferMode.eInCashTransferWithAllPlayers:
                    UpdatePlayerCashTransfer(time);
                    break;
                case TransferMode.eNotInTransfer:
                    if(m_TransferQueue.Count > 0)
                    {
                        DoNextTransfer();
                    }
                    else
                    {
                        UpdatePlayerStats();
                    }
                    break;
            }
        }
    }

    private void DoNextTransfer()
    {
        // The entry runs before it is removed, so a transfer entry sees itself still at the head
        // of the queue; entries return a duration that is discarded here. One entry starts per
        // tick only while no transfer is active, so queued transfers play strictly one after
        // another in the order they were added.
        m_TransferQueue[0].func(m_TransferQueue[0].pParams);
        m_TransferQueue.RemoveAt(0);
    }

    /// <summary>
    /// Ends the active phase or chains it on. All-players transfers advance to the next payer,
    /// share-the-wealth stage 1 moves to stage 2, bank transfers restore the earlier tab, and every
    /// other mode simply returns to idle.
    /// </summary>
    private void OnTransferCompleted()
    {
        switch(m_TransferMode)
        {
            case TransferMode.eInCashTransferWithAllPlayers:
                // The cash moves only here, when each payer's animation ends.
                // m_CurrPlayerTransferDelta is positive toward the current player, so the payer is
                // charged the negative.
                m_NumAllPlayersLeftToPay--;
                // Take cash off current player
                m_ppPlayerOrder[m_CurrTopTabIndex].transactCash(m_CurrPlayerTransferDelta);
                // Give it to other player
                m_ppPlayerOrder[m_TransfereePlayerIndex].transactCash(-m_CurrPlayerTransferDelta);
                if(m_NumAllPlayersLeftToPay > 0)
                {
                    // The next payer's tally starts from the current player's updated balance, so
                    // the display does not jump back to the amount before any payments.
                    m_TransferPlayerCashStartValues[m_CurrTopTabIndex] = m_ppPlayerOrder[m_CurrTopTabIndex].getCash();
                    m_TransfereePlayerIndex = GetPlayerIndex(m_AllPlayersPaying[m_NumAllPlayersLeftToPay-1]);
                    // Setting the timer directly keeps the all-players mode and does not go
                    // through SetNewTransferMode, so m_HudMode is not forced again for later
                    // payers.
                    m_TransferDuration = 0;
                    // Without per-child payment the delta stays at the flat amount set on entry.
                    if(m_AllPlayersPayPerChild)
                        m_CurrPlayerTransferDelta = m_ppPlayerOrder[m_TransfereePlayerIndex].getNumChildren() * m_AllPlayersPayAmt;

                    ShowNewTransferee();
                    return;
                }

                SetNotInTransfer();

                // Don't show right player anymore
                m_showRightPlayer = false;
                m_rightPlayer.SetVisible(false);
                break;

            case TransferMode.eInCashSTWTransferStage1:
            {
                // SetNewTransferMode zeroes the timer for stage 2. SetCurrPlayer then enables the
                // HUD if the receiver is human.
                SetNewTransferMode(TransferMode.eInCashSTWTransferStage2);
                SetCurrPlayer(m_STWPay2ndPayeePlayer);
                // Stage 2 shows the receiver, so the sign flips: a payer at -500 becomes the
                // receiver at +500.
                m_CurrPlayerTransferDelta *= -1; // Have to reverse the flow for the 2nd transfer
                break;
            }
            case TransferMode.eInCashSTWTransferStage2:
            {
                // Returns the tab to the player who was current before stage 1, and its enabled
                // state follows that player's AI flag.
                SetNotInTransfer();
                SetCurrPlayer(m_PreSTWPayPlayer);
                m_PreSTWPayPlayer = m_STWPay2ndPayeePlayer = Player.Character.kInvalidCharacter;
                break;
            }
            // Bank transfers take over the left tab. Here the tab is given back while the HUD
            // stays dimmed until some later SetCurrPlayer call enables it.
            case TransferMode.eInCashTransferWithBank:
                SetNotInTransfer();
                m_showBank = false;
                bankElem.SetVisible(false);

                // Restores the tab that was showing before the bank transfer took it over, still
                // with the HUD disabled.
                if(m_PreBankMoneyTransferPlayer != Player.Character.kInvalidCharacter && (m_PreBankMoneyTransferPlayer != GetCurrPlayer()))
                    SetCurrPlayer(m_PreBankMoneyTransferPlayer, false); // Don't enable hud yet

                m_PreBankMoneyTransferPlayer = Player.Character.kInvalidCharacter;
                break;

            // Life-card and single-player cash transfers need no follow-up, so they end straight
            // away.
            default:
                SetNotInTransfer();
                break;
        }        
    }

    /// <summary>
    /// Needs a valid m_CurrTopTabIndex and player order; it reads the same slot as the left tab.
    /// </summary>
    public Player.Character GetCurrPlayer()
    {
        return m_ppPlayerOrder[m_CurrTopTabIndex].getCharacter();
    }

    private void SetNewTransferMode(TransferMode transferMode)
    {
        // Any transfer forces the normal HUD so the bottom bar scrolls on to show the tally.
        SetHudMode(HudMode.kHudNormal);

	    if(transferMode != TransferMode.eNotInTransfer)
        {
	        m_TransferDuration = 0;
	        m_TransferMode = transferMode;
	    }
        else
        {
	        SetNotInTransfer();
	    }
    }

    /// <summary>
    /// Covers both life-card modes; the flight window and the 2000 ms completion only apply to
    /// these.
    /// </summary>
    private bool IsInLifeCardTransfer()
    {
        int inTransferTypeMask = (1 << (int) TransferMode.eInLifeCardTransferWithPlayer) |
                                    (1 << (int) TransferMode.eInLifeCardTransferFromBank);

        return (((1 << ((int) m_TransferMode)) & inTransferTypeMask) != 0);
    }

    /// <summary>
    /// Decides whether ShowNewTransferee shows the bank tab or the other player's tab. It also
    /// picks the first or second right-hand life-card point.
    /// </summary>
    private bool IsInTransferWithBank()
    {
        int inTransferWithBankMask = (1 << (int) TransferMode.eInCashTransferWithBank) |
                                            (1 << (int) TransferMode.eInLifeCardTransferFromBank) |
                                            (1 << (int) TransferMode.eInCashSTWTransferStage1) |
                                            (1 << (int) TransferMode.eInCashSTWTransferStage2);
        return (((1 << ((int) m_TransferMode)) & inTransferWithBankMask) != 0);
    }

    private bool IsInTransferWithPlayer()
    {
        int inTransferWithPlayerMask = (1 << (int) TransferMode.eInCashTransferWithPlayer) |
                                            (1 << (int) TransferMode.eInCashTransferWithAllPlayers) |
                                            (1 << (int) TransferMode.eInLifeCardTransferWithPlayer);
        return (((1 << ((int) m_TransferMode)) & inTransferWithPlayerMask) != 0);
    }

    /// <summary>
    /// Shows the right side for the active transfer: the bank tab for bank modes, or otherwise a
    /// rebuilt tab with the other player's colour, portrait, name and cash label.
    /// </summary>
    private void ShowNewTransferee()
    {
        if(m_TransferMode != TransferMode.eNotInTransfer)
        {
            if(IsInTransferWithBank())
            {
                m_showBank = true;
                bankElem.SetVisible(true);

                m_showRightPlayer = false;
                m_rightPlayer.SetVisible(false);
            }
            else
            {
                m_showRightPlayer = true;
                m_rightPlayer.SetVisible(true);

                // The right tab's colour, portrait and name all come from the transferee's slot in
                // m_ppPlayerOrder.
                m_rightColor = (Car.Color) m_ppPlayerOrder[m_TransfereePlayerIndex].getCarColor();
                m_rightCharacter = (Player.Character) m_ppPlayerOrder[m_TransfereePlayerIndex].getCharacter();
                m_rightCharacterName = (Player.Character)m_ppPlayerOrder[m_TransfereePlayerIndex].getCharacter();

                // The left panel is given the other player's starting cash and life count, so
                // during a player transfer it shows the account of the player being tapped.
                string cashString = ModeChoosePlayer.getMoneyString(m_TransferPlayerCashStartValues[m_TransfereePlayerIndex]);
                m_leftCash.SetText(cashString);

                // For life card transfers the count captured before the transfer is used, so the
                // animation does not show the result early.
                int lifeCount = (m_TransferMode == TransferMode.eInLifeCardTransferWithPlayer) ? m_PreTransferTransfereeLifeCards : m_ppPlayerOrder[m_TransfereePlayerIndex].getNumLifeCards();
                //set life value displayed for the account tapped.
                m_leftLife.SetText("x" + lifeCount);

                // The right tab is rebuilt on each new transferee. m_rightCash is re-added each
                // time; it is not recreated.
                m_rightPlayer.DestroyChildren();
                m_rightPlayer.AddChild(new Image(new Vector2(0, 0), new Vector2(200, 200), m_tabTextures[(int)m_rightColor], Image.eImageStyle.normal));
                m_rightPlayer.AddChild(new Image(new Vector2(0, 0), new Vector2(200, 200), m_charactersTextures[(int)m_rightCharacter], Image.eImageStyle.normal));
                m_rightPlayer.AddChild(new Text(new Vector2(0,145), new Vector2(200,50), Microsoft.Xna.Framework.Color.White, m_characterNames[(int)m_rightCharacterName], Text.eTextStyle.normal, Text.eTextAligment.center, "georgia"));
                m_rightPlayer.AddChild(m_rightCash);
            }
        }
    }

    /// <summary>
    /// Returns to idle and hides both right-side tabs. UpdatePlayerStats then sees the idle state
    /// and writes the live cash and life count into the left labels.
    /// </summary>
    private void SetNotInTransfer()
    {
        m_TransferMode = TransferMode.eNotInTransfer;
        m_showBank = false;
        m_showRightPlayer = false;
        bankElem.SetVisible(false);
        m_rightPlayer.SetVisible(false);

        //set up data
        if(m_ppPlayerOrder.Length > 0)
            UpdatePlayerStats();
    }

    /// <summary>
    /// Example: a start of 6000 with delta +2000 at 1250 ms has 750 ms of tally elapsed, giving
    /// 2000 * 750 / 1500 = 1000, so the label reads the formatted value of 7000.
    /// </summary>
    private void UpdateBankCashTransfer(int time)
    {
        m_TransferDuration += time;
        //draw string.
        string cash;
        // The bank tally only changes the left panel; the bank has no balance on show.
        drawMoney(m_TransferPlayerCashStartValues[m_CurrTopTabIndex] + GetCashTallyDelta(), out cash, 32);
        m_leftCash.SetText(cash);

        CheckCashTransferComplete();
    }
    
    /// <summary>
    /// No label changes here. The life count labels stay as ShowNewTransferee or SetCurrPlayer left
    /// them until the phase ends at 2000 ms.
    /// </summary>
    private void UpdateLifeCardTransfer(int time)
    {
        m_TransferDuration += time;

	    if(m_TransferDuration >= s_LifeAnimPhaseTimeMs)
	    {
	        OnTransferCompleted();
	    }
    }

    /// <summary>
    /// From the first frame, the left label shows the current player's tallying cash, replacing the
    /// transferee value that ShowNewTransferee put there, and m_rightCash in the right tab shows
    /// the transferee's.
    /// </summary>
    void UpdatePlayerCashTransfer(int time)
    {
        m_TransferDuration += time;
        // Example: current player at 5000, other at 3000, delta -500, at 1250 ms the delta is
        // -250, so the left shows 4750 and the right shows 3250.
        int delta = GetCashTallyDelta();
        string cash;
        drawMoney(m_TransferPlayerCashStartValues[m_CurrTopTabIndex] + delta, out cash, 32);
        m_leftCash.SetText(cash);

        // The other player's shown cash moves opposite to the current player's, so the two totals
        // always sum to their starting total during the tally.
        drawMoney(m_TransferPlayerCashStartValues[m_TransfereePlayerIndex] - delta, out cash, 32);
        m_rightCash.SetText(cash);

        CheckCashTransferComplete();
    }

    /// <summary>
    /// Looks the id up in Localization and then behaves exactly like SetMessage.
    /// </summary>
    public void SetMessageLocalised(string apStringId, HudColor aColour = HudColor.kHudDefault)
    {
        SetMessage(Localization.Instance.GetString(apStringId), aColour);
    }

    /// <summary>
    /// Retextures the three message box pieces, sets the scrolling label, and forces the normal
    /// mode so the bottom bar scrolls on with the new text.
    /// </summary>
    public void SetMessage(string apText, HudColor aColour = HudColor.kHudDefault)
    {       
        switch(aColour)
        {
            case HudColor.kHudOrange:
                m_pMsgBoxLeft.SetTexture(m_pMsgBoxLeftOrange);
                m_pMsgBoxMid.SetTexture(m_pMsgBoxMidOrange);
                m_pMsgBoxRight.SetTexture(m_pMsgBoxRightOrange);
                break;
            case HudColor.kHudGreen:
                m_pMsgBoxLeft.SetTexture(m_pMsgBoxLeftGreen);
                m_pMsgBoxMid.SetTexture(m_pMsgBoxMidGreen);
                m_pMsgBoxRight.SetTexture(m_pMsgBoxRightGreen);
                break;
            case HudColor.kHudBlue:
                m_pMsgBoxLeft.SetTexture(m_pMsgBoxLeftBlue);
                m_pMsgBoxMid.SetTexture(m_pMsgBoxMidBlue);
                m_pMsgBoxRight.SetTexture(m_pMsgBoxRightBlue);
                break;
			default:
                m_pMsgBoxLeft.SetTexture(m_pMsgBoxLeftOrg);
                m_pMsgBoxMid.SetTexture(m_pMsgBoxMidOrg);
                m_pMsgBoxRight.SetTexture(m_pMsgBoxRightOrg);
				break;
        }
        m_pMessageLabel.SetText(apText);
        SetHudMode(HudMode.kHudNormal);
        // Each new message restarts the auto-hide countdown.
        ResetHudAutoHideTimer();
    }

    /// <summary>
    /// Per-frame entry point that the game calls with the elapsed milliseconds and the frame's
    /// gestures. It advances the state, refreshes the share-the-wealth button for a human current
    /// player, and scrolls the two bars according to m_HudMode.
    /// </summary>
    public void tick(int time, List<GestureSample> gestures)
    {
        // Without a player order, neither the state nor the transfers advance, so queued transfers
        // wait until SetupPlayerOrder runs.
        if(m_ppPlayerOrder == null)
            return;
        
        if(m_ppPlayerOrder.Length == 0)
            return;

        // If we are skipping we need to wrap up transfers quickly
        if(SkipManager.Instance.IsSkipping())
        {
            // While skipping, the state is stepped in 4000 ms chunks until the queue is empty and
            // no transfer is active. 4000 is past every phase end (2500 ms cash, 2000 ms life
            // card), so each pass finishes the current transfer or starts the next one.
            while(m_TransferQueue.Count > 0 || m_TransferMode != TransferMode.eNotInTransfer)
            {
                UpdateState(4000, gestures);
            }
        }
        else
        {
            UpdateState(time, gestures);
        }


        if (SkipManager.Instance.IsSkipping())
            return;

        // Button states and scroll modes are left alone while both bars are hidden.
        if(!bottomElem.IsVisible() && !m_TapToPlay.IsVisible())
        {
            return;
        }

        // The current tab's slot must exist; the null check only covers an empty entry in the
        // array.
        Player player = m_ppPlayerOrder[m_CurrTopTabIndex];
        if( player != null )
        {
            // AI players and a disabled HUD keep whatever EnableHud last set. For a human player
            // with the HUD enabled, this refreshes the share-the-wealth state every frame, because
            // cards can change during the turn.
            if(player.isAI() == false && m_HudEnabled) 
            {
                //if local player... turn on/off shareTheWealth button
                Microsoft.Xna.Framework.Color enabledColor  = new Microsoft.Xna.Framework.Color(255,255,255,255);
                Microsoft.Xna.Framework.Color disabledColor = new Microsoft.Xna.Framework.Color(128,128,128,128);

                if(player.getShareTheWealthCards().Count != 0)
                {   
                    buttonSTW.SetEnable(true);
                    m_pMoneyButtonImage.SetColor(enabledColor);
                }
                else
                {
                    buttonSTW.SetEnable(false);
                    m_pMoneyButtonImage.SetColor(disabledColor);
                }
            }            
        }

        // Each branch only starts scrolls; the bars report on, off or moving, so these checks run
        // again every frame until the bars settle.
        switch(m_HudMode)
        {
            // Both bars scroll off, each only if it is fully on screen.
            case HudMode.kHudHide:
                if( bottomElem.IsOnScreen() )
                    bottomElem.StartScrollOff();
                if(m_TapToPlay.IsOnScreen())
                    m_TapToPlay.StartScrollOff();
                break;
            // The name is set again just before scrolling on, so the bar shows the player on the
            // current tab at that moment.
            case HudMode.kHudTapToPlay:
                if( bottomElem.IsOnScreen() )
                    bottomElem.StartScrollOff();

                // The tap bar only scrolls on once the bottom bar is fully off, so the two never
                // overlap. The same rule applies the other way in normal mode.
                if(bottomElem.IsOffScreen() && m_TapToPlay.IsOffScreen())
                {
                    m_TapToPlay.SetPlayerName(m_ppPlayerOrder[m_CurrTopTabIndex]);
                    m_TapToPlay.StartScrollOn();
                }
                break;
            // Mirrors the tap-to-play case: the tap bar leaves first, and the bottom bar starts on
            // only once both are off screen.
            case HudMode.kHudNormal:
                {
                    
                    if(m_TapToPlay.IsOnScreen())
                    {
                        m_TapToPlay.StartScrollOff();
                    }
                    if (m_TapToPlay.IsOffScreen() && bottomElem.IsOffScreen())
                    {
                        bottomElem.StartScrollOn();
                    }
                }
                break;
            // Scrolls the bottom bar on as in normal mode, then waits for the 5-second timer once
            // the bar is fully on screen.
            case HudMode.kHudAutoHide:
            case HudMode.kHudAutoHideTapToPlay:
                if (m_TapToPlay.IsOnScreen())
                {
                    m_TapToPlay.StartScrollOff();
                }
                if (m_TapToPlay.IsOffScreen() && bottomElem.IsOffScreen())
                {
                    // The 5-second auto-hide timer restarts each time the bar starts scrolling on.
                    ResetHudAutoHideTimer();
                    bottomElem.StartScrollOn();
                }
                // isOver is only checked while the bar is fully on screen, so a bar still
                // scrolling on is not hidden early.
                if(bottomElem.IsOnScreen() && m_HudTimer.isOver())
                {
                    // After the timeout, auto-hide tap-to-play hands over to the tap bar, which
                    // returns to this mode on the next tap; plain auto-hide simply hides.
                    if(m_HudMode == HudMode.kHudAutoHideTapToPlay)
                    {
                        m_TapToPlay.SetNextHudMode(HudMode.kHudAutoHideTapToPlay);
                        m_HudMode = HudMode.kHudTapToPlay;
                    }else{
                        m_HudMode = HudMode.kHudHide;
                    }
                }
                break;

            // Neither bar's scroll state is changed in this mode.
            case HudMode.kHudSwapSides:
                break;
            default:
                break;
        }
    }
}
}
