/*
 * Drives the running phone app's menu pages from the test thread. Every read and every handler
 * call goes onto the app's UI thread through the shared fixture's Invoke, and each wait polls
 * through WaitFor. MainMenu brings the menu up, rebuilding it through the mode manager when asked.
 * Settle waits out the mode manager's pending switch before each Click, and Open waits until the
 * frame shows a page of the given type. Private page fields and TouchPanel's event entry are
 * reached by reflection, and tests that leave the menu return to it for the classes that run after
 * them.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using GameOfLife.Life;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

/// <summary>
/// The main menu and the pages it opens, driven through the pages' own handlers on the
/// running app (Silverlight buttons by their Click, XNA touch through MonoGame's TouchPanel).
/// </summary>
[Collection("Phone")]
public class MenuTests
{
    /// <summary>
    /// Lets the reflection helpers reach private and static members as well as public ones, so
    /// tests can read a page's named fields and call TouchPanel's non-public event entry.
    /// </summary>
    private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
    private readonly PhoneFixture phone;

    public MenuTests(PhoneFixture phone)
    {
        this.phone = phone;
    }

    /// <summary>
    /// Looks the field up on the owner's runtime type rather than on T, so fields declared by the
    /// page's own class are found, and casts the value to T.
    /// </summary>
    private static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, Any).GetValue(owner);
    }

    private TPage Page<TPage>() where TPage : class
    {
        // Reads the frame's current content on the UI thread and gives null when the page shown is
        // not a TPage.
        return phone.Invoke(() => phone.App.RootFrame.Content as TPage);
    }

    private TPage Open<TPage>() where TPage : class
    {
        TPage page = null;
        // Polls the frame for up to 10 s. The assignment inside the condition keeps the page that
        // satisfied it, and the failure message names the awaited page type.
        Assert.True(phone.WaitFor(() => (page = phone.App.RootFrame.Content as TPage) != null, 10), "No " + typeof(TPage).Name);
        return page;
    }

    /// <summary>
    /// The mode manager takes a new mode 400 ms after the last switch.
    /// </summary>
    private void Settle()
    {
        // First waits for the mode manager to have no action queued, then sleeps 450 ms, 50 ms
        // past the 400 ms gap, so the next switch or press falls after it.
        Assert.True(phone.WaitFor(() => FGModeManager.Instance.m_nextAction == FGModeManager.Action.ACTION_NONE, 5));
        Thread.Sleep(450);
    }

    private void Click(object page, string button)
    {
        Settle();
        // Settle runs first so the press lands after any switch in progress; OnClick then raises
        // the named button's Click on the UI thread.
        phone.Invoke(() => Field<ButtonBase>(page, button).OnClick());
    }

    private ModeMainMenu MainMenu(bool reopen = false)
    {
        // The launcher's own start (splash, first loading) reaches the menu first.
        Assert.True(phone.WaitFor(() => !LifeEngine.Instance.IsFirstLoading || !(phone.App.RootFrame.Content is ModeSplash || phone.App.RootFrame.Content is ModeLoading), 60));
        Settle();
        object shown = Page<object>();
        // With reopen set, or with another page showing, the mode stack is cleared before the menu
        // is set, so the menu is built anew with nothing beneath it.
        if (reopen || !(shown is ModeMainMenu))
        {
            phone.Invoke(() =>
            {
                FGModeManager.Instance.clearModeStack();
                FGModeManager.Instance.setMode("ModeMainMenu");
            });
        }
        ModeMainMenu menu = null;
        // With reopen the wait holds out for a menu instance other than the one shown before, so
        // the returned page is the rebuilt one. Without reopen any menu page will do, including
        // the one already shown.
        Assert.True(phone.WaitFor(() => (menu = phone.App.RootFrame.Content as ModeMainMenu) != null && (menu != shown || !reopen), 10));
        return menu;
    }

    /// <summary>
    /// Runs action in the paid game (as Launching reads it from a bought Guide), then in trial again.
    /// </summary>
    private void Paid(Action<ModeMainMenu> action)
    {
        // Trial mode is switched off before MainMenu(true) rebuilds the menu, so the new menu is
        // built in the paid state. The finally block reads the flag back from Guide and rebuilds
        // again, so even a failing action leaves later tests a trial menu.
        try
        {
            phone.Invoke(() => LifeEngine.Instance.IsTrialMode = false);
            action(MainMenu(true));
        }
        finally
        {
            phone.Invoke(() => LifeEngine.Instance.IsTrialMode = Guide.IsTrialMode);
            MainMenu(true);
        }
    }

    /// <summary>
    /// The button of a panel's tree that shows text (for buttons the page's XAML leaves unnamed).
    /// </summary>
    private static ButtonBase Button(Panel panel, string text)
    {
        // Depth-first search in child order. A button whose Content equals text is returned at
        // once, any other child that is a Panel is searched in turn, and the first match wins;
        // null when the tree has none.
        foreach (UIElement child in panel.Children)
        {
            ButtonBase found = child as ButtonBase;
            if (found == null || (string)found.Content != text)
            {
                found = child is Panel inner ? Button(inner, text) : null;
            }
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// A touch event as the phone's touch screen gives it to MonoGame's TouchPanel.
    /// </summary>
    private void Touch(TouchLocationState state, Vector2 position)
    {
        // Calls TouchPanel's static AddEvent(int, TouchLocationState, Vector2) with touch id 1, so
        // the presses, moves and releases of one test belong to the same finger. The 100 ms pause
        // lets the game's frames read each event before the next one.
        phone.Invoke(() => typeof(TouchPanel).GetMethod("AddEvent", Any, new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2) })
            .Invoke(null, new object[] { 1, state, position }));
        Thread.Sleep(100);
    }

    /// <summary>
    /// What the phone's tasks (browser, marketplace) were asked to open while action ran.
    /// </summary>
    private string TaskOutput(Action action)
    {
        // Console.Out is swapped for a synchronized writer because the tasks write on the UI
        // thread. The finally block restores the old writer even when action throws, and the
        // captured text is read only after that.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(TextWriter.Synchronized(output));
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// Holds the wheel with a still finger and checks that it does not move, then drags the finger
    /// a full radian round the wheel's centre and expects the wheel to have turned.
    /// </summary>
    [Fact]
    public void MainMenuSpinnerTurnsUnderTouch()
    {
        ModeMainMenu menu = MainMenu();
        // Reads the spinner's angle property on the UI thread at each call, so the readings
        // compare the wheel before and after the drag.
        Func<float> angle = () => phone.Invoke(() =>
        {
            object spinner = Field<object>(menu, "m_spinner");
            return (float)spinner.GetType().GetProperty("angle").GetValue(spinner);
        });
        // The wheel is centred at (20, 240); a finger 100 px away holds it still.
        Touch(TouchLocationState.Pressed, new Vector2(120, 240));
        // The one-pixel move puts the finger in the moved state without sweeping any angle; 300 ms
        // later the angle must be unchanged.
        Touch(TouchLocationState.Moved, new Vector2(120, 241));
        float held = angle();
        Thread.Sleep(300);
        Assert.Equal(held, angle());

        for (int i = 1; i <= 10; i++)
        {
            // Ten moves along the circle of radius 100 round (20, 240) in 0.1 rad steps. The tenth
            // lands at (20 + 100 cos 1, 240 + 100 sin 1), about (74, 324), one radian from the
            // start at (120, 240).
            Touch(TouchLocationState.Moved, new Vector2(20 + 100 * (float)Math.Cos(i * 0.1), 240 + 100 * (float)Math.Sin(i * 0.1)));
        }
        float turned = angle();
        Touch(TouchLocationState.Released, new Vector2(20 + 100 * (float)Math.Cos(1.0), 240 + 100 * (float)Math.Sin(1.0)));
        // WrapAngle brings the difference into the range -π to π, so a turn across the angle's
        // wrap point still counts. Only 0.2 rad is required, well under the radian swept.
        Assert.True(Math.Abs(MathHelper.WrapAngle(turned - held)) > 0.2f, "held " + held + ", turned " + turned);
    }

    /// <summary>
    /// Each Click(MainMenu(), ...) brings the menu back first, so the play and options pages are
    /// only checked to open. The help/about branch is followed down to a topic and back.
    /// </summary>
    [Fact]
    public void MainMenuOpensPlayOptionsHelpTopicsAndAboutWithItsVersion()
    {
        Click(MainMenu(), "buttonPlayGame");
        Open<ModePlayGame>();
        Click(MainMenu(), "buttonOptions");
        Open<ModeOptions>();

        Click(MainMenu(), "buttonHelpAbout");
        ModeHelpAbout helpAbout = Open<ModeHelpAbout>();
        Click(helpAbout, "buttonHelp");
        ModeHelp help = Open<ModeHelp>();
        Click(help, "buttonSpinMove");
        Assert.Equal("S_HELP2", phone.Invoke(() => Field<TextBlock>(help, "title").Text));
        Assert.Equal("S_WP7_SPIN_TUT", phone.Invoke(() => Field<TextBlock>(help, "help_text").Text));
        // Back closes the topic, then leaves the help for the help/about page.
        phone.Invoke(() => phone.App.RootFrame.PressBack());
        // After the first Back the topic list's main grid is visible again on the same help page.
        Assert.Equal(Visibility.Visible, phone.Invoke(() => Field<Grid>(help, "main").Visibility));
        phone.Invoke(() => phone.App.RootFrame.PressBack());
        // Assert.Same shows that the second Back returns to the very help/about page left earlier,
        // not a new instance.
        Assert.Same(helpAbout, Open<ModeHelpAbout>());

        Click(helpAbout, "buttonAbout");
        ModeAbout about = Open<ModeAbout>();
        Assert.Contains(LifeEngine.version, phone.Invoke(() => Field<TextBlock>(about, "help_text").Text));
        // Returns to the menu so the next test starts there.
        MainMenu();
    }

    [Fact]
    public void MoreGamesAndTheLegalLinksOpenTheBrowserTask()
    {
        ModeMainMenu menu = MainMenu();
        // A press within a second of the menu opening is ignored.
        Thread.Sleep(1100);
        // The press is made directly inside TaskOutput, so only the lines written for this one
        // press are captured.
        string shown = TaskOutput(() => phone.Invoke(() => Field<ButtonBase>(menu, "buttonMoreGames").OnClick()));
        Assert.Contains("Web browser stand-in: would open http://", shown);

        Click(menu, "buttonHelpAbout");
        ModeHelpAbout helpAbout = Open<ModeHelpAbout>();
        // Each legal link first asks through the help/about page's YesNo popup, and only its Yes
        // press is captured.
        foreach (string link in new[] { "EULA", "ToS", "PP" })
        {
            Thread.Sleep(350);
            phone.Invoke(() => Field<ButtonBase>(helpAbout, "button" + link).OnClick());
            ModeYesNo ask = phone.Invoke(() => Field<ModeYesNo>(helpAbout, "YesNo"));
            Assert.Equal(Visibility.Visible, phone.Invoke(() => ask.Visibility));
            shown = TaskOutput(() =>
            {
                phone.Invoke(() => Field<ButtonBase>(ask, "buttonYes").OnClick());
                // Keeps Console redirected for 200 ms after Yes, so output written in that time is
                // captured as well.
                Thread.Sleep(200);
            });
            // The expected text upper-cases the link name: "ToS" must give "would open
            // S_TOS_LINK", while "EULA" and "PP" stay as they are.
            Assert.Contains("would open S_" + link.ToUpperInvariant() + "_LINK", shown);
        }
        MainMenu();
    }

    [Fact]
    public void BackOnTheMainMenuAsksWhetherToQuitAndNoStays()
    {
        ModeMainMenu menu = MainMenu();
        ModeYesNo ask = Field<ModeYesNo>(menu, "QuitPopup");
        // Back must be reported as handled and must bring up the quit popup with its caption.
        Assert.True(phone.Invoke(() => phone.App.RootFrame.PressBack()));
        Assert.Equal(Visibility.Visible, phone.Invoke(() => ask.Visibility));
        Assert.Equal("S_SURE_QUIT", phone.Invoke(() => Field<TextBlock>(ask, "Caption").Text));
        phone.Invoke(() => Field<ButtonBase>(ask, "buttonNo").OnClick());
        Thread.Sleep(300);
        // After No the same menu instance is still shown and the popup is collapsed again, so No
        // neither leaves nor rebuilds the page.
        Assert.Same(menu, Open<ModeMainMenu>());
        Assert.Equal(Visibility.Collapsed, phone.Invoke(() => ask.Visibility));
    }

    [Fact]
    public void OptionsChangeTheSoundManagerAndAreKeptForTheNextStart()
    {
        SoundManager sound = SoundManager.Instance;
        // The sound manager's values are kept here and put back in finally, so later tests keep
        // the volumes and vibration they had.
        float music = phone.Invoke(() => sound.GetMusicVolume()), sfx = phone.Invoke(() => sound.GetSFXVolume());
        bool vib = phone.Invoke(() => sound.IsVib());
        try
        {
            Click(MainMenu(), "buttonOptions");
            ModeOptions options = Open<ModeOptions>();
            phone.Invoke(() =>
            {
                // Setting the sliders' values and clicking vibration off on the UI thread is
                // enough to change the sound manager, as the next three asserts check; 0.25 and
                // 0.5 arrive as the same float volumes.
                Field<Slider>(options, "sliderMusic").Value = 0.25;
                Field<Slider>(options, "sliderSFX").Value = 0.5;
                Field<ButtonBase>(options, "buttonVibOff").OnClick();
            });
            Assert.Equal(0.25f, phone.Invoke(() => sound.GetMusicVolume()));
            Assert.Equal(0.5f, phone.Invoke(() => sound.GetSFXVolume()));
            Assert.False(phone.Invoke(() => sound.IsVib()));

            // The next start reads the settings file anew.
            var next = (IsolatedStorageSettings)Activator.CreateInstance(typeof(IsolatedStorageSettings), true);
            // The freshly read settings hold the keys music, sfx and vib with the values just
            // chosen, so the change reached storage and not only memory.
            Assert.Equal(0.25f, next["music"]);
            Assert.Equal(0.5f, next["sfx"]);
            Assert.Equal(false, next["vib"]);

            // Clicking vibration back on checks the opposite button as well.
            phone.Invoke(() => Field<ButtonBase>(options, "buttonVibOn").OnClick());
            Assert.True(phone.Invoke(() => sound.IsVib()));
        }
        finally
        {
            phone.Invoke(() =>
            {
                sound.SetMusicVolume(music);
                sound.SetSFXVolume(sfx);
                sound.SetVibrations(vib);
            });
            MainMenu();
        }
    }

    [Fact]
    public void OptionsPlayStartsANewGameThroughTheLoadingPage()
    {
        Click(MainMenu(), "buttonOptions");
        ModeOptions options = Open<ModeOptions>();
        Settle();
        // The unnamed Play button is found by its text under LayoutRoot. The Settle above keeps
        // the press out of the mode manager's switch gap, because this press does not go through
        // Click.
        phone.Invoke(() => Button(Field<Grid>(options, "LayoutRoot"), "Play").OnClick());
        // A new game passes through the loading page to the player choice, and each must appear
        // within 10 s.
        Open<ModeLoading>();
        Open<ModeChoosePlayer>();
        MainMenu();
    }

    [Fact]
    public void FirstRunSoundPromptYesTurnsTheSoundOn()
    {
        MainMenu();
        // Waits for the start's music to be playing before the prompt is forced.
        Assert.True(phone.WaitFor(() => Microsoft.Xna.Framework.Media.MediaPlayer.State == Microsoft.Xna.Framework.Media.MediaState.Playing, 5));
        Settle();
        phone.Invoke(() =>
        {
            // The gestures of the first start (a game left by another test may have turned them off).
            TouchPanel.EnabledGestures = GestureType.Tap | GestureType.FreeDrag | GestureType.Pinch | GestureType.DragComplete;
            // Sound is turned off before the prompt is shown, so Yes has something to turn on.
            SoundManager.Instance.SetEnable(false);
            FGModeManager.Instance.setMode("ModeSoundEnableNew");
        });
        Open<ModeSoundEnableNew>();
        Settle();
        // Yes is the XNA button at (200, 300), 196 x 96.
        Touch(TouchLocationState.Pressed, new Vector2(298, 348));
        // Press and release at the same point, (200 + 196 / 2, 300 + 96 / 2) = (298, 348), make a
        // tap in the middle of Yes.
        Touch(TouchLocationState.Released, new Vector2(298, 348));
        Open<ModeMainMenu>();
        // Yes leads back to the menu with the sound both enabled now and enabled for the start.
        Assert.True(phone.Invoke(() => SoundManager.Instance.IsEnable()));
        Assert.True(phone.Invoke(() => SoundManager.Instance.IsStartEnable()));
    }

    [Fact]
    public void ReturningAsksNothingWhileTheGameOwnsThePlayerAndRestoresAcceptedSound()
    {
        ModeMainMenu menu = MainMenu();
        try
        {
            phone.Invoke(() =>
            {
                // The player once accepted the music prompt, and the game's music was stopped while away.
                LifeEngine.Instance.m_musicConfirmed = true;
                SoundManager.Instance.SetEnable(false);
                Microsoft.Xna.Framework.Media.MediaPlayer.Stop();
                // OnActivated is raised directly, as when the app is brought back to the
                // foreground.
                Microsoft.Phone.Shell.PhoneApplicationService.Current.OnActivated();
            });
            // With the prompt once accepted, reactivation turns the sound on again without asking,
            // and trial mode is still set.
            Assert.True(phone.Invoke(() => SoundManager.Instance.IsEnable()));
            Assert.True(phone.Invoke(() => LifeEngine.Instance.IsTrialMode));
            // The game owns the media player here (no other app's music), so no music prompt.
            Thread.Sleep(300);
            // After 300 ms the same menu instance is still shown, so no prompt page has replaced
            // it.
            Assert.Same(menu, Page<ModeMainMenu>());
        }
        finally
        {
            phone.Invoke(() =>
            {
                // Clears the accepted flag and restarts the right music, so later tests start with
                // the prompt not yet accepted.
                LifeEngine.Instance.m_musicConfirmed = false;
                SoundManager.Instance.PlayCorrectBGMusic();
            });
        }
    }

    [Fact]
    public void AchievementsWaitForLiveAndShowEachAwardsDescription()
    {
        // Runs in the paid state because trial disables the achievements button, as the last test
        // in this class checks.
        Paid(menu =>
        {
            Click(menu, "buttonAchievement");
            ModeAchievements page = Open<ModeAchievements>();
            // Nobody is signed in to Live: the list is not fetched and the spinner turns.
            Assert.True(phone.WaitFor(() => Field<Image>(page, "spinner").RenderTransform is System.Windows.Media.RotateTransform, 5));
            Assert.Equal(Visibility.Visible, phone.Invoke(() => Field<Grid>(page, "loading").Visibility));

            Grid row = phone.Invoke(() => Field<Grid>(page, "DontBlameMe"));
            // Raises the row's Tap handler directly, as a finger on the DontBlameMe row would,
            // which opens the description panel for that award.
            phone.Invoke(() => row.RaiseTap(new System.Windows.Input.GestureEventArgs()));
            Assert.Equal(Visibility.Visible, phone.Invoke(() => Field<Grid>(page, "Desc").Visibility));
            Assert.Equal("S_ACH5_TITLE", phone.Invoke(() => Field<TextBlock>(page, "Achiv_title").Text));
            Assert.Equal("15S_GAMERSCORE", phone.Invoke(() => Field<TextBlock>(page, "points").Text));
            Assert.Equal(0.3, phone.Invoke(() => Field<Image>(page, "icon").Opacity), 3);

            // The first Back only closes the description panel; the second leaves the page for the
            // menu.
            phone.Invoke(() => phone.App.RootFrame.PressBack());
            Assert.Equal(Visibility.Collapsed, phone.Invoke(() => Field<Grid>(page, "Desc").Visibility));
            phone.Invoke(() => phone.App.RootFrame.PressBack());
            Open<ModeMainMenu>();
        });
    }

    [Fact]
    public void LeaderboardsShowTheLiveErrorAndOkLeaves()
    {
        Paid(menu =>
        {
            Click(menu, "buttonLeaderboards");
            ModeLeaderboard page = Open<ModeLeaderboard>();
            ModeYesNo error = Field<ModeYesNo>(page, "ErrorPopup");
            // The leaderboard page shows its error popup within 5 s, with the Live error header
            // and an OK button; OK leaves for the menu.
            Assert.True(phone.WaitFor(() => error.Visibility == Visibility.Visible, 5));
            Assert.Equal("STRING_LIVE_ERROR_HEADER", phone.Invoke(() => Field<TextBlock>(error, "Caption").Text));
            Assert.Equal(Visibility.Visible, phone.Invoke(() => Field<ButtonBase>(error, "buttonOK").Visibility));
            phone.Invoke(() => Field<ButtonBase>(error, "buttonOK").OnClick());
            Open<ModeMainMenu>();
        });
    }

    [Fact]
    public void TrialDisablesLiveButtonsAndTheBuyPanelOpensTheMarketplaceOnly()
    {
        ModeMainMenu menu = MainMenu();
        // The test run is in trial, and the menu follows it: both Live buttons are disabled and
        // the unlock panel with its buy text is shown.
        Assert.True(Guide.IsTrialMode);
        Assert.False(phone.Invoke(() => Field<ButtonBase>(menu, "buttonAchievement").IsEnabled));
        Assert.False(phone.Invoke(() => Field<ButtonBase>(menu, "buttonLeaderboards").IsEnabled));
        Assert.Equal(Visibility.Visible, phone.Invoke(() => Field<Grid>(menu, "unlock").Visibility));
        Assert.Equal("WP7_TRIAL_BUY_FULL", phone.Invoke(() => Field<TextBlock>(menu, "textBlock1").Text));

        // Two presses on buy fall in one capture, and exactly one line from the marketplace task
        // is expected, so the second press opens nothing more.
        string shown = TaskOutput(() => phone.Invoke(() =>
        {
            Field<ButtonBase>(menu, "buttonBuyFull").OnClick();
            Field<ButtonBase>(menu, "buttonBuyFull").OnClick();
        }));
        Assert.Single(shown.Split('\n', StringSplitOptions.RemoveEmptyEntries), l => l.StartsWith("Marketplace stand-in"));
        // Pressing buy does not end the trial: Guide and XBLAService both still report trial
        // afterwards.
        Assert.True(Guide.IsTrialMode);
        Assert.True(phone.Invoke(() => XBLAService.Instance.IsTrial()));
        // An achievement unlocked during trial stays false in the achievements map.
        phone.Invoke(() => XBLAService.Instance.UnlockAchievement(XBLAService.AchievementId.DontBlameMe));
        Assert.False(phone.Invoke(() => XBLAService.Instance.GetAchievements()["DontBlameMe"]));
    }
}
