using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using GameOfLife.Life;
using Xunit;

/// <summary>
/// A new game set up from the main menu and the first turns, through the pages' own
/// buttons and touches on the board.
/// </summary>
[Collection("Phone")]
public class SetupTests
{
    private readonly PhoneFixture phone;

    public SetupTests(PhoneFixture phone)
    {
        this.phone = phone;
    }

    private static ModeGame Game
    {
        get { return GameDriver.Game; }
    }

    [Fact]
    public void SinglePlayerGameSetsUpRollsForFirstAndTheHumanSpinsMovesAndIsPaid()
    {
        phone.StartGame(false);
        phone.Click("buttonRed");
        phone.Click("buttonBob");
        phone.Click("button3Ply");
        // the opponents are shown: two computer players, the human left out
        Assert.Equal(new[] { true, true, false, false }, phone.Invoke(() =>
        {
            var page = (ModeChoosePlayer)phone.App.RootFrame.Content;
            return new[] { page.player0, page.player1, page.player2, page.player3 }.Select(p => p.Visibility == Visibility.Visible).ToArray();
        }));
        phone.Click("buttonOK");

        // three share-the-wealth cards, then the tutorial's OK, then the roll for first
        phone.WaitState(ModeGame.State.kStateChooseInitialSTW, 60);
        phone.WaitFor(() => Game.m_activeMode != null && Game.m_activeMode.IsActivated(), 5);
        System.Threading.Thread.Sleep(1500);
        phone.Tap(265, 232);
        phone.Tap(390, 232);
        phone.Tap(515, 232);
        phone.WaitState(ModeGame.State.kShowInitialSTW, 10);
        System.Threading.Thread.Sleep(3000);
        phone.Tap(400, 418);
        phone.SwipeSpinner();
        phone.WaitState(ModeGame.State.kStateChoosePath, 60);

        phone.Invoke(() =>
        {
            Assert.Equal(3, Game.m_numPlayers);
            Player human = Game.m_pPlayers[Game.m_humanIdx];
            Assert.False(human.isAI());
            Assert.Equal(Player.Character.kBob, human.getCharacter());
            Assert.Equal((int)Car.Color.RED, human.getCarColor());
            Assert.Equal(2, Game.m_pPlayers.Count(p => p != null && p.isAI()));
            Assert.Equal(3, Game.m_pPlayers.Where(p => p != null).Select(p => p.getCarColor()).Distinct().Count());
        });

        // the human goes first here only if his roll was highest: play the computers' paths until his
        Assert.True(phone.WaitAnsweringNo(() => Game.m_currState == ModeGame.State.kStateChoosePath && !Game.m_pPlayers[Game.m_currPlayer].isAI() && Game.m_activeMode == Game.m_modeChoosePath && Game.m_modeChoosePath.IsActivated(), 180), "no path to choose: " + phone.Describe());
        System.Threading.Thread.Sleep(1500);
        phone.TakeCareer();
        Player me = phone.Invoke(() => Game.m_pPlayers[Game.m_currPlayer]);
        Assert.True(phone.WaitFor(() => Game.m_currState == ModeGame.State.kStatePowerBar && Game.m_pPlayers[Game.m_currPlayer] == me, 60));
        int salary = phone.Invoke(() => me.getSalary());
        int cash = phone.Invoke(() => me.getCash());
        BoardSpace start = phone.Invoke(() => me.getCar().GetSpace());
        Assert.NotNull(me.getJob());
        Assert.True(salary > 0);

        phone.SwipeSpinner();
        int spun = 0; // read in the human's turn: the next player's spin resets it
        Assert.True(phone.WaitFor(() => (spun = Game.m_pBoard.getSpinnerValue()) > 0, 30));
        Assert.True(phone.WaitAnsweringNo(() => Game.m_pBoard.getState() == Board.State.kShowPayDay || Game.m_pPlayers[Game.m_currPlayer] != me, 60));
        bool paid = phone.Invoke(() => Game.m_pBoard.getState() == Board.State.kShowPayDay);
        if (paid)
        {
            Assert.Equal(cash + salary, phone.Invoke(() => me.getCash()));
        }
        Assert.True(phone.WaitAnsweringNo(() => Game.m_pPlayers[Game.m_currPlayer] != me, 120), "the turn did not end: " + phone.Describe());

        // the car went on along the board's next-space links, at most as many spaces as spun
        phone.Invoke(() =>
        {
            int end = me.getCar().GetSpace().m_id;
            int at = start.m_id;
            int steps = 0;
            bool payDayPassed = false;
            while (at != end && steps < spun)
            {
                at = Game.m_pBoard.m_spaces[at].m_nextSpace;
                payDayPassed |= at != end && (Game.m_pBoard.m_spaces[at].m_spaceType == BoardSpace.SpaceType.kPayDay || Game.m_pBoard.m_spaces[at].m_spaceType == BoardSpace.SpaceType.kPayRaise);
                steps++;
            }
            Assert.Equal(end, at);
            Assert.InRange(steps, 1, spun);
            Assert.Equal(payDayPassed, paid); // a pay day passed pays on the way
        });

        // the computers' turns: fast-forward runs them at 4x, skip runs them out of sight, and the
        // human's next turn opens with the skip report
        Assert.True(phone.WaitAnsweringNo(() => Game.m_pPlayers[Game.m_currPlayer].isAI() && Game.HUD.buttonFF.IsVisible() && Game.HUD.buttonSkip.IsVisible(), 120), "no computer's turn: " + phone.Describe());
        phone.Press(() => Game.HUD.buttonFF);
        Assert.True(phone.Invoke(() => Game.m_FastForward));
        Assert.Equal(4.0f, phone.Invoke(() => Game.GetTimeDistortionFactor()));
        phone.Press(() => Game.HUD.buttonSkip);
        Assert.True(phone.Invoke(() => SkipManager.Instance.IsSkipping()));
        Assert.True(phone.WaitAnsweringNo(() => Game.m_pPlayers[Game.m_currPlayer] == me && (Game.m_currState == ModeGame.State.kShowSkipReport || Game.m_currState == ModeGame.State.kStatePowerBar), 180), phone.Describe());
        Assert.False(phone.Invoke(() => SkipManager.Instance.IsSkipping()));
        if (phone.State() == ModeGame.State.kShowSkipReport) // when the skipped turns met something to report
        {
            Assert.True(phone.Invoke(() => Game.m_activeMode == Game.m_skipRaport && Game.m_skipRaport.m_lines.children.Count > 0));
            phone.Back(); // the report's continue
        }
        Assert.True(phone.WaitFor(() => Game.m_currState == ModeGame.State.kStatePowerBar && !SkipManager.Instance.HasSkipToProcess(), 30));

        // a long-term investment bought from the HUD: one number, 10000
        cash = phone.Invoke(() => me.getCash());
        int loans = phone.Invoke(() => me.getLoans());
        phone.Press(() => Game.HUD.buttonInvest);
        Assert.True(phone.WaitFor(() => Game.m_activeMode == Game.m_modeInvestment && Game.m_modeInvestment.IsActivated(), 5));
        phone.Press(() => ((GameOfLife.Life.UI.Button[])typeof(ModeInvestmentNew).GetField("m_numButtons", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Game.m_modeInvestment))[2]);
        phone.Press(() => (GameOfLife.Life.UI.Button)typeof(ModeInvestmentNew).GetField("buttonBuy", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Game.m_modeInvestment));
        phone.Invoke(() =>
        {
            Assert.True(me.hasInvestment());
            Assert.Equal(2, me.getInvestment());
            Assert.Equal(me.getCarColor(), Game.m_investNums[2]);
            Assert.Equal(cash - ModeGame.kInvestmentCost, me.getCash() - (me.getLoans() - loans));
            Assert.True(Spinner.Instance.m_enable);
        });

        // a lost turn: his next announcement passes the turn on without a spin
        phone.Invoke(() => me.loseNextTurn(true));
        phone.SpinAndLandOn(s => s.m_spaceType == BoardSpace.SpaceType.kCollectFromBank); // a space that asks him nothing, as a lawsuit would
        Assert.True(phone.WaitAnsweringNo(() => Game.m_pPlayers[Game.m_currPlayer] != me, 120), "the turn did not end: " + phone.Describe());
        BoardSpace before = phone.Invoke(() => me.getCar().GetSpace());
        // the lost turn's announcement (kStateLostTurn) clears the mark and hands the turn on
        Assert.True(phone.WaitAnsweringNo(() => !me.lostNextTurn(), 180), phone.Describe());
        Assert.True(phone.WaitAnsweringNo(() => Game.m_pPlayers[Game.m_currPlayer] != me, 30));
        Assert.Same(before, phone.Invoke(() => me.getCar().GetSpace()));
        phone.ToMainMenu();
        }

