/*
 * Plays a two-player pass-and-play game on the phone fixture up to the first player's first spin.
 * It then puts his car on the space just before a chosen board space, spins, and checks what that
 * space does. FirstPlayersTurn is the setup every test here shares. It picks a career through the
 * fixture, or college by a tap, and waits for the power bar. The tests record cash (net of loans
 * where a purchase may borrow) before the spin and compare it after the event. Buttons kept in
 * private fields are reached by reflection, and each test ends by returning to the main menu.
 */
using System.Linq;
using System.Threading;
using GameOfLife.Life;
using GameOfLife.Life.Templates;
using Xunit;

/// <summary>
/// Events of the turn, met by a pass-and-play player's own spins on the board.
/// </summary>
[Collection("Phone")]
public class TurnTests
{
    /// <summary>
    /// xUnit injects this from the Phone collection, so one running app serves every test in that
    /// collection in turn.
    /// </summary>
    private readonly PhoneFixture phone;

    public TurnTests(PhoneFixture phone)
    {
        this.phone = phone;
    }

    private static ModeGame Game
    {
        get { return GameDriver.Game; }
    }

    /// <summary>
    /// A two-player pass-and-play game up to the first player's first spin, on a career.
    /// </summary>
    internal static Player FirstPlayersTurn(PhoneFixture phone, bool college = false)
    {
        phone.StartGame(true);
        // In pass-and-play the player count comes first, then a colour and a character for each
        // human in turn: red Bob, then blue Mary.
        phone.Click("button2Ply");
        phone.Click("buttonRed");
        phone.Click("buttonBob");
        phone.Click("buttonBlue");
        phone.Click("buttonMary");
        Assert.True(phone.OnPage<ModeGame>(30));
        // The fixture plays the opening until the game waits for the first player's tap, allowing
        // up to 150 s.
        phone.PlayOpeningUntil(() => Game.m_currState == ModeGame.State.kWaitForPlayerTap, 150);
        // Two seconds let the tap-to-play banner come up before the tap at its position.
        Thread.Sleep(2000);
        phone.Tap(400, 440);
        // The tap opens the path chooser; the next step must wait until it is active.
        Assert.True(phone.WaitFor(() => Game.m_activeMode == Game.m_modeChoosePath && Game.m_modeChoosePath.IsActivated(), 10));
        Thread.Sleep(1500);
        if (college)
        {
            Player student = phone.Invoke(() => Game.m_pPlayers[Game.m_currPlayer]);
            // This position takes the college path, which leaves the player without a job, as the
            // college test checks.
            phone.Tap(207, 250);
            phone.WaitState(ModeGame.State.kStatePowerBar, 30);
            return student;
        }
        phone.TakeCareer();
        Player me = phone.Invoke(() => Game.m_pPlayers[Game.m_currPlayer]);
        phone.WaitState(ModeGame.State.kStatePowerBar, 30);
        return me;
    }

