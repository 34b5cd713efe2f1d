/*
 * Drives the options page, which binds two sliders and two vibration buttons to SoundManager. On
 * entry it loads the saved volumes into the sliders, and on exit it saves them. Each timer tick
 * refreshes the volume label and dims the vibration button that is not selected. A tap on either
 * slider maps the tap position to a 0 to 1 value through calculateValue. m_sfxTimer spaces out the
 * click sounds that slider changes play.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework;


namespace GameOfLife.Life
{
    public partial class ModeOptions : LifeMode
    {
        /// <summary>
        /// The SFX handlers play a click only while isOver() is true, and each click restarts this
        /// timer with 250.
        /// </summary>
        private readonly FGTimer m_sfxTimer;

        // Constructor
        public ModeOptions()
        {
            InitializeComponent();

            timer.Update += OnUpdate;

            // timer which prevents playing a sound too often
            m_sfxTimer = new FGTimer();    
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
                    // Starts a new game through LifeEngine, then switches to the loading mode.
                    LifeEngine.Instance.InitModeGame(false, false);
                    FGModeManager.Instance.setMode("ModeLoading");
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            timer.Start(); // this must be called when timer is not running
            // Started here with 1000, so it also gates any click that the slider assignments below
            // might set off.
            m_sfxTimer.start(1000);
            sliderMusic.Value = SoundManager.Instance.GetMusicVolume();
            sliderSFX.Value = SoundManager.Instance.GetSFXVolume();
            base.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            timer.Stop(); // stop polling try to minimize updates

            // save preferences
            SoundManager.Instance.VolumeSave();
            base.OnNavigatedFrom(e);
        }

        protected void OnUpdate(object sender, GameTimerEventArgs e)
        {
            volume.Text = SoundManager.Instance.GetMusicVolume().ToString();
            OnUpdate(); // to do some general stuff for Singleton lifemodes

            // The current vibration setting shows at full opacity and the other at half.
            if (SoundManager.Instance.IsVib())
            {
                buttonVibOff.Opacity = 0.5;
                buttonVibOn.Opacity = 1;
            }
            else
            {
                buttonVibOff.Opacity = 1;
                buttonVibOn.Opacity = 0.5;
            }
        }

        private void buttonVibOn_Click(object sender, RoutedEventArgs e)
        {
            // Vibrates only when switching from off to on, as feedback; a repeat tap while on does
            // nothing.
            if (!SoundManager.Instance.IsVib())
            {
                SoundManager.Instance.SetVibrations(true);
                SoundManager.Instance.Vibrate(SoundManager.kVibrateTime); 
            }
        }

        private void buttonVibOff_Click(object sender, RoutedEventArgs e)
        {
            SoundManager.Instance.SetVibrations(false);
        }

        private void buttonBack_Click(object sender, RoutedEventArgs e)
        {
            FGModeManager.Instance.popMode();
        }

        private void sliderMusic_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            SoundManager.Instance.SetMusicVolume((float)e.NewValue);
        }

        private void sliderSFX_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            SoundManager.Instance.SetSFXVolume((float)e.NewValue);

            // this is done to prevent playing same sound too often
            if (m_sfxTimer.isOver() && Math.Abs(e.NewValue - e.OldValue) > 0.002)
            {
                SoundManager.Instance.PlaySound(SoundManager.Sounds.eSpinnerClick, false);
                m_sfxTimer.start(250);
            }
        }

        private void sliderSFX_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            
        }

        private void sliderMusic_Tap(object sender, GestureEventArgs e)
        {
            float res = calculateValue((float)e.GetPosition(sliderMusic).X, (float)sliderMusic.Width);
            sliderMusic.Value = res;
            SoundManager.Instance.SetMusicVolume(res);
        }

        private void sliderSFX_Tap(object sender, GestureEventArgs e)
        {
            float res = calculateValue((float)e.GetPosition(sliderSFX).X, (float)sliderSFX.Width);
            sliderSFX.Value = res;
            SoundManager.Instance.SetSFXVolume(res);

            // this is done to prevent playing same sound too often
            if (m_sfxTimer.isOver())
            {
                SoundManager.Instance.PlaySound(SoundManager.Sounds.eSpinnerClick, false);
                m_sfxTimer.start(250);
            } 
        }

        private float calculateValue(float x, float width)
        {
            // A 40 pixel margin on each side maps to the ends. For example, with width 480, x 240
            // gives 200/400 = 0.5, and x 20 gives a negative value that is clamped to 0.
            float val = (x - 40) / (width - 80);
            if (val < 0) val = 0;
            else if (val > 1) val = 1;
            return val;
        }
    }
}
