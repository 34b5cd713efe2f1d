using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameOfLife.Life;
using Xunit;

/// <summary>
/// Emptied piles and reserved tokens on a computer player's turn, met in a game continued
/// from a save of Bob, the human, and Mary, the AI, whose turn it is.
/// </summary>
[Collection("Phone")]
public class ComputerPlayerTurnTests
{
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

    [Fact]
    public void AnAIRetiringToMillionaireEstatesTakesTheLargestReservedToken()
    {
        FieldInfo random = typeof(LifeEngine).GetField("random", BindingFlags.Instance | BindingFlags.NonPublic);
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