    [Fact]
    public void TheWeddingStopsTheCarAddsASpouseAndItsSpinBringsTheGiftsFromTheOthers()
    {
        Player me = FirstPlayersTurn(phone);
        Player other = phone.Invoke(() => Game.m_pPlayers.First(p => p != null && p != me));
        // First throws if the board has no wedding space, so a missing space fails the test here.
        int wedding = phone.Invoke(() => Board.Instance.m_spaces.First(s => s.m_spaceType == BoardSpace.SpaceType.kGetMarried).m_id);
        // Branch spaces are left out, since from one the car may take a route other than
        // m_nextSpace; from the space chosen, any spin reaches the wedding first.
        phone.Invoke(() => me.getCar().Place(Board.Instance.m_spaces.First(s => s.m_nextSpace == wedding && s.m_spaceType != BoardSpace.SpaceType.kBranch)));
        int mine = phone.Invoke(() => me.getCash());
        int theirs = phone.Invoke(() => other.getCash());

        phone.SwipeSpinner();
        // The wedding stops the car and asks for a second spin, the one that sets the gifts.
        Assert.True(phone.WaitFor(() => Game.m_currState == ModeGame.State.kStatePowerBar && Game.m_spinningForWedding, 60), "no wedding spin");
        Assert.Equal(wedding, phone.Invoke(() => me.getCar().GetSpace().m_id));
        // Seat 1 of the car holds the spouse; -1 there would mean no one was added.
        Assert.NotEqual(-1, phone.Invoke(() => me.getCarOccupants()[1]));

        phone.SwipeSpinner();
        phone.WaitState(ModeGame.State.kStateShowingWeddingGifts, 60);
        int value = phone.Invoke(() => Game.m_pBoard.getSpinnerValue());
        // Spins of 8 and up bring the large gift, 5 to 7 the small one, lower spins nothing. For
        // example, a 6 gives kWeddingGiftSmall. With two players, the other pays the whole gift.
        int gift = value >= 8 ? ModeGame.kWeddingGiftLarge : value >= 5 ? ModeGame.kWeddingGiftSmall : 0;
        // The HUD's transfer must be done before the cash is read; until then the money may not
        // have moved.
        Assert.True(phone.WaitFor(() => Game.m_currState != ModeGame.State.kStateShowingWeddingGifts && Game.HUD.IsTransferDone(), 60));
        Assert.Equal(mine + gift, phone.Invoke(() => me.getCash()));
        Assert.Equal(theirs - gift, phone.Invoke(() => other.getCash()));
        phone.ToMainMenu();
        }

    [Fact]
    public void TheStarterHomeStopsTheCarAndTheHouseChosenIsBoughtOnLoansIfNeeded()
    {
        Player me = FirstPlayersTurn(phone);
        int home = phone.Invoke(() => Board.Instance.m_spaces.First(s => s.m_spaceType == BoardSpace.SpaceType.kBuyStarterHome).m_id);
        phone.Invoke(() => me.getCar().Place(Board.Instance.m_spaces.First(s => s.m_nextSpace == home && s.m_spaceType != BoardSpace.SpaceType.kBranch)));
        // Cash minus loans is used because the house may be bought partly on loans. The test
        // expects this net value to fall by exactly the price, whatever loans are taken.
        int cash = phone.Invoke(() => me.getCash() - me.getLoans());

        phone.SwipeSpinner();
        Assert.True(phone.WaitFor(() => Game.m_activeMode == Game.m_modeChooseHouse && Game.m_modeChooseHouse.IsActivated(), 60), "no house offered");
        Assert.Equal(home, phone.Invoke(() => me.getCar().GetSpace().m_id));
        Thread.Sleep(1500);
        // The buy button is private to the chooser, so reflection fetches it; pressing it buys the
        // house shown.
        phone.Press(() => (GameOfLife.Life.UI.Button)typeof(ModeChooseHouseNew).GetField("buttonBuy", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Game.m_modeChooseHouse));
        HouseCard house = phone.Invoke(() => me.getHouse());
        Assert.NotNull(house);
        // Starter homes have ids 0 to 5.
        Assert.InRange(house.m_id, 0, 5);
        Assert.Equal(cash - house.m_price, phone.Invoke(() => me.getCash() - me.getLoans()));
        // a stop space: after its event the same player spins again
        Assert.True(phone.WaitFor(() => Game.m_currState == ModeGame.State.kStatePowerBar && Game.m_pPlayers[Game.m_currPlayer] == me && Game.m_pBoard.getState() == Board.State.kFreeMove, 60), "no spin again: " + phone.Describe());
        phone.ToMainMenu();
        }

