using System;
using System.Threading;
using System.Windows;
using GameOfLife.Life;
using GameOfLife.Life.UI;
using Microsoft.Xna.Framework;
using Xunit;

/// <summary>
/// The screens during a game (pause and what it leads to, a player's status, the map and
/// free look), through the HUD's buttons, the pages' own buttons and the Back key.
/// </summary>
[Collection("Phone")]
public class ScreensTests
{
    private readonly PhoneFixture phone;

    public ScreensTests(PhoneFixture phone)
    {
        this.phone = phone;
    }

    private static ModeGame Game
    {
        get { return GameDriver.Game; }
    }

    [Fact]
    public void ACaptionWithARunOfSpacesWrapsInItsBox()
    {
        phone.Invoke(() => new Text(Vector2.Zero, new Vector2(100, 50), Color.Black, "word   word word word word word"));
    }

    [Fact]
    public void PauseStatusAndMapOpenOverTheGameAndReturnToItAndQuitLeavesForTheMainMenu()
    {
        phone.StartGame(false);
        phone.Click("buttonBlue");
        phone.Click("buttonMary");
        phone.Click("button2Ply");
        phone.Click("buttonOK");
        phone.PlayOpeningUntil(() => Game.m_currState == ModeGame.State.kStatePowerBar && Spinner.Instance.m_enable && Camera.Instance.DestinationReached(), 60);

        // pause: settings and help open and come back; return resumes the spin awaited
        phone.Press(() => Game.HUD.buttonPause);
        Assert.True(phone.OnPage<ModePause>(5));
        phone.Click("buttonSettings");
        Assert.True(phone.OnPage<ModeOptions>(5));
        phone.Back();
        Assert.True(phone.OnPage<ModePause>(5));
        phone.Click("buttonHelp");
        Assert.True(phone.OnPage<ModeHelp>(5));
        phone.Back();
        Assert.True(phone.OnPage<ModePause>(5));
        phone.Click("buttonReturnGame");
        Assert.True(phone.OnPage<ModeGame>(5));
        Assert.Equal(ModeGame.State.kStatePowerBar, phone.State());
        Assert.False(phone.Invoke(() => Game.m_megaPaused));

        // a player's status: the portrait opens the players, a tap on one shows his status, Back leaves
        phone.Press(() => Game.HUD.plyButton);
        Assert.True(phone.OnPage<ModeChoosePlayer>(5));
        Thread.Sleep(500);
        phone.Invoke(() => ((ModeChoosePlayer)phone.App.RootFrame.Content).Player0Character.RaiseTap(new System.Windows.Input.GestureEventArgs()));
        Assert.True(phone.OnPage<ModeGame>(5));
        Assert.True(phone.WaitFor(() => Game.m_activeMode == Game.m_modeStatus && Game.m_modeStatus.IsActivated(), 5));
        phone.Back();
        Assert.True(phone.WaitFor(() => !Game.m_modeStatus.IsActivated(), 5));
        if (phone.OnPage<ModeChoosePlayer>(3))
        {
            phone.Back();
        }
        Assert.True(phone.OnPage<ModeGame>(5));

        // free look, then the map page over it and back
        phone.Press(() => Game.HUD.buttonMap);
        Assert.Equal(ModeGame.State.kStateFreeLook, phone.State());
        Assert.True(phone.Invoke(() => Board.Instance.m_canPickSpace));
        phone.Press(() => Game.HUD.buttonMap);
        Assert.True(phone.OnPage<ModeMap>(5));
        phone.Back();
        Assert.True(phone.OnPage<ModeGame>(5));
        Assert.Equal(ModeGame.State.kStateFreeLook, phone.State());
        Assert.True(phone.WaitFor(() => Camera.Instance.DestinationReached(), 10));
        phone.Press(() => Game.HUD.buttonSpin); // back from free look to the spin
        Assert.Equal(ModeGame.State.kStatePowerBar, phone.State());
        Assert.True(phone.Invoke(() => Spinner.Instance.m_enable));

        // quit from the pause menu, confirmed
        phone.Back(); // the Back key pauses
        Assert.True(phone.OnPage<ModePause>(5));
        phone.Click("buttonExitGame");
        Assert.Equal(Visibility.Visible, phone.Invoke(() => ((ModePause)phone.App.RootFrame.Content).YesNo.Visibility));
        phone.Click("YesNo.buttonYes");
        Assert.True(phone.OnPage<ModeMainMenu>(10));
    }
}
