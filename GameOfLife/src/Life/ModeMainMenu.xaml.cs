/*
 * Runs the main menu page, where a XAML button layer is rendered to a texture and a spinner sprite
 * is drawn over it through the shared XNA graphics device, both driven by the page's game timer.
 * OnNavigatedTo loads the spinner texture, starts menu music and sets up the buttons that depend
 * on trial mode; OnNavigatedFrom stops the timer and ends device sharing. Each update turns the
 * spinner from touch drags, with flick momentum and decay. It also watches QuitPopup, which opens
 * for Back and for update offers; once the popup closes, the yes/no answer in LifeEngine decides
 * whether to exit or open the marketplace.
 */
using System;
using System.Threading;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Color = Microsoft.Xna.Framework.Color;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GameOfLife.Life
{
    public partial class ModeMainMenu : LifeMode
    {
        /// <summary>
        /// Button indices 0 through 8, with kMaxNumButtons giving their count.
        /// </summary>
        private const int kNewGame = 0;
        private const int kContinue = 1;
        private const int kContinuePNP = 2;
        private const int kPassNPlay = 3;
        private const int kOptions = 4;
        private const int kHelp = 5;   
        private const int kMoreGames = 6;      
        private const int kQuit = 7;
        private const int kNetworkGame = 8;
        private const int kMaxNumButtons = 9;
        public UIElementRenderer UIRenderer;
        private readonly ContentManager contentManager;
        /// <summary>
        /// Throttles the More Games button: it is started with 1000 on navigation and after each
        /// accepted press, and presses made before isOver reports true are ignored.
        /// </summary>
        private readonly FGTimer mgTimer;
        /// <summary>
        /// Lets the Buy Full button open the marketplace only once per visit; OnNavigatedTo resets
        /// it.
        /// </summary>
        private bool browserClicked;
        private bool m_askingToDelete;
        private bool m_askingToQuit;
        private bool m_askingToUpdate;
        private bool m_drawOnce;
        private bool m_isPNPSavedGame;
        private bool m_isSavedGame;
        private bool m_loading;
        private bool m_moreGamesPressed;
        private LifeEngine.Language m_oldLang;
        private string m_pAboutString;
        private bool m_showAbout;
        private bool m_showMoreGames;
        private bool m_soundIsOn;
        private MainMenuSpinner m_spinner;
        private Texture2D spinerTexture;
        private SpriteBatch spriteBatch;
        /// <summary>
        /// Milliseconds summed over updates since the page was left or created; once past 1000 the
        /// engine is marked loaded.
        /// </summary>
        private int timerConfirmation;


        /// <summary>
        /// Set once OnUpdate has shown the update offer, and nothing here clears it, so OnUpdate
        /// shows that offer at most once per page instance.
        /// </summary>
        private bool updateDisplayed;

        public ModeMainMenu()
        {
            InitializeComponent();
            // Timer events are raised from the XNA framwork. 
            this.timer.Update += OnUpdate; 
            this.timer.Draw += OnDraw;
            // Renders the page's XAML into an 800 by 480 texture each frame, so OnDraw can
            // composite it with XNA sprites.
            this.UIRenderer = new UIElementRenderer(this, 800, 480);
            
            contentManager = ((App) Application.Current).Content;

            m_spinner = new MainMenuSpinner();
            m_spinner.Init();

            mgTimer = new FGTimer();
        }


        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            browserClicked = false;
            SoundManager.Instance.m_mainMenuReached = true;
            // Sharing mode lets XNA draw through the page's graphics device; OnNavigatedFrom turns
            // it off again.
            SharedGraphicsDeviceManager.Current.GraphicsDevice.SetSharingMode(true);

            this.spriteBatch = new SpriteBatch(SharedGraphicsDeviceManager.Current.GraphicsDevice);

            spinerTexture = contentManager.Load<Texture2D>("ui/SpinnerUI");
            // The grab radius is half the texture width; UpdateSpinner accepts drags within 1.2
            // times this distance of the center.
            m_spinner.radius = spinerTexture.Width/2;

            SoundManager.Instance.PlayBackgroundMusicMenu();


            // Removes the previous page from the back stack, so the menu cannot navigate back to
            // it.
            if (NavigationService.CanGoBack)
                NavigationService.RemoveBackEntry();
            version.Text = LifeEngine.version;

            mgTimer.start(1000);

            if (!LifeEngine.Instance.IsUS())
            {
                // Only outside the US build, an en-US UI culture swaps in the English logo.
                if (Thread.CurrentThread.CurrentUICulture.Name == "en-US") {
                    Logo.Source = new BitmapImage(new Uri("/GameOfLife;component/Images/logoMenuEN.png", UriKind.Relative));
                }
            }

            // Trial mode disables achievements and leaderboards and shows the unlock panel with
            // the buy text; the full version reverses all three settings.
            if (XBLAService.Instance.IsTrial())
            {
                buttonAchievement.IsEnabled = false;
                buttonLeaderboards.IsEnabled = false;
                unlock.Visibility = Visibility.Visible;
                textBlock1.Text = Localization.Instance.GetString("WP7_TRIAL_BUY_FULL");
            }
            else
            {
                buttonAchievement.IsEnabled = true;
                buttonLeaderboards.IsEnabled = true;
                unlock.Visibility = Visibility.Collapsed;
            }

            base.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Resetting the counter means the one second before IsLoaded is set again starts over
            // on the next visit.
            timerConfirmation = 0;
            timer.Stop();
            LifeEngine.Instance.SetYesNoState(ModeYesNo.State.kNo_CLR);
            SharedGraphicsDeviceManager.Current.GraphicsDevice.SetSharingMode(false);
            base.OnNavigatedFrom(e);
        }

        private void OnDraw(object sender, GameTimerEventArgs e)
        {
            SharedGraphicsDeviceManager.Current.GraphicsDevice.Clear(Color.CornflowerBlue);
            UIRenderer.Render();

            spriteBatch.Begin();
            spriteBatch.Draw(UIRenderer.Texture, Vector2.Zero, Color.White);
            // The spinner is hidden while the popup shows. The texture's center is the origin and
            // is placed at (20, 240), the same point as m_spinner.center, so the 800 square sprite
            // turns about the touch center.
            if (this.QuitPopup.Visibility == Visibility.Collapsed)
                spriteBatch.Draw(spinerTexture,
                                 new Rectangle(20, 240, 800, 800),
                                 null,
                                 Color.White,
                                 m_spinner.angle,
                                 new Vector2(spinerTexture.Width/2, spinerTexture.Height/2),
                                 SpriteEffects.None,
                                 1);
            
            spriteBatch.End();
        }


        // Update and Draw of the XNA framework
        protected void OnUpdate(object sender, GameTimerEventArgs e)
        {
            OnUpdate();

            UpdateSpinner(e.ElapsedTime.Milliseconds);

            // After more than 1000 summed milliseconds, IsLoaded is set on every later update.
            if (timerConfirmation > 1000)
            {
                LifeEngine.Instance.IsLoaded = true;
            }
            else
            {
                timerConfirmation += e.ElapsedTime.Milliseconds;
            }

            // Offers the update once, unless an update question is already pending.
            if (XBLAService.Instance.GetState() == XBLAService.XBLState.update && !m_askingToUpdate && !updateDisplayed)
            {
                SoundManager.Instance.PlaySound(SoundManager.Sounds.eMenuOpen, false);
                QuitPopup.init("STRING_UPDATE_AVAILABLE",Localization.Instance.GetString("STRING_UPDATE_NOW"), "", null, false, false);
                this.QuitPopup.Visibility = Visibility.Visible;
                m_askingToUpdate = true;
                updateDisplayed = true;
            }

            // Quit is acted on only after the popup has closed, and only a yes/no state of 0 leads
            // to exit.
            if (m_askingToQuit && this.QuitPopup.Visibility == Visibility.Collapsed)
            {
                m_askingToQuit = false;
                if (LifeEngine.Instance.getYesNoState() == 0)
                {
                    var theGame = new Microsoft.Xna.Framework.Game();
                    theGame.Exit();
                }
            }

            // After the update popup closes, state 0 opens the marketplace and kNo deactivates
            // XBLA; any other state does neither.
            if (m_askingToUpdate && this.QuitPopup.Visibility == Visibility.Collapsed)
            {
                m_askingToUpdate = false;
                if (LifeEngine.Instance.getYesNoState() == 0)
                {
                    Guide.ShowMarketplace(PlayerIndex.One);
                    this.QuitPopup.Visibility = Visibility.Collapsed;
                }
                else if (LifeEngine.Instance.getYesNoState() == ModeYesNo.State.kNo)
                {
                    XBLAService.Instance.DeactivateXBLA();
                }
            }
        }

        /// <summary>
        /// Held as a non-readonly struct field, so setters such as m_spinner.angle += change the
        /// stored value rather than a copy.
        /// </summary>
        private struct MainMenuSpinner
        {
            public Vector2 center { get; set; }
            public float angle { get; set; }
            public float radius { get; set; }
            public float speed { get; set; }
            public float minSpeed { get; set; }
            public float maxSpeed { get; set; }
            public float lastDelta { get; set; }
            public float deceleration { get; set; }
            public int totalTime { get; set; }
            public float totalDelta { get; set; }
            public bool isPressed { get; set; }

            /// <summary>
            /// Speeds are radians per millisecond, because UpdateSpinner adds timeMS times speed to
            /// the angle; starting at twice minSpeed, a 16 ms frame turns about 0.0118 radians.
            /// </summary>
            public void Init()
            {
                center = new Vector2(20, 240);
                angle = 0;
                radius = 0;
                minSpeed = 0.00037f;
                speed = 2*minSpeed;
                maxSpeed = 0.01f;
                lastDelta = 0;
                deceleration = 0.0005f;
                totalDelta = 0;
                totalTime = 0;
                isPressed = false;
            }

        }

        /// <summary>
        /// Atan2 is called with X first, so the angle is measured from the Y axis and then negated;
        /// callers only subtract two such angles.
        /// </summary>
        private float CalculateAngleFromTouchPos(Vector2 touchPos)
        {
            Vector2 center = m_spinner.center;
            Vector2 diff = center - touchPos;
            float angle = (float) Math.Atan2(diff.X, diff.Y);
            return -angle;
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // Back with the popup open only closes it, and a pending update question also
            // deactivates XBLA.
            if ((this.QuitPopup.Visibility == Visibility.Visible))
            {
                this.QuitPopup.Visibility = Visibility.Collapsed;
                if (m_askingToUpdate)
                {
                    XBLAService.Instance.DeactivateXBLA();
                }
                m_askingToQuit = false;
            }
            else
            {
                SoundManager.Instance.PlaySound(SoundManager.Sounds.eMenuOpen, false);
                QuitPopup.init("S_SURE_QUIT", "", "", null, false, false);
                this.QuitPopup.Visibility = Visibility.Visible;
                m_askingToQuit = true;
            }
            // Back is always cancelled, so leaving the app goes through the quit prompt instead of
            // the default navigation.
            e.Cancel = true;
        }

        private void UpdateSpinner(int timeMS)
        {
            // While the popup is open, both dragging and momentum freeze.
            if (this.QuitPopup.Visibility == Visibility.Visible)
                return;
            var steeringAngle = 0.0f;
            var touches = TouchManager.Instance.GetTouches();

            foreach (TouchLocation screen in touches)
            {
                if (screen.State == TouchLocationState.Moved &&
                    Vector2.Distance(screen.Position, m_spinner.center) <= m_spinner.radius*1.2f)
                {
                    m_spinner.isPressed = true;
                    TouchLocation lastP;
                    screen.TryGetPreviousLocation(out lastP);

                    float cstAngle = CalculateAngleFromTouchPos(screen.Position);
                    float oldCstAngle = CalculateAngleFromTouchPos(lastP.Position);


                    // Atan2 of sin and cos wraps the step into the range -π to π, so a move from
                    // 3.1 to -3.1 gives about 0.08 instead of -6.2.
                    m_spinner.lastDelta = (float) Math.Atan2(
                        Math.Sin(cstAngle - oldCstAngle),
                        Math.Cos(cstAngle - oldCstAngle));
                    m_spinner.totalDelta += m_spinner.lastDelta;
                    m_spinner.totalTime += timeMS;
                    const int sampleRate = 100;
                    // Keeps a window of about 100 ms by trimming the extra in proportion:
                    // totalTime 120 with totalDelta 0.6 gives diffTime 20 and diffDelta 0.1,
                    // leaving 0.5 over 100.
                    if (m_spinner.totalTime > sampleRate)
                    {
                        int diffTime = m_spinner.totalTime - sampleRate;
                        float diffDelta = (float) diffTime/(float) m_spinner.totalTime*m_spinner.totalDelta;
                        m_spinner.totalDelta -= diffDelta;
                        m_spinner.totalTime -= diffTime;
                    }

                    steeringAngle = m_spinner.lastDelta;
                    m_spinner.angle += steeringAngle;
                    // Returning early skips momentum while dragging, and any later touches in this
                    // frame go unexamined.
                    return;
                }
                else if (screen.State == TouchLocationState.Moved &&
                         Vector2.Distance(screen.Position, m_spinner.center) > m_spinner.radius)
                {
                    m_spinner.isPressed = false;
                }

                else if (screen.State == TouchLocationState.Released && m_spinner.isPressed)
                {
                    // The flick speed is the windowed angle over the windowed time, so 0.5 over
                    // 100 ms gives 0.005; it is then clamped to plus or minus maxSpeed, 0.01.
                    if (m_spinner.totalTime == 0)
                        m_spinner.speed = 0;
                    else
                        m_spinner.speed = m_spinner.totalDelta/m_spinner.totalTime;
                    m_spinner.totalDelta = 0;
                    m_spinner.totalTime = 0;
                    if (m_spinner.speed > m_spinner.maxSpeed)
                        m_spinner.speed = m_spinner.maxSpeed;
                    else if (m_spinner.speed < -m_spinner.maxSpeed)
                        m_spinner.speed = -m_spinner.maxSpeed;
                    m_spinner.isPressed = false;
                }
            }
            // Momentum spin: with no drag this frame, the angle advances by the current speed.
            steeringAngle = timeMS*m_spinner.speed;
            if (m_spinner.speed != 0)
            {
                // Above minSpeed in either direction, speed falls by deceleration times this
                // frame's angle, so at 0.01 a 16 ms frame drops it to 0.00992; at or below
                // minSpeed it stops decaying and the idle spin continues.
                if (m_spinner.speed > m_spinner.minSpeed)
                    m_spinner.speed -= m_spinner.deceleration*steeringAngle;
                if (m_spinner.speed < -m_spinner.minSpeed)
                    m_spinner.speed -= m_spinner.deceleration*steeringAngle;
                // Speeds under a fifth of minSpeed, such as from a very slow flick, stop the
                // spinner outright.
                if (Math.Abs(m_spinner.speed) < m_spinner.minSpeed/5)
                    m_spinner.speed = 0;
            }

            m_spinner.angle += steeringAngle;
            // Wrapping keeps the angle within -π to π, so it cannot grow without bound.
            m_spinner.angle = MathHelper.WrapAngle(m_spinner.angle);
            
        }

        ~ModeMainMenu()
        {
        }

        /// <summary>
        /// Resets the popup, loading and draw flags, and records the current language in m_oldLang.
        /// </summary>
        private void init()
        {
            LifeEngine engine = LifeEngine.Instance;
            engine.showVersion(true);
            m_showAbout = false;
            m_showMoreGames = false;
            m_loading = false;
            m_askingToQuit = false;
            m_drawOnce = false;
            m_askingToDelete = false;
            m_oldLang = LifeEngine.Instance.getLanguage();
        }

        private void buttonPlayGame_Click(object sender, RoutedEventArgs e)
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect, false);
            FGModeManager.Instance.setMode("ModePlayGame");
        }

        private void buttonOptions_Click(object sender, RoutedEventArgs e)
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect, false);
            FGModeManager.Instance.setMode("ModeOptions");
        }

        private void buttonLeaderboards_Click(object sender, RoutedEventArgs e)
        {
            // Checks for an update before opening leaderboards; when one is offered, ResetState
            // clears that state and navigation is skipped.
            XBLAService.Instance.CheckUpdate();
            if (XBLAService.Instance.GetState() == XBLAService.XBLState.update && !m_askingToUpdate)
            {
                SoundManager.Instance.PlaySound(SoundManager.Sounds.eMenuOpen, false);
                QuitPopup.init("STRING_UPDATE_AVAILABLE", Localization.Instance.GetString("STRING_UPDATE_NOW"), "", null, false, false);
                this.QuitPopup.Visibility = Visibility.Visible;
                m_askingToUpdate = true;
                XBLAService.Instance.ResetState();
                return;
            }
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect, false);
            FGModeManager.Instance.setMode("ModeLeaderboard");
        }

        private void buttonAchievement_Click(object sender, RoutedEventArgs e)
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect, false);
            FGModeManager.Instance.setMode("ModeAchievements");
        }

        private void buttonHelpAbout_Click(object sender, RoutedEventArgs e)
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect, false);
            // Help uses pushMode, while the other buttons use setMode.
            FGModeManager.Instance.pushMode("ModeHelpAbout");
        }

        private void buttonMoreGames_Click(object sender, RoutedEventArgs e)
        {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect, false);
            // A press before the timer is over is ignored and clears m_moreGamesPressed.
            if (mgTimer.isOver())
            {
                mgTimer.start(1000);
                m_moreGamesPressed = true;
                var browser = new WebBrowserTask {URL = "http://mg.moregames.example/?rId=1560"};
                browser.Show();
            }
            else
            {
                m_moreGamesPressed = false;
            }
        }

        private void buttonBuyFull_Click(object sender, RoutedEventArgs e)
        {
            // Further presses are ignored until OnNavigatedTo resets the flag.
            if (!browserClicked)
            {
                browserClicked = true;
                var marketplaceDetailTask = new MarketplaceDetailTask();
                marketplaceDetailTask.Show();
            }
        }
    }
}
