/*
 * Holds game-wide state in a singleton created on first use: language and thread culture, region
 * flags, cheat and tutorial flags, the last yes/no answer, and a shared parameter list that a mode
 * reads when it starts. Each InitMode* method clears that list and refills it in a fixed order.
 * The caller must fill it just before switching mode, and the mode must read the entries by the
 * same indexes. A launch is spread over ticks: launchGame records the request, one onTick turns it
 * into loading, and a later onTick stores the game's parameters and picks ModeNetworkGame or
 * ModeGame. init decides first run by whether a marker key exists in isolated storage.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Threading;
using System.Windows;
using Microsoft.Phone.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;

namespace GameOfLife.Life
{
	public class LifeEngine
	{
		public const int kSoftkeyOK = 0;

		public const int kSoftkeyCancel = 1;

		public const int kSoftkeyBack = 2;

		public const int kSoftkeyStatus = 3;

		public const int kSoftkeyMenu = 4;

		public const int kEnglish = 0;

		public const int kFrench = 1;

		public const int kItalian = 2;

		public const int kGerman = 3;

		public const int kSpanish = 4;

		public const int kSoftkeyLeft = 1001;

		public const int kSoftkeyRight = 1002;

		private const int kOptionsSize = 12;
		public static string version = "0.0.50";

		public ModeEndgame EndGame;

		public ModeGame Game;

		public bool IsLoaded;

		public bool IsObscured;

		public bool ReturnedToGame;

		public bool ShowingSmallCards;

		public bool ShowingSTWSelection;

		public bool TrialEnded;

		public int m_LSKCode;
		private bool m_Canada;
		public int m_RSKCode;

		private bool m_US;

		private short m_MusicVol;

		private short m_SFXVol;
		public int m_intHack;

		public bool m_musicConfirmed;
		private int m_hackInt;

		private bool m_mediaPlayerPopup;

		private Player[] m_tempPlayers;

		public FGModeManager m_pModeMgr;

		public int m_pNSKCode;

		public int m_pPSKCode;

		/// <summary>
		/// Set on the first read of Instance and returned from then on.
		/// </summary>
		private static LifeEngine instance;

		protected string m_ModeYesNoText;

		protected float m_PrevMusicVol;

		protected float m_PrevSFXVol;

		protected ModeYesNo.State m_YesNoState;

		protected bool m_activate;

		protected bool m_allowCheats;

		protected LifeEngine.Language m_chosenLang;
		public bool IsTrialMode = false;

		protected bool m_drawBar;

		protected bool m_firstTime;

		/// <summary>
		/// A single list is reused by every InitMode* call. GetInitParams returns the list itself,
		/// so a later InitMode* call replaces what an earlier reader may still hold.
		/// </summary>
		protected List<object> m_initParams;

		protected LifeEngine.Language m_languageId;

		protected bool m_launchPending;

		protected bool m_loadGame;

		protected bool m_loading;

		protected bool m_networkGame;

		protected bool m_passNPlay;

		protected int m_progress;

		protected bool m_registered;

		protected bool m_showedTutorial;

		protected float m_timerFactor;

		protected bool m_useCheats;

		protected string m_verBuf;

		protected int m_verHeight;

		protected int m_verLen;

		protected bool m_versionOn;

		protected bool m_writeOptions;

		/// <summary>
		/// Seeded from the low 16 bits of the current tick count, so the seed lies between 0 and
		/// 65535.
		/// </summary>
		private readonly Random random = new Random((int)DateTime.Now.Ticks & 65535);

		public bool IsFirstLoading = true;

		/// <summary>
		/// Protected, so code outside the class hierarchy gets the engine through Instance. Both
		/// volumes start at -1, and the yes/no answer reads kNo_CLR until a dialog sets it.
		/// </summary>
		protected LifeEngine()
		{
			this.m_pModeMgr = null;
			this.m_writeOptions = false;
			this.m_initParams = new List<object>();
			this.m_MusicVol = -1;
			this.m_SFXVol = -1;
			this.m_YesNoState = ModeYesNo.State.kNo_CLR;
		}

		/// <summary>
		/// Creates the engine on first access and returns the same object on every later access.
		/// </summary>
		public static LifeEngine Instance
		{
			get
			{
				if (LifeEngine.instance == null)
				{
					LifeEngine.instance = new LifeEngine();
				}
				return LifeEngine.instance;
			}
		}

		public GameOfLife.AppServiceProvider Services { get; set; }

		/// <summary>
		/// When the finalizer runs, it drops the mode manager reference. It calls writeOptions only
		/// if setWriteOptions(true) was called earlier.
		/// </summary>
		~LifeEngine()
		{
			if (this.m_pModeMgr != null)
			{
				this.m_pModeMgr = null;
			}
			if (this.m_writeOptions)
			{
				this.writeOptions();
			}
		}

		public void ClearInitParams()
		{
			this.m_initParams.Clear();
		}

		public bool IsUS()
		{
			return this.m_US;
		}

		public void SetUS(bool val)
		{
			this.m_US = val;
		}

		public bool IsCanada()
		{
			return this.m_Canada;
		}

		public void SetCanada(bool val)
		{
			this.m_Canada = val;
		}

		/// <summary>
		/// Returns 0 to 32767 inclusive, because the bound given to Next is exclusive.
		/// </summary>
		public int rand()
		{
			return this.random.Next(32768);
		}

		/// <summary>
		/// Stores six entries at indexes 0 to 5: title, first text, second text, hud, the overlay
		/// flag and the OK-box flag. A reader must cast each entry by its position.
		/// </summary>
		public void InitModeYesNo(string pTitle, string pText0, string pText1, Hud pHud, bool displayHudOverlay, bool is_OKBox)
		{
			this.ClearInitParams();
			this.m_initParams.Add(pTitle);
			this.m_initParams.Add(pText0);
			this.m_initParams.Add(pText1);
			this.m_initParams.Add(pHud);
			this.m_initParams.Add(displayHudOverlay);
			this.m_initParams.Add(is_OKBox);
		}

		/// <summary>
		/// Stored order is players, hud, player index, then situation flags.
		/// </summary>
		public void InitModeChoosePlayer(Player[] ppPlayers, Hud pHud, int plyrIdx, int SituationFlags)
		{
			this.ClearInitParams();
			this.m_initParams.Add(ppPlayers);
			this.m_initParams.Add(pHud);
			this.m_initParams.Add(plyrIdx);
			this.m_initParams.Add(SituationFlags);
		}

		/// <summary>
		/// Keeps the caller's array reference, so later changes to the array show through
		/// GetTempPlayers.
		/// </summary>
		public void SetTempPlayers(Player[] tempPlayers)
		{
			this.m_tempPlayers = tempPlayers;
		}

		public Player[] GetTempPlayers()
		{
			return this.m_tempPlayers;
		}

		public void InitModeSpin2Win(Hud pHud, Player pPlayer)
		{
			this.ClearInitParams();
			this.m_initParams.Add(pHud);
			this.m_initParams.Add(pPlayer);
		}

		public void InitModeInvestment(Player m_pPlayer, Hud m_pHud, int[] m_pInvestNums)
		{
			this.ClearInitParams();
			this.m_initParams.Add(m_pPlayer);
			this.m_initParams.Add(m_pHud);
			this.m_initParams.Add(m_pInvestNums);
		}

		/// <summary>
		/// Only the value pPlayerInfo has at the time of the call is stored; nothing is written
		/// back through the ref.
		/// </summary>
		public void InitModePNPChoosePlayers(Player[] ppPlayers, Hud pHud, ref PNPPlayerInfo pPlayerInfo)
		{
			this.ClearInitParams();
			this.m_initParams.Add(ppPlayers);
			this.m_initParams.Add(pHud);
            this.m_initParams.Add(pPlayerInfo);
		}

		/// <summary>
		/// Index 0 is the loading flag and index 1 the pass-and-play flag.
		/// ModeLoading.OnNavigatedTo casts them in that order.
		/// </summary>
		public void InitModeGame(bool loading, bool passNPlay)
		{
			this.ClearInitParams();
			this.m_initParams.Add(loading);
			this.m_initParams.Add(passNPlay);
		}

		public void InitModePNPGame(bool loading)
		{
			this.ClearInitParams();
			this.m_initParams.Add(loading);
		}

		public void InitModeShowShareTheWealth(ShareTheWealthCard pCard, int duration)
		{
			this.ClearInitParams();
			this.m_initParams.Add(pCard);
			this.m_initParams.Add(duration);
		}

		public void InitModeChooseSmallCard(CareerCard.CareerType careerType, int numCards)
		{
			this.ClearInitParams();
			this.m_initParams.Add(careerType);
			this.m_initParams.Add(numCards);
		}

		public void InitModeChooseCareer(int duration)
		{
			this.ClearInitParams();
			this.m_initParams.Add(duration);
		}

		public void InitModeRetire(Player pPlayer, Hud pHud, List<LifeCard> ppLifeTokens, int home)
		{
			this.ClearInitParams();
			this.m_initParams.Add(pPlayer);
			this.m_initParams.Add(pHud);
			this.m_initParams.Add(ppLifeTokens);
			this.m_initParams.Add(home);
		}

		public void InitModeEndgame(Player[] pPlayers, Hud pHud, int numPlayers, bool pnp)
		{
			this.ClearInitParams();
			this.m_initParams.Add(pPlayers);
			this.m_initParams.Add(pHud);
			this.m_initParams.Add(numPlayers);
			this.m_initParams.Add(pnp);
		}

		public void InitModeChooseHouse(CardPile pCardPile, Player pPlayer, int duration)
		{
			this.ClearInitParams();
			this.m_initParams.Add(pCardPile);
			this.m_initParams.Add(pPlayer);
			this.m_initParams.Add(duration);
		}

		public List<object> GetInitParams()
		{
			return this.m_initParams;
		}

		public void SetModeYesNoText(string text)
		{
			this.m_ModeYesNoText = text;
		}

		public string GetModeYesNoText()
		{
			return this.m_ModeYesNoText;
		}

		public void SetYesNoState(ModeYesNo.State state)
		{
			this.m_YesNoState = state;
		}

		public ModeYesNo.State getYesNoState()
		{
			return this.m_YesNoState;
		}

		public bool isLoading()
		{
			return this.m_loading;
		}

		public bool isFirstTime()
		{
			return this.m_firstTime;
		}

		public void SetMediaPlayerPopup(bool val)
		{
			this.m_mediaPlayerPopup = val;
		}

		public bool IsMediaPlayerPopup()
		{
			return this.m_mediaPlayerPopup;
		}

		/// <summary>
		/// True only on a first run, before setShowedTutorial(true) is called. m_firstTime is set
		/// by init.
		/// </summary>
		public bool shouldShowTutorial()
		{
			return this.isFirstTime() && !this.m_showedTutorial;
		}

		public void setShowedTutorial(bool val)
		{
			this.m_showedTutorial = val;
		}

		public bool getShowedTutorial()
		{
			return this.m_showedTutorial;
		}

		public bool allowCheats()
		{
			return this.m_allowCheats;
		}

		public bool cheatsOn()
		{
			return this.m_useCheats;
		}

		public void setCheats(bool on)
		{
			this.m_useCheats = on;
		}

		public void showVersion(bool on)
		{
			this.m_versionOn = on;
		}

		public void setWriteOptions(bool write)
		{
			this.m_writeOptions = write;
		}

		/// <summary>
		/// Ticks the mode manager on every call, then advances the launch that launchGame recorded.
		/// The pending step only sets the loading flags and returns, so the mode switch comes on a
		/// later tick. Progress is set straight to 100, so once loading is set the switch follows
		/// on that tick.
		/// </summary>
		public virtual void onTick()
		{
			FGModeManager.Instance.tick();
			if (this.m_launchPending)
			{
				this.m_registered = true;
				this.m_loading = true;
				this.m_launchPending = false;
				return;
			}
			if (this.m_loading)
			{
				this.m_progress = 100;
				if (this.m_progress == 100)
				{
					// A load done within the mode manager's 400 ms would be refused the switch.
					FGModeManager.Instance.StopTimer();
					this.m_loading = false;
					this.m_drawBar = false;
					this.m_versionOn = false;
					// Network wins over pass-and-play, and a network game stores pass-and-play as
					// false. For example, launchGame(true, true, true) leads to InitModeGame(true,
					// false) and ModeNetworkGame.
					if (this.m_networkGame)
					{
						this.InitModeGame(this.m_loadGame, false);
						FGModeManager.Instance.setMode("ModeNetworkGame");
						return;
					}
					if (this.m_passNPlay)
					{
						this.InitModeGame(this.m_loadGame, true);
						FGModeManager.Instance.setMode("ModeGame");
						return;
					}
					this.InitModeGame(this.m_loadGame, false);
					FGModeManager.Instance.setMode("ModeGame");
				}
			}
		}

		public bool IsActivate()
		{
			return this.m_activate;
		}

		public void SetActivate(bool val)
		{
			this.m_activate = val;
		}

		/// <summary>
		/// Loads sounds first, then uses the presence of the firstTime key as the first-run test.
		/// If the key exists, options are read and m_firstTime becomes false. If it is missing, the
		/// key is written and saved at once, so every later start counts as a returning run.
		/// </summary>
		public void init()
		{

			this.m_versionOn = true;
			this.m_loadGame = false;
			SoundManager.Instance.init((Application.Current as GameOfLife.App).Content);

			this.m_timerFactor = 1f;
			this.m_activate = true;
			this.m_showedTutorial = false;

			if (IsolatedStorageSettings.ApplicationSettings.Contains("firstTime"))
			{
				readOptions();
				m_firstTime = false;

				XBLAService.Instance.InitLeaderboard();
			}
			else
			{
				IsolatedStorageSettings.ApplicationSettings["firstTime"] = false;
				IsolatedStorageSettings.ApplicationSettings.Save();

				XBLAService.Instance.InitLeaderboard();

				// m_languageId starts as EnglishUS, the enum's zero value. This call therefore
				// takes the early return in setLanguage and leaves the thread cultures unchanged.
				this.setLanguage(Language.EnglishUS);
				m_firstTime = true;
			}
			FGModeManager.Instance.setDeleteOnPop(true);
			this.m_loading = false;
			this.m_progress = 0;
			this.m_launchPending = false;
			this.m_drawBar = false;
			this.m_registered = false;

			this.m_allowCheats = false;
			if (this.m_firstTime)
			{
				this.setCheats(false);
			}
		}

		/// <summary>
		/// Returns m_timerFactor, which init sets to 1 and SetTimeDistortionFactor can change.
		/// </summary>
		public float GetTimeDistortionFactor()
		{
			FGModeManager.Instance.getCurrentMode();
			return this.m_timerFactor;
		}

		public void SetTimeDistortionFactor(float val)
		{
			this.m_timerFactor = val;
		}

		public void onPause()
		{
		}

		public void onResume()
		{
		}

		public void onExitApp()
		{
		}

		/// <summary>
		/// Only records the request; onTick carries it out on later ticks. m_drawBar is raised here
		/// and cleared when loading ends.
		/// </summary>
		public void launchGame(bool loadGame, bool passNPlay, bool networkGame)
		{
			this.m_launchPending = true;
			this.m_drawBar = true;
			this.m_loadGame = loadGame;
			this.m_passNPlay = passNPlay;
			this.m_networkGame = networkGame;
		}

		/// <summary>
		/// Overload for launches that are not network games.
		/// </summary>
		public void launchGame(bool loadGame, bool passNPlay)
		{
			this.launchGame(loadGame, passNPlay, false);
		}

		public void positiveSoftkeySet(int softkeyId)
		{
		}

		public void setChosenLang(Language langId)
		{
			this.m_chosenLang = langId;
		}

		/// <summary>
		/// Sets both CurrentCulture and CurrentUICulture of the calling thread, so
		/// ImageLocalizeConverter's suffix follows it there. Values not listed fall back to en-GB.
		/// For example, Columbian gives es-CO, whose two-letter code "es" selects the Spain images.
		/// </summary>
		public void setLanguage(Language langId)
		{
			if (langId == this.m_languageId)
			{
				return;
			}
			this.m_languageId = langId;
			string locale = "en-GB";
			switch (langId)
			{
			case Language.EnglishUK:
				locale = "en-GB";
				break;
			case Language.EnglishUS:
				locale = "en-US";
				break;
			case Language.French:
				locale = "fr-FR";
				break;
			case Language.Italian:
				locale = "it-IT";
				break;
			case Language.German:
				locale = "de-DE";
				break;
			case Language.Spanish:
				locale = "es-ES";
				break;
			case Language.Russian:
				locale = "ru-RU";
				break;
			case Language.Polish:
				locale = "pl-PL";
				break;
			case Language.Brazilian:
				locale = "pt-BR";
				break;
			case Language.Chinese:
				locale = "zh-CN";
				break;
			case Language.Korean:
				locale = "ko-KR";
				break;
			case Language.Portugal:
				locale = "pt-PT";
				break;
			case Language.Japan:
				locale = "ja-JP";
				break;
			case Language.Columbian:
				locale = "es-CO";
				break;
			default:
				locale = "en-GB";
				break;
			}
			Thread.CurrentThread.CurrentCulture = new CultureInfo(locale);
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(locale);
		}

		public Language getLanguage()
		{
			return this.m_languageId;
		}

		public void writeOptions()
		{
		}

		public void readOptions()
		{
		}

		public bool shouldRender()
		{
			return true;
		}

		public void SetHackVal(int val)
		{
			this.m_hackInt = val;
		}

		public int GetHackVal()
		{
			return this.m_hackInt;
		}

		public int GetCurrentNetworkPlayer()
		{
			return 0;
		}

		public void doNextPlayer()
		{
		}

		/// <summary>
		/// Opens Data/fileName from the title container, not from the isolated store opened around
		/// it. The stream is handed to a new FGData sized to the stream's length. Any exception is
		/// swallowed. If it comes before FGData is created the result is null; if after, the partly
		/// set-up FGData is returned.
		/// </summary>
		public FGData getFile(string fileName)
		{
			FGData result = null;
			using (IsolatedStorageFile isolatedStorageFile = IsolatedStorageFile.GetUserStoreForApplication())
			{
				string filePath = Path.Combine("Data", fileName);
				try
				{
					Stream stream = TitleContainer.OpenStream(filePath);
					result = new FGData();
					BinaryReader binaryReader = new BinaryReader(stream);
					result.init((int)stream.Length);
					result.adopt(stream, (int)stream.Length);
					result.m_data.ReadBoolean();
				}
				catch
				{
				}
			}
			return result;
		}

		/// <summary>
		/// Values are numbered from 0 in declaration order, so EnglishUS is 0 and is the value of
		/// an unset field. Reordering would change which language counts as the default.
		/// </summary>
		public enum Language
		{
			EnglishUS,
			EnglishUK,
			French,
			Italian,
			German,
			Spanish,
			Russian,
			Brazilian,
			Chinese,
			Japan,
			Korean,
			Polish,
			Portugal,
			Columbian
		}
	}
}
