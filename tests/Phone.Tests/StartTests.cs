using System;
using GameOfLife.Life;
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
    /// The manifest's start page opens first; a splash navigated to hands on to the loading mode
    /// once its 3 s are up, from its own GameTimer's Update through FGModeManager.
    /// </summary>
    [Fact]
    public void SplashGameTimerHandsOnToLoadingThroughTheModeManager()
    {
        Assert.Equal(typeof(ModeSplash), phone.StartPage);

        ModeSplash splash = null;
        phone.Invoke(() =>
        {
            FGModeManager.Instance.clearModeStack();
            phone.App.RootFrame.Navigate(new Uri("/Life/ModeSplash.xaml", UriKind.Relative));
        });
        Assert.True(phone.WaitFor(() => (splash = phone.App.RootFrame.Content as ModeSplash) != null, 10));

        DateTime shown = DateTime.UtcNow;
        Assert.True(phone.WaitFor(() => phone.App.RootFrame.Content is ModeLoading, 15));
        Assert.True(DateTime.UtcNow - shown >= TimeSpan.FromSeconds(2.9));
        Assert.Equal("ModeLoading", phone.Invoke(() => FGModeManager.Instance.getCurrentModeName()));
    }
}
