using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using GameOfLife.Life;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using System.Windows.Threading;
using System.Globalization;
using System.Threading;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameOfLife;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;

namespace GameOfLife
{
    public partial class App : Application
    {
        /// <summary>
        /// Shared by every Unobscured event; its Interval is reset and dt_Tick is added again on
        /// each one, so after several returns one Tick runs dt_Tick several times.
        /// </summary>
        private readonly DispatcherTimer dt = new DispatcherTimer();

        public PhoneApplicationFrame RootFrame { get; private set; }

        public ContentManager Content { get; private set; }

        public GameTimer FrameworkDispatcherTimer { get; private set; }       

        public AppServiceProvider Services { get; private set; }

        /// <summary>
        /// Only cultures starting with "zh-TW", "zh-HK", "zh-MO" or "zh-CHT" count as traditional;
        /// for example "zh-CN" and "zh-SG" return false. A null lang throws.
        /// </summary>
        public  static bool IsTraditionalChinese(string lang)
        {
            if (lang.StartsWith("zh-"))
            {
                if (lang.StartsWith("zh-TW") || lang.StartsWith("zh-HK") || lang.StartsWith("zh-MO") || lang.StartsWith("zh-CHT"))
                    return true;
            }
            return false;
        }
        // Standardkonstruktor für das application-Objekt
        public App()
        {
            // Globale Handler für nicht behandelte Ausnahmen.
            UnhandledException += Application_UnhandledException;

            // Standard-Silverlight-Initialisierung
            InitializeComponent();

            // Phone-spezifische Initialisierung
            InitializePhoneApplication();

            InitializeXnaApplication();
        }

        // Code, der beim Starten dieser Anwendung ausgeführt wird (z. B. von "Start")
        // Dieser Code wird nicht bei einer erfolgenden Reaktivierung ausgeführt
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            // Initialisieren der LifeEngine
            LifeEngine.Instance.init();
            // Read once on launch and again on activation, because the trial state can change
            // while the app is away.
            LifeEngine.Instance.IsTrialMode = Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode;
            // Reset before the culture checks; only an "en-US" or "en-CA" culture turns it back
            // on.
            LifeEngine.Instance.SetUS(false);

