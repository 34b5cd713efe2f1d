/*
 * Help screen with two views: a menu of topic buttons (main) and one scrollable text page
 * (scroll). Each topic button fills the shared title, shadow and help_text fields from localized
 * strings and swaps main for scroll. Back, by button or hardware key, first returns from a topic
 * to the menu and only pops the mode when the menu is already showing. Each timer update shows or
 * hides the up and down arrows while a topic page is visible.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Xna.Framework;

namespace GameOfLife.Life
{
    public partial class ModeHelp : LifeMode
    {
        // Konstruktor
        public ModeHelp()
        {
            // Builds the XAML-declared controls (scroll, scrollViewer, arrows, title, shadow,
            // help_text, main) that the handlers below use, so it must run before the timer update
            // handler is hooked up.
            InitializeComponent();

            // define event
            timer.Update += new EventHandler<GameTimerEventArgs>(OnUpdate);
        }

        /// <summary>
        /// Runs on each timer tick. It calls the base LifeMode update first, then adjusts the
        /// arrows only while a topic page is open; on the menu the arrows are left as they are.
        /// </summary>
        protected void OnUpdate(object sender, GameTimerEventArgs e)
        {
            // call the LifeMode class OnUpdate method.
            OnUpdate();

            // check for scroll viewer orientation modus and toogle arrows when the scroll to top or bottom
            if (scroll.Visibility == Visibility.Visible)
            {
                // show upper arrow only when the scroll view is not on top
                if (scrollViewer.VerticalOffset < 1)
                {
                    // A threshold of 1 rather than 0 treats small fractional offsets as the top,
                    // so an offset of 0.4 still hides the up arrow.
                    arrowUp.Visibility = Visibility.Collapsed;
                }
                else
                {
                    arrowUp.Visibility = Visibility.Visible;
                }

                // show lower arrow only when the scroll view is not at the bottom
                if (scrollViewer.VerticalOffset > scrollViewer.ScrollableHeight - 1)
                {
                    // When the text fits without scrolling, ScrollableHeight is 0 and offset 0 is
                    // greater than -1, so the down arrow is hidden, just as the up arrow is for
                    // the same offset.
                    arrowDown.Visibility = Visibility.Collapsed;
                }
                else
                {
                    arrowDown.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Each topic handler follows the same steps. It plays the select sound, writes the same
        /// heading into title and shadow so the two stay matched, loads the body text, and shows
        /// the scroll view, which turns on arrow handling in OnUpdate.
        /// </summary>
        private void buttonGameControls_Click(object sender, RoutedEventArgs e)
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect, false);
            title.Text = Localization.Instance.GetString("S_HELP1");
            shadow.Text = Localization.Instance.GetString("S_HELP1");
            help_text.Text = Localization.Instance.GetString("S_ANDROID_CONTROLS");
            scroll.Visibility = Visibility.Visible;
            main.Visibility = Visibility.Collapsed;
        }

        private void buttonSpinMove_Click(object sender, RoutedEventArgs e)
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect, false);
            title.Text = Localization.Instance.GetString("S_HELP2");
            shadow.Text = Localization.Instance.GetString("S_HELP2");
            help_text.Text = Localization.Instance.GetString("S_WP7_SPIN_TUT");
            scroll.Visibility = Visibility.Visible;
            main.Visibility = Visibility.Collapsed;
        }

        private void buttonLifeTiles_Click(object sender, RoutedEventArgs e)
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect, false);
            title.Text = Localization.Instance.GetString("S_HELP3");
            shadow.Text = Localization.Instance.GetString("S_HELP3");
            help_text.Text = Localization.Instance.GetString("S_HELPTEXT3");
            scroll.Visibility = Visibility.Visible;
            main.Visibility = Visibility.Collapsed;
        }

        private void buttonSTW_Click(object sender, RoutedEventArgs e)
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect, false);
            title.Text = Localization.Instance.GetString("S_HELP4");
            shadow.Text = Localization.Instance.GetString("S_HELP4");
            help_text.Text = Localization.Instance.GetString("S_HELPTEXT4");
            scroll.Visibility = Visibility.Visible;
            main.Visibility = Visibility.Collapsed;
        }

        private void buttonRetire_Click(object sender, RoutedEventArgs e)
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect, false);
            title.Text = Localization.Instance.GetString("S_HELP5");
            shadow.Text = Localization.Instance.GetString("S_HELP5");
            help_text.Text = Localization.Instance.GetString("S_HELPTEXT5");
            scroll.Visibility = Visibility.Visible;
            main.Visibility = Visibility.Collapsed;
        }

        private void buttonTips_Click(object sender, RoutedEventArgs e)
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect, false);
            title.Text = Localization.Instance.GetString("S_HELP6");
            shadow.Text = Localization.Instance.GetString("S_HELP6");
            help_text.Text = Localization.Instance.GetString("S_HELPTEXT6");
            scroll.Visibility = Visibility.Visible;
            main.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Inside a topic, resets both scroll offsets to zero so the next topic opens at the top,
        /// then restores the menu and the generic heading.
        /// </summary>
        private void buttonBack_Click(object sender, RoutedEventArgs e)
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendBack, false);
            if (scroll.Visibility == Visibility.Visible)
            {
                scroll.Visibility = Visibility.Collapsed;
                scrollViewer.ScrollToHorizontalOffset(0);
                scrollViewer.ScrollToVerticalOffset(0);
                main.Visibility = Visibility.Visible;
                title.Text = Localization.Instance.GetString("S_HELP");
                shadow.Text = Localization.Instance.GetString("S_HELP");
            }
            else
            {
                // From the menu, back leaves the help screen through the mode manager.
                FGModeManager.Instance.popMode();
            }
        }

        /// <summary>
        /// Uses the same steps as buttonBack_Click, so a change to one must be made in the other
        /// too.
        /// </summary>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendBack, false);
            if (scroll.Visibility == Visibility.Visible)
            {
                scroll.Visibility = Visibility.Collapsed;
                scrollViewer.ScrollToHorizontalOffset(0);
                scrollViewer.ScrollToVerticalOffset(0);
                main.Visibility = Visibility.Visible;
                title.Text = Localization.Instance.GetString("S_HELP");
                shadow.Text = Localization.Instance.GetString("S_HELP");
            }
            else
            {
                FGModeManager.Instance.popMode();
            }
            // Cancelling stops the default back navigation, so leaving the screen happens only
            // through popMode.
            e.Cancel = true;
        }
    }
}
