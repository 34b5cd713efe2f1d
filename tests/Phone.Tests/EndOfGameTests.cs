/*
 * Runs end-of-game scenarios against the running app. Each test writes a save through phone.Save,
 * loads it with the play menu's Continue, and drives the game to retirement, the endgame or the
 * trial's end. It then checks the players, the pages' text and the files in isolated storage. Get
 * and Call reach the pages' non-public fields and handlers by reflection. Page, Click and
 * ToMainMenu read or change the root frame's content on the UI thread through phone.Invoke,
 * retrying because a mode change within 400 ms of the last one is refused. Each test finishes at
 * the main menu.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using GameOfLife.Life;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

/// <summary>
/// Retirement, the endgame, saving and continuing, and the trial's end, each run in the app the
/// launcher started. A game is brought near its end by a save in ModeGame's format written with
/// the game's own writers, which the play menu's Continue then loads.
/// </summary>
[Collection("Phone")]
public class EndOfGameTests
{
    private const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
    private readonly PhoneFixture phone;

    public EndOfGameTests(PhoneFixture phone)
    {
        this.phone = phone;
    }

    /// <summary>
    /// GetField with NonPublic does not return a base class's private fields, so the lookup climbs
    /// BaseType until a type declares the name. It throws MissingFieldException when no type in the
    /// chain has it.
    /// </summary>
    private static object Get(object o, string name)
    {
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, All);
            if (f != null)
                return f.GetValue(o);
        }
        throw new MissingFieldException(name);
    }

    /// <summary>
    /// Type.EmptyTypes selects the parameterless overload, so handlers such as cardLeftImage_Tap or
    /// OnBtnYes are run with no arguments.
    /// </summary>
    private static void Call(object o, string name)
    {
        o.GetType().GetMethod(name, All, null, Type.EmptyTypes, null).Invoke(o, null);
    }

    /// <summary>
    /// The root frame's content is read on the UI thread; two reads that return the same object
    /// mean the page has not changed.
    /// </summary>
    private object Page => phone.Invoke(() => phone.App.RootFrame.Content);

    /// <summary>
    /// The pass-and-play save and the single-player save have separate filenames, so each is
    /// checked on its own.
    /// </summary>
    private static bool SaveExists(bool pnp)
    {
        using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
            return storage.FileExists(pnp ? SaveGame.getPNPFilename() : SaveGame.getFilename());
    }

    /// <summary>
    /// Clicks a button of the page shown until the page changes (a mode change is refused for
    /// 400 ms after the last one).
    /// </summary>
    private void Click(string button)
    {
        object page = Page;
        // Each try clicks and waits up to 1 s for a new page, so a click refused by the 400 ms
        // rule is repeated, for about 20 s at most.
        for (int i = 0; i < 20 && Page == page; i++)
        {
            phone.Invoke(() => ((ButtonBase)Get(page, button)).OnClick());
            phone.WaitFor(() => phone.App.RootFrame.Content != page, 1);
        }
        Assert.NotSame(page, Page);
    }

    /// <summary>
    /// Leaves a game (or its player chooser) by its own Quit and any other page by Back.
    /// </summary>
    private void ToMainMenu()
    {
        // Splash and loading pages can't be left by Back or Quit, so they must be gone first (up
        // to 60 s).
        Assert.True(phone.WaitFor(() => !(phone.App.RootFrame.Content is ModeSplash || phone.App.RootFrame.Content is ModeLoading), 60));
        for (int i = 0; i < 20 && !(Page is ModeMainMenu); i++)
        {
            // A mode change is refused for 400 ms after the last one.
            System.Threading.Thread.Sleep(500);
            phone.Invoke(() =>
            {
                // A game or its player chooser is left through the game's own Quit, which Back
                // would not do.
                if (phone.App.RootFrame.Content is ModeGame || phone.App.RootFrame.Content is ModeChoosePlayer)
                    LifeEngine.Instance.Game.Quit();
                else
                    phone.App.RootFrame.PressBack();
            });
            phone.WaitFor(() => phone.App.RootFrame.Content is ModeMainMenu, 2);
        }
        Assert.IsType<ModeMainMenu>(Page);
    }

    private void HumanSpins(ModeGame game)
    {
        // The human can spin only in kStatePowerBar; DoRandomSpin spins without the swipe gesture.
        Assert.True(phone.WaitFor(() => game.m_currState == ModeGame.State.kStatePowerBar, 30), "no spin: " + game.m_currState);
        phone.Invoke(() => Spinner.Instance.DoRandomSpin());
    }

    [Fact]
    public void ContinueLoadsTheSaveAndANewGameDeletesIt()
    {
        // Arguments: single-player, Bob (human) to move on space 100 with 70000, Mary (AI) on
        // space 90 with 60000.
        phone.Save(false, 0, 100, false, 70000, true, 90, false, 60000);
        ModeGame game = phone.ContinueFromPlayMenu();
        phone.Invoke(() =>
        {
            Player bob = ((Player[])Get(game, "m_pPlayers"))[0];
            Assert.False((bool)Get(game, "m_isPNP"));
            Assert.False(bob.isAI());
            Assert.Equal(100, bob.getCar().GetSpace().m_id);
        });
        ToMainMenu();

        // Pass-and-play's save is loaded by the same Continue.
        phone.Save(true, 1, 100, false, 70000, false, 90, false, 60000);
        // No single-player save may exist, so the Continue below can only have loaded the
        // pass-and-play save, in which it is Mary's turn (current 1).
        Assert.False(SaveExists(false));
        game = phone.ContinueFromPlayMenu();
        phone.Invoke(() =>
        {
            Assert.True((bool)Get(game, "m_isPNP"));
            Assert.Equal(1, (int)Get(game, "m_currPlayer"));
            Assert.False(((Player[])Get(game, "m_pPlayers"))[1].isAI());
        });
        ToMainMenu();

        // New game asks first, then starts a game that deletes the save.
        Click("buttonPlayGame");
        // The confirmation opens on the same page, so the button is clicked directly; Click would
        // fail because it asserts that the page changes.
        phone.Invoke(() => ((ButtonBase)Get(phone.App.RootFrame.Content, "buttonNewGame")).OnClick());
        ModeYesNo confirm = phone.Invoke(() => (ModeYesNo)Get(phone.App.RootFrame.Content, "DeleteConfirm"));
        Assert.Equal(Visibility.Visible, phone.Invoke(() => confirm.Visibility));
        Assert.True(SaveExists(true));
        System.Threading.Thread.Sleep(500);
        phone.Invoke(() => ((ButtonBase)Get(confirm, "buttonYes")).OnClick());
        // A game object other than the continued one shows that a new game was started.
        Assert.True(phone.WaitFor(() => LifeEngine.Instance.Game != game && LifeEngine.Instance.Game != null, 60));
        Assert.False(SaveExists(true));
        Assert.False(SaveExists(false));
        Assert.True(phone.WaitFor(() => phone.App.RootFrame.Content is ModeChoosePlayer, 30));
        ToMainMenu();
    }

    /// <summary>
    /// Bob's spin takes him to the retirement space, where he picks the left home; returns the
    /// retirement page that opens.
    /// </summary>
    private ModeRetire RetireBob(ModeGame game)
    {
        HumanSpins(game);

        // The car stops on the retirement space: the home choice shows.
        Assert.True(phone.WaitFor(() => game.m_modeBranch.IsActivated(), 60), "no home choice: " + game.m_currState);
        phone.Invoke(() => Call(game.m_modeBranch, "cardLeftImage_Tap"));
        Assert.True(phone.WaitFor(() => phone.App.RootFrame.Content is ModeRetire, 60), "no retirement: " + Page);
        return (ModeRetire)Page;
    }

    [Fact]
    public void RetirementToMillionaireEstatesTakesTheLargestTokenAndIsSaved()
    {
        // Bob is on space 151 with 300000, and the tokens 20000, 50000 and 40000 are still
        // reserved.
        phone.Save(false, 0, 151, false, 300000, true, 90, false, 60000);
        ModeGame game = phone.ContinueFromPlayMenu();
        Player bob = phone.Invoke(() => ((Player[])Get(game, "m_pPlayers"))[0]);
        ModeRetire retire = RetireBob(game);
        phone.Invoke(() =>
        {
            Assert.True(bob.isRetired());
            Assert.Equal(ModeRetire.kMillionEstates, bob.getRetirementHome());
            Assert.Equal(50000, bob.getLifeCards()[0].m_denom);
            // Bob takes the largest token, 50000, and the other two stay in their saved order:
            // 20000, 40000.
            Assert.Equal(new[] { 20000, 40000 }, Board.Instance.m_pMillionTokens.ConvertAll(t => t.m_denom).ToArray());
        });
        // The page's text is filled in after it opens, so the test waits for it before comparing
        // it with the net worth computed from Bob.
        Assert.True(phone.WaitFor(() => ((TextBlock)Get(retire, "totalCash")).Text != null, 10));
        Assert.Equal(phone.Invoke(() => ModeChoosePlayer.getMoneyString(ModeRetire.calcNetWorth(bob, false))),
            phone.Invoke(() => ((TextBlock)Get(retire, "totalCash")).Text));

        // Back in the game, Mary's turn is a save point: the save holds Bob retired.
        phone.Invoke(() => ((ButtonBase)Get(retire, "buttonOK")).OnClick());
        Assert.True(phone.WaitFor(() => phone.App.RootFrame.Content is ModeGame && (int)Get(game, "m_currPlayer") == 1, 60));
        // The save is read back from disk until it holds Bob retired.
        Assert.True(phone.WaitFor(() => SavedPlayer(0).isRetired(), 30));
        ToMainMenu();
    }

    [Fact]
    public void RetirementWithoutAHouseShowsTheStats()
    {
        phone.Save(false, 0, 151, false, 300000, true, 90, false, 60000);
        ModeGame game = phone.ContinueFromPlayMenu();
        // With the house sold before retiring, the house value shown is the money string of 0.
        phone.Invoke(() => ((Player[])Get(game, "m_pPlayers"))[0].sellHouse());
        ModeRetire retire = RetireBob(game);
        Assert.True(phone.WaitFor(() => ((TextBlock)Get(retire, "totalCash")).Text != null, 10));
        Assert.Equal(phone.Invoke(() => ModeChoosePlayer.getMoneyString(0)), phone.Invoke(() => ((TextBlock)Get(retire, "houseValue")).Text));
        phone.Invoke(() => ((ButtonBase)Get(retire, "buttonOK")).OnClick());
        Assert.True(phone.WaitFor(() => phone.App.RootFrame.Content is ModeGame, 60));
        ToMainMenu();
    }

    /// <summary>
    /// Reads the single-player save in the layout GameDriver.WriteSave writes. When index is past
    /// the last player it returns the last player read, and null when the save holds none.
    /// </summary>
    private Player SavedPlayer(int index)
    {
        SaveGame save = new SaveGame();
        save.init(false);
        save.readFromDisk();
        BinaryReader reader = save.getDataReader();
        try
        {
            // The current player's int (4 bytes), a bool (1 byte) and ten ints (40 bytes).
            reader.ReadBytes(4 + 1 + 40);
            foreach (CardPile pile in new CardPile[] { new CareerCardPile(), new CollegeCareerCardPile(), new LifeCardPile(), new ShareTheWealthCardPile() })
                pile.load(reader);
            int count = reader.ReadInt32();
            Player player = null;
            // Players have no fixed size, so every player before index must be loaded to reach it.
            for (int i = 0; i <= index && i < count; i++)
            {
                player = new Player();
                player.load(reader, new Car());
            }
            return player;
        }
        finally
        {
            reader.Close();
        }
    }

    [Fact]
    public void EndgameRanksByNetWorthWritesTheLocalLeaderboardAndAwardsNothingInTrial()
    {
        Assert.True(Guide.IsTrialMode);
        // Mary (AI) moves on space 151 with 10000, Bob is already retired on 152 with 900000, and
        // no tokens are left.
        phone.Save(false, 1, 152, true, 900000, true, 151, false, 10000, false);
        // A copy is taken, so the comparison below sees any award made during the game.
        Dictionary<string, bool> before = new Dictionary<string, bool>(XBLAService.Instance.GetAchievements());
        ModeGame game = phone.ContinueFromPlayMenu();
        Player bob = phone.Invoke(() => ((Player[])Get(game, "m_pPlayers"))[0]);
        Player mary = phone.Invoke(() => ((Player[])Get(game, "m_pPlayers"))[1]);

        // Mary, the AI, retires by herself (with no tokens left, to the Countryside); everybody
        // retired ends the game.
        Assert.True(phone.WaitFor(() => phone.App.RootFrame.Content is ModeEndgame, 120), "no endgame: " + game.m_currState);
        ModeEndgame end = (ModeEndgame)Page;
        int worth = phone.Invoke(() => ModeRetire.calcNetWorth(bob, true));
        phone.Invoke(() =>
        {
            Assert.Equal(bob.getName() + ":", ((TextBlock)Get(end, "ply0Name")).Text);
            Assert.Equal(mary.getName() + ":", ((TextBlock)Get(end, "ply1Name")).Text);
            Assert.Equal(ModeRetire.kCountryside, mary.getRetirementHome());
        });
        // The first int of the leaderboard file must be Bob's net worth as calcNetWorth(bob, true)
        // gives it.
        using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
        using (BinaryReader reader = new BinaryReader(storage.OpenFile("xbl_leaderboard.dat", FileMode.Open)))
            Assert.Equal(worth, reader.ReadInt32());
        Assert.Equal(before, XBLAService.Instance.GetAchievements());
        // A finished game leaves no single-player save behind.
        Assert.False(SaveExists(false));

        // OK leaves for the main menu (after the mode manager's 400 ms between switches).
        System.Threading.Thread.Sleep(500);
        phone.Invoke(() => ((ButtonBase)Get(end, "buttonOK")).OnClick());
        Assert.True(phone.WaitFor(() => phone.App.RootFrame.Content is ModeMainMenu, 30), "not back at the menu: " + Page);
    }

    [Fact]
    public void TrialStopsPastSpace125AsksToBuyAndQuitsToTheMenu()
    {
        Assert.True(Guide.IsTrialMode);
        // Bob starts on space 124, so any spin moves him past space 125.
        phone.Save(false, 0, 124, false, 70000, true, 90, false, 60000);
        ModeGame game = phone.ContinueFromPlayMenu();
        Player bob = phone.Invoke(() => ((Player[])Get(game, "m_pPlayers"))[0]);
        HumanSpins(game);

        Assert.True(phone.WaitFor(() => Board.Instance.getEndOfTrial(), 60), "the trial did not end: " + game.m_currState);
        phone.Invoke(() =>
        {
            // Whatever the spin's value, the car stops on space 125, where the trial ends and the
            // yes/no question opens.
            Assert.Equal(125, bob.getCar().GetSpace().m_id);
            Assert.True(game.m_modeYesNo.IsActivated());
            Assert.True(LifeEngine.Instance.TrialEnded);
        });
        Assert.False(SaveExists(false));

        // Yes opens the marketplace stand-in, which buys nothing; the game quits to the menu.
        phone.Invoke(() => Call(game.m_modeYesNo, "OnBtnYes"));
        Assert.True(phone.WaitFor(() => phone.App.RootFrame.Content is ModeMainMenu, 30), "not back at the menu: " + Page);
        Assert.True(Guide.IsTrialMode);
        Assert.False(SaveExists(false));
    }
}
