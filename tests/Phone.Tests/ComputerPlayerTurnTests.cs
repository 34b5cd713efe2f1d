using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameOfLife.Life;
using GameOfLife.Life.Templates;
using Xunit;

/// <summary>
/// Emptied piles and reserved tokens on a computer player's turn, met in a game continued
/// from a save of Bob, the human, and Mary, the AI, whose turn it is.
/// </summary>
[Collection("Phone")]
public class ComputerPlayerTurnTests
{
    private const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.NonPublic;

    private readonly PhoneFixture phone;

    public ComputerPlayerTurnTests(PhoneFixture phone)
    {
        this.phone = phone;
    }

    private static ModeGame Game
    {
        get { return GameDriver.Game; }
    }

    /// <summary>
    /// An even-only draw: the AI's coin flip at the retirement space picks Millionaire Estates.
    /// </summary>
    private sealed class EvenRandom : Random
    {
        public override int Next(int maxValue)
        {
            return base.Next(maxValue / 2) * 2;
        }
    }

    /// <summary>
    /// Continues a save with Mary, the AI, to play from marySpace (and John, an AI, after her when
    /// johnCash is given); returns Bob, Mary and John.
    /// </summary>
    private Player[] MarysTurn(int marySpace, int johnCash = 0)
    {
        phone.Save(false, 1, 100, false, 70000, true, marySpace, false, 60000, true, johnCash);
        ModeGame game = phone.ContinueFromPlayMenu();
        return phone.Invoke(() => new[] { game.m_pPlayers[0], game.m_pPlayers[1], game.m_pPlayers[2] });
    }

    /// <summary>
    /// Waits, answering No to any question, until Mary's turn is over and Bob's spin is awaited.
    /// </summary>
    private void WaitForBobsTurn()
    {
        Assert.True(phone.WaitAnsweringNo(() => Game.m_currPlayer == 0 && Game.m_currState == ModeGame.State.kStatePowerBar && Game.HUD.IsTransferDone(), 120), "no turn for Bob: " + phone.Describe());
    }

    [Fact]
    public void AnAIsStealWhenNoOtherPlayerHoldsATileTakesNothingAndTheGameGoesOn()
    {
        phone.Run(() =>
        {
            Player[] players = MarysTurn(90);
            phone.Invoke(() =>
            {
                while (Game.m_pLifeCardPile.drawOne() != null)
                {
                }
            });
            phone.SpinAndLandOn(s => s.m_spaceType == BoardSpace.SpaceType.kLife);
            WaitForBobsTurn();
            Assert.Equal(0, phone.Invoke(() => players[0].getNumLifeCards()));
            Assert.Equal(0, phone.Invoke(() => players[1].getNumLifeCards()));
        });
    }

    [Fact]
    public void EachBabysGiftWithThePileEmptyIsPaidByItsOwnGiverWhenTheAIStealsATile()
    {
        phone.Run(() =>
        {
            Player[] players = MarysTurn(90, 50000);
            // Bob holds a tile, the rest of the pile is gone
            phone.Invoke(() =>
            {
                players[0].addLifeCard((LifeCard)Game.m_pLifeCardPile.drawOne());
                while (Game.m_pLifeCardPile.drawOne() != null)
                {
                }
            });
            phone.SpinAndLandOn(s => s.m_spaceType == BoardSpace.SpaceType.kBaby);
            Assert.True(phone.WaitFor(() => Game.m_pBoard.getState() == Board.State.kStateShowingBaby, 60), "no baby: " + phone.Describe());
            int[] cash = phone.Invoke(() => players.Select(p => p.getCash()).ToArray()); // pay days passed on the way are in
            // Bob pauses while the gifts are paid, John's first: the board's wait for them runs on,
            // the gift's tally does not, so the steal from Bob comes while John's gift is under way.
            Assert.True(phone.WaitFor(() => Game.m_pBoard.getState() == Board.State.kShowingBabyGifts, 60), "no gifts: " + phone.Describe());
            phone.Back();
            Assert.True(phone.OnPage<ModePause>(5));
            Thread.Sleep(3000);
            phone.Click("buttonReturnGame");
            Assert.True(phone.OnPage<ModeGame>(5));
            int[] after = null;
            Assert.True(phone.WaitAnsweringNo(() => Game.m_currPlayer == 2 && Game.HUD.IsTransferDone() && (after = players.Select(p => p.getCash()).ToArray()) != null, 120), "no turn for John: " + phone.Describe());
            Assert.Equal(1, phone.Invoke(() => players[1].getNumLifeCards())); // the steal came
            // John, an AI with no investment, buys one as his turn begins
            Assert.Equal(new[] { cash[0] - Board.kBabyGiftAmount, cash[1] + 2 * Board.kBabyGiftAmount, cash[2] - Board.kBabyGiftAmount - ModeGame.kInvestmentCost }, after);
        });
    }

