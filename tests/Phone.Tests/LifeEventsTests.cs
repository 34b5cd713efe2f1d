/*
 * Tests of babies, elopement, life tiles and lawsuits on the running app, each driven through
 * GameDriver by pass-and-play players' own turns. A test gets a turn, forces the landing with
 * SpinAndLandOn, then waits on the game's and board's states and compares net worth, car occupants
 * and life tiles with what was read just before. Helpers reach hidden fields by reflection: the
 * board's life tile pile and the player chooser's rows. NextPlayersTurn taps through prompts
 * between turns, and every body runs inside phone.Run so the app is left at the main menu even
 * when an assertion fails.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameOfLife.Life;
using Xunit;

/// <summary>
/// Babies, elopement, lawsuits and life tiles, met by pass-and-play players' own spins.
/// </summary>
[Collection("Phone")]
public class LifeEventsTests
{
    /// <summary>
    /// Flags for private instance fields, used with every GetField here.
    /// </summary>
    private const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.NonPublic;
    private readonly PhoneFixture phone;

    public LifeEventsTests(PhoneFixture phone)
    {
        this.phone = phone;
    }

    /// <summary>
    /// The live game, the same one GameDriver reads; its members must be touched only inside
    /// phone.Invoke.
    /// </summary>
    private static ModeGame Game
    {
        get { return GameDriver.Game; }
    }

    /// <summary>
    /// The player whose turn it is, found by indexing m_pPlayers with m_currPlayer.
    /// </summary>
    private static Player Current
    {
        get { return Game.m_pPlayers[Game.m_currPlayer]; }
    }

    /// <summary>
    /// The board's own private life tile pile, not a copy, so drawing from it here changes the
    /// game.
    /// </summary>
    private static CardPile LifePile
    {
        get { return (CardPile)typeof(Board).GetField("m_pLifeCardPile", Hidden).GetValue(Board.Instance); }
    }

    /// <summary>
    /// Net worth as cash minus loans; the tests compare this value rather than cash alone.
    /// </summary>
    private static int Net(Player p)
    {
        return p.getCash() - p.getLoans();
    }

    /// <summary>
    /// Counts the car's filled seats, where -1 marks an empty one: 1 for the driver alone, 2 after
    /// the wedding, 3 after a baby.
    /// </summary>
    private static int People(Player p)
    {
        return p.getCarOccupants().Count(o => o != -1);
    }

    /// <summary>
    /// Plays on to the next player's spin: the pass-and-play banner, the path and career of the
    /// first round, the other players' news and any yes/no question (answered No).
    /// </summary>
    private Player NextPlayersTurn(Player now)
    {
        // One 60-second budget for the whole advance, checked at the top of each pass.
        DateTime end = DateTime.UtcNow.AddSeconds(60);
        // Ends when a player other than now is at the power bar with the spinner enabled and the
        // camera settled, the same condition SwipeSpinner waits for. With now null, any player's
        // spin ends it.
        while (!phone.Invoke(() => Game.m_currState == ModeGame.State.kStatePowerBar && Current != now && Spinner.Instance.m_enable && Camera.Instance.DestinationReached()))
        {
            Assert.True(DateTime.UtcNow < end, "no next turn: " + phone.Describe());
            // The state and the three flags are each sampled once per pass, so the tap chosen
            // below matches what was seen.
            ModeGame.State state = phone.State();
            bool path = phone.Invoke(() => Game.m_activeMode == Game.m_modeChoosePath && Game.m_modeChoosePath.IsActivated());
            bool question = phone.Invoke(() => Game.m_activeMode == Game.m_modeYesNo && Game.m_modeYesNo.IsActivated());
            bool popup = phone.Invoke(() => Game.HUD.popup.IsVisible());
            // A popup is pressed only while an event or the pass-and-play hand-over is showing; in
            // other states it is left alone.
            if (state == ModeGame.State.kWaitForPlayerTap || path || state == ModeGame.State.kShowingJobCards || state == ModeGame.State.kStateShowJob || question
                || (popup && (state == ModeGame.State.kStateShowEvent || state == ModeGame.State.kStatePNPNextPlayerAcknowledge)))
            {
                // Gives the overlay time to appear before it is tapped.
                Thread.Sleep(1500);
                if (state == ModeGame.State.kWaitForPlayerTap)
                {
                    phone.Tap(400, 440);
                }
                else if (path)
                {
                    phone.Tap(570, 250); // career
                }
                else if (state == ModeGame.State.kShowingJobCards)
                {
                    // The first job card dealt, the same spot GameDriver.TakeCareer taps.
                    phone.Tap(265, 232);
                }
                else if (state == ModeGame.State.kStateShowJob)
                {
                    phone.Tap(400, 300);
                }
                else if (question)
                {
                    phone.Press(() => typeof(ModeYesNoNew).GetField("buttonNo", Hidden).GetValue(Game.m_modeYesNo));
                }
                else
                {
                    phone.Press(() => Game.HUD.popup);
                }
                // The result is ignored: if the state does not move, the next pass tries again
                // until the deadline.
                phone.WaitFor(() => Game.m_currState != state, 5);
            }
            Thread.Sleep(200);
        }
        return phone.Invoke(() => Current);
    }

    /// <summary>
    /// Builds a target for SpinAndLandOn: the space's type matches and the optional extra test
    /// holds. For example, Type(kBaby, s =&gt; s.m_parm == 2) picks only the twins space.
    /// </summary>
    private static Func<BoardSpace, bool> Type(BoardSpace.SpaceType type, Func<BoardSpace, bool> and = null)
    {
        return s => s.m_spaceType == type && (and == null || and(s));
    }

    /// <summary>
    /// Waits until the baby's events (the peg, its popup, the gifts) are over, the gifts' money
    /// moved.
    /// </summary>
    private void WaitForTheBabyGifts()
    {
        // The first wait makes sure the gifts have begun, so the second wait cannot pass before
        // they ran.
        Assert.True(phone.WaitFor(() => Game.m_pBoard.getState() == Board.State.kShowingBabyGifts, 60), "no gifts: " + phone.Describe());
        Assert.True(phone.WaitFor(() => Game.m_pBoard.getState() != Board.State.kShowingBabyGifts && Game.HUD.IsTransferDone(), 60), "gifts unfinished: " + phone.Describe());
    }

    [Fact]
    public void AnElopementTakesTheCarOnToTheWeddingAndABabyThenIsAChildWithEachOthersGift()
    {
        phone.Run(() =>
        {
            Player me = TurnTests.FirstPlayersTurn(phone);
            Player other = phone.Invoke(() => Game.m_pPlayers.First(p => p != null && p != me));
            int wedding = phone.Invoke(() => Board.Instance.m_spaces.First(Type(BoardSpace.SpaceType.kGetMarried)).m_id);
            // Before the elopement only the driver is in the car.
            Assert.Equal(1, phone.Invoke(() => People(me)));

            BoardSpace elope = phone.SpinAndLandOn(Type(BoardSpace.SpaceType.kElope));
            // The car must be on the elopement space with the board in its eloping state before it
            // moves on.
            Assert.True(phone.WaitFor(() => me.getCar().GetSpace() == elope && Game.m_pBoard.getState() == Board.State.kEloping, 60), "no elopement: " + phone.Describe());
            // the car goes on to the wedding, where it stops; the spouse gets in; the gifts' spin
            Assert.True(phone.WaitFor(() => Game.m_currState == ModeGame.State.kStatePowerBar && Game.m_spinningForWedding, 60), "no wedding spin: " + phone.Describe());
            // Compared by id, taken from the first wedding space before the move.
            Assert.Equal(wedding, phone.Invoke(() => me.getCar().GetSpace().m_id));
            Assert.Equal(2, phone.Invoke(() => People(me)));
            phone.SwipeSpinner();
            // a stop space: the same player spins again
            Assert.True(phone.WaitFor(() => Game.m_currState == ModeGame.State.kStatePowerBar && !Game.m_spinningForWedding && Current == me && Spinner.Instance.m_enable && Camera.Instance.DestinationReached(), 60), "no spin again: " + phone.Describe());

            // Tiles are counted only after the wedding's money moved, so the baby's tile is the
            // only change that follows.
            Assert.True(phone.WaitFor(() => Game.HUD.IsTransferDone(), 30)); // the wedding gifts' money moved
            int tiles = phone.Invoke(() => LifePile.getNumCards());
            int myTiles = phone.Invoke(() => me.getNumLifeCards()); // the wedding's among them
            // A single baby, not twins; its m_parm is later found in the car's third seat.
            BoardSpace baby = phone.SpinAndLandOn(Type(BoardSpace.SpaceType.kBaby, s => s.m_parm != 2));
            Assert.True(phone.WaitFor(() => Game.m_pBoard.getState() == Board.State.kStateShowingBaby, 60), "no baby: " + phone.Describe());
            // Read once the baby shows, so pay days passed on the way are already in and only the
            // gifts change the net.
            int mine = phone.Invoke(() => Net(me)); // pay days passed on the way are in
            int theirs = phone.Invoke(() => Net(other));
            Assert.Equal(baby, phone.Invoke(() => me.getCar().GetSpace()));
            Assert.Equal(3, phone.Invoke(() => People(me)));
            Assert.Equal(1, phone.Invoke(() => me.getNumChildren()));
            Assert.Equal(baby.m_parm, phone.Invoke(() => me.getCarOccupants()[2]));
            Assert.False(phone.Invoke(() => me.hadTwins()));
            Assert.Equal(tiles - 1, phone.Invoke(() => LifePile.getNumCards()));
            Assert.Equal(myTiles + 1, phone.Invoke(() => me.getNumLifeCards()));
            WaitForTheBabyGifts();
            // With two players, the gift moves kBabyGiftAmount from the other player to the
            // parent.
            Assert.Equal(mine + Board.kBabyGiftAmount, phone.Invoke(() => Net(me)));
            Assert.Equal(theirs - Board.kBabyGiftAmount, phone.Invoke(() => Net(other)));
        });
    }

    [Fact]
    public void TwinsAddTwoChildrenAndATileAndALifeSpaceWithThePileEmptyStealsAnothersTile()
    {
        phone.Run(() =>
        {
            Player me = TurnTests.FirstPlayersTurn(phone);
            Player other = phone.Invoke(() => Game.m_pPlayers.First(p => p != null && p != me));
            int tiles = phone.Invoke(() => LifePile.getNumCards());
            // Twins lie past the starter home; SpinAndLandOn cuts the spin's value when it must.
            BoardSpace twins = phone.SpinAndLandOn(Type(BoardSpace.SpaceType.kBaby, s => s.m_parm == 2));
            Assert.True(phone.WaitFor(() => Game.m_pBoard.getState() == Board.State.kStateShowingBaby, 60), "no baby: " + phone.Describe());
            int mine = phone.Invoke(() => Net(me));
            int theirs = phone.Invoke(() => Net(other));
            Assert.Equal(twins, phone.Invoke(() => me.getCar().GetSpace()));
            // The driver and two children make three occupants.
            Assert.Equal(3, phone.Invoke(() => People(me)));
            Assert.True(phone.Invoke(() => me.hadTwins()));
            Assert.Equal(tiles - 1, phone.Invoke(() => LifePile.getNumCards()));
            // Single asserts that the twins' tile is the player's only one; it is kept to check
            // the order after the steal.
            LifeCard tile = phone.Invoke(() => me.getLifeCards().Single());
            WaitForTheBabyGifts();
            Assert.Equal(mine + Board.kBabyGiftAmount, phone.Invoke(() => Net(me)));
            Assert.Equal(theirs - Board.kBabyGiftAmount, phone.Invoke(() => Net(other)));

            Assert.Same(other, NextPlayersTurn(me));
            // a life space while the pile has tiles: one from the pile
            tiles = phone.Invoke(() => LifePile.getNumCards());
            // A plain life space (m_parm 0) while the pile still has tiles.
            phone.SpinAndLandOn(Type(BoardSpace.SpaceType.kLife, s => s.m_parm == 0));
            Assert.True(phone.WaitFor(() => other.getNumLifeCards() == 1, 60), "no tile: " + phone.Describe());
            Assert.Equal(tiles - 1, phone.Invoke(() => LifePile.getNumCards()));
            // The first player's tile is untouched by this draw.
            Assert.Equal(1, phone.Invoke(() => me.getNumLifeCards()));

            Assert.Same(me, NextPlayersTurn(other));
            // with the pile empty, a life space takes the other player's tile
            phone.Invoke(() =>
            {
                // Draws until drawOne returns null, leaving the pile empty for the next landing.
                while (LifePile.drawOne() != null)
                {
                }
            });
            LifeCard theirTile = phone.Invoke(() => other.getLifeCards().Single());
            phone.SpinAndLandOn(Type(BoardSpace.SpaceType.kLife, s => s.m_parm == 0));
            Assert.True(phone.WaitFor(() => me.getNumLifeCards() == 2, 60), "no steal: " + phone.Describe());
            Assert.Equal(0, phone.Invoke(() => other.getNumLifeCards()));
            // The stolen tile follows the player's own tile in their list.
            Assert.Equal(new[] { tile, theirTile }, phone.Invoke(() => me.getLifeCards().ToArray()));
        });
    }

    [Fact]
    public void AtALawsuitThePlayerPicksWhomToSueAndTakesAHundredThousandFromThem()
    {
        phone.Run(() =>
        {
            // Three human players in pass-and-play, each given a colour and a character on the
            // chooser.
            phone.StartGame(true);
            phone.Click("button3Ply");
            phone.Click("buttonRed");
            phone.Click("buttonBob");
            phone.Click("buttonBlue");
            phone.Click("buttonMary");
            phone.Click("buttonGreen");
            phone.Click("buttonJohn");
            Assert.True(phone.OnPage<ModeGame>(30));
            // The opening is played until the game first waits for a tap, where NextPlayersTurn
            // takes over.
            phone.PlayOpeningUntil(() => Game.m_currState == ModeGame.State.kWaitForPlayerTap, 150);
            // Null as now, so whichever player is next to spin counts.
            Player me = NextPlayersTurn(null);
            Assert.Equal(3, phone.Invoke(() => Game.m_numPlayers));
            // no exemption card blocks the suit
            phone.Invoke(() => Array.ForEach(Game.m_pPlayers, p => p?.getShareTheWealthCards().RemoveAll(c => c.m_id == 2)));

            phone.SpinAndLandOn(Type(BoardSpace.SpaceType.kLawsuit));
            Assert.True(phone.OnPage<ModeChoosePlayer>(60), "no one to pick: " + phone.Describe());
            // Net worth by player index, so before[sued] and before[meIdx] can be looked up below.
            int[] before = phone.Invoke(() => Game.m_pPlayers.Take(3).Select(Net).ToArray()); // pay days passed are in
            Thread.Sleep(1500);
            int sued = phone.Invoke(() =>
            {
                var page = (ModeChoosePlayer)phone.App.RootFrame.Content;
                Assert.Equal(System.Windows.Visibility.Visible, ((System.Windows.UIElement)typeof(ModeChoosePlayer).GetField("player1", Hidden).GetValue(page)).Visibility);
                // m_originalIdx maps the chooser's rows to player indices; row 1 is the player1
                // slot just checked to be visible.
                return ((int[])typeof(ModeChoosePlayer).GetField("m_originalIdx", Hidden).GetValue(page))[1];
            });
            Assert.NotSame(me, phone.Invoke(() => Game.m_pPlayers[sued]));
            phone.Invoke(() =>
            {
                var page = (ModeChoosePlayer)phone.App.RootFrame.Content;
                object image = typeof(ModeChoosePlayer).GetField("Player1Character", Hidden).GetValue(page);
                // Raises the tap on the row's character image through the element's hidden
                // RaiseTap, as a user's touch would.
                typeof(System.Windows.UIElement).GetMethod("RaiseTap", Hidden).Invoke(image, new object[] { new System.Windows.Input.GestureEventArgs() });
            });
            Assert.True(phone.OnPage<ModeGame>(10));
            int meIdx = phone.Invoke(() => Game.m_currPlayer);
            Assert.True(phone.WaitFor(() => Net(Game.m_pPlayers[sued]) == before[sued] - 100000, 30), "no suit: " + phone.Describe());
            Assert.Equal(before[meIdx] + 100000, phone.Invoke(() => Net(me)));
            // Indices 0, 1 and 2 sum to 3, so the third player's index is what remains: with me at
            // 0 and sued at 2, it is 1.
            int third = 3 - meIdx - sued;
            // The player not sued keeps their net worth.
            Assert.Equal(before[third], phone.Invoke(() => Net(Game.m_pPlayers[third])));
        });
    }
}
