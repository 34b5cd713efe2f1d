/*
 * Plays pass-and-play and single-player games on the phone app through PhoneFixture, using screen
 * taps, button presses and waits on the game's state, and checks cash, cards and car positions
 * after share-the-wealth cards, spin to win, the pension and the computer's investment. Game
 * objects are read through GameDriver.Game, private fields through reflection, and each read or
 * change of game state goes through phone.Invoke. Fixed sleeps come before taps on screens that
 * have just opened. Each test ends in finally with ToMainMenu, so the next test in the shared
 * Phone collection starts from the menu.
 */
using System.Linq;
using System.Reflection;
using System.Threading;
using GameOfLife.Life;
using Xunit;

/// <summary>
/// Share-the-wealth cards (drawn, used, blocked), spin to win, the pension and the
/// computer's long-term investment, each met on the board through the game's own turns.
/// </summary>
[Collection("Phone")]
public class CardsAndSpinsTests
{
    private const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.NonPublic;
    private readonly PhoneFixture phone;

    public CardsAndSpinsTests(PhoneFixture phone)
    {
        this.phone = phone;
    }

    private static ModeGame Game
    {
        get { return GameDriver.Game; }
    }

    private static object Field(object o, string name)
    {
        return o.GetType().GetField(name, Hidden).GetValue(o);
    }

    private static int Count(Player p, ShareTheWealthCard.ShareTheWealth card)
    {
        // Counts cards whose m_id equals the enum's int value, so two of the same kind count 2.
        return p.getShareTheWealthCards().Count(c => c.m_id == (int)card);
    }

    /// <summary>
    /// Gives the player's hand these cards only (the game's own card objects).
    /// </summary>
    private void Hand(Player p, params ShareTheWealthCard.ShareTheWealth[] cards)
    {
        phone.Invoke(() =>
        {
            // Clearing first leaves the hand holding exactly the given cards. With none given, the
            // hand is empty.
            p.getShareTheWealthCards().Clear();
            foreach (var card in cards)
            {
                p.addShareTheWealth(ShareTheWealthCard.create((int)card));
            }
        });
    }

    /// <summary>
    /// In pass-and-play, once the first player's turn is over: the second player taps to play
    /// (after any news of the first's turn), takes a career and waits to spin.
    /// </summary>
    private Player SecondPlayersFirstTurn(Player first)
    {
        // Waits up to 60 seconds for another player's turn to be current, with the game waiting
        // for a tap or showing news.
        Assert.True(phone.WaitFor(() => Game.m_pPlayers[Game.m_currPlayer] != first && (Game.m_currState == ModeGame.State.kWaitForPlayerTap || Game.m_currState == ModeGame.State.kStateShowEvent), 60), "no next player: " + phone.Describe());
        // Taps away up to ten news screens, one a second.
        for (int i = 0; i < 10 && phone.State() == ModeGame.State.kStateShowEvent; i++)
        {
            Thread.Sleep(1000);
            phone.Tap(400, 240); // the news of the other's turn
        }
        phone.WaitState(ModeGame.State.kWaitForPlayerTap, 10);
        Thread.Sleep(2000);
        phone.Tap(400, 440);
        Assert.True(phone.WaitFor(() => Game.m_activeMode == Game.m_modeChoosePath && Game.m_modeChoosePath.IsActivated(), 10));
        Thread.Sleep(1500);
        phone.TakeCareer();
        // Read before the power bar, so this is the player whose career was just taken.
        Player me = phone.Invoke(() => Game.m_pPlayers[Game.m_currPlayer]);
        phone.WaitState(ModeGame.State.kStatePowerBar, 30);
        return me;
    }

    private int Cash(Player p)
    {
        // Cash net of loans, so a payment covered by a loan still shows as a loss.
        return phone.Invoke(() => p.getCash() - p.getLoans());
    }