    [Fact]
    public void PassAndPlaySetsUpTwoHumansWhoRollForFirstAndTapToPlay()
    {
        phone.StartGame(true);
        phone.Click("button2Ply");
        phone.Click("buttonRed");
        phone.Click("buttonBob");
        phone.Click("buttonBlue");
        phone.Click("buttonMary");
        Assert.True(phone.WaitFor(() => phone.App.RootFrame.Content is ModeGame, 30));
        phone.PlayOpeningUntil(() => Game.m_currState == ModeGame.State.kWaitForPlayerTap, 150);

        phone.Invoke(() =>
        {
            Assert.True(Game.m_isPNP);
            Assert.Equal(2, Game.m_numPlayers);
            Assert.False(Game.m_rollingForFirst);
            Assert.All(Game.m_pPlayers.Take(2), p => Assert.False(p.isAI()));
            Assert.Equal(new[] { Player.Character.kBob, Player.Character.kMary },
                Game.m_pPlayers.Take(2).Select(p => p.getCharacter()).OrderBy(c => c == Player.Character.kMary));
            Player bob = Game.m_pPlayers.First(p => p.getCharacter() == Player.Character.kBob);
            Assert.Equal((int)Car.Color.RED, bob.getCarColor());
            Assert.All(Game.m_pPlayers.Take(2), p => Assert.NotEmpty(p.getShareTheWealthCards()));
        });
        System.Threading.Thread.Sleep(2000);
        phone.Tap(400, 440); // the first player's banner: tap to play
        phone.WaitState(ModeGame.State.kStateChoosePath, 10);
        phone.ToMainMenu();
    }
}
