using System;
using Xunit;

[Collection("Phone")]
public class StartTests
{
    private readonly PhoneFixture phone;

    public StartTests(PhoneFixture phone)
    {
        this.phone = phone;
    }

    /// <summary>
    /// The launcher opens the manifest's start page, the splash; once its 3 s are up, the splash's own
    /// GameTimer Update hands on to the loading mode through FGModeManager.
    /// </summary>
    [Fact]
    public void LauncherOpensTheSplashWhoseGameTimerHandsOnToLoadingThroughTheModeManager()
    {
        Assert.True(phone.WaitFor(() => phone.Navigations.Count >= 2, 15));
        Tuple<Uri, DateTime> splash = phone.Invoke(() => phone.Navigations[0]);
        Tuple<Uri, DateTime> loading = phone.Invoke(() => phone.Navigations[1]);

        Assert.Equal("/Life/ModeSplash.xaml", splash.Item1.OriginalString);
        Assert.Equal("/Life/ModeLoading.xaml", loading.Item1.OriginalString);
        Assert.True(loading.Item2 - splash.Item2 >= TimeSpan.FromSeconds(3));
    }
}
