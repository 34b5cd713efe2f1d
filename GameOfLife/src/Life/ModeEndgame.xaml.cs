/*
 * Shows the end-of-game results. On first navigation it takes the players, HUD, player count and
 * pass-and-play flag from the engine, ranks the players by net worth and fills the winner text and
 * up to four name/score rows. It then plays a win or lose sound, with achievements when the winner
 * is human. A game timer drives OnUpdate, which shows queued achievement names one popup at a
 * time, using achiCompleted as a gate that ShowAchi_Completed reopens. The save file is deleted on
 * load and again on OK or Back.
 */
using Microsoft.Xna.Framework;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using GameOfLife.Life.UI;

namespace GameOfLife.Life
{
    public partial class ModeEndgame : LifeMode
    {


        /// <summary>
        /// Achievement names waiting for the popup, shown in arrival order.
        /// </summary>
        private Queue<String> achiQueue = new Queue<string>();
        /// <summary>
        /// True when no popup animation is running. OnUpdate clears it and ShowAchi_Completed sets
        /// it back.
        /// </summary>
        private bool achiCompleted = true;

        public ModeEndgame()
        {
            InitializeComponent();
            LifeEngine.Instance.EndGame = this;
            timer.Update += new EventHandler<GameTimerEventArgs>(OnUpdate);
        }
        private bool m_isPNP;

        /// <summary>
        /// Guards init so that returning to this page does not re-rank players or repeat the
        /// unlocks.
        /// </summary>
        bool m_loaded = false;
        protected int m_numPlayers;

        protected Hud m_pHud;

        protected Player[] m_ppPlayers;
        /// <summary>
        /// Players in descending net-worth order, paired by index with m_worths. Sized for at most
        /// four players.
        /// </summary>
        protected Player[] m_pSortedPlayers = new Player[4];
        protected string m_tempStr;
        protected string m_text;

        protected string m_title;
        protected int[] m_worths = new int[4];

        #region NAvigation

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            if (!m_loaded)
            {
                timer.Start();
                SaveGame.deleteSaveFile();
                SkipManager.Instance.SetSkipping(false, true);
                // The list must hold players, HUD, count and the pass-and-play flag at indexes 0
                // to 3 with those types, or the casts below throw.
                List<object> pInitParams = LifeEngine.Instance.GetInitParams();
                this.init((Player[])pInitParams[0], (Hud)pInitParams[1], (int)pInitParams[2], (bool)pInitParams[3]);
                m_loaded = true;
            }
            base.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            timer.Stop();
            base.OnNavigatedFrom(e);
        }
        #endregion

        protected void OnUpdate(object sender, GameTimerEventArgs e)
        {
            // Starts at most one popup per tick, and only after the previous one has finished, so
            // names queued together appear in turn.
            if (achiQueue.Count > 0 && achiCompleted)
            {
                achiCompleted = false;
                achiName.Text = achiQueue.Dequeue();
                AchiPopup.Visibility = Visibility.Visible;
                ShowAchi.Begin();
            }

            // Runs the parameterless OnUpdate on every tick, whether or not a popup started.
            OnUpdate();
        }

        #region Achi
        public void UnlockNonXBLAAchi(string name)
        {
        }
        #endregion

        private void ShowAchi_Completed(object sender, EventArgs e)
        {
            achiCompleted = true;
            AchiPopup.Visibility = Visibility.Collapsed;
        }

