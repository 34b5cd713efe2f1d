/*
 * Pause screen page for the game. Arriving stops the car sound, starts a per-frame timer and turns
 * off touch gestures so the paused board ignores input, and leaving stops the timer. Buttons push
 * the options or help modes on top, or pop back to the game after restoring the gameplay gesture
 * set. Quitting first shows an inline yes/no panel whose Yes button ends the game. Each timer tick
 * checks for a media player popup before running the shared update.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Media.Animation;
using Microsoft.Phone.Tasks;
using GameOfLife.Resources;
using System.ComponentModel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameOfLife.Life
{
    public partial class ModePause : LifeMode
    {
        /// <summary>
        /// kMaxNumButtons comes last, so its value, 5, equals the number of entries before it.
        /// </summary>
        enum State
        {
            kReturnToGame,
            kOptions,
            kInvest,
            kHelp,
            kExitGame,
            kMaxNumButtons
        };
        bool m_askingToQuit;
        int m_oldLang;
        Player m_pCurrPlayer;
        public ModePause()
        {
            InitializeComponent();
            // The handler is attached once here, and navigation starts and stops the timer, so
            // ticks only arrive while this page is shown.
            timer.Update += new EventHandler<GameTimerEventArgs>(OnUpdate);
            // Only the Yes button is wired here; Yes ends the game directly.
            YesNo.buttonYes.Click += new RoutedEventHandler(buttonExitGameYes_Click);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            SoundManager.Instance.StopCarSound();
            timer.Start();
            TouchPanel.EnabledGestures = GestureType.None;
            base.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            timer.Stop();
            base.OnNavigatedFrom(e);
        }

        protected void OnUpdate(object sender, GameTimerEventArgs e)
        {
            // When a media player popup is detected, the ModeYesNo mode is set with the music
            // prompt string key, and the base update still runs on the same tick.
            if (LifeEngine.Instance.IsMediaPlayerPopup())
            {
                LifeEngine.Instance.InitModeYesNo("S_CONT_PLAY_MUSIC", null, null, null, false, false);
                FGModeManager.Instance.setMode("ModeYesNo");
            }
            OnUpdate();
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendBack);
            // If the game was paused during the power bar state, the spinner is re-enabled before
            // returning.
            if (LifeEngine.Instance.Game.m_currState == ModeGame.State.kStatePowerBar)
            {
                Spinner.Instance.SetEnable(true);
            }
            // Back first closes an open quit confirmation and stays paused; only otherwise does it
            // pop this mode.
            if (YesNo.Visibility == Visibility.Visible)
            {
                YesNo.Visibility = Visibility.Collapsed;
            }
            else
            {
                LifeEngine.Instance.SetHackVal(-5);
                FGModeManager.Instance.popMode();
            }
            // Cancelling stops the phone's own back navigation, so the mode manager alone decides
            // where to go.
            e.Cancel = true;
            // Gameplay gestures are restored in both branches, including when only the
            // confirmation was closed.
            TouchPanel.EnabledGestures = (GestureType.Tap | GestureType.FreeDrag | GestureType.Pinch | GestureType.DragComplete);
        }

        private void buttonReturnGame_Click(object sender, RoutedEventArgs e)
        {
            LifeEngine.Instance.SetHackVal(-5);
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendBack);
            TouchPanel.EnabledGestures = (GestureType.Tap | GestureType.FreeDrag | GestureType.Pinch | GestureType.DragComplete);
            FGModeManager.Instance.popMode();
        }

        private void buttonSettings_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect);
            FGModeManager.Instance.pushMode("ModeOptions");
        }

        private void buttonHelp_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect);
            FGModeManager.Instance.pushMode("ModeHelp");
        }

        private void buttonExitGame_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect);
            // The caption is reloaded from localization each time, so it follows the current
            // language.
            YesNo.Caption.Text = Localization.Instance.GetString("S_CONFIRM_QUIT");
            YesNo.Visibility = Visibility.Visible;
        }

        private void buttonExitGameYes_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            LifeEngine.Instance.Game.Quit();
        }
    }

    /// <summary>
    /// Every LocalizedStrings object returns the same static localization resources through its
    /// property.
    /// </summary>
    public class LocalizedStrings
    {
        private static readonly GameOfLife.Resources.localization localizedResources = new GameOfLife.Resources.localization();

        public GameOfLife.Resources.localization LocalizedResources { get { return localizedResources; } }
    }
}
