/*
 * Shows the player's achievements and their unlocked state, fetched from an online service. Each
 * navigation to the page starts a fetch, and every timer tick then polls the service state until
 * it reports a result, turning a spinner while it waits. On completion (or when the service is
 * deactivated), each achievement's grid is shown at full or dimmed opacity and the scroll view
 * replaces the loading panel. An error or an available update raises a popup and sets a flag, so
 * that a later tick, once the popup is collapsed, can leave the mode or act on the yes/no answer.
 * Tapping an achievement fills one shared description panel, which the back key or OK button
 * closes.
 */
namespace GameOfLife.Life
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Navigation;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Resources;
    using Microsoft.Phone.Controls;
    using Microsoft.Phone.Shell;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.GamerServices;

    public partial class ModeAchievements : GameOfLife.Life.LifeMode
    {
        /// <summary>
        /// Spinner rotation in degrees, raised by 2 on each waiting tick and never wrapped, so it
        /// keeps growing for as long as loading lasts.
        /// </summary>
        private double angle = 0;
        /// <summary>
        /// Set when the error popup is raised; the first tick that finds the popup collapsed pops
        /// this mode and clears the flag.
        /// </summary>
        private bool m_errorPopup = false;
        /// <summary>
        /// Set when the update popup is raised; the first tick that finds the popup collapsed
        /// clears the flag and acts on the yes/no answer.
        /// </summary>
        private bool m_updatePopup = false;

        public ModeAchievements()
        {
            InitializeComponent();

            // Without this subscription nothing polls the service, and the page would stay on the
            // loading spinner.
            timer.Update += OnUpdate;
        }

        /// <summary>
        /// Runs on each timer tick: first the scroll arrows are updated, then at most one branch of
        /// the chain below runs, with popup flags checked before the service state.
        /// </summary>
        protected void OnUpdate(object sender, GameTimerEventArgs e)
        {
            if (AchievementScroll.Visibility == Visibility.Visible)
            {
                // Offsets within 1 unit of either end count as that end, so a fractional rest
                // position still hides the arrow; with ScrollableHeight 400, an offset of 399.5 is
                // above 399 and hides the down arrow.
                if (Scroll.VerticalOffset < 1)
                {
                    arrowUp.Visibility = Visibility.Collapsed;
                }
                else
                {
                    arrowUp.Visibility = Visibility.Visible;
                }

                if (Scroll.VerticalOffset > Scroll.ScrollableHeight - 1)
                {
                    arrowDown.Visibility = Visibility.Collapsed;
                }
                else
                {
                    arrowDown.Visibility = Visibility.Visible;
                }
            }

            // While a flagged popup is still visible, both flag checks fail and the tick goes on
            // to the service-state checks below.
            if (m_errorPopup && ErrorPopup.Visibility == Visibility.Collapsed)
            {
                FGModeManager.Instance.popMode();
                m_errorPopup = false;
            }
            else if (m_updatePopup && ErrorPopup.Visibility == Visibility.Collapsed)
            {
                m_updatePopup = false;

                // The answer is read twice; a state that is neither yes nor no leaves the page
                // open with no further action.
                if (LifeEngine.Instance.getYesNoState() == ModeYesNo.State.kYes)
                {
                    Guide.ShowMarketplace(PlayerIndex.One);
                }
                else if (LifeEngine.Instance.getYesNoState() == ModeYesNo.State.kNo)
                {
                    FGModeManager.Instance.popMode();
                }

                // Called after the answer is handled, whichever it was.
                XBLAService.Instance.ResetState();
            }
            else if (XBLAService.Instance.GetState() == XBLAService.XBLState.comleted || XBLAService.Instance.m_deactivated)
            {
                // Nothing in this branch resets the service state, so the grids are refreshed on
                // every tick for as long as it reports completed or deactivated.
                PopulateAchievements();

                loading.Visibility = Visibility.Collapsed;
                AchievementScroll.Visibility = Visibility.Visible;
            }
            else if (XBLAService.Instance.GetState() == XBLAService.XBLState.error)
            {
                // Setting m_errorPopup arms the first branch, which leaves this mode once the user
                // has dismissed the popup.
                ErrorPopup.init("STRING_LIVE_ERROR_HEADER", Localization.Instance.GetString("STRING_LIVE_ERROR"), "", null, false, true);
                ErrorPopup.Visibility = Visibility.Visible;
                m_errorPopup = true;
                XBLAService.Instance.ResetState();
            }
            else if (XBLAService.Instance.GetState() == XBLAService.XBLState.update)
            {
                // An update still shows the achievements, then overlays a prompt whose yes/no
                // answer is handled by the m_updatePopup branch on a later tick.
                PopulateAchievements();

                loading.Visibility = Visibility.Collapsed;
                AchievementScroll.Visibility = Visibility.Visible;
                ErrorPopup.init("STRING_UPDATE_AVAILABLE", Localization.Instance.GetString("STRING_UPDATE_NOW"), "", null, false, false);
                ErrorPopup.Visibility = Visibility.Visible;
                m_updatePopup = true;
                XBLAService.Instance.ResetState();
            }
            else
            {
                // Any other state counts as still loading. A new transform centred on the spinner
                // is built each tick; after 90 ticks the angle is 180 degrees.
                angle += 2;
                RotateTransform rt = new RotateTransform();
                rt.Angle = angle;
                rt.CenterX = spinner.Width / 2;
                rt.CenterY = spinner.Height / 2;
                spinner.RenderTransform = rt;
            }

            // The parameterless OnUpdate overload runs on every tick, whichever branch was taken
            // above.
            OnUpdate();
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // Navigation is cancelled first, so an open description panel is closed instead of
            // leaving the page; otherwise the base class handles the key, with Cancel already set.
            e.Cancel = true;

            if (Desc.Visibility == Visibility.Visible)
            {
                Desc.Visibility = Visibility.Collapsed;
                SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect, false);
            }
            else
            {
                base.OnBackKeyPress(e);
            }
        }

        private void PopulateAchievements()
        {
            // Each key must name a Grid inside ScrollGrid whose first child is the achievement
            // image; a key with no matching Grid yields null, and the next access throws
            // NullReferenceException.
            Dictionary<string, bool> achievements = XBLAService.Instance.GetAchievements();

            foreach (KeyValuePair<string, bool> achievement in achievements)
            {
                Grid grid = ScrollGrid.FindName(achievement.Key) as Grid;
                // Unlocked achievements show at full opacity and locked ones at 0.3; the tap
                // handlers copy this value to the description icon.
                if (achievement.Value)
                {
                    grid.Children[0].Opacity = 1.0;
                }
                else
                {
                    grid.Children[0].Opacity = 0.3;
                }
            }
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Each visit starts a fresh fetch, whose progress OnUpdate polls.
            XBLAService.Instance.StartGetAchievements();         
            base.OnNavigatedTo(e);
        }

        private void buttonBack_Click(object sender, RoutedEventArgs e)
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendBack, false);
            // Leaves the achievements mode directly, even if the description panel is open.
            FGModeManager.Instance.popMode();
        }

        /// <summary>
        /// Each AchivN handler fills the shared panel for one achievement. N does not match the
        /// string key number (Achiv1 shows ACH5). Points text is the number followed by the
        /// localized suffix, so "15" plus the suffix. The icon takes the tapped grid's first-child
        /// opacity, so a locked achievement shows dimmed at 0.3. The sender must be that Grid.
        /// </summary>
        private void Achiv1_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Desc.Visibility = Visibility.Visible;
            Achiv_title.Text = Localization.Instance.GetString("S_ACH5_TITLE");
            how2unlock.Text = Localization.Instance.GetString("S_ACH5_DESC");
            points.Text = "15" + Localization.Instance.GetString("S_GAMERSCORE"); 

            BitmapImage bi = new BitmapImage(new Uri("/GameOfLife;component/Images/dont_blame.png", UriKind.Relative));
            icon.Source = bi;

            Grid grid = sender as Grid;
            icon.Opacity = grid.Children[0].Opacity;
        }

        /// <summary>
        /// Same pattern as Achiv1_Tap, for ACH3 worth 10 points.
        /// </summary>
        private void Achiv2_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Desc.Visibility = Visibility.Visible;
            Achiv_title.Text = Localization.Instance.GetString("S_ACH3_TITLE");
            how2unlock.Text = Localization.Instance.GetString("S_ACH3_DESC");
            points.Text = "10" + Localization.Instance.GetString("S_GAMERSCORE"); 

            BitmapImage bi = new BitmapImage(new Uri("/GameOfLife;component/Images/family_values.png", UriKind.Relative));
            icon.Source = bi;

            Grid grid = sender as Grid;
            icon.Opacity = grid.Children[0].Opacity;
        }

        private void Achiv3_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Desc.Visibility = Visibility.Visible;
            Achiv_title.Text = Localization.Instance.GetString("S_ACH4_TITLE");
            how2unlock.Text = Localization.Instance.GetString("S_ACH4_DESC");
            points.Text = "10" + Localization.Instance.GetString("S_GAMERSCORE"); 

            BitmapImage bi = new BitmapImage(new Uri("/GameOfLife;component/Images/gold_plated.png", UriKind.Relative));
            icon.Source = bi;

            Grid grid = sender as Grid;
            icon.Opacity = grid.Children[0].Opacity;
        }

        /// <summary>
        /// Same pattern, for ACH9 worth 25 points.
        /// </summary>
        private void Achiv4_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Desc.Visibility = Visibility.Visible;
            Achiv_title.Text = Localization.Instance.GetString("S_ACH9_TITLE");
            how2unlock.Text = Localization.Instance.GetString("S_ACH9_DESC");
            points.Text = "25" + Localization.Instance.GetString("S_GAMERSCORE"); 

            BitmapImage bi = new BitmapImage(new Uri("/GameOfLife;component/Images/in_it.png", UriKind.Relative));
            icon.Source = bi;

            Grid grid = sender as Grid;
            icon.Opacity = grid.Children[0].Opacity;
        }

        private void Achiv5_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Desc.Visibility = Visibility.Visible;
            Achiv_title.Text = Localization.Instance.GetString("S_ACH11_TITLE");
            how2unlock.Text = Localization.Instance.GetString("S_ACH11_DESC");
            points.Text = "50" + Localization.Instance.GetString("S_GAMERSCORE"); 

            BitmapImage bi = new BitmapImage(new Uri("/GameOfLife;component/Images/lifetime.png", UriKind.Relative));
            icon.Source = bi;

            Grid grid = sender as Grid;
            icon.Opacity = grid.Children[0].Opacity;
        }

        /// <summary>
        /// Same pattern, for ACH1 worth 5 points.
        /// </summary>
        private void Achiv6_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Desc.Visibility = Visibility.Visible;
            Achiv_title.Text = Localization.Instance.GetString("S_ACH1_TITLE");
            how2unlock.Text = Localization.Instance.GetString("S_ACH1_DESC");
            points.Text = "5" + Localization.Instance.GetString("S_GAMERSCORE"); 

            BitmapImage bi = new BitmapImage(new Uri("/GameOfLife;component/Images/living_the_life.png", UriKind.Relative));
            icon.Source = bi;

            Grid grid = sender as Grid;
            icon.Opacity = grid.Children[0].Opacity;
        }

        private void Achiv7_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Desc.Visibility = Visibility.Visible;
            Achiv_title.Text = Localization.Instance.GetString("S_ACH8_TITLE");
            how2unlock.Text = Localization.Instance.GetString("S_ACH8_DESC");
            points.Text = "20" + Localization.Instance.GetString("S_GAMERSCORE"); 

            BitmapImage bi = new BitmapImage(new Uri("/GameOfLife;component/Images/money.png", UriKind.Relative));
            icon.Source = bi;

            Grid grid = sender as Grid;
            icon.Opacity = grid.Children[0].Opacity;
        }

        /// <summary>
        /// Same pattern, for ACH7 worth 20 points.
        /// </summary>
        private void Achiv8_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Desc.Visibility = Visibility.Visible;
            Achiv_title.Text = Localization.Instance.GetString("S_ACH7_TITLE");
            how2unlock.Text = Localization.Instance.GetString("S_ACH7_DESC");
            points.Text = "20" + Localization.Instance.GetString("S_GAMERSCORE"); 

            BitmapImage bi = new BitmapImage(new Uri("/GameOfLife;component/Images/mvp.png", UriKind.Relative));
            icon.Source = bi;

            Grid grid = sender as Grid;
            icon.Opacity = grid.Children[0].Opacity;
        }

        private void Achiv9_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Desc.Visibility = Visibility.Visible;
            Achiv_title.Text = Localization.Instance.GetString("S_ACH10_TITLE");
            how2unlock.Text = Localization.Instance.GetString("S_ACH10_DESC");
            points.Text = "25" + Localization.Instance.GetString("S_GAMERSCORE"); 

            BitmapImage bi = new BitmapImage(new Uri("/GameOfLife;component/Images/patrol.png", UriKind.Relative));
            icon.Source = bi;

            Grid grid = sender as Grid;
            icon.Opacity = grid.Children[0].Opacity;
        }

        /// <summary>
        /// Same pattern, for ACH6 worth 15 points.
        /// </summary>
        private void Achiv10_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Desc.Visibility = Visibility.Visible;
            Achiv_title.Text = Localization.Instance.GetString("S_ACH6_TITLE");
            how2unlock.Text = Localization.Instance.GetString("S_ACH6_DESC");
            points.Text = "15" + Localization.Instance.GetString("S_GAMERSCORE"); 

            BitmapImage bi = new BitmapImage(new Uri("/GameOfLife;component/Images/top.png", UriKind.Relative));
            icon.Source = bi;

            Grid grid = sender as Grid;
            icon.Opacity = grid.Children[0].Opacity;
        }

        /// <summary>
        /// Same pattern, for ACH2 worth 5 points.
        /// </summary>
        private void Achiv11_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Desc.Visibility = Visibility.Visible;
            Achiv_title.Text = Localization.Instance.GetString("S_ACH2_TITLE");
            how2unlock.Text = Localization.Instance.GetString("S_ACH2_DESC");
            points.Text = "5" + Localization.Instance.GetString("S_GAMERSCORE"); 

            BitmapImage bi = new BitmapImage(new Uri("/GameOfLife;component/Images/variety_is_the_spice.png", UriKind.Relative));
            icon.Source = bi;

            Grid grid = sender as Grid;
            icon.Opacity = grid.Children[0].Opacity;
        }

        /// <summary>
        /// Only hides the panel; unlike closing it with the back key, no sound is played.
        /// </summary>
        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            Desc.Visibility = Visibility.Collapsed;
        }
    }
}
