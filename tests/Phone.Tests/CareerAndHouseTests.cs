/*
 * Drives a pass-and-play game on the shared phone fixture through the better-home, change-career
 * and lose-job spaces, checking cash, the held card and the pile counts after each. Each test
 * starts on the first player's turn and moves the car next to the wanted space before spinning. It
 * then waits for each mode to become active and presses that mode's private buttons, reached by
 * reflection. All game reads and writes go through phone.Invoke, and waits poll with a timeout in
 * seconds that fails with the fixture's description. Every test returns to the main menu in its
 * finally block, whether it passed or failed.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameOfLife.Life;
using GameOfLife.Life.Templates;
using Xunit;

/// <summary>
/// The better home, the career change and the lost career, each met by a pass-and-play
/// player's own spin on the board. Career cards are counted by id in the game's piles: a card
/// is either held or in its pile, once.
/// </summary>
[Collection("Phone")]
public class CareerAndHouseTests
{
    /// <summary>
    /// Flags for the private instance fields (buttonYes, buttonBuy, leftCard, bg) that the tests
    /// press by reflection.
    /// </summary>
    private const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.NonPublic;
    private readonly PhoneFixture phone;

    public CareerAndHouseTests(PhoneFixture phone)
    {
        this.phone = phone;
    }

    private static ModeGame Game
    {
        get { return GameDriver.Game; }
    }

    private static int InPile(CardPile pile, int id)
    {
        // Counts copies of a card by id, so 0 means the card is out of the pile and 1 means it is
        // back in the pile.
        return pile.getCards().Count(c => c.m_id == id);
    }

    /// <summary>
    /// Puts the car just before the stop space of the given type (the n-th on the board) and spins.
    /// </summary>
    private BoardSpace SpinOnto(Player me, BoardSpace.SpaceType type, int n = 0)
    {
        // Picks the n-th space of that type in board order; ElementAt throws if the board has
        // fewer than n+1 of them.
        BoardSpace space = phone.Invoke(() => Board.Instance.m_spaces.Where(s => s.m_spaceType == type).ElementAt(n));
        // Any non-branch space whose next space is the target will do; First throws if there is
        // none.
        phone.Invoke(() => me.getCar().Place(Board.Instance.m_spaces.First(s => s.m_nextSpace == space.m_id && s.m_spaceType != BoardSpace.SpaceType.kBranch)));
        phone.SwipeSpinner();
        return space;
    }

    private void SpinAgain(Player me)
    {
        // Spinning again means the power bar is up, the same player is still current and the board
        // is in free move.
        Assert.True(phone.WaitFor(() => Game.m_currState == ModeGame.State.kStatePowerBar && Game.m_pPlayers[Game.m_currPlayer] == me && Game.m_pBoard.getState() == Board.State.kFreeMove, 60), "no spin again: " + phone.Describe());
    }

    private void WaitMode(Func<LifeModeNew> mode, string what)
    {
        Assert.True(phone.WaitFor(() => Game.m_activeMode == mode() && mode().IsActivated(), 60), what + ": " + phone.Describe());
        // Gives the newly activated mode time before the next press or tap is sent.
        Thread.Sleep(1500);
    }

    [Fact]
    public void TheBetterHomeSellsTheHouseAtItsSalePriceAndBuysTheOneChosenFromTheBetterPile()
    {
        try
        {
            Player me = TurnTests.FirstPlayersTurn(phone);
            HouseCard starter = phone.Invoke(() =>
            {
                HouseCard h = (HouseCard)Board.Instance.m_pStarterHouseCardPile.drawOne();
                me.buyHouse(h);
                return h;
            });
            // Worth is measured as cash minus loans, so a purchase paid partly by a loan still
            // adds up.
            int cash = phone.Invoke(() => me.getCash() - me.getLoans());
            BoardSpace space = SpinOnto(me, BoardSpace.SpaceType.kBuyBetterHome);

            WaitMode(() => Game.m_modeYesNo, "no question to trade up");
            Assert.Equal(space.m_id, phone.Invoke(() => me.getCar().GetSpace().m_id));
            phone.Press(() => typeof(ModeYesNoNew).GetField("buttonYes", Hidden).GetValue(Game.m_modeYesNo));
            WaitMode(() => Game.m_modeChooseHouse, "no better houses offered");
            // The starter house is sold on the yes, before any better house is chosen.
            Assert.Null(phone.Invoke(() => me.getHouse())); // sold before the choice
            Assert.Equal(cash + starter.m_salePrice, phone.Invoke(() => me.getCash() - me.getLoans()));
            // The better pile holds six cards, ids 6 to 11; one leaves the pile on the buy, which
            // leaves five.
            Assert.Equal(6, phone.Invoke(() => Board.Instance.m_pBetterHouseCardPile.getNumCards()));

            phone.Press(() => typeof(ModeChooseHouseNew).GetField("buttonBuy", Hidden).GetValue(Game.m_modeChooseHouse));
            HouseCard better = phone.Invoke(() => me.getHouse());
            Assert.NotNull(better);
            Assert.InRange(better.m_id, 6, 11);
            Assert.Equal(0, phone.Invoke(() => InPile(Board.Instance.m_pBetterHouseCardPile, better.m_id)));
            Assert.Equal(5, phone.Invoke(() => Board.Instance.m_pBetterHouseCardPile.getNumCards()));
            // For example, 20000 net plus a 60000 sale price, less a 100000 price, gives -60000.
            Assert.Equal(cash + starter.m_salePrice - better.m_price, phone.Invoke(() => me.getCash() - me.getLoans()));
            SpinAgain(me);
        }
        finally
        {
            phone.ToMainMenu();
        }
    }

    /// <summary>
    /// Both career change spaces: at the first the player changes career (two of the college
    /// cards drawn, one taken, the old card back in its pile), at the second he changes again.
    /// </summary>
    [Fact]
    public void AChangeOfCareerTakesOneOfTheCollegeCardsDrawnAndPutsTheOldCardBack()
    {
        try
        {
            Player me = TurnTests.FirstPlayersTurn(phone);
            int first = phone.Invoke(() => me.getJob().m_id);
            // Tracks the card held before each change: the starting card in the first pass, the
            // college card taken in the second.
            int previous = first;
            for (int n = 0; n < 2; n++)
            {
                BoardSpace space = SpinOnto(me, BoardSpace.SpaceType.kChangeCareer, n);
                WaitMode(() => Game.m_modeBranch, "no change of career offered");
                Assert.Equal(space.m_id, phone.Invoke(() => me.getCar().GetSpace().m_id));
                phone.Press(() => typeof(ModeBranchNew).GetField("leftCard", Hidden).GetValue(Game.m_modeBranch)); // change career
                WaitMode(() => Game.m_modeChooseSmallCard, "no college cards to pick");
                // Two taps draw two of the small college cards.
                phone.Tap(265, 232);
                phone.Tap(390, 232);
                WaitMode(() => Game.m_modeChooseCareer, "no two careers");
                // The test takes entry 0 of the board's offered pair to be the card behind the
                // left template pressed next.
                int offered = phone.Invoke(() => ((CareerCard[])typeof(Board).GetField("m_pCareerCards", Hidden).GetValue(Board.Instance))[0].m_id);
                phone.Press(() => typeof(CareerCardTemplate).GetField("bg", Hidden).GetValue(typeof(ModeChooseCareerNew).GetField("leftCard", Hidden).GetValue(Game.m_modeChooseCareer)));
                Assert.True(phone.WaitFor(() => me.getJob().m_id == offered, 30), "the career chosen not taken: " + phone.Describe());
                SpinAgain(me);

                Assert.InRange(offered, 6, 11);
                Assert.Equal(0, phone.Invoke(() => InPile(Game.m_pCollegeCareerCards, offered)));
                // In the first pass the starting card goes back to the career pile; in the second
                // the earlier college card goes back to the college pile.
                Assert.Equal(1, phone.Invoke(() => InPile(previous == first ? Game.m_pCareerCards : Game.m_pCollegeCareerCards, previous)));
                // the other player has no career yet: all the cards but the one held are in the piles
                Assert.Equal(6, phone.Invoke(() => Game.m_pCareerCards.getNumCards()));
                // Five, because one of the six college cards is held.
                Assert.Equal(5, phone.Invoke(() => Game.m_pCollegeCareerCards.getNumCards()));
                previous = offered;
            }
        }
        finally
        {
            phone.ToMainMenu();
        }
    }

    [Fact]
    public void ALostJobPutsTheCareerBackLosesTheRaisesAndTheNewCareerIsDrawnFromThePile()
    {
        try
        {
            Player me = TurnTests.FirstPlayersTurn(phone);
            CareerCard old = phone.Invoke(() => me.getJob());
            phone.Invoke(() => me.payRaise());
            // A raise adds 10000 to the salary, and losing the job later has to remove it.
            Assert.Equal(old.m_salary + 10000, phone.Invoke(() => me.getSalary()));

            phone.SpinAndLandOn(s => s.m_spaceType == BoardSpace.SpaceType.kLoseJob);
            WaitMode(() => Game.m_modeChooseSmallCard, "no careers to pick");
            phone.Tap(265, 232);
            phone.WaitState(ModeGame.State.kShowingPlayerNewJob, 30);
            CareerCard job = phone.Invoke(() => me.getJob());
            // The new career comes from the non-college pile, ids 0 to 5, and the salary falls
            // back to that card's salary alone.
            Assert.InRange(job.m_id, 0, 5);
            Assert.Equal(job.m_salary, phone.Invoke(() => me.getSalary()));
            // If the draw returns the old card, that card is held again, so it is not counted in
            // the pile.
            Assert.Equal(job.m_id == old.m_id ? 0 : 1, phone.Invoke(() => InPile(Game.m_pCareerCards, old.m_id)));
            Assert.Equal(0, phone.Invoke(() => InPile(Game.m_pCareerCards, job.m_id)));
            Assert.Equal(5, phone.Invoke(() => Game.m_pCareerCards.getNumCards()));

            Thread.Sleep(1500);
            // Dismisses the new-job display once it has been shown.
            phone.Tap(400, 300);
            // losing the job ends the turn
            Assert.True(phone.WaitFor(() => Game.m_pPlayers[Game.m_currPlayer] != me, 60), "the turn did not pass: " + phone.Describe());
        }
        finally
        {
            phone.ToMainMenu();
        }
    }
}
