using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Controls;
using GameOfLife.Life;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

/// <summary>
/// The chain through the project's own pages: from the main menu the launcher reaches, Play,
/// New game, the loading page, the game with its player chooser, and the board waiting for the
/// first spin. Buttons are pressed through their Click handlers; taps go to the game's own modes.
/// </summary>
[Collection("Phone")]
public class ChainTests
{
    private readonly PhoneFixture phone;

    public ChainTests(PhoneFixture phone)
    {
        this.phone = phone;
    }

    private string Page()
    {
        return phone.Invoke(() => phone.App.RootFrame.Content?.GetType().Name);
    }

    private void WaitForPage(string name, int seconds = 30)
    {
        Assert.True(phone.WaitFor(() => phone.App.RootFrame.Content?.GetType().Name == name, seconds), "Expected " + name + ", at " + Page());
        // The mode manager takes no new mode in the 400 ms after a switch: a user is no faster.
        System.Threading.Thread.Sleep(600);
    }

    private void Click(string name)
    {
        phone.Invoke(() =>
        {
            object page = phone.App.RootFrame.Content;
            ((ButtonBase)page.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(page)).OnClick();
        });
    }

    private static List<GestureSample> Tap(float x, float y)
    {
        return new List<GestureSample> { new GestureSample(GestureType.Tap, TimeSpan.Zero, new Vector2(x, y), Vector2.Zero, Vector2.Zero, Vector2.Zero) };
    }

    [Fact]
    public void NewSinglePlayerGameReachesTheBoardWaitingForTheFirstSpin()
    {
        // The launcher's own start: splash, the first loading (board part 1), the main menu; then
        // back to the main menu from wherever an earlier test left the app, as a user goes.
        Assert.True(phone.WaitFor(() => !LifeEngine.Instance.IsFirstLoading, 60));
        try
        {
            phone.ToMainMenu();
            WaitForPage("ModeMainMenu");
            Walk();
        }
        finally
        {
            phone.ToMainMenu();
        }
    }

    private void Walk()
    {
        Click("buttonPlayGame");
        WaitForPage("ModePlayGame");
        // With no save to replace, New game asks nothing.
        phone.Invoke(() => SaveGame.deleteSaveFile());
        Click("buttonNewGame");
        WaitForPage("ModeLoading");
        WaitForPage("ModeChoosePlayer", 60);
        Assert.True(phone.Invoke(() => Board.Instance.fullyLoaded));

        // One human (blue, Mary) and one computer player.
        Click("buttonBlue");
        Click("buttonMary");
        Click("button2Ply");
        Click("buttonOK");
        WaitForPage("ModeGame");

        // The three share-the-wealth cards, their OK, and the tutorial's tap, as each comes up.
        DateTime end = DateTime.UtcNow.AddSeconds(90);
        ModeGame.State state = ModeGame.State.kStateChooseInitialSTW;
        while (DateTime.UtcNow < end && (state = phone.Invoke(() => ((ModeGame)phone.App.RootFrame.Content).GetCurrState())) != ModeGame.State.kStatePowerBar)
        {
            phone.Invoke(() =>
            {
                var game = (ModeGame)phone.App.RootFrame.Content;
                if (state == ModeGame.State.kStateChooseInitialSTW && game.m_activeMode != null && game.m_activeMode.IsActivated())
                {
                    for (int k = 0; k < 3; k++)
                        game.m_activeMode.Update(33, Tap(265 + 125 * k, 232));
                }
                else if (state == ModeGame.State.kShowInitialSTW && game.m_activeMode != null && game.m_activeMode.IsActivated())
                {
                    game.m_activeMode.Update(33, Tap(400, 418));
                }
                else if (state == ModeGame.State.kStateShowingTutorial2)
                {
                    game.HUD.tick(0, Tap(400, 280));
                }
            });
            System.Threading.Thread.Sleep(500);
        }

        Assert.Equal(ModeGame.State.kStatePowerBar, state);
        phone.Invoke(() =>
        {
            Player player = Board.Instance.m_pCurrPlayer;
            Assert.False(player.isAI());
            Assert.Equal(Player.Character.kMary, player.getCharacter());
        });
    }
}
