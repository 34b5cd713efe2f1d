/*
 * Shows a modal prompt page with a localized caption, two lines of body text and either a single
 * OK button or a Yes/No pair, and reports the pressed button to LifeEngine as a State value. On
 * navigation it reads its arguments from LifeEngine's init parameter list and applies them through
 * init. The page also serves as the media player popup. While that popup flag is set, closing the
 * page pops the current mode and clears the flag, and a game timer tick closes it on its own once
 * an in-game song is active.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace GameOfLife.Life
{
    public partial class ModeYesNo : LifeMode
    {
        /// <summary>
        /// Values passed to LifeEngine.SetYesNoState; kYes, kNo and kOK come from the three
        /// buttons.
        /// </summary>
        public enum State
        {
            kYes,
            kNo,
            kNo_CLR,
            kOK
        }

        Boolean m_WasSkipping;
        bool m_boardDrawPending;
        int m_currChoice;

        Hud m_pHud;

        public ModeYesNo()
        {
            InitializeComponent();
            // Hooks the page timer so OnUpdate runs on every tick while the page exists.
            timer.Update += OnUpdate;
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // For the media player popup, the back key acts like No and restores game music, but
            // it records no choice in LifeEngine.
            Visibility = System.Windows.Visibility.Collapsed;
            if (LifeEngine.Instance.IsMediaPlayerPopup())
            {
                FGModeManager.Instance.popMode();
                LifeEngine.Instance.SetMediaPlayerPopup(false);
                SoundManager.Instance.PlayCorrectBGMusic();
            }
            base.OnBackKeyPress(e);
        }

        // YES BUTTON
        private void buttonYes_Click(object sender, RoutedEventArgs e)
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect, false);
            LifeEngine.Instance.SetYesNoState(State.kYes);
            Visibility = System.Windows.Visibility.Collapsed;

            if (LifeEngine.Instance.IsMediaPlayerPopup())
            {
                FGModeManager.Instance.popMode();
                // Accepting the popup turns game sound off and sets m_musicConfirmed on the
                // engine.
                SoundManager.Instance.SetEnable(false);
                LifeEngine.Instance.SetMediaPlayerPopup(false);
                LifeEngine.Instance.m_musicConfirmed = true;
            }
        }

        // NO BUTTON
        private void buttonNo_Click(object sender, RoutedEventArgs e)
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect, false);
            LifeEngine.Instance.SetYesNoState(State.kNo);
            Visibility = System.Windows.Visibility.Collapsed;

            if (LifeEngine.Instance.IsMediaPlayerPopup())
            {
                FGModeManager.Instance.popMode();
                LifeEngine.Instance.SetMediaPlayerPopup(false);
                // Declining the popup brings back the game's background music.
                SoundManager.Instance.PlayCorrectBGMusic();
            }
        }
        
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            System.Collections.Generic.List<object> pVector = LifeEngine.Instance.GetInitParams();
            // The parameter list has a fixed order: title key, two body strings, Hud, overlay
            // flag, OK-box flag. A wrong type at any index makes its cast throw.
            init((string)pVector[0], (string)pVector[1], (string)pVector[2], (Hud)pVector[3], (bool)pVector[4], (bool)pVector[5]);

            // A media player popup is closed at once, with game music restored, when MediaPlayer
            // is not playing.
            if (LifeEngine.Instance.IsMediaPlayerPopup() && MediaPlayer.State != MediaState.Playing)
            {
                Visibility = System.Windows.Visibility.Collapsed;
                FGModeManager.Instance.popMode();
                LifeEngine.Instance.SetMediaPlayerPopup(false);
                SoundManager.Instance.PlayCorrectBGMusic();
            }

            base.OnNavigatedTo(e);
        }

        #region Private Methods
        protected void OnUpdate(object sender, GameTimerEventArgs e)
        {
            OnUpdate();


            // Once the queue's active song is an in-game song, the popup is removed from the mode
            // stack. Unlike the buttons, this path neither hides the page nor changes music.
            if ((SoundManager.Instance.IsIngameSong(MediaPlayer.Queue.ActiveSong) && LifeEngine.Instance.IsMediaPlayerPopup()) )
            {
                FGModeManager.Instance.popMode();
                LifeEngine.Instance.SetMediaPlayerPopup(false);
            }
            
        }

        /// <summary>
        /// Only the caption is looked up in Localization; the body strings are shown as given. Both
        /// body lines are assigned on every call, so no text from an earlier prompt remains.
        /// </summary>
        public void init(string pTitle, string pText0, string pText1, Hud pHud, bool displayHudOverlay, bool is_OKBox)
        {
            // Set Text
            Caption.Text = Localization.Instance.GetString(pTitle);

            // Set All Buttons
            if (is_OKBox)
            {
                // OK BUTTON
                buttonOK.Visibility = Visibility.Visible;
                YesNoBtns.Visibility = Visibility.Collapsed;
            }
            else
            {
                // YOU MUST PICK YES OR NO
                buttonOK.Visibility = Visibility.Collapsed;
                YesNoBtns.Visibility = Visibility.Visible;
                buttonYes.Content = Localization.Instance.GetString("MG_YES");
                buttonNo.Content = Localization.Instance.GetString("MG_NO");
            }

            m_pHud = pHud;
            m_currChoice = 0;
            m_boardDrawPending = false;

            if (pText0 != "")
            {
                text1.Text = pText0;
            }
            else
            {
                text1.Text = "";
            }

            if (pText1 != "")
            {
                text2.Text = pText1;
            }
            else
            {
                text2.Text = "";
            }
        }

        /// <summary>
        /// This purchase variant plays the menu-open sound and can relabel the buttons. It leaves
        /// button visibility as it was and keeps the previous body text when a string is empty.
        /// </summary>
        public void init(string pTitle, string pText0, string pText1, Hud pHud, bool displayHudOverlay, bool is_OKBox, bool purchase)
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eMenuOpen, false);
            // Set Text
            Caption.Text = Localization.Instance.GetString(pTitle);
            buttonYes.Content = Localization.Instance.GetString("MG_YES");
            buttonNo.Content = Localization.Instance.GetString("MG_NO");

            m_pHud = pHud;

            // The purchase labels replace the Yes/No labels set just above.
            if (purchase)
            {
                buttonYes.Content = Localization.Instance.GetString("S_PURCHASE_NOW");
                buttonNo.Content = Localization.Instance.GetString("S_NO_THANKS");
            }
            
            m_currChoice = 0;
            m_boardDrawPending = false;

            if (pText0 != "")
            {
                text1.Text = pText0;
            }

            if (pText1 != "")
            {
                text2.Text = pText1;
            }
        }

        // OK BUTTON
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect, false);
            // OK reports kOK but, unlike Yes and No, does no media player popup handling.
            LifeEngine.Instance.SetYesNoState(State.kOK);
            Visibility = System.Windows.Visibility.Collapsed;
        }
        #endregion
    }
}