    [Fact]
    public void ACollectCardTakesHalfOfAnotherPlayersCollectSpaceUnlessAnExemptionBlocksIt()
    {
        try
        {
            Player first = TurnTests.FirstPlayersTurn(phone);
            Player second = phone.Invoke(() => Game.m_pPlayers.First(p => p != null && p != first));
            // The first player holds no card, so it plays none itself. The second holds two
            // collect cards and must keep one after playing the other.
            Hand(first);
            Hand(second, ShareTheWealthCard.ShareTheWealth.kCollect, ShareTheWealthCard.ShareTheWealth.kCollect);

            // the first lands on a collect space: the second plays one collect card and takes half
            BoardSpace space = phone.SpinAndLandOn(s => s.m_spaceType == BoardSpace.SpaceType.kCollectFromBank);
            // The card's play shows as a board delay whose next state is kSpaceDoPendingSTW. Cash
            // is read there, before the transfer. Half of m_parm moves with integer division, so a
            // space with m_parm 25000 moves 12500.
            Assert.True(phone.WaitFor(() => Game.m_pBoard.getState() == Board.State.kDelay && (Board.State)Field(Game.m_pBoard, "m_delayNextState") == Board.State.kSpaceDoPendingSTW, 60), "no card played: " + phone.Describe());
            int mine = Cash(first);
            int theirs = Cash(second);
            Assert.True(phone.WaitFor(() => Game.m_pPlayers[Game.m_currPlayer] != first, 60), "the turn did not end: " + phone.Describe());
            Assert.Equal(space.m_id, phone.Invoke(() => first.getCar().GetSpace().m_id));
            Assert.Equal(mine - space.m_parm / 2, Cash(first));
            Assert.Equal(theirs + space.m_parm / 2, Cash(second));
            Assert.Equal(1, phone.Invoke(() => Count(second, ShareTheWealthCard.ShareTheWealth.kCollect)));

            // the second lands on a collect space holding an exemption: asked, Yes blocks the card
            SecondPlayersFirstTurn(first);
            // Hands are reset for the second player's turn: the first holds a collect card and the
            // second holds an exemption.
            Hand(first, ShareTheWealthCard.ShareTheWealth.kCollect);
            Hand(second, ShareTheWealthCard.ShareTheWealth.kExemption);
            space = phone.SpinAndLandOn(s => s.m_spaceType == BoardSpace.SpaceType.kCollectFromBank && Board.Instance.spaceEmpty(s)); // a car ends on no other car
            Assert.True(phone.WaitFor(() => Game.m_activeMode == Game.m_modeYesNo && Game.m_modeYesNo.IsActivated(), 60), "no question: " + phone.Describe());
            mine = Cash(first);
            theirs = Cash(second);
            Thread.Sleep(1000);
            // Pressing Yes spends the exemption. After the turn, neither player's cash has moved,
            // and both the exemption and the collect card are gone.
            phone.Press(() => Field(Game.m_modeYesNo, "buttonYes"));
            Assert.True(phone.WaitFor(() => Game.m_pPlayers[Game.m_currPlayer] != second, 60), "the turn did not end: " + phone.Describe());
            Assert.Equal(space.m_id, phone.Invoke(() => second.getCar().GetSpace().m_id));
            Assert.Equal(mine, Cash(first));
            Assert.Equal(theirs, Cash(second));
            Assert.Equal(0, phone.Invoke(() => Count(second, ShareTheWealthCard.ShareTheWealth.kExemption)));
            Assert.Equal(0, phone.Invoke(() => Count(first, ShareTheWealthCard.ShareTheWealth.kCollect)));
        }
        finally
        {
            phone.ToMainMenu();
        }
    }

