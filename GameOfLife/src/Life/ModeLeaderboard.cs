/*
 * Leaderboard screen that asks XBLAService for scores when navigated to, then polls the service
 * state on every timer update. While no result has arrived, a spinner turns. A completed read
 * binds the list, and an error or update state shows ErrorPopup. Once the user closes a popup, a
 * later update reacts to it by popping the mode and, for the update popup, opening the marketplace
 * if the answer was yes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework;

namespace GameOfLife.Life
{
    public partial class ModeLeaderboard : LifeMode
    {
        /// <summary>
        /// Spinner rotation in degrees, raised by 2 per update, so after 90 updates it is at 180.
        /// </summary>
        private double angle = 0.0;

        /// <summary>
        /// Set when the error or update popup is shown, so that the first update after ErrorPopup
        /// collapses knows which popup was closed.
        /// </summary>
        private bool m_errorPopup;
        private bool m_updatePopup;

        public ModeLeaderboard()
        {
            InitializeComponent();
            // define event
            timer.Update += new EventHandler<GameTimerEventArgs>(OnUpdate);

            // replace currency placeholders
            string currency = GameOfLife.Resources.localization.S_CURRENCY;
            // Strips the literal backslash-zero characters from the currency string before it is
            // inserted.
            currency = currency.Replace("\\0", "");
            // Each score label carries a "$" placeholder that is replaced by the localized
            // currency text.
            score1.Text = score1.Text.Replace("$", currency);
            score2.Text = score2.Text.Replace("$", currency);
            score3.Text = score3.Text.Replace("$", currency);
            score4.Text = score4.Text.Replace("$", currency);
        }

        /// <summary>
        /// Only one branch runs per update. Closed popups are handled first, then the service
        /// results; the spinner turns only when nothing else matched. Exceptions are swallowed, and
        /// the base update still runs afterwards.
        /// </summary>
        protected void OnUpdate(object sender, GameTimerEventArgs e)
        {
            try
            {
                // get state
                if (m_errorPopup && ErrorPopup.Visibility == Visibility.Collapsed)
                {
                    FGModeManager.Instance.popMode();
                    m_errorPopup = false;
                }
                else if (m_updatePopup && ErrorPopup.Visibility == Visibility.Collapsed)
                {
                    m_updatePopup = false;
                    // A yes answer leaves the screen and opens the marketplace, and a no answer
                    // only leaves. With neither answer the screen stays open, and the service
                    // state is reset in every case.
                    if (LifeEngine.Instance.getYesNoState() == ModeYesNo.State.kYes)
                    {
                        FGModeManager.Instance.popMode();
                        Microsoft.Xna.Framework.GamerServices.Guide.ShowMarketplace(PlayerIndex.One);
                    }
                    else if (LifeEngine.Instance.getYesNoState() == ModeYesNo.State.kNo)
                    {
                        FGModeManager.Instance.popMode();
                    }
                    XBLAService.Instance.ResetState();
                }
                else if (XBLAService.Instance.GetState() == XBLAService.XBLState.comleted)
                {
                    // Swaps the loading indicator for the bound list, then resets the state so
                    // this branch does not rebind on every later update.
                    System.Collections.ObjectModel.ObservableCollection<XBLeaderboardItem> list = XBLAService.Instance.GetLeaderboards();
                    leaderboard.ItemsSource = list;
                    leaderboard.Visibility = Visibility.Visible;
                    loading.Visibility = Visibility.Collapsed;
                    XBLAService.Instance.ResetState();
                }
                else if (XBLAService.Instance.GetState() == XBLAService.XBLState.error)
                {
                    // Resetting the state right after showing the popup stops it being rebuilt on
                    // each update, and m_errorPopup makes the screen close once the popup is
                    // dismissed.
                    ErrorPopup.init("STRING_LIVE_ERROR_HEADER", Localization.Instance.GetString("STRING_LIVE_ERROR"), "", null, false, true);
                    ErrorPopup.Visibility = Visibility.Visible;
                    m_errorPopup = true;
                    XBLAService.Instance.ResetState();
                }
                else if (XBLAService.Instance.GetState() == XBLAService.XBLState.update || (XBLAService.Instance.m_deactivated && !m_updatePopup))
                {
                    // The !m_updatePopup test keeps a deactivated service from reopening the popup
                    // while it is already showing.
                    ErrorPopup.init("STRING_UPDATE_AVAILABLE", Localization.Instance.GetString("STRING_UPDATE_NOW"), "", null, false, false);
                    ErrorPopup.Visibility = Visibility.Visible;
                    m_updatePopup = true;
                    XBLAService.Instance.ResetState();
                }
                else
                {
                    // Rotates the spinner about its own centre, half its width and height.
                    RotateTransform rotate = new RotateTransform();
                    rotate.Angle = angle;
                    rotate.CenterX = spinner.Width / 2;
                    rotate.CenterY = spinner.Height / 2;
 
                    spinner.RenderTransform = rotate;
                    // standard whell factor
                    angle = angle + 2;
                }
            }
            catch (Exception)
            {
                // if getting the list of scores fails, show empty list
            }
            // call the LifeMode class OnUpdate method.
            OnUpdate();
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            try
            {
                // The read starts again on every navigation here. A failure is ignored, so the
                // screen stays on the loading spinner until the service state changes.
                XBLAService.Instance.StartReadLeaderboard();
            }
            catch (Exception )
            {
                // if get scores fails  show empty list
            }
            base.OnNavigatedTo(e);
        }

        private void buttonBack_Click(object sender, RoutedEventArgs e)
        {
            // Leaves the leaderboard through the mode manager without touching the service state.
            FGModeManager.Instance.popMode();
        }
    }
}