    /// <summary>
    /// Empties the college career pile but for a new card of that career; returns its id.
    /// </summary>
    private int OneCollegeCardLeft(CareerCard.Career career)
    {
        phone.Invoke(() =>
        {
            while (Game.m_pCollegeCareerCards.drawOne() != null)
            {
            }
            Game.m_pCollegeCareerCards.putBack(CareerCard.create((int)career));
        });
        return (int)career;
    }

    [Fact]
    public void AShareTheWealthSpaceWithThePileEmptyGivesNoCardAndTheGameGoesOn()
    {
        phone.Run(() =>
        {
            Player mary = MarysTurn(90)[1];
            phone.Invoke(() =>
            {
                while (Game.m_pShareTheWealthCardPile.drawOne() != null)
                {
                }
            });
            int cards = phone.Invoke(() => mary.getShareTheWealthCards().Count);
            phone.SpinAndLandOn(s => s.m_spaceType == BoardSpace.SpaceType.kShareTheWealth && s.m_id < 125);
            WaitForBobsTurn();
            Assert.Equal(cards, phone.Invoke(() => mary.getShareTheWealthCards().Count));
        });
    }

    /// <summary>
    /// A change of career with one college card left: Mary, the AI (whose coin flip on an even
    /// draw changes), then Bob take that card.
    /// </summary>
    [Fact]
    public void AChangeOfCareerWithOneCollegeCardLeftTakesThatCard()
    {
        FieldInfo random = typeof(LifeEngine).GetField("random", Hidden);
        object before = random.GetValue(LifeEngine.Instance);
        phone.Run(() =>
        {
            Player[] players = MarysTurn(90);
            int left = OneCollegeCardLeft(CareerCard.Career.kTeacher);
            try
            {
                phone.Invoke(() => random.SetValue(LifeEngine.Instance, new EvenRandom()));
                phone.SpinAndLandOn(s => s.m_spaceType == BoardSpace.SpaceType.kChangeCareer);
                WaitForBobsTurn();
            }
            finally
            {
                phone.Invoke(() => random.SetValue(LifeEngine.Instance, before));
            }
            Assert.Equal(left, phone.Invoke(() => players[1].getJob().m_id));

            left = OneCollegeCardLeft(CareerCard.Career.kComputer);
            phone.SpinAndLandOn(s => s.m_spaceType == BoardSpace.SpaceType.kChangeCareer);
            Assert.True(phone.WaitFor(() => Game.m_activeMode == Game.m_modeBranch && Game.m_modeBranch.IsActivated(), 60), "no change of career offered: " + phone.Describe());
            Thread.Sleep(1500);
            phone.Press(() => typeof(ModeBranchNew).GetField("leftCard", Hidden).GetValue(Game.m_modeBranch)); // change career
            Assert.True(phone.WaitFor(() => Game.m_activeMode == Game.m_modeChooseCareer && Game.m_modeChooseCareer.IsActivated(), 60), "no career shown: " + phone.Describe());
            Thread.Sleep(1500);
            phone.Press(() => typeof(CareerCardTemplate).GetField("bg", Hidden).GetValue(typeof(ModeChooseCareerNew).GetField("leftCard", Hidden).GetValue(Game.m_modeChooseCareer)));
            Assert.True(phone.WaitFor(() => players[0].getJob().m_id == left, 30), "the career shown not taken: " + phone.Describe());
        });
    }

    [Fact]
    public void AnAIRetiringToMillionaireEstatesTakesTheLargestReservedToken()
    {
        FieldInfo random = typeof(LifeEngine).GetField("random", Hidden);
        object before = random.GetValue(LifeEngine.Instance);
        phone.Run(() =>
        {
            Player mary = MarysTurn(151)[1];
            List<int> tokens = phone.Invoke(() => Board.Instance.m_pMillionTokens.ConvertAll(t => t.m_denom));
            int largest = tokens.Max();
            tokens.Remove(largest);
            try
            {
                phone.Invoke(() => random.SetValue(LifeEngine.Instance, new EvenRandom()));
                Assert.True(phone.WaitAnsweringNo(() => mary.isRetired(), 120), "Mary did not retire: " + phone.Describe());
            }
            finally
            {
                phone.Invoke(() => random.SetValue(LifeEngine.Instance, before));
            }
            phone.Invoke(() =>
            {
                Assert.Equal(ModeRetire.kMillionEstates, mary.getRetirementHome());
                Assert.Equal(new[] { largest }, mary.getLifeCards().ConvertAll(t => t.m_denom).ToArray());
                Assert.Equal(tokens, Board.Instance.m_pMillionTokens.ConvertAll(t => t.m_denom));
            });
        });
    }
}