        #region Init
        private void init(Player[] ppPlayers, Hud pHud, int numPlayers, bool pnp)
        {
            m_numPlayers = numPlayers;
            m_pHud = pHud;
            m_ppPlayers = ppPlayers;
            m_isPNP = pnp;

           

            Player[] purePlayers = new Player[4];
            int[] purePlayersWorth = new int[4];
            int i = 0;
            for (; i < m_numPlayers; i++)
            {
                // Net worth is stored per player in the original seat order; the ranking below
                // reads it by seat.
                purePlayersWorth[i] = ModeRetire.calcNetWorth(m_ppPlayers[i], true);

                //write the leaderboard
                if (!m_ppPlayers[i].isAI() && !m_isPNP)
                {
                    // Leaderboard entries are written only for human players, and only outside
                    // pass-and-play.
                    XBLAService.Instance.WriteLeaderboard(purePlayersWorth[i]);
                }
            }

            i = 0;
            for (; i < numPlayers; i++)
            {
                purePlayers[i] = ppPlayers[i];
            }

            // Seats past numPlayers are set to null so the ranking loop skips them.
            i = numPlayers;
            for (; i < 4; i++)
            {
                purePlayers[i] = null;
            }
            i = 0;
            // Selection sort that repeatedly takes the highest remaining worth and nulls that
            // seat. Example with worths 500, 900, 700: rank 0 takes seat 1 (900), rank 1 takes
            // seat 2 (700) and rank 2 takes seat 0 (500). The strict greater-than keeps the lower
            // seat on ties.
            for (; i < numPlayers; i++)
            {
                int currentWorthIndex = -1;
                // Starts at int.MinValue + 1, so the first remaining seat's worth normally
                // replaces it.
                int bestWorth = -2147483647;
                int j = 0;
                while (j < m_numPlayers)
                {
                    if (purePlayers[j] != null && purePlayersWorth[j] > bestWorth)
                    {
                        bestWorth = purePlayersWorth[j];
                        currentWorthIndex = j;
                    }
                    j++;
                }

                m_worths[i] = bestWorth;
                m_pSortedPlayers[i] = purePlayers[currentWorthIndex];
                purePlayers[currentWorthIndex] = null;
            }


            string src = Localization.Instance.GetString("S_WINS");
            // The backslash-zero marker in the localized template is replaced by the top-ranked
            // player's name.
            src = src.Replace("\\0", m_pSortedPlayers[0].getName());
            m_text = src;

            WinText.Text = m_text;

            ply0Name.Text = m_pSortedPlayers[0].getName() + ":";
            Hud.drawMoney(m_worths[0], out this.m_tempStr, 32);
            ply0Score.Text = m_tempStr;

            // Rows are filled only for ranks that exist; the nested checks stop at the player
            // count.
            if (m_numPlayers > 1)
            {
                ply1Name.Text = m_pSortedPlayers[1].getName() + ":";
                Hud.drawMoney(m_worths[1], out this.m_tempStr, 32);
                ply1Score.Text = m_tempStr;
                if (m_numPlayers > 2)
                {
                    ply2Name.Text = m_pSortedPlayers[2].getName() + ":";
                    Hud.drawMoney(m_worths[2], out this.m_tempStr, 32);
                    ply2Score.Text = m_tempStr;
                    if (m_numPlayers > 3)
                    {
                        ply3Name.Text = m_pSortedPlayers[3].getName() + ":";
                        Hud.drawMoney(m_worths[3], out this.m_tempStr, 32);
                        ply3Score.Text = m_tempStr;
                    }
                }
            }

            // Rewards depend only on whether the top-ranked player is human. When an AI ranks
            // first, the lose sound plays even if humans took part.
            if (!m_pSortedPlayers[0].isAI())
            {
                SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerWinCompetition, false);
                XBLAService.Instance.UnlockAchievement(XBLAService.AchievementId.LivingTheLife);

                // Needs strictly more than 2,000,000; exactly 2,000,000 does not unlock.
                if (m_worths[0] > 2000000)
                {
                    XBLAService.Instance.UnlockAchievement(XBLAService.AchievementId.GoldPlated);
                }
                // Four or more children qualify.
                if (m_pSortedPlayers[0].getNumChildren() >= 4)
                {
                    XBLAService.Instance.UnlockAchievement(XBLAService.AchievementId.FamilyValues);
                }

                XBLAService.Instance.AddGameWon();

            }
            else
            {
                SoundManager.Instance.PlaySound(SoundManager.Sounds.ePlayerLoseCash, false);
            }
        }
        #endregion

        #region Button_Clicks
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Leaves the results mode, then deletes the save file. The menu's Continue button is
            // enabled from that file's existence.
            FGModeManager.Instance.popMode();
            SaveGame.deleteSaveFile();
        }

        
        #endregion

        private void button1_Click(object sender, RoutedEventArgs e)
        {
             LifeEngine.Instance.launchGame(false, false);
        }

        /// <summary>
        /// Back also deletes the save before the normal back handling.
        /// </summary>
        protected override void OnBackKeyPress(CancelEventArgs e)
        {

            SaveGame.deleteSaveFile();

            base.OnBackKeyPress(e);
        }

        private void button1_Click_1(object sender, RoutedEventArgs e)
        {
            XBLAService.Instance.UnlockAchievement(XBLAService.AchievementId.GoldPlated);
        }

        
    }
}
