/*
 * Shows one player's status screen. A vertical scroll of cards on the left (player, long-term
 * investment, share-the-wealth for human players only, house, career) decides which detail page is
 * visible on the right. init must run first: it stores the player, fills the card scroll, rebuilds
 * every page through PopulateScreens and can open the investment overlay or the share-the-wealth
 * view at once. Update and Draw give the embedded ModeInvestmentNew first turn and stop the rest
 * of the screen while it is active. The share-the-wealth view replaces the card scroll and page
 * with a horizontal scroll of the player's cards, and OnBackKey undoes that swap.
 */
using System;
using System.Collections.Generic;
using GameOfLife.Life.UI;
using GameOfLife.Life.Templates;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameOfLife.Life
{
    /// <summary>
    /// A mode built on LifeModeNew; m_mainLayout, m_pos and Activate used here come from that base,
    /// and the constructor builds the whole element tree once.
    /// </summary>
    public class ModeStatusNew:LifeModeNew
    {
        private string[] m_titles = new string[5];
		/// <summary>
		/// Passed to init to pick where the screen opens: on the plain card scroll, on the
		/// investment overlay, or on the share-the-wealth card view.
		/// </summary>
		public enum StatusMode 
		{
			kEnterCarousel,
			kEnterInvest,
			kEnterShareTheWealth
		}
		
		/// <summary>
		/// init casts its integer investStatus argument to this enum without a range check and
		/// keeps it in m_InvestStatus.
		/// </summary>
		public enum Invest
		{
			kInvestOk,
			kInvestSpinForFirst,
			kInvestNotYourTurn,
			kInvestAlreadyPurchased
		}

		private StatusMode m_InitialMode = StatusMode.kEnterCarousel;
		private Invest m_InvestStatus = Invest.kInvestOk;
		
		private bool m_showSTW = false;
		private String m_showSTWPrompt;


		
		enum Mode {
			kPlayer 	= 0,
			kJob 		= 1,
			kHouse	= 2,
			kSTW		= 3,
			kInvest	= 4,
			kNumPages = 5,
			kNumModes = 4
		}
		
		private enum StatusPage
		{
			kStatusInMainPage,
			kStatusInSTWCardPage
		}
			
		private enum Btn 
		{
			kStatusShowSTWCardsBtn = 1,
			kStatusInvestBtn = 2,
		}
		
		
		/// <summary>
		/// Index returned by scroll.GetCurrSelect(); stays -1 until the first RedrawStatusScreen
		/// call.
		/// </summary>
		private int m_currStatusPage = -1;
		private StatusPage m_currPage = StatusPage.kStatusInMainPage;
		
		/// <summary>
		/// Overlay mode created once in the constructor and re-initialised by each OnInvestClick;
		/// while it is activated it takes Update and the back key.
		/// </summary>
		ModeInvestmentNew m_investment;
		
		Hud m_pHud;
		Player m_pPlayer;
		/// <summary>
		/// Array received in init and passed unchanged to m_investment.init.
		/// </summary>
		int[] m_pInvestNums = null;
		
		int m_currSel = 0;
		bool m_isPlayer = false;
		bool m_reachPos = false;
		
		int m_num = 0;
		string m_none;
		
		
		
		/// <summary>
		/// Card shown in the scroll for the investment; kept in a field so PopulateScreens can call
		/// SetNumber on it when the player owns an investment.
		/// </summary>
		LTITemplate ltiBox;
		
		GameOfLife.Life.UI.Element bg;
		GameOfLife.Life.UI.Element plyPage;
		GameOfLife.Life.UI.Element housePage;
		GameOfLife.Life.UI.Element careerPage;
		GameOfLife.Life.UI.Element ltiPage;
		GameOfLife.Life.UI.Element stwPage;
		GameOfLife.Life.UI.Image headerTab;
        GameOfLife.Life.UI.Button buttonPause;
        
		/// <summary>
		/// Vertical card carousel; its selected index is what RedrawStatusScreen maps to a detail
		/// page.
		/// </summary>
		GameOfLife.Life.UI.Scroll scroll;
        /// <summary>
        /// Horizontal scroll of share-the-wealth cards, visible only while that view is open.
        /// </summary>
        public GameOfLife.Life.UI.Scroll stwScroll;

        private bool m_autoScroll;
		private int m_autoScrollOffset;
		
		/// <summary>
		/// The one detail page now shown; each switch hides this element before showing and storing
		/// the new one, so exactly one page is visible.
		/// </summary>
		GameOfLife.Life.UI.Element m_activePage;
		
		/// <summary>
		/// Last card index whose page was shown; lets RedrawStatusScreen skip work when the
		/// selection did not really move.
		/// </summary>
		int m_lastShowedPage = -1;
		/// <summary>
		/// Set by OnInvestClick so the next RedrawStatusScreen runs even if the card index has not
		/// changed.
		/// </summary>
		bool m_lti = false;

	/// <summary>
	/// True when init entered straight into the share-the-wealth view; OnBackKey then returns false
	/// at once instead of going back to the card carousel.
	/// </summary>
	public bool m_QuitOnReactivate = false;
	
	
	/// <summary>
	/// Builds the fixed layout: background, card scroll, share-the-wealth scroll, the five detail
	/// pages and a hidden pause button, all children of m_mainLayout.
	/// </summary>
	public ModeStatusNew ()
	{
		m_pos = new Vector2(0.0f,0.0f);
		
		m_mainLayout = new GameOfLife.Life.UI.Element( Vector2.Zero , new Vector2( 800, 480 ) );
		bg = new GameOfLife.Life.UI.Element( Vector2.Zero , new Vector2( 800, 480 ) );
		
		headerTab = new GameOfLife.Life.UI.Image(new Vector2(380,15),new Vector2(540,90),"ui/headerTab",Image.eImageStyle.normal);
			bg.AddChild(headerTab);
		
		// Three panels sit side by side from x 0: yellow up to 330, a 32-wide join up to 362, then
		// orange 588 wide, which reaches x 950, past the 800-wide layout.
		bg.AddChild(new GameOfLife.Life.UI.Image(new Vector2(0,50), new Vector2(330,354), "ui/boxYellow",Image.eImageStyle.normal));
		bg.AddChild(new GameOfLife.Life.UI.Image(new Vector2(330,50),new Vector2(32,354), "ui/boxYellowOrangeLine",Image.eImageStyle.normal));
		bg.AddChild(new GameOfLife.Life.UI.Image(new Vector2(362,50),new Vector2(588,354), "ui/boxOrange",Image.eImageStyle.normal));
		
		// The card scroll covers the left 380 pixels; each card takes a 300 x 480 slot.
		scroll = new GameOfLife.Life.UI.Scroll( new Vector2(0,0), new Vector2(380,480),true,Scroll.ScrollMode.eVertical);
		scroll.SetElemSize(new Vector2(300,480));
		
		// Sits 35 pixels down, spans the full 800 width and holds 500-wide cards, each offset 70
		// pixels.
		stwScroll = new GameOfLife.Life.UI.Scroll( new Vector2(0,35), new Vector2(800,256),false,Scroll.ScrollMode.eHorizontal);
		stwScroll.SetElemSize(new Vector2(500,256));
		stwScroll.SetElemOffset(new Vector2(70,0));
		
		m_mainLayout.AddChild( bg );
		m_mainLayout.AddChild( scroll );
		m_mainLayout.AddChild( stwScroll );

		m_investment = new ModeInvestmentNew();
		

		/////STATUS ELEMENTS
		plyPage = new GameOfLife.Life.UI.Element(new Vector2(400,0),new Vector2(400,480));
		// Every detail page covers the same right-hand area (x 400, 400 x 480), so only visibility
		// decides which one is seen.
		housePage = new GameOfLife.Life.UI.Element(new Vector2(400,0),new Vector2(400,480));
		careerPage = new GameOfLife.Life.UI.Element(new Vector2(400,0),new Vector2(400,480));
		ltiPage = new GameOfLife.Life.UI.Element(new Vector2(400,0),new Vector2(400,480));
		stwPage = new GameOfLife.Life.UI.Element(new Vector2(400,0),new Vector2(400,480));

		// Only the player page starts visible, matching card 0 of the scroll.
		m_activePage = plyPage;
		plyPage.SetVisible(true);
		housePage.SetVisible(false);
		careerPage.SetVisible(false);
		ltiPage.SetVisible(false);
		stwPage.SetVisible(false);
		
		
		m_mainLayout.AddChild(plyPage);
		m_mainLayout.AddChild(housePage);
		m_mainLayout.AddChild(careerPage);
		m_mainLayout.AddChild(ltiPage);
		m_mainLayout.AddChild(stwPage);


        // The pause image is chosen by the full UI culture name. Several cultures share a suffix
        // and any unlisted one falls back to EN, so "en-GB" gives "ui/UIPauseButtonEN" and "pt-PT"
        // gives "ui/UIPauseButtonPG".
        string buttonPauseString = "ui/UIPauseButton";
        switch (System.Threading.Thread.CurrentThread.CurrentUICulture.Name)
        {
            case "pt-BR":
                buttonPauseString += "BR";
                break;
            case "zh-CN":
                buttonPauseString += "CN";
                break;
            case "de-DE":
                buttonPauseString += "DE";
                break;
            case "en-EN":
                buttonPauseString += "EN";
                break;
            case "en-GB":
                buttonPauseString += "EN";
                break;
            case "en-US":
                buttonPauseString += "EN";
                break;
            case "es-ES":
                buttonPauseString += "ES";
                break;
            case "es-CO":
                buttonPauseString += "ES";
                break;
            case "fr-FR":
                buttonPauseString += "FR";
                break;
            case "it-IT":
                buttonPauseString += "IT";
                break;
            case "ja-JP":
                buttonPauseString += "JP";
                break;
            case "ko-KR":
                buttonPauseString += "KO";
                break;
            case "pt-PT":
                buttonPauseString += "PG";
                break;
            case "pl-PL":
                buttonPauseString += "PL";
                break;
            case "ru-RU":
                buttonPauseString += "RU";
                break;
            case "zh-TW":
            case "zh-HK":
                buttonPauseString += "TW";
                break;
            default:
                buttonPauseString += "EN";
                break;
        }

        buttonPause = new GameOfLife.Life.UI.Button(new Vector2(0, 0), new Vector2(160, 40), Color.White, Color.Red, "", buttonPauseString, "",
            Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.left, "georgia");
        // Shown only while the share-the-wealth view is open; OnShowSTWClick shows it and
        // OnBackKey hides it again.
        buttonPause.SetVisible(false);
        m_mainLayout.AddChild(buttonPause);

	}

	public void SetHeaderTabVisible(bool visible)
		{
		headerTab.SetVisible(visible);
		}
	
	
	/// <summary>
	/// The investment overlay is drawn after the base layout, so it appears on top of the status
	/// screen.
	/// </summary>
	public override void Draw(SpriteBatch spriteBatch)
		{
		base.Draw(spriteBatch);
		
		m_investment.Draw(spriteBatch);
		}
	
	
	
	/// <summary>
	/// The overlay gets time and gestures first. While it is activated the method returns early, so
	/// neither scroll moves and base.Update gets no input. Otherwise both scrolls advance, and a
	/// changed card selection triggers RedrawStatusScreen before the base update.
	/// </summary>
	public override void Update(int dt, List<GestureSample> gestures)
		{
		m_investment.Update(dt,gestures);
		
		if(m_investment.IsActivated())
			{
			return;
			}
		
		scroll.UpdateScroll(dt);
		stwScroll.UpdateScroll(dt);

		if (scroll.SelectedElemChanged())
			{

			RedrawStatusScreen();
			}

		base.Update(dt,gestures);
		}


    /// <summary>
    /// Returns true when the key was handled on this screen. The checks run in order: a direct
    /// share-the-wealth entry gives false, an open overlay handles the key itself, and an open card
    /// view is closed.
    /// </summary>
    public override bool OnBackKey()
    {
	    SoundManager.Instance.PlaySound (SoundManager.Sounds.eFrontendBack);
	    
        if (m_QuitOnReactivate)
            return false;


        if (m_investment.IsActivated())
        {
            return m_investment.OnBackKey();
        }
		
		// Reverses OnShowSTWClick, putting back the header, card scroll and the page that was
		// active before.
		if (stwScroll.IsVisible())
			{
			headerTab.SetVisible(true);
			stwScroll.SetVisible(false);
			m_activePage.SetVisible(true);
			scroll.SetVisible(true);
			buttonPause.SetVisible(false);
			return true;
			}

        return false;
    } 
	
	
	
	/// <summary>
	/// Prepares the screen for one player and must run before Update or Draw, since most methods
	/// read m_pPlayer. Cards are added as player, investment, share-the-wealth (human only), house,
	/// career, which is the index order RedrawStatusScreen expects: an AI has 0–3, a human 0–4.
	/// </summary>
	public void init(Hud pHud,Player pPlayer,bool isPlayer, int[] pInvestNums, int investStatus, StatusMode initialMode)
		{

		// The pause button's click goes to the game's own pause handler.
		buttonPause.SetOnClick(LifeEngine.Instance.Game.buttonPause_Click);

		// Clearing first means repeated init calls do not stack cards from an earlier player.
		scroll.Clear();
		
		scroll.AddToScroll(new PlayerTemplate(new Vector2(65,0),new Vector2(256,256),(Car.Color)pPlayer.getCarColor(),pPlayer.getCharacter()));
		ltiBox = new LTITemplate(new Vector2(50,0),new Vector2(256,256),(Car.Color)pPlayer.getCarColor(),pPlayer.getInvestment()+1);
		scroll.AddToScroll(ltiBox);
		// Leaving this card out for AI players moves house and career down to indices 2 and 3.
		if (!pPlayer.isAI())
			scroll.AddToScroll(new STWStatusCard(new Vector2(50,0),new Vector2(256,256)));

		scroll.AddToScroll(new HouseCardStatus(new Vector2(50,0),new Vector2(256,256),pPlayer.getHouse()));
		scroll.AddToScroll(new JobCardStatus(new Vector2(50,0),new Vector2(256,256),pPlayer.getJob()));
		
		m_InvestStatus = (Invest)investStatus;
		
		m_pInvestNums = pInvestNums;
		
		scroll.SetVisible(true);
		stwScroll.SetVisible(false);
		
		m_pHud = pHud;
		m_pPlayer = pPlayer;
		m_isPlayer = isPlayer;
		m_InitialMode = initialMode;
        
		// Set to 0 together with plyPage shown below, so a first selection of card 0 does not
		// redraw needlessly.
		m_lastShowedPage = 0 ;

		// Runs after m_pPlayer is stored above, because every page is built from it.
		PopulateScreens();
		plyPage.SetVisible(true);
		housePage.SetVisible(false);
		careerPage.SetVisible(false);
		ltiPage.SetVisible(false);
		stwPage.SetVisible(false);
		m_activePage = plyPage;

		headerTab.SetVisible(true);

        // Cleared on each init and set again only for the share-the-wealth entry below.
        m_QuitOnReactivate = false;

		if(m_InitialMode == StatusMode.kEnterInvest)
			{
			OnInvestClick();
			}
		else if (m_InitialMode == StatusMode.kEnterShareTheWealth)
			{
			headerTab.SetVisible(false);
			OnShowSTWClick();
            m_QuitOnReactivate = true;
			}
		
		// Activated last, after the pages and any entry view are set up.
		Activate();
		
		}

	/// <summary>
	/// Throws away and rebuilds the children of all five pages from the player's current data; init
	/// calls it on each entry.
	/// </summary>
	public void PopulateScreens()
		{
		// Indexed by the player's character cast to int, so only character values 0–3 have a name
		// key.
		string[] charL = new string[4] {"S_PLYR_BOB","S_PLYR_RACHEL","S_PLYR_JOHN","S_PLYR_MARY"};
		// The logo image is chosen by two-letter language; any language not listed uses the US
		// image.
		string logoTitleString = "ui/LogoTitle";
		switch (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
		{
		case "fr":
			logoTitleString += "French";
			break;
		case "de":
			logoTitleString += "German";
			break;
		case "es":
			logoTitleString += "Spain";
			break;
		case "ko":
			logoTitleString += "Korean";
			break;
		case "ru":
			logoTitleString += "Russian";
			break;
		default:
			logoTitleString += "US";
			break;
		}
		
		plyPage.DestroyChildren();
		
		plyPage.AddChild(new Text(new Vector2(-20,60), new Vector2(395,30), Color.Black,Localization.Instance.GetString("S_PLAYER"), Text.eTextStyle.normal, Text.eTextAligment.right, "georgia", 0, false));
		
		plyPage.AddChild(new Image(new Vector2(60,120), new Vector2(196,48), logoTitleString,Image.eImageStyle.normal));
		
		plyPage.AddChild(new Text(new Vector2(-40,200), new Vector2(200,30), Color.Black,Localization.Instance.GetString("S_CASH"), Text.eTextStyle.normal, Text.eTextAligment.right, "georgiaBold", 0, false));
		
		// Keeps the first character and lowercases the rest, so "LOANS" becomes "Loans".
		string origS = Localization.Instance.GetString("S_LOANS");
		string lowerS = origS.Remove(0,1);
		
		string loansString = origS[0]+lowerS.ToLower();
		plyPage.AddChild(new Text(new Vector2(-40,270), new Vector2(200,30), Color.Black,loansString, Text.eTextStyle.normal, Text.eTextAligment.right, "georgiaBold", 0, false));
		
		// Count of life cards drawn with an "x" prefix, for example "x3".
		plyPage.AddChild(new Text(new Vector2(230,127), new Vector2(180,30), Color.White,"x"+m_pPlayer.getNumLifeCards(), Text.eTextStyle.normal, Text.eTextAligment.left, "georgiaBold", 0, false));
		plyPage.AddChild(new Text(new Vector2(130,200), new Vector2(260,30), Color.White,ModeChoosePlayer.getMoneyString(m_pPlayer.getCash()), Text.eTextStyle.normal, Text.eTextAligment.right, "georgiaBold", 0, false));
		plyPage.AddChild(new Text(new Vector2(130,270), new Vector2(260,30), Color.White,ModeChoosePlayer.getMoneyString(m_pPlayer.getLoans()), Text.eTextStyle.normal, Text.eTextAligment.right, "georgiaBold", 0, false));
		
		careerPage.DestroyChildren();
		
		
		careerPage.AddChild(new Text(new Vector2(-20,60), new Vector2(395,30), Color.Black,Localization.Instance.GetString("S_CAREER"), Text.eTextStyle.normal, Text.eTextAligment.right, "georgia", 0, false));
		
		// With a job the page lists salary, maximum salary and taxes; a maximum of zero or less
		// shows the localized "none" text instead of an amount.
		if(m_pPlayer.getJob()!= null)
			{
			CareerCard cJ = m_pPlayer.getJob();
			
			careerPage.AddChild(new Text(new Vector2(-40,120), new Vector2(200,30), Color.Black,Localization.Instance.GetString("S_SALARY")+":", Text.eTextStyle.normal, Text.eTextAligment.right, "georgiaBold", 0, false));
			careerPage.AddChild(new Text(new Vector2(-40,200), new Vector2(200,30), Color.Black,Localization.Instance.GetString("S_MAX"), Text.eTextStyle.normal, Text.eTextAligment.right, "georgiaBold", 0, false));
			careerPage.AddChild(new Text(new Vector2(-40,270), new Vector2(200,30), Color.Black,Localization.Instance.GetString("S_TAX"), Text.eTextStyle.normal, Text.eTextAligment.right, "georgiaBold", 0, false));
			
			careerPage.AddChild(new Text(new Vector2(120,120), new Vector2(250,30), Color.White,ModeChoosePlayer.getMoneyString(m_pPlayer.getSalary()), Text.eTextStyle.normal, Text.eTextAligment.right, "georgiaBold", 0, false));
			
			if(cJ.m_maxSalary > 0)
				{
				careerPage.AddChild(new Text(new Vector2(120,200), new Vector2(250,30), Color.White,ModeChoosePlayer.getMoneyString(cJ.m_maxSalary), Text.eTextStyle.normal, Text.eTextAligment.right, "georgiaBold", 0, false));
				}
			else
				{
				careerPage.AddChild(new Text(new Vector2(120,200), new Vector2(250,30), Color.White,Localization.Instance.GetString("S_NONE"), Text.eTextStyle.normal, Text.eTextAligment.right, "georgiaBold", 0, false));
				}
			
			careerPage.AddChild(new Text(new Vector2(120,270), new Vector2(250,30), Color.White,ModeChoosePlayer.getMoneyString(cJ.m_taxes), Text.eTextStyle.normal, Text.eTextAligment.right, "georgiaBold", 0, false));
			}
		else
			{
			// Without a job a single centred message is shown; the AI version replaces the
			// two-character placeholder \0 with the character's localized name.
			string content = null;
			if(m_pPlayer.isAI())
				{
				content = Localization.Instance.GetString("S_AI_NO_CAREER");
				content = content.Replace("\\0",Localization.Instance.GetString(charL[(int)m_pPlayer.getCharacter()]));
				}
			else
				{
				content = Localization.Instance.GetString("S_PL_NO_CAREER");
				}

			careerPage.AddChild(new Text(new Vector2(0,185), new Vector2(400,30), Color.Black,content, Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall", 0, false));
			}
		
		
		housePage.DestroyChildren();
		
		housePage.AddChild(new Text(new Vector2(-20,60), new Vector2(395,30), Color.Black,Localization.Instance.GetString("S_HOU"), Text.eTextStyle.normal, Text.eTextAligment.right, "georgia", 0, false));
		
		if(m_pPlayer.getHouse() != null)
			{
			HouseCard cH = m_pPlayer.getHouse();
			
			housePage.AddChild(new Text(new Vector2(-65,160), new Vector2(220,30), Color.Black,Localization.Instance.GetString("S_PAID"), Text.eTextStyle.normal, Text.eTextAligment.right, "georgiaBold", 0, false));
			housePage.AddChild(new Text(new Vector2(190,160), new Vector2(250,30), Color.White,ModeChoosePlayer.getMoneyString(cH.m_price), Text.eTextStyle.normal, Text.eTextAligment.left, "georgiaBold", 0, false));
			
			// The sale price line appears only when it is above zero; its label gets a colon added
			// unless it already ends in an ASCII or full-width colon.
			if(cH.m_salePrice > 0)
				{
				housePage.AddChild(new Text(new Vector2(190,220), new Vector2(250,30), Color.White,ModeChoosePlayer.getMoneyString(cH.m_salePrice), Text.eTextStyle.normal, Text.eTextAligment.left, "georgiaBold", 0, false));
				string label = Localization.Instance.GetString("S_SL4");
                if (!label.EndsWith(":") && !label.EndsWith("："))
			    {
				    label += ":";                    
			    }
				housePage.AddChild(new Text(new Vector2(-85,220), new Vector2(240,30), Color.Black,label, Text.eTextStyle.normal, Text.eTextAligment.right, "georgiaBold", 0, false));
				}
			}
		else
			{
			string content = null;
			
			if(m_pPlayer.isAI())
				{
				content = Localization.Instance.GetString("S_AI_NO_HOUSE");
				content = content.Replace("\\0",Localization.Instance.GetString(charL[(int)m_pPlayer.getCharacter()]));
				}
			else
				{
				content = Localization.Instance.GetString("S_PL_NO_HOUSE");
				}
			housePage.AddChild(new Text(new Vector2(0,185), new Vector2(400,30), Color.Black,content, Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall", 0, false));
			}
			
			ltiPage.DestroyChildren();
			
			string tlText = Localization.Instance.GetString("S_LTI");
			tlText = tlText.ToUpper();
			// For Polish the investment title is placed higher, at y 42 instead of 60.
			if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName=="pl")
				{
				ltiPage.AddChild(new Text(new Vector2(-55,42), new Vector2(430,30), Color.Black,tlText, Text.eTextStyle.normal, Text.eTextAligment.right, "georgiaSmall", 0, false));
				}
			else
				{
				ltiPage.AddChild(new Text(new Vector2(-55,60), new Vector2(430,30), Color.Black,tlText, Text.eTextStyle.normal, Text.eTextAligment.right, "georgiaSmall", 0, false));
				}
			
			// Three cases: an owned investment shows its number plus one (an investment of 4 shows
			// as "5"), another or AI player without one gets a message naming the character, and
			// the current human player without one gets the Invest button.
			if(m_pPlayer.hasInvestment())
				{
				string inv = (m_pPlayer.getInvestment()+1).ToString();

				string content;
				if(m_pPlayer.isAI())
					{
					content = Localization.Instance.GetString("S_AI_INVEST");
					content = content.Replace("\\0",Localization.Instance.GetString(charL[(int)m_pPlayer.getCharacter()]));
					content = content.Replace("\\1",inv);
					}
				else
					{
					content = Localization.Instance.GetString("S_PL_INVEST");
					content = content.Replace("\\0",inv);
					}
				ltiBox.SetNumber(m_pPlayer.getInvestment());
				
				ltiPage.AddChild(new Text(new Vector2(0,185), new Vector2(400,30), Color.Black,content, Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall", 0, false));				
				}
			else if(m_pPlayer.isAI()||m_pPlayer.getCharacter() != LifeEngine.Instance.Game.HUD.GetCurrPlayer())
				{
				
					string content = Localization.Instance.GetString("S_AI_NO_INVEST");
					content = content.Replace("\\0",Localization.Instance.GetString(charL[(int)m_pPlayer.getCharacter()] ));
				
				ltiPage.AddChild(new Text(new Vector2(0,155), new Vector2(400,30), Color.Black,content, Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall", 0, false));
				}
			else
				{
				ltiPage.AddChild(new Text(new Vector2(0,135), new Vector2(400,30), Color.Black,Localization.Instance.GetString("S_PL_NO_INVEST"), Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall", 0, false));
				
				GameOfLife.Life.UI.Button invBtn = new GameOfLife.Life.UI.Button( new Vector2(80,220), new Vector2(240,96),Color.White, Color.White, Localization.Instance.GetString("S_INVEST"), "ui/button", "", Image.eImageStyle.normal , Text.eTextStyle.normal , Text.eTextAligment.center, "georgia" );
				invBtn.SetTextOffset(new Vector2(0,30));
				invBtn.SetOnClick(OnInvestClick);
				ltiPage.AddChild(invBtn);
				}
			
		
		// The OK button opens the share-the-wealth card view; with no cards it is disabled and
		// tinted half-transparent grey.
		stwPage.DestroyChildren();
		
		string shrText = Localization.Instance.GetString("S_SHR");
		shrText = shrText.ToUpper();
		stwPage.AddChild(new Text(new Vector2(-20,60), new Vector2(395,30), Color.Black,shrText, Text.eTextStyle.normal, Text.eTextAligment.right, "georgiaSmall", 0, false));
		stwPage.AddChild(new Text(new Vector2(0,135), new Vector2(400,30), Color.Black,Localization.Instance.GetString("S_STW_PRESS_OK"), Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall", 0, false));
		GameOfLife.Life.UI.Button shrBtn = new GameOfLife.Life.UI.Button( new Vector2(112,224), new Vector2(196,96),Color.White, Color.White, Localization.Instance.GetString("S_OK"), "ui/button", "", Image.eImageStyle.normal , Text.eTextStyle.normal , Text.eTextAligment.center, "georgia" );
		shrBtn.SetTextOffset(new Vector2(0,30));
		shrBtn.SetOnClick(OnShowSTWClick);
			
		if(m_pPlayer.getShareTheWealthCards().Count == 0) 
			{
			shrBtn.SetEnable(false);
			shrBtn.SetImgColour(new Color(128,128,128,128));
			}
			
		stwPage.AddChild(shrBtn);
		
		}
	
	
	/// <summary>
	/// Sets up the investment overlay for the current player with the numbers from init and
	/// activates it; m_lti makes the next RedrawStatusScreen run whatever the index is.
	/// </summary>
	private void OnInvestClick(){
		SoundManager.Instance.PlaySound (SoundManager.Sounds.eFrontendSelect);
		
		m_investment.init(m_pPlayer,m_pInvestNums,true);
		
		m_investment.Activate();
		m_lti = true;
		
		
	}
		
	/// <summary>
	/// Hides the header, card scroll and active page, shows the pause button, then fills the card
	/// view; OnBackKey restores these elements.
	/// </summary>
	private void OnShowSTWClick()
		{
		SoundManager.Instance.PlaySound (SoundManager.Sounds.eFrontendSelect);
		
		headerTab.SetVisible(false);
		scroll.SetVisible(false);
		m_activePage.SetVisible(false);
		
        buttonPause.SetVisible(true);
		
		SetupSTWScroll();
		}
	
	
	/// <summary>
	/// Clears and refills the horizontal scroll on every call so it matches the player's current
	/// cards, then centres on the first card.
	/// </summary>
	private void SetupSTWScroll()
		{
		stwScroll.SetVisible(true);
		stwScroll.Clear();
		
		List<ShareTheWealthCard> eCards = m_pPlayer.getShareTheWealthCards();
		
		for (int i = 0;i<eCards.Count;i++)
			{
			// Each card is a new template at x 150, filled by
			// ModeShowShareTheWealthNew.PopulateCardFrame.
			STWCardTemplateNew cardBG = new STWCardTemplateNew(new Vector2(150,0));
			ModeShowShareTheWealthNew.PopulateCardFrame(eCards[i],cardBG);
			stwScroll.AddToScroll(cardBG);
			}
		
		stwScroll.CenterOnElement(0);
		}
	
		
    

	/// <summary>
	/// Maps the selected card index to its detail page, skipping the work when the index equals the
	/// last shown one unless m_lti is set. Because AI players have no share-the-wealth card, index
	/// 2 means house for an AI but share-the-wealth for a human, and index 3 means career versus
	/// house. An index outside 0–4 changes no page but is still stored as last shown.
	/// </summary>
	public void RedrawStatusScreen()
		{
		m_currStatusPage = scroll.GetCurrSelect();
		if(!m_lti&&m_lastShowedPage==m_currStatusPage)
			{
			return;
			}
        m_lti = false;
		m_lastShowedPage = m_currStatusPage;
		switch(m_currStatusPage)
			{
			case 0:
				m_activePage.SetVisible(false);
				plyPage.SetVisible(true);
				m_activePage = plyPage;
				break;
			case 1: 
				m_activePage.SetVisible(false);
				ltiPage.SetVisible(true);
				m_activePage = ltiPage;
				break;
			case 2: 
			if(m_pPlayer.isAI())
				{
				m_activePage.SetVisible(false);
				housePage.SetVisible(true);
				m_activePage = housePage;
				}
			else
				{
				
				m_activePage.SetVisible(false);
				stwPage.SetVisible(true);
				m_activePage = stwPage;
				}
				break;
			case 3: 
			if(m_pPlayer.isAI())
				{
				m_activePage.SetVisible(false);
				careerPage.SetVisible(true);
				m_activePage = careerPage;
				}
			else
				{
				m_activePage.SetVisible(false);
				housePage.SetVisible(true);
				m_activePage = housePage;
				}
				break;
			case 4: 
				m_activePage.SetVisible(false);
				careerPage.SetVisible(true);
				m_activePage = careerPage;
				break;
			
			}
		
		}

	}
}
