using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Controls;
using GameOfLife.Life;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

/// <summary>
/// Drives the phone game as its user does: the pages' own buttons and touches on the XNA screen,
/// handed to MonoGame's TouchPanel the way the launcher hands on the mouse.
/// </summary>
public static class GameDriver
{
    private static readonly MethodInfo AddTouch = typeof(TouchPanel).GetMethod(
        "AddEvent", BindingFlags.NonPublic | BindingFlags.Static, null,
        new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2), typeof(bool) }, null);

    public static ModeGame Game
    {
        get { return LifeEngine.Instance.Game; }
    }

    public static void Click(this PhoneFixture phone, string name)
    {
        Thread.Sleep(500); // the mode manager refuses a change within 400 ms of the last
        phone.Invoke(() =>
        {
            object o = phone.App.RootFrame.Content;
            foreach (string part in name.Split('.'))
            {
                o = o.GetType().GetField(part, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
            }
            ((ButtonBase)o).OnClick();
        });
    }

    /// <summary>
    /// From the main menu: Play, then New game (or Pass and play), confirming the save's deletion
    /// when the game asks.
    /// </summary>
    public static void StartGame(this PhoneFixture phone, bool passAndPlay)
    {
        phone.ToMainMenu();
        phone.Click("buttonPlayGame");
        Assert.True(phone.WaitFor(() => phone.App.RootFrame.Content is ModePlayGame, 10));
        phone.Click(passAndPlay ? "buttonPNP" : "buttonNewGame");
        if (phone.Invoke(() => (phone.App.RootFrame.Content as ModePlayGame)?.DeleteConfirm.Visibility == System.Windows.Visibility.Visible))
        {
            phone.Click("DeleteConfirm.buttonYes");
        }
        Assert.True(phone.WaitFor(() => phone.App.RootFrame.Content is ModeChoosePlayer, 30));
    }

    /// <summary>
    /// A player as a save holds one: the job and house of its colour, its cash, its car on a space.
    /// </summary>
    private static Player Seat(Player.Character character, int color, bool ai, int space, bool retired, int cash)
    {
        Car car = new Car();
        Player player = new Player();
        player.init(color, character.ToString(), 0, ai, false, ref car, character);
        player.takeJob(CareerCard.create(color), false);
        player.buyHouse(HouseCard.create(color + 1));
        player.transactCash(cash - player.getCash());
        player.setChosenPath(true);
        player.putInGame();
        car.Place(Board.Instance.getBoardSpaces()[space]);
        if (retired)
            player.retire(ModeRetire.kCountryside);
        return player;
    }

    /// <summary>
    /// Writes a save of a human Bob, then Mary, an AI (or two humans in pass-and-play), and John, an
    /// AI, when three are given, in the order ModeGame.saveGame writes at its turn save point
    /// (kStateWaitForAnim), with the reserved tokens 20000, 50000 and 40000 or, when all are
    /// taken, none.
    /// </summary>
    private static void WriteSave(bool pnp, int current, Player[] players, bool tokensLeft)
    {
        SaveGame save = new SaveGame();
        save.init(pnp);
        BinaryWriter writer = save.getDataWriter();
        writer.Write(current);
        writer.Write(false);
        for (int i = 0; i < 10; i++)
            writer.Write(4);
        CardPile[] piles = { new CareerCardPile(), new CollegeCareerCardPile(), new LifeCardPile(), new ShareTheWealthCardPile() };
        foreach (CardPile pile in piles)
        {
            pile.init();
            for (int i = 0; pile is LifeCardPile && i < 3; i++)
                pile.drawOne();
            pile.save(writer);
        }
        writer.Write(players.Length);
        foreach (Player player in players)
            player.save(writer);
        int[] tokens = tokensLeft ? new[] { 20000, 50000, 40000 } : new int[0];
        writer.Write(tokens.Length);
        foreach (int token in tokens)
            writer.Write(token);
        writer.Write(false);
        writer.Write(0);
        writer.Write((int)ModeGame.State.kStateWaitForAnim);
        writer.Write(false);
        writer.Write(0);
        writer.Write(0);
        if (pnp)
            writer.Write(false);
        save.flushToDisk();
    }

    /// <summary>
    /// From the main menu, replaces the save with one of Bob and Mary (see WriteSave), and John on
    /// Bob's space when johnCash is given.
    /// </summary>
    public static void Save(this PhoneFixture phone, bool pnp, int current, int bobSpace, bool bobRetired, int bobCash, bool maryAI, int marySpace, bool maryRetired, int maryCash, bool tokensLeft = true, int johnCash = 0)
    {
        phone.ToMainMenu();
        phone.Invoke(() =>
        {
            SaveGame.deleteSaveFile();
            if (!Board.Instance.fullyLoaded)
                Board.Instance.LoadDataPart2();
            Player bob = Seat(Player.Character.kBob, 0, false, bobSpace, bobRetired, bobCash);
            Player mary = Seat(Player.Character.kMary, 1, maryAI, marySpace, maryRetired, maryCash);
            WriteSave(pnp, current, johnCash > 0 ? new[] { bob, mary, Seat(Player.Character.kJohn, 2, true, bobSpace, false, johnCash) } : new[] { bob, mary }, tokensLeft);
        });
    }

    /// <summary>
    /// From the main menu: Play, then Continue, which loads the save; returns the game it shows.
    /// </summary>
    public static ModeGame ContinueFromPlayMenu(this PhoneFixture phone)
    {
        phone.ToMainMenu();
        phone.Click("buttonPlayGame");
        Assert.True(phone.WaitFor(() => phone.App.RootFrame.Content is ModePlayGame, 10));
        Assert.True(phone.Invoke(() => ((ModePlayGame)phone.App.RootFrame.Content).buttonContinue.IsEnabled));
        phone.Click("buttonContinue");
        Assert.True(phone.WaitFor(() => phone.App.RootFrame.Content is ModeGame, 60), "Continue reached no game: " + phone.Invoke(() => phone.App.RootFrame.Content));
        return phone.Invoke(() => (ModeGame)phone.App.RootFrame.Content);
    }

    /// <summary>
    /// Runs a test's body and leaves the app at the main menu, also on failure (the body's
    /// failure is the one reported).
    /// </summary>
    public static void Run(this PhoneFixture phone, Action body)
    {
        try
        {
            body();
        }
        catch
        {
            try
            {
                phone.ToMainMenu();
            }
            catch
            {
            }
            throw;
        }
        phone.ToMainMenu();
    }

    /// <summary>
    /// Back to the main menu as a user gets there: a game is quit from its pause menu, other
    /// pages are left with Back.
    /// </summary>
    public static void ToMainMenu(this PhoneFixture phone)
    {
        Assert.True(phone.WaitFor(() => !(phone.App.RootFrame.Content is ModeSplash || phone.App.RootFrame.Content is ModeLoading), 60));
        for (int i = 0; i < 5 && !phone.OnPage<ModeMainMenu>(1); i++)
        {
            if (phone.OnPage<ModeGame>(0))
            {
                phone.Press(() => Game.HUD.buttonPause);
                Assert.True(phone.OnPage<ModePause>(5));
            }
            if (phone.OnPage<ModePause>(0))
            {
                phone.Click("buttonExitGame");
                phone.Click("YesNo.buttonYes");
            }
            else
            {
                phone.Back();
            }
        }
        Assert.True(phone.OnPage<ModeMainMenu>(10));
    }

    private static void Touch(PhoneFixture phone, TouchLocationState state, float x, float y, bool wait = true)
    {
        phone.Invoke(() => AddTouch.Invoke(null, new object[] { 1, state, new Vector2(x, y), true }));
        if (wait)
        {
            phone.Invoke(() => { }); // one frame
        }
    }

    public static void Tap(this PhoneFixture phone, float x, float y)
    {
        Touch(phone, TouchLocationState.Pressed, x, y);
        Touch(phone, TouchLocationState.Released, x, y);
    }

    /// <summary>
    /// Once the spinner takes touches, swipes around the screen's centre (the spinner turns by the
    /// angle swept about it) until it spins.
    /// </summary>
    public static void SwipeSpinner(this PhoneFixture phone)
    {
        for (int tries = 0; tries < 5; tries++)
        {
            Assert.True(phone.WaitFor(() => Game.m_currState == ModeGame.State.kStatePowerBar && Spinner.Instance.m_enable && Camera.Instance.DestinationReached(), 30), "no spin awaited");
            Touch(phone, TouchLocationState.Pressed, 600, 240);
            for (int i = 1; i <= 6; i++)
            {
                double a = i * 1.2;
                Touch(phone, TouchLocationState.Moved, 400 + 200 * (float)Math.Cos(a), 240 + 200 * (float)Math.Sin(a), false);
            }
            Touch(phone, TouchLocationState.Released, 400 + 200 * (float)Math.Cos(8.4), 240 + 200 * (float)Math.Sin(8.4));
            if (phone.WaitFor(() => Spinner.Instance.IsSpinning() || Game.m_currState != ModeGame.State.kStatePowerBar, 2))
            {
                return;
            }
        }
        Assert.Fail("the spinner did not spin");
    }

    /// <summary>
    /// Spins for the current player (an AI spins by itself) and, once the spinner's value shows
    /// (before the car moves), places the car that many spaces before a space that target accepts
    /// (no stop or fork on the way, no other car on it): the game's own move lands it there. Where
    /// no such place exists (twins lie five spaces past the starter home, where every car stops)
    /// the spin's value is cut to the largest that reaches one. Returns that space.
    /// </summary>
    public static BoardSpace SpinAndLandOn(this PhoneFixture phone, Func<BoardSpace, bool> target)
    {
        if (!phone.Invoke(() => Game.m_pPlayers[Game.m_currPlayer].isAI()))
        {
            phone.SwipeSpinner();
        }
        BoardSpace landing = null;
        Assert.True(phone.WaitFor(() =>
        {
            if (Game.m_pBoard.getState() != Board.State.kShowingSpinner)
            {
                return false;
            }
            Player current = Game.m_pPlayers[Game.m_currPlayer];
            for (int value = Game.m_pBoard.getSpinnerValue(); value > 0; value--)
            {
                foreach (BoardSpace from in Board.Instance.m_spaces.Where(s => s.m_spaceType != BoardSpace.SpaceType.kBranch && s.m_spaceType != BoardSpace.SpaceType.kBranchOrPay50K))
                {
                    BoardSpace at = from;
                    for (int i = 0; i < value && at != null && (i == 0 || !at.IsStopSpace()); i++)
                    {
                        at = at.m_nextSpace < 0 || at.m_spaceType == BoardSpace.SpaceType.kBranch ? null : Board.Instance.m_spaces[at.m_nextSpace];
                    }
                    if (at != null && target(at) && !Game.m_pPlayers.Any(p => p != null && p != current && p.getCar().GetSpace() == at))
                    {
                        typeof(Board).GetField("m_spinnerValue", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Board.Instance, value);
                        current.getCar().Place(from);
                        landing = at;
                        return true;
                    }
                }
            }
            throw new InvalidOperationException("no way to the target");
        }, 60), "the spin showed no value");
        return landing;
    }

    /// <summary>
    /// At the path chooser: career, the first career card dealt, then the job shown.
    /// </summary>
    public static void TakeCareer(this PhoneFixture phone)
    {
        phone.Tap(570, 250);
        phone.WaitState(ModeGame.State.kShowingJobCards, 10);
        Thread.Sleep(1500);
        phone.Tap(265, 232);
        phone.WaitState(ModeGame.State.kStateShowJob, 10);
        Thread.Sleep(1500);
        phone.Tap(400, 300);
    }

    /// <summary>
    /// Plays the human's part of the opening (spins, share-the-wealth picks and their OK) until
    /// done holds.
    /// </summary>
    public static void PlayOpeningUntil(this PhoneFixture phone, Func<bool> done, int seconds)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(seconds);
        while (!phone.Invoke(done))
        {
            Assert.True(DateTime.UtcNow < end, "opening stuck in " + phone.State());
            if (phone.Invoke(() => Game.m_currState == ModeGame.State.kStatePowerBar && Spinner.Instance.m_enable && Camera.Instance.DestinationReached()))
            {
                phone.SwipeSpinner();
            }
            else if (phone.Invoke(() => Game.m_activeMode is ModeChooseShareTheWealthCards && Game.m_activeMode.IsActivated()))
            {
                Thread.Sleep(1500);
                phone.Tap(265, 232);
                phone.Tap(390, 232);
                phone.Tap(515, 232);
                Thread.Sleep(1500);
            }
            else if (phone.Invoke(() => Game.m_activeMode is ModeShowShareTheWealthNew && Game.m_activeMode.IsActivated()))
            {
                Thread.Sleep(1500);
                phone.Tap(400, 418);
                Thread.Sleep(1500);
            }
            Thread.Sleep(200);
        }
    }

    /// <summary>
    /// What a tap inside an XNA button of the game does: its own click action.
    /// </summary>
    public static void Press(this PhoneFixture phone, Func<object> button)
    {
        phone.Invoke(() =>
        {
            object b = button();
            ((Action)b.GetType().GetField("m_func", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(b))();
        });
    }

    public static bool OnPage<T>(this PhoneFixture phone, int seconds)
    {
        return phone.Invoke(() => phone.App.RootFrame.Content is T) || phone.WaitFor(() => phone.App.RootFrame.Content is T, seconds);
    }

    public static void Back(this PhoneFixture phone)
    {
        Thread.Sleep(500);
        phone.Invoke(() => phone.App.RootFrame.PressBack());
    }

    /// <summary>
    /// Waits for condition, answering No whenever the game asks the human a yes/no question
    /// (e.g. whether to block with a share-the-wealth card).
    /// </summary>
    public static bool WaitAnsweringNo(this PhoneFixture phone, Func<bool> condition, int seconds)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(seconds);
        while (DateTime.UtcNow < end)
        {
            if (phone.Invoke(condition))
            {
                return true;
            }
            if (phone.Invoke(() => Game.m_activeMode == Game.m_modeYesNo && Game.m_modeYesNo.IsActivated()))
            {
                Thread.Sleep(1000);
                phone.Press(() => typeof(ModeYesNoNew).GetField("buttonNo", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Game.m_modeYesNo));
            }
            Thread.Sleep(100);
        }
        return false;
    }

    public static string Describe(this PhoneFixture phone)
    {
        return phone.Invoke(() => Game.m_currState + " " + Game.m_pBoard.getState() + " " + Game.m_activeMode?.GetType().Name + "/" + Game.m_activeMode?.IsActivated() + " player " + Game.m_currPlayer);
    }

    public static ModeGame.State State(this PhoneFixture phone)
    {
        return phone.Invoke(() => Game.m_currState);
    }

    public static void WaitState(this PhoneFixture phone, ModeGame.State state, int seconds)
    {
        Assert.True(phone.WaitFor(() => Game != null && Game.m_currState == state, seconds), "state " + phone.State() + ", not " + state);
    }
}
