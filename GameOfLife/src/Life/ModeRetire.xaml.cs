/*
 * Runs a player's retirement sequence as a page that a per-frame timer drives through timed
 * stages. On navigation it tidies label colons and reads the player, HUD, life-token pool and home
 * choice from LifeEngine. It then retires the player and starts the stage machine in tick, where
 * the FGTimer m_timer gates each move to the next stage. The final stage fills the stats panel
 * from calcNetWorth, which the static helpers also share with other callers. Leaving the page
 * stops the timer and returns the board to free movement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Xna.Framework;

namespace GameOfLife.Life
{
    public partial class ModeRetire :LifeMode
    {
        /// <summary>
        /// Stages of the retirement sequence; tick reads the current one each frame and acts on it.
        /// </summary>
        protected enum State { kInit = 0, kChooseHome, kCentreOnPeg, kAnimToHome, kShowHome, kShowStats };

        
        /// <summary>
        /// Home choices compared against m_home; only the million-estates home can collect a
        /// leftover life token.
        /// </summary>
        public const int kMillionEstates = 0;
        public const int kCountryside = 1;
        


        // vars
        protected State m_currState;
        /// <summary>
        /// Counts the display intervals that have passed in kShowStats; showStats resets it to 0
        /// and tick adds one each time the timer runs out.
        /// </summary>
        protected int m_displayCount;
        protected bool m_tookLifeToken;
        protected int m_home;
        protected bool m_FadeStarted;
        /// <summary>
        /// -1 means the stats have not been worked out yet; showStats sets real values.
        /// </summary>
        protected int m_numKids;
        protected int m_total;
        // ref

        protected Hud m_pHud;
        protected Player m_pPlayer;

        protected FGTimer m_timer;

        /// <summary>
        /// The shared pool of leftover life tokens; handleLifeToken removes the token it awards
        /// from this list, so the caller's list changes.
        /// </summary>
        protected List<LifeCard> m_ppLifeTokens;

        
        protected int kStatsLeftX = 12;
        /// <summary>
        /// Stage lengths passed to FGTimer.start.
        /// </summary>
        public static int kRetireAnimDuration = 3000;
        public static int kDisplayWaitDuration = 1000;
        public static int kTimeToCentreOnPeg = 1000;
        public static int kTimeToStartFade = 7000;

        public static int kPegFadeTime = 700;

        public ModeRetire()
        {
            InitializeComponent();

            // The XNA GameTimer calls tick each update, and that call is what moves the stage
            // machine forward.
            timer.Update += new System.EventHandler<Microsoft.Xna.Framework.GameTimerEventArgs>(tick);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {

            timer.Start();
            // Removes both full-width and ASCII colons and trims, then adds one ASCII colon, so
            // "Help：" ends up as "Help:" whatever form the label came in.
            this.buttonReturnGame.Text = this.buttonReturnGame.Text.Replace("：", "");
            this.buttonSettings.Text = this.buttonSettings.Text.Replace("：", "");
            this.buttonHelp.Text = this.buttonHelp.Text.Replace("：", "");
            this.buttonExitGame.Text = this.buttonExitGame.Text.Replace("：", "");
            this.totalNetWorth.Text = this.totalNetWorth.Text.Replace("：", "");

            this.buttonReturnGame.Text = this.buttonReturnGame.Text.Replace(":", "");
            this.buttonSettings.Text = this.buttonSettings.Text.Replace(":", "");
            this.buttonHelp.Text = this.buttonHelp.Text.Replace(":", "");
            this.buttonExitGame.Text = this.buttonExitGame.Text.Replace(":", "");
            this.totalNetWorth.Text = this.totalNetWorth.Text.Replace(":", "");
            this.buttonReturnGame.Text = this.buttonReturnGame.Text.Trim();
            this.buttonSettings.Text = this.buttonSettings.Text.Trim();
            this.buttonHelp.Text = this.buttonHelp.Text.Trim();
            this.buttonExitGame.Text = this.buttonExitGame.Text.Trim();
            this.totalNetWorth.Text = this.totalNetWorth.Text.Trim();

            if (this.buttonReturnGame.Text.Contains(":") == false)
            {
                this.buttonReturnGame.Text = this.buttonReturnGame.Text + ":";
            }

            if (this.buttonSettings.Text.Contains(":") == false)
            {
                this.buttonSettings.Text = this.buttonSettings.Text + ":";
            }

            if (this.buttonHelp.Text.Contains(":") == false)
            {
                this.buttonHelp.Text = this.buttonHelp.Text + ":";
            }

            if (this.buttonExitGame.Text.Contains(":") == false)
            {
                this.buttonExitGame.Text = this.buttonExitGame.Text + ":";
            }

            if (this.totalNetWorth.Text.Contains(":") == false)
            {
                this.totalNetWorth.Text = this.totalNetWorth.Text + ":";
            }

            // The list must hold a Player, Hud, List<LifeCard> and int in that order, or the casts
            // below throw.
            List<Object> param = LifeEngine.Instance.GetInitParams();
            // init must run before activate, because activate reads the stage that init sets.
            init((Player)param[0], (Hud)param[1], (List<LifeCard>)param[2], (int)param[3]);
            activate();
            base.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            timer.Stop();
            // Hands control back to the board in free-move state once this page is gone.
            Board.Instance.setCurrState(Board.State.kFreeMove);
            base.OnNavigatedFrom(e);
        }

        void init( Player pPlayer, Hud pHud, List<LifeCard> ppLifeTokens, int home)
        {
            timer.Start();
            m_pPlayer = pPlayer;
            m_pHud = pHud;

            m_ppLifeTokens = ppLifeTokens;

            // The stage ends up as kShowHome, so the first timed stage after navigation leads
            // straight to showStats.
            m_currState = State.kInit;

            m_currState = State.kShowHome;

            m_timer = new FGTimer();  
            // A zero-length start lets the kShowHome check in tick pass as soon as the timer
            // reports it is over.
            m_timer.start(0);

            m_FadeStarted = false;
            m_tookLifeToken = false;
            m_displayCount = -1;

            m_home = home;

            m_numKids = -1;
            m_total = -1;

            // The player is retired with the given home before any stats are read.
            m_pPlayer.retire(home);

            resetPlayer();            

        }

       
        void tick(object sender, GameTimerEventArgs e)
        {
            // OnUpdate runs every frame before the stage logic.
            OnUpdate();

            switch(m_currState)
            {
                default:
                    return;
                case State.kInit:
                    chooseHome();
                    break;
                case State.kChooseHome:
                    break;
                case State.kCentreOnPeg:
                    if(m_timer.isOver())
                    {
                        animToHome();
                        // did we win a life token?
                        handleLifeToken();
                    }
                    break;
                case State.kAnimToHome:
                    if(m_timer.isOver())
                    {
                        // The flag makes the car fade start only once, even if this branch runs
                        // again.
                        if(m_FadeStarted == false)
                        {
                            m_pPlayer.getCar().Fade(true, kPegFadeTime);
                            m_FadeStarted = true;
                        }
                        showHome();
                    }
                    break;
                case State.kShowHome:
                     if(m_timer.isOver())
                    {
                        showStats();
                    }
                    break;
               case State.kShowStats:
                     if(m_timer.isOver())
                    {
                        // The timer restarts for each interval, so the counter keeps going up for
                        // as long as the stats stay on screen.
                        m_timer.start(ModeRetire.kDisplayWaitDuration);
                        m_displayCount ++;
                    }

                    break;

            }
        }


        private void resetPlayer()
        {
            if(m_pPlayer != null)
            {
                // Calls Fade with the opposite flag from the one used in kAnimToHome and a zero
                // time, then pans the camera to the car.
                m_pPlayer.getCar().Fade(false, 0);
                Camera.Instance.PanToCar(m_pPlayer.getCar(), false);
            }
        }

        private void chooseHome()
        {
            m_currState = State.kChooseHome;
        }

        // when mode is pushed onto active stack
        private void activate()
        {
            // Only in the choose-home stage is the home swapped for LifeEngine's value and the
            // camera sent to the peg.
            if(m_currState == State.kChooseHome)
            {
                int hackHome = LifeEngine.Instance.GetHackVal();
                this.m_home = hackHome;
                centreOnPeg();
            }
        }

        // when mode leaves top of active stack
        private void deactivate()
        {

        }

        void centreOnPeg()
        {
            Camera.Instance.PanToPeg(m_pPlayer.getCar());
            m_currState = State.kCentreOnPeg;
            m_timer.start(ModeRetire.kTimeToCentreOnPeg);
        }

        private void animToHome()
        {
            m_currState = State.kAnimToHome;
            m_timer.start(ModeRetire.kTimeToStartFade);
            
        }

        private void handleLifeToken()
        {
            // The flag is set whenever a token is requested, even if no token in the pool has a
            // positive value.
            m_tookLifeToken= false;

            // if home is million estates and we still have tokens left over

            if(m_home == kMillionEstates && m_ppLifeTokens.Count > 0)
            {
                takeLargestLifeToken(m_pPlayer, m_ppLifeTokens);
                m_tookLifeToken = true;
            }

        }

        private void showHome()
        {
            m_timer.start(ModeRetire.kRetireAnimDuration);
            m_currState = State.kShowHome;
        }

        private void showStats()
        {
            m_timer.start(ModeRetire.kDisplayWaitDuration);
            m_displayCount = 0;

            // Occupant slots from index 2 up to kNumPeople are counted as kids; -1 marks an empty
            // seat.
            int[] occupants = m_pPlayer.getCarOccupants();
            m_numKids = 0;
            // run through occupants counting kids
            for (int i = 2; i < Player.kNumPeople; i++)
            {
                if (occupants[i] != -1)
                {
                    m_numKids++;
                }
            }

            if (m_home == kMillionEstates)
            {
                this.PanelTitle.Text = Localization.Instance.GetString("S_MILLION");
                this.PanelTitleShadow.Text = Localization.Instance.GetString("S_MILLION");
            }
            else
            {
                this.PanelTitle.Text = Localization.Instance.GetString("S_COUNT");
                this.PanelTitleShadow.Text = Localization.Instance.GetString("S_COUNT");
            }

            moneyInBankText.Text = ModeChoosePlayer.getMoneyString(m_pPlayer.getCash());
            // Each kid is worth 10000, the same rate calcNetWorth uses.
            childernGift.Text = ModeChoosePlayer.getMoneyString(m_numKids * 10000);

            // The house is read here with the same null check calcNetWorth makes.
            houseValue.Text = ModeChoosePlayer.getMoneyString(m_pPlayer.getHouse() != null ? m_pPlayer.getHouse().m_price : 0);

            // loans
            loans.Text = ModeChoosePlayer.getMoneyString(-m_pPlayer.getLoansPlusInterest());

            m_currState = State.kShowStats;

            // Life cards are left out of the total and shown only as a count below.
            m_total = calcNetWorth(this.m_pPlayer, false);
            totalCash.Text = ModeChoosePlayer.getMoneyString(m_total);
            totalCashShadow.Text = ModeChoosePlayer.getMoneyString(m_total);

            lifeCards.Text = Localization.Instance.GetString("S_HELP3") + " " + m_pPlayer.getNumLifeCards().ToString();
        }

        /// <summary>
        /// Adds cash, 10000 per kid and the house price, then subtracts loans plus interest, adding
        /// life-card value only on request. Example: cash 50000, two kids, a 100000 house and 20000
        /// owed give 50000 + 20000 + 100000 - 20000 = 150000.
        /// </summary>
        public static int calcNetWorth(Player pPlayer, bool includeLifeCardWorth)
        {
            int[] occupants = pPlayer.getCarOccupants();

            int numKids = 0;

            // run through occupants counting kids
            for (int i = 2; i < Player.kNumPeople; i++)
            {
                if (occupants[i] != -1)
                {
                    numKids++;
                }
            }

            int total = 0;
            total += pPlayer.getCash();
            total += numKids * 10000;
            if (pPlayer.getHouse() != null)
            {
                total += pPlayer.getHouse().m_price;
            }
            total -= pPlayer.getLoansPlusInterest();
            if (includeLifeCardWorth)
            {
                total += calcLifeCardWorth(pPlayer);
            }

            return total;
        }

        /// <summary>
        /// Adds up the m_denom of every card the player holds; no cards gives 0.
        /// </summary>
        static int calcLifeCardWorth(Player pPlayer)
        {
            int lifeCardTotal = 0;

            List<LifeCard> lifeCards = pPlayer.getLifeCards();
            // add up all life cards in player collection
            for (int i = 0; i < lifeCards.Count; i++)
            {
                lifeCardTotal += lifeCards[i].m_denom;
            }

            return lifeCardTotal;
        }

        /// <summary>
        /// Finds the token with the highest m_denom, moves it from the pool to the player and does
        /// nothing for an empty pool. Because maxVal starts at 0 and the test is strict, tokens
        /// worth 0 or less are never taken. On a tie the earlier one wins: with 50000, 100000,
        /// 100000 the first 100000 goes.
        /// </summary>
        public static void takeLargestLifeToken(Player pPlayer, List<LifeCard> ppLifeTokens)
        {
            LifeCard maxLifeToken = null;
            int maxVal = 0;

            for (int i = 0; i < ppLifeTokens.Count; i++)
            {
                if (ppLifeTokens[i].m_denom > maxVal)
                {
                    maxVal = ppLifeTokens[i].m_denom;
                    maxLifeToken = ppLifeTokens[i];
                }
            }

            if (maxLifeToken != null)
            {
                // remove from choosable cards
                ppLifeTokens.Remove(maxLifeToken);
                // give to player
                pPlayer.addLifeCard(maxLifeToken);
            }
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect, false);
            // Closes the retirement mode by popping it off the mode stack, which navigates away
            // and triggers OnNavigatedFrom.
            FGModeManager.Instance.popMode();
        }
    }
}
