using System;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework;

namespace GameOfLife.Life
{
    public partial class LifeMode : PhoneApplicationPage
    {
        protected GameTimer timer;

        /// <summary>
        /// Every page built on this class shares one timer at 30 updates a second; subclasses hook
        /// its Update event and call OnUpdate() from there.
        /// </summary>
        public LifeMode()
        {
            timer = new GameTimer();
            timer.UpdateInterval = TimeSpan.FromTicks(333333); // 30 fps
        }

        /// <summary>
        /// Runs the shared engine tick; each page's timer handler is expected to call this once per
        /// update.
        /// </summary>
        protected void OnUpdate()
        {
            LifeEngine.Instance.onTick();
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            timer.Start(); // this must be called when timer is not running
            base.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            timer.Stop(); // stop polling try to minimize updates
            base.OnNavigatedFrom(e);
        }

        /// <summary>
        /// Back is consumed here and handed to the mode manager, so the page stack never pops on
        /// its own.
        /// </summary>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendBack, false);
            FGModeManager.Instance.popMode();
            e.Cancel = true; // standard back key behaviour is not wanted, the mode manager handles it
            base.OnBackKeyPress(e);
        }
    }
}
