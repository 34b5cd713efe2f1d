/*
 * Runs the start menu for new, continued and pass-and-play games. Both new-game buttons check
 * isolated storage for either save file. If one exists, they open the DeleteConfirm dialog and
 * record the chosen mode in m_PNP; otherwise they start loading at once. The timer-driven OnUpdate
 * later notices that the dialog has closed, reads the yes/no answer from the engine and, on yes,
 * starts the chosen mode before switching to ModeLoading.
 */
using Microsoft.Xna.Framework;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.IO.IsolatedStorage;

namespace GameOfLife.Life
{
    public partial class ModePlayGame : LifeMode
    {
        /// <summary>
        /// False until the first navigation, so the dialog state is reset only then.
        /// </summary>
        bool active = false;
        bool m_PNP = false;
        /// <summary>
        /// Set while a delete confirmation is pending. OnUpdate acts once the dialog collapses,
        /// then clears it.
        /// </summary>
        bool m_deleteConfirm = false;

        public ModePlayGame()
        {
            InitializeComponent();
            timer.Update += new EventHandler<GameTimerEventArgs>(OnUpdate);
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // Continue is enabled when either the normal save or the pass-and-play save
                // exists.
                if (storage.FileExists(SaveGame.getFilename()) || storage.FileExists(SaveGame.getPNPFilename()))
                {
                    buttonContinue.IsEnabled = true;
                }
            }

            if (!active)
            {
                m_deleteConfirm = false;
                m_PNP = false;
                active = true;
            }
            base.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            timer.Stop();
            base.OnNavigatedFrom(e);
        }

        protected void OnUpdate(object sender, GameTimerEventArgs e)
        {
            // The dialog being hidden signals that an answer is in. Clearing the flag before
            // acting means each confirmation is handled once. Example: after PNP is clicked and
            // the dialog is answered yes, InitModeGame(false, true) runs, then ModeLoading.
            if (DeleteConfirm.Visibility == System.Windows.Visibility.Collapsed && m_deleteConfirm)
            {
                ModeYesNo.State response = LifeEngine.Instance.getYesNoState();
                m_deleteConfirm = false;
                if(response == ModeYesNo.State.kYes)
                {
                    if (m_PNP)
                    {
                        LifeEngine.Instance.InitModeGame(false, true);
                    }
                    else
                    {
                        LifeEngine.Instance.InitModeGame(false, false);
                    }
                    FGModeManager.Instance.setMode("ModeLoading");
                }
            }

            OnUpdate();
        }
        #region Button_Clicks
        private void buttonNewGame_Click(object sender, RoutedEventArgs e)
        {
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (storage.FileExists(SaveGame.getFilename()) || storage.FileExists(SaveGame.getPNPFilename()))
                {
                    SoundManager.Instance.PlaySound(SoundManager.Sounds.eMenuOpen, false);
                    DeleteConfirm.Visibility = Visibility.Visible;
                    DeleteConfirm.init("S_CONFIRM_DELETE", "", "", null, false, false);
                    m_deleteConfirm = true;
                    m_PNP = false;
                }
                else
                {
                    // With no save to overwrite, the selection flags are reset and a normal game
                    // starts immediately.
                    SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect, false);
                    LifeEngine.Instance.ShowingSTWSelection = false;
                    LifeEngine.Instance.ShowingSmallCards = false;
                    LifeEngine.Instance.InitModeGame(false, false);
                    FGModeManager.Instance.setMode("ModeLoading");
                }
            }
        }

        private void buttonContinue_Click(object sender, RoutedEventArgs e)
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect, false);
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // The normal save is checked first, so when both exist the pass-and-play save is
                // not used. Both calls pass true as the first argument, where new games pass
                // false. If neither file exists, InitModeGame is not called but the mode still
                // switches.
                if (storage.FileExists(SaveGame.getFilename()))
                {
                    LifeEngine.Instance.InitModeGame(true, false);
                }
                else if (storage.FileExists(SaveGame.getPNPFilename()))
                {
                    LifeEngine.Instance.InitModeGame(true, true);
                }
            }
            FGModeManager.Instance.setMode("ModeLoading");
        }

        private void buttonPNP_Click(object sender, RoutedEventArgs e)
        {
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (storage.FileExists(SaveGame.getFilename()) || storage.FileExists(SaveGame.getPNPFilename()))
                {
                    SoundManager.Instance.PlaySound(SoundManager.Sounds.eMenuOpen, false);
                    DeleteConfirm.Visibility = Visibility.Visible;
                    DeleteConfirm.init("S_CONFIRM_DELETE", "", "", null, false, false);
                    m_deleteConfirm = true;
                    m_PNP = true;
                }
                else
                {
                    SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect, false);
                    LifeEngine.Instance.ShowingSTWSelection = false;
                    LifeEngine.Instance.ShowingSmallCards = false;
                    // Same as New Game, except the second argument is true for pass-and-play.
                    LifeEngine.Instance.InitModeGame(false, true);
                    FGModeManager.Instance.setMode("ModeLoading");
                }
            }
        }
        #endregion
        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            // Back while a confirmation is pending cancels leaving the page and only hides the
            // dialog. Because m_deleteConfirm stays true, the next OnUpdate tick then reads
            // whatever yes/no state the engine holds.
            if (m_deleteConfirm)
            {
                e.Cancel = true;
                DeleteConfirm.Visibility = Visibility.Collapsed;
            }
            else
            {
                base.OnBackKeyPress(e);
            }
            // The select sound plays in both branches.
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect, false);
        }

        
    }
}