            // Set the language  
            String strLang = CultureInfo.CurrentCulture.Name;
            // Picks the UI culture from the current culture's name by prefix; "pt-BR" keeps its
            // own culture and every other "pt-" falls back to "pt-PT".
            if (strLang.StartsWith("pt-"))
            {
                if (strLang.StartsWith("pt-BR"))
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("pt-BR");
                else
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("pt-PT");
            }
            else if (strLang.StartsWith("en-"))
            {
                // The US flag comes from the region, while the UI language below is only "en-GB"
                // or "en-US", so "en-CA" gets US behaviour and US texts.
                if (strLang.StartsWith("en-US") || strLang.StartsWith("en-CA"))
                    LifeEngine.Instance.SetUS(true);

                if (strLang.StartsWith("en-GB"))
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-GB");
                else
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            }
            else if (strLang.StartsWith("de-"))
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
            }
            else if (strLang.StartsWith("es-"))
            {
                // Only "es-CO" keeps its own culture; every other "es-" maps to "es-ES".
                if (strLang.StartsWith("es-CO"))
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("es-CO");
                else
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("es-ES");
            }
            else if (strLang.StartsWith("it-"))
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("it-IT");
            }
            else if (strLang.StartsWith("fr-"))
            {
                // "fr-CA" only sets the Canada flag; the UI still uses "fr-FR".
                if (strLang.StartsWith("fr-CA"))
                    LifeEngine.Instance.SetCanada(true);

                // default localization
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr-FR");
            }
            else if (strLang.StartsWith("zh-"))
            {
                if (App.IsTraditionalChinese(strLang))
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-TW");
                else
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-CN");
            }
            else
            {
                // Any other language keeps the system culture for the UI unchanged.
                Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentCulture;
            }
        }

        // Code, der bei der Reaktivierung der Anwendung ausgeführt wird
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            LifeEngine.Instance.IsTrialMode = Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode;
            // Runs on every activation, before the music checks below.
            LifeEngine.Instance.SetHackVal(-5);

            // if device media not active and user didn't accept music confirmation popup, we have to show after activating
            if (!Microsoft.Xna.Framework.Media.MediaPlayer.GameHasControl && !LifeEngine.Instance.m_musicConfirmed)
            {
                if (LifeEngine.Instance.IsLoaded)
                {
                    LifeEngine.Instance.SetMediaPlayerPopup(true);
                    LifeEngine.Instance.InitModeYesNo("S_CONT_PLAY_MUSIC", null, null, null, false, false);
                    FGModeManager.Instance.setMode("ModeYesNo");
                }
            }
            // if user accepted already music confirmation popup, and xna media is inactive -> load configuration
            if (LifeEngine.Instance.m_musicConfirmed)
            {
                // Music was accepted earlier, so sound is turned back on and the stored volumes
                // are applied again and saved.
                if (Microsoft.Xna.Framework.Media.MediaPlayer.State != Microsoft.Xna.Framework.Media.MediaState.Playing)
                {
                    SoundManager.Instance.SetEnable(true);
                    SoundManager.Instance.SetMusicVolume(SoundManager.Instance.GetMusicVolume());
                    SoundManager.Instance.SetSFXVolume( SoundManager.Instance.GetSFXVolume() );
                    SoundManager.Instance.VolumeSave();
                }
            }

            // Only the game page is told to resume; other pages are left as they are.
            ModeGame game = ((App)App.Current).RootFrame.Content as ModeGame;
            if (game != null)
            {
                LifeEngine.Instance.Game.Activeted();
            }
        }

        // Code, der beim Deaktivieren der Anwendung ausgeführt wird (beispielsweise beim Wechseln zu einer anderen Anwendung)
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
            // Achievements are saved on deactivation too, because a deactivated app may be ended
            // without Closing being raised.
            XBLAService.Instance.SaveAchievements();
            LifeEngine.Instance.SetActivate(false);


            ModeGame game = ((App)App.Current).RootFrame.Content as ModeGame;
            if (game != null)
            {
                LifeEngine.Instance.Game.Deactivated();
            }
        }

        // Code, der beim Beenden dieser Anwendung ausgef hrt wird (z. B. beim Klicken auf "Zur ck").
        // Dieser Code wird nicht ausgef hrt, wenn die Anwendung deaktiviert wird
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
            XBLAService.Instance.SaveAchievements();
        }

        #region Phone application initialization

        // Rahmen nicht initialisieren, bis dieses Phone-Anwendungsbild und das Stammvisual initial sind
        bool phoneApplicationInitialized = false;

        // Diese Methode nicht mehrfach aufrufen
        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;

            // RootFrame erstellen, aber nicht als RootVisual festlegen; dadurch kann der Begrü ungsbildschirm
            // angezeigt werden, bis die Anwendung vollständig geladen ist.
            RootFrame = new PhoneApplicationFrame();
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Erstbehandlung von Navigationsfehlern
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // Obscured and Unobscured handle calls, lock screen and system popups, which leave the
            // app running but hidden.
            RootFrame.Obscured += new EventHandler<ObscuredEventArgs>(RootFrame_Obscured);
            RootFrame.Unobscured += new EventHandler(RootFrame_Unobscured);

            // Initialisierung abgeschlossen
            phoneApplicationInitialized = true;
        }

        void RootFrame_Unobscured(object sender, EventArgs e)
        {
            // Workaround for message box bug
            LifeEngine.Instance.ReturnedToGame = false;
            LifeEngine.Instance.IsObscured = false;

            ModeGame game = ((App)App.Current).RootFrame.Content as ModeGame;
            if (game != null)
            {
                LifeEngine.Instance.Game.Activeted();
            }
            // start music
            if (SoundManager.Instance.IsEnable() )
            {
                // A song that isn't an in-game song is handled through the timer after 1.5
                // seconds; an in-game song is resumed at once.
                dt.Interval = TimeSpan.FromMilliseconds(1500);
                dt.Tick += new EventHandler(dt_Tick);
                if (!SoundManager.Instance.IsIngameSong(MediaPlayer.Queue.ActiveSong))
                {
                    dt.Start();
                }
                else
                {
                    MediaPlayer.Resume();
                }
                SoundManager.Instance.VolumeRestore();
            }
            // enable vibrations
            SoundManager.Instance.m_VibrationEnable = SoundManager.Instance.GetVibrations();
        }

        void dt_Tick(object sender, EventArgs e)
        {
            // start music playback
            if (!SoundManager.Instance.IsIngameSong(MediaPlayer.Queue.ActiveSong) && MediaPlayer.State == MediaState.Paused)
            {
                SoundManager.Instance.PlayCorrectBGMusic();
            }
            else if (SoundManager.Instance.IsIngameSong(MediaPlayer.Queue.ActiveSong))
            {
                MediaPlayer.Resume();  // resume ingame music
            }
            // One-shot: the timer is stopped after its first tick.
            dt.Stop();
        }

        void RootFrame_Obscured(object sender, ObscuredEventArgs e)
        {
            LifeEngine.Instance.IsObscured = true;

            ModeGame game = ((App)App.Current).RootFrame.Content as ModeGame;
            if (game != null)
            {
                LifeEngine.Instance.Game.Deactivated();
            }
            // disable vibrations
            SoundManager.Instance.m_VibrationEnable = false;

            // Music is only paused when the game owns the media player, so the user's own music is
            // not stopped.
            if (SoundManager.Instance.IsEnable() && MediaPlayer.GameHasControl )
            {
                // Volume is saved before the car sound is stopped so VolumeRestore on return gets
                // the current levels.
                MediaPlayer.Pause();
                // save volume settings
                SoundManager.Instance.VolumeSave();
                // if free ride is activated stop car sound (annoying when playing music)
                SoundManager.Instance.StopCarSound();
            }

        }

        // Diese Methode nur aufrufen, wenn die Anwendung bzw. das Frame bereit ist zur Visualisierung
        void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Legen Sie das Stammvisual zum Ermöglichen der Anwendungsvisualisierung fest.
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Dieses Handling vom Handler in diesem Frame entfernen, sodass das Ereignis nicht nochmal für die
            // zweite und nachfolgenden Navigationen auftritt.
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        // Behandlung des Navigationsfehlers für Frames
        void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // Bei einem Navigationsfehler Debugger starten
                System.Diagnostics.Debugger.Break();
            }
        }

        #endregion

        // Code zur Behandlung nicht abgefangener Ausnahmen
        void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // Bei einer nicht abgefangenen Ausnahme Debugger starten
                System.Diagnostics.Debugger.Break();
            }
        }

        #region XNA application initialization

        /// <summary>
        /// Builds the service provider that XNA content loading needs, from the graphics device
        /// service declared in App.xaml.
        /// </summary>
        private void InitializeXnaApplication()
        {
            this.Services = new AppServiceProvider();
            LifeEngine.Instance.Services = Services;


            // Only the SharedGraphicsDeviceManager in the lifetime objects provides
            // IGraphicsDeviceService; without it the ContentManager has no device to load textures
            // with.
            foreach (object service in ApplicationLifetimeObjects)
            {
                if (service is IGraphicsDeviceService)
                {
                    this.Services.AddService(typeof(IGraphicsDeviceService), service);
                }
            }

            this.Content = new ContentManager(Services, "Content");


            // XNA needs FrameworkDispatcher.Update called regularly in a Silverlight app, or media
            // and gamer-service events are not processed; the GameTimer drives it each frame
            // together with the service and touch updates.
            this.FrameworkDispatcherTimer = new GameTimer();
            this.FrameworkDispatcherTimer.FrameAction += FrameworkDispatcherFrameAction;
            this.FrameworkDispatcherTimer.Start();

            XBLAService.Instance.Initialize(Services);
        }

        void FrameworkDispatcherFrameAction(object sender, EventArgs e)
        {
            FrameworkDispatcher.Update();
            XBLAService.Instance.Update();
            // update touch points
            TouchManager.Instance.Update();
        }

        #endregion
    }
}
