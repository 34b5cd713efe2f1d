/*
 * Checks the rules a turn rests on by calling Player, the card piles, the Spinner singleton and
 * the board spaces directly. Tests that touch piles, the spinner or the board run on the app's UI
 * thread through the shared fixture, while the others build their players on the test thread. The
 * board test starts a two-player game when none is on screen, so the spaces have a HUD to report
 * to, and then leaves for the menu.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GameOfLife.Life;
using Xunit;

/// <summary>
/// The rules the turn rests on, through the game's own Player, card piles and Spinner.
/// </summary>
[Collection("Phone")]
public class RulesTests
{
    private readonly PhoneFixture phone;

    public RulesTests(PhoneFixture phone)
    {
        this.phone = phone;
    }

    /// <summary>
    /// Builds a male Bob named P at index 0 with a new Car passed by ref, passing the ai flag
    /// through as given; the tests read his starting cash as 10000.
    /// </summary>
    private static Player NewPlayer(bool ai)
    {
        Car car = new Car();
        Player p = new Player();
        p.init(0, "P", Player.kMale, ai, false, ref car, Player.Character.kBob);
        return p;
    }

    [Fact]
    public void CashBelowZeroTakesWholeLoansOfTwentyThousand()
    {
        Player p = NewPlayer(true);
        Assert.Equal(10000, p.getCash());
        // Cash below zero is covered with whole loans. 10000 - 35000 = -25000 needs two loans of
        // 20000, giving 15000 cash and 40000 in loans, and each loan is repaid as 25000, so 50000
        // in all.
        p.transactCash(-35000);
        Assert.Equal(15000, p.getCash());
        Assert.Equal(40000, p.getLoans());
        Assert.Equal(50000, p.getLoansPlusInterest());
        // Cash that lands on exactly 0 takes no loan, and the loans stay at 40000.
        p.transactCash(-15000);
        Assert.Equal(0, p.getCash());
        Assert.Equal(40000, p.getLoans());
    }

    [Fact]
    public void SalaryRaisesStopAtTheCareersTopAndTaxesAreTheCareers()
    {
        phone.Invoke(() =>
        {
            Player p = NewPlayer(true);
            CardPile careers = new CareerCardPile();
            CardPile college = new CollegeCareerCardPile();
            Assert.Equal(0, p.getSalary());
            // takeJob's second argument, false here and true for the lawyer below, decides which
            // pile loseJob returns the card to: the plain career pile here, the college pile for
            // the lawyer.
            p.takeJob(CareerCard.create((int)CareerCard.Career.kPoliceOfficer), false);
            Assert.Equal(40000, p.getSalary());
            for (int i = 0; i < 4; i++)
            {
                // Four raises take the police officer's 40000 to 70000.
                p.payRaise();
            }
            Assert.Equal(70000, p.getSalary());
            p.payTaxes();
            // The police officer's taxes are 15000, more than the 10000 cash, so one loan is
            // taken.
            Assert.Equal(15000, p.getTaxes());
            Assert.Equal(15000, p.getCash()); // 10000 - 15000 takes a loan
            p.loseJob(careers, college);
            Assert.Equal(1, careers.getNumCards());
            Assert.Equal(0, college.getNumCards());

            p = NewPlayer(true);
            p.takeJob(CareerCard.create((int)CareerCard.Career.kLawyer), true);
            for (int i = 0; i < 5; i++)
            {
                p.payRaise();
            }
            Assert.Equal(140000, p.getSalary()); // no top salary
            p.loseJob(careers, college);
            Assert.Equal(1, college.getNumCards());
            Assert.Equal(90000, p.getSalary()); // the raises went with the job
        });
    }

    [Fact]
    public void AHouseIsBoughtOnLoansAndSoldForItsSalePrice()
    {
        Player p = NewPlayer(true);
        p.buyHouse(HouseCard.create((int)HouseCard.House.kCondo));
        Assert.Equal(10000, p.getCash());
        Assert.Equal(100000, p.getLoans());
        Assert.Equal(10000 + 105000, p.calcNetWorth());
        p.sellHouse();
        Assert.Null(p.getHouse());
        Assert.Equal(115000, p.getCash());
        p.buyHouse(HouseCard.create((int)HouseCard.House.kVictorian));
        Assert.Equal(115000 - 500000 + 400000 + 500000, p.calcNetWorth()); // no sale price: its price
    }

    [Fact]
    public void EachCardPileDrawsPutsBackSavesAndLoads()
    {
        phone.Invoke(() =>
        {
            foreach (var make in new Func<CardPile>[] { () => new CareerCardPile(), () => new CollegeCareerCardPile(),
                () => new StarterHouseCardPile(), () => new BetterHouseCardPile(), () => new ShareTheWealthCardPile(), () => new LifeCardPile() })
            {
                // For every pile kind: draw one card, put it back, draw again, then save the pile
                // and load it into a new pile of the same kind.
                CardPile pile = make();
                pile.init();
                int n = pile.getNumCards();
                Assert.True(n > 0);
                Card card = pile.drawOne();
                Assert.NotNull(card);
                Assert.Equal(n - 1, pile.getNumCards());
                pile.putBack(card);
                Assert.Equal(n, pile.getNumCards());
                Card drawn = pile.drawOne();

                var stream = new MemoryStream();
                pile.save(new BinaryWriter(stream));
                stream.Position = 0;
                CardPile loaded = make();
                loaded.load(new BinaryReader(stream));
                Assert.Equal(n - 1, loaded.getNumCards());
                // Life tiles are keyed by denomination and other cards by id, and both lists are
                // sorted, so the loaded pile must hold the same cards though not in the same
                // order.
                Func<Card, int> key = c => c is LifeCard ? ((LifeCard)c).m_denom : c.m_id;
                Assert.Equal(pile.getCards().Select(key).OrderBy(k => k), loaded.getCards().Select(key).OrderBy(k => k));
                Assert.Equal(pile.GetType(), loaded.GetType());
                Assert.False(loaded.empty());

                // Drawing from the loaded pile until drawOne returns null must leave it empty.
                while (loaded.drawOne() != null)
                {
                }
                Assert.True(loaded.empty());
            }
        });
    }

    [Fact]
    public void APileEmptiedByDrawingChosenCardsOrSavedEmptyStaysUsable()
    {
        phone.Invoke(() =>
        {
            CardPile houses = new StarterHouseCardPile();
            houses.init();
            // ToList copies the cards first, because drawThisCard removes each one from the pile
            // being enumerated.
            foreach (Card card in houses.getCards().ToList())
                houses.drawThisCard(card);
            Assert.True(houses.empty());
            // An emptied pile gives null from drawOne rather than failing.
            Assert.Null(houses.drawOne());

            CardPile tiles = new LifeCardPile();
            tiles.init();
            while (tiles.drawOne() != null)
            {
            }
            var stream = new MemoryStream();
            tiles.save(new BinaryWriter(stream));
            stream.Position = 0;
            CardPile loaded = new LifeCardPile();
            loaded.load(new BinaryReader(stream));
            // Both the drained pile and the one loaded from its empty save accept a put-back tile
            // and give it back on the next draw.
            foreach (CardPile pile in new[] { tiles, loaded })
            {
                pile.putBack(new LifeCard(50000));
                Assert.Equal(50000, ((LifeCard)pile.drawOne()).m_denom);
            }
        });
    }

    [Fact]
    public void TheSpinnersValueIsTheTenthOfTheCircleItsAngleIsIn()
    {
        phone.Invoke(() =>
        {
            // m_CurrentAngle is set by reflection on the shared Spinner instance and restored in
            // finally, so later tests find the wheel where it was.
            FieldInfo angle = typeof(Spinner).GetField("m_CurrentAngle", BindingFlags.Instance | BindingFlags.NonPublic);
            object old = angle.GetValue(Spinner.Instance);
            try
            {
                // Degrees wrap into 0 to 360 and each 36° tenth counts from 1. 37° is in the
                // second tenth, so 2; 190° (190 / 36 ≈ 5.3) gives 6; 400° wraps to 40° and gives
                // 2; -20° wraps to 340° and -361° to 359°, both 10.
                foreach (var (degrees, value) in new[] { (-20f, 10), (0f, 1), (37f, 2), (190f, 6), (359f, 10), (400f, 2), (-361f, 10) })
                {
                    angle.SetValue(Spinner.Instance, Microsoft.Xna.Framework.MathHelper.ToRadians(degrees));
                    Assert.Equal(value, Spinner.Instance.GetSpinnerVal());
                }
            }
            finally
            {
                angle.SetValue(Spinner.Instance, old);
            }
        });
        }

    [Fact]
    public void TheBoardsSpacesPayTaxAndTakeATurnAsTheirTypesSay()
    {
        // Process needs a game's HUD, so when no game is on screen a two-player game is started
        // through the choose-player pages with the buttons listed.
        if (phone.Invoke(() => GameDriver.Game?.HUD == null || !(phone.App.RootFrame.Content is ModeGame)))
        {
            phone.StartGame(true); // a game's HUD shows the transfers
            phone.Click("button2Ply");
            phone.Click("buttonRed");
            phone.Click("buttonBob");
            phone.Click("buttonBlue");
            phone.Click("buttonMary");
            Assert.True(phone.OnPage<ModeGame>(30));
        }
        phone.Invoke(() =>
        {
            Hud hud = GameDriver.Game.HUD;
            // Picks the first board space of type t that also meets f, so spaces with a usable
            // parameter can be chosen.
            Func<BoardSpace.SpaceType, Func<BoardSpace, bool>, BoardSpace> space = (t, f) => Board.Instance.m_spaces.First(b => b.m_spaceType == t && f(b));
            Player p = NewPlayer(true);
            p.takeJob(CareerCard.create((int)CareerCard.Career.kPoliceOfficer), false);

            // Starting from 10000 cash with a 40000 salary, payday gives 50000. The pay raise
            // space pays 40000 more, to 90000, and lifts the salary to 50000, and the tax space
            // then takes 15000, leaving 75000.
            space(BoardSpace.SpaceType.kPayDay, b => true).Process(p, hud);
            Assert.Equal(50000, p.getCash());
            space(BoardSpace.SpaceType.kPayRaise, b => true).Process(p, hud);
            Assert.Equal(90000, p.getCash());
            Assert.Equal(50000, p.getSalary());
            space(BoardSpace.SpaceType.kTax, b => b.m_parm != -1).Process(p, hud);
            Assert.Equal(75000, p.getCash());
            // The pay and collect spaces are chosen with a positive parameter, and the cash must
            // move by exactly that parameter.
            BoardSpace pay = space(BoardSpace.SpaceType.kPayBank, b => b.m_parm > 0);
            pay.Process(p, hud);
            Assert.Equal(75000 - pay.m_parm, p.getCash());
            BoardSpace collect = space(BoardSpace.SpaceType.kCollectFromBank, b => b.m_parm > 0);
            collect.Process(p, hud);
            Assert.Equal(75000 - pay.m_parm + collect.m_parm, p.getCash());
            Assert.False(p.lostNextTurn());
            // lostNextTurn is false before the miss-a-turn space and true after it.
            space(BoardSpace.SpaceType.kMissNextTurn, b => true).Process(p, hud);
            Assert.True(p.lostNextTurn());
        });
        phone.ToMainMenu();
    }
}