    [Fact]
    public void TheShareTheWealthSpaceDrawsACardAndTheComputerBuysAnInvestmentMarkedWithItsColour()
    {
        try
        {
            // a single-player game against one computer, up to the human's first spin
            phone.StartGame(false);
            // Buttons are clicked by field name before OK. The three taps that follow lie at one
            // height, 125 pixels apart, in the choose-initial-cards state.
            phone.Click("buttonRed");
            phone.Click("buttonBob");
            phone.Click("button2Ply");
            phone.Click("buttonOK");
            phone.WaitState(ModeGame.State.kStateChooseInitialSTW, 30);
            phone.WaitFor(() => Game.m_activeMode != null && Game.m_activeMode.IsActivated(), 5);
            Thread.Sleep(1500);
            phone.Tap(265, 232);
            phone.Tap(390, 232);
            phone.Tap(515, 232);
            phone.WaitState(ModeGame.State.kShowInitialSTW, 10);
            Thread.Sleep(3000);
            phone.Tap(400, 418);
            phone.SwipeSpinner();
            Assert.True(phone.WaitAnsweringNo(() => Game.m_currState == ModeGame.State.kStateChoosePath && !Game.m_pPlayers[Game.m_currPlayer].isAI() && Game.m_activeMode == Game.m_modeChoosePath && Game.m_modeChoosePath.IsActivated(), 180), "no path to choose: " + phone.Describe());
            Thread.Sleep(1500);
            phone.TakeCareer();
            Player me = phone.Invoke(() => Game.m_pPlayers[Game.m_humanIdx]);
            Player computer = phone.Invoke(() => Game.m_pPlayers.First(p => p != null && p.isAI()));
            Assert.True(phone.WaitFor(() => Game.m_currState == ModeGame.State.kStatePowerBar && Game.m_pPlayers[Game.m_currPlayer] == me, 60));
            if (phone.Invoke(() => Game.m_humanIdx == 0))
            {
                // the human went first: the computer's path comes before its first full turn
                // (fast-forwarded)
                phone.SwipeSpinner();
                Assert.True(phone.WaitAnsweringNo(() => Game.m_pPlayers[Game.m_currPlayer] == computer && Game.HUD.buttonFF.IsVisible(), 120), "no computer's turn: " + phone.Describe());
                phone.Press(() => Game.HUD.buttonFF);
                Assert.True(phone.WaitAnsweringNo(() => Game.m_currState == ModeGame.State.kStatePowerBar && Game.m_pPlayers[Game.m_currPlayer] == me && !Game.m_choosingPaths, 180), "no second turn: " + phone.Describe());
            }

            // the computer's next turn follows this spin: it buys when it has no number yet and
            // the cost in cash (a path's fees may have taken it below)
            Assert.False(phone.Invoke(() => computer.hasInvestment()));
            // Adds max(0, cost − cash), so a computer 3000 short of kInvestmentCost gets 3000 and
            // one already above it gets nothing. willBuyInvestment must then hold.
            phone.Invoke(() => computer.transactCash(System.Math.Max(0, ModeGame.kInvestmentCost - computer.getCash())));
            Assert.True(phone.Invoke(() => computer.willBuyInvestment()));
            int cards = phone.Invoke(() => me.getShareTheWealthCards().Count);
            int pile = phone.Invoke(() => Game.m_pShareTheWealthCardPile.getNumCards());
            // Ids below 125 keep the landing before space 125, the only space BoardDataTests finds
            // marked as the end of the trial.
            BoardSpace space = phone.SpinAndLandOn(s => s.m_spaceType == BoardSpace.SpaceType.kShareTheWealth && s.m_id < 125 && Board.Instance.spaceEmpty(s));
            Assert.True(phone.WaitFor(() => Game.m_activeMode == Game.m_modeShowSTW && Game.m_modeShowSTW.IsActivated(), 60), "no card shown: " + phone.Describe());
            Assert.Equal(space.m_id, phone.Invoke(() => me.getCar().GetSpace().m_id));
            Assert.Equal(cards + 1, phone.Invoke(() => me.getShareTheWealthCards().Count));
            Assert.Equal(pile - 1, phone.Invoke(() => Game.m_pShareTheWealthCardPile.getNumCards()));
            // The computer's cash before its turn. The investment must then cost exactly
            // kInvestmentCost.
            int cash = Cash(computer);
            Thread.Sleep(1500);
            phone.Tap(400, 418); // the card's OK

            Assert.True(phone.WaitAnsweringNo(() => Game.m_currState == ModeGame.State.kStateShowAIInvestment, 60), "no investment: " + phone.Describe());
            phone.Invoke(() =>
            {
                Assert.Same(computer, Game.m_pPlayers[Game.m_currPlayer]);
                Assert.True(computer.hasInvestment());
                // The investment is an index into m_investNums. That slot, and no other, must hold
                // the computer's car colour.
                Assert.InRange(computer.getInvestment(), 0, 8);
                Assert.Equal(computer.getCarColor(), Game.m_investNums[computer.getInvestment()]);
                Assert.Equal(1, Game.m_investNums.Count(n => n == computer.getCarColor()));
                Assert.Equal(cash - ModeGame.kInvestmentCost, computer.getCash() - computer.getLoans());
            });
            // shown for a while, then its turn goes on
            Assert.True(phone.WaitFor(() => Game.m_currState != ModeGame.State.kStateShowAIInvestment, 15), "the turn did not go on");
        }
        finally
        {
            phone.ToMainMenu();
        }
    }