    [Fact]
    public void AtTheForkThePaidRouteCostsFiftyThousandAndIsTakenNext()
    {
        Player me = FirstPlayersTurn(phone);
        BoardSpace fork = phone.Invoke(() => Board.Instance.m_spaces.First(s => s.m_spaceType == BoardSpace.SpaceType.kBranchOrPay50K));
        // The fork space itself is a branch, so the space before it is found by its next-space
        // link alone.
        phone.Invoke(() => me.getCar().Place(Board.Instance.m_spaces.First(s => s.m_nextSpace == fork.m_id)));
        int cash = phone.Invoke(() => me.getCash() - me.getLoans());

        phone.SwipeSpinner();
        Assert.True(phone.WaitFor(() => Game.m_activeMode == Game.m_modeBranch && Game.m_modeBranch.IsActivated(), 60), "no fork offered");
        Assert.Equal(fork.m_id, phone.Invoke(() => me.getCar().GetSpace().m_id));
        Thread.Sleep(1500);
        // Which card is the paid route depends on the fork's type: the right card on a safe/risky
        // fork, otherwise the left.
        bool safeRisky = fork.m_branchType == ModeBranchNew.BranchType.eSafeRisky;
        phone.Press(() => (GameOfLife.Life.UI.Button)typeof(ModeBranchNew).GetField(safeRisky ? "rightCard" : "leftCard", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Game.m_modeBranch));
        // a stop space: after its event the same player spins again
        Assert.True(phone.WaitFor(() => Game.m_currState == ModeGame.State.kStatePowerBar && Game.m_pPlayers[Game.m_currPlayer] == me && Game.m_pBoard.getState() == Board.State.kFreeMove, 60), "no spin again: " + phone.Describe());
        Assert.Equal(cash - 50000, phone.Invoke(() => me.getCash() - me.getLoans()));
        // The board stores the paid route's first space, the fork's m_parm, as the space the car
        // takes next.
        Assert.Equal(fork.m_parm, phone.Invoke(() => (int)typeof(Board).GetField("m_branchSpace", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Board.Instance)));
        phone.ToMainMenu();
        }

    [Fact]
    public void CollegeLeadsToItsCareerSpaceWhereTwoDegreeCardsAreDrawnAndOneIsTaken()
    {
        Player me = FirstPlayersTurn(phone, true);
        Assert.Null(phone.Invoke(() => me.getJob()));
        int space = phone.Invoke(() => Board.Instance.m_spaces.First(s => s.m_spaceType == BoardSpace.SpaceType.kCollegeCareer).m_id);
        phone.Invoke(() => me.getCar().Place(Board.Instance.m_spaces.First(s => s.m_nextSpace == space && s.m_spaceType != BoardSpace.SpaceType.kBranch)));

        phone.SwipeSpinner();
        Assert.True(phone.WaitFor(() => Game.m_activeMode == Game.m_modeChooseSmallCard && Game.m_modeChooseSmallCard.IsActivated(), 60), "no degree cards: " + phone.Describe());
        Thread.Sleep(1500);
        // Two taps pick the two degree cards; only after both does the career chooser open.
        phone.Tap(265, 232);
        phone.Tap(390, 232);
        Assert.True(phone.WaitFor(() => Game.m_activeMode == Game.m_modeChooseCareer && Game.m_modeChooseCareer.IsActivated(), 10), "no two careers: " + phone.Describe());
        Thread.Sleep(1500);
        var hidden = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
        // The left career card's private background element is the part that takes the press;
        // reflection fetches it through the chooser.
        phone.Press(() => typeof(CareerCardTemplate).GetField("bg", hidden).GetValue(typeof(ModeChooseCareerNew).GetField("leftCard", hidden).GetValue(Game.m_modeChooseCareer)));
        Assert.True(phone.WaitFor(() => me.getJob() != null, 30), "no career taken: " + phone.Describe());
        // Only careers with ids 6 to 11 need a degree.
        Assert.InRange(phone.Invoke(() => me.getJob().m_id), 6, 11); // a degree career
        Assert.True(phone.WaitFor(() => Game.m_currState == ModeGame.State.kStatePowerBar && Game.m_pPlayers[Game.m_currPlayer] == me && Game.m_pBoard.getState() == Board.State.kFreeMove, 60), "no spin again: " + phone.Describe());
        phone.ToMainMenu();
    }
}