    [Fact]
    public void SpinToWinPaysTenTimesTheWagerOnTheNumberChosenAndThePensionPaysTenThousandPerSpinnerNumber()
    {
        try
        {
            Player first = TurnTests.FirstPlayersTurn(phone);
            Hand(first); // no spin-to-win card: one number to choose
            BoardSpace s2w = phone.SpinAndLandOn(s => s.m_spaceType == BoardSpace.SpaceType.kSpinToWin);
            Assert.True(phone.WaitFor(() => Game.m_activeMode == Game.m_modeSpin2Win && Game.m_modeSpin2Win.IsActivated(), 60), "no spin to win: " + phone.Describe());
            Assert.Equal(s2w.m_id, phone.Invoke(() => first.getCar().GetSpace().m_id));
            int cash = Cash(first);
            Thread.Sleep(1500);
            // 297 + 50 × 3 = 447 is the fourth number on screen. It is stored zero-based, as 3.
            phone.Tap(297 + 50 * 3, 290); // the number 4
            Thread.Sleep(500);
            phone.Press(() => Field(Game.m_modeSpin2Win, "buttonS2WOK"));
            Thread.Sleep(700);
            phone.Press(() => Field(Game.m_modeSpin2Win, "buttonMore")); // 10000
            Thread.Sleep(1200);
            phone.Tap(740, 460); // the wager's OK
            Assert.True(phone.WaitFor(() => !Game.m_modeSpin2Win.IsActivated(), 10));
            Assert.Equal(1, phone.Invoke(() => first.m_numSpin2WinChoices));
            Assert.Equal(3, phone.Invoke(() => first.m_spin2WinNums[0]));
            Assert.Equal(10000, phone.Invoke(() => first.m_spin2WinWager));

            phone.SwipeSpinner();
            Assert.True(phone.WaitFor(() => Game.m_pBoard.getState() == Board.State.kDelay, 60), "no result: " + phone.Describe());
            int value = phone.Invoke(() => Game.m_pBoard.getSpinnerValue());
            // A spin of 4 pays ten times the 10000 wager, +100000. Any other value loses the
            // wager, −10000.
            Assert.Equal(cash + (value == 4 ? 100000 : -10000), Cash(first));

            // the second player lands on the pension and spins for it
            Player second = SecondPlayersFirstTurn(first);
            BoardSpace pension = phone.SpinAndLandOn(s => s.m_spaceType == BoardSpace.SpaceType.kPension && Board.Instance.spaceEmpty(s));
            Assert.True(phone.WaitFor(() => Game.m_currState == ModeGame.State.kStatePowerBar && Game.m_spinningForPension, 60), "no pension spin: " + phone.Describe());
            Assert.Equal(pension.m_id, phone.Invoke(() => second.getCar().GetSpace().m_id));
            cash = Cash(second);
            phone.SwipeSpinner();
            phone.WaitState(ModeGame.State.kStateShowingPension, 60);
            value = phone.Invoke(() => Game.m_pBoard.getSpinnerValue());
            // The pension pays 10000 per spinner number, so a spin of 7 adds 70000.
            Assert.Equal(cash + 10000 * value, Cash(second));
            // The turn then passes, and the car stays on the pension space.
            Assert.True(phone.WaitFor(() => Game.m_pPlayers[Game.m_currPlayer] != second, 60), "the turn did not end: " + phone.Describe());
            Assert.Equal(pension.m_id, phone.Invoke(() => second.getCar().GetSpace().m_id));
        }
        finally
        {
            phone.ToMainMenu();
        }
    }
}
