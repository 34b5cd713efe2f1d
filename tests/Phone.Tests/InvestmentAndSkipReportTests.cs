using System;
using System.Collections.Generic;
using System.Linq;
using GameOfLife.Life;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

/// <summary>
/// The investment and skip-report classes on the running app: the human's long-term-investment
/// purchase (the report shown after turns were skipped is seen through the game in SetupTests).
/// Taps go through the overlay's own buttons.
/// </summary>
[Collection("Phone")]
public class InvestmentAndSkipReportTests
{
    private const int kFree = 4;
    private readonly PhoneFixture phone;

    public InvestmentAndSkipReportTests(PhoneFixture phone)
    {
        this.phone = phone;
    }

    private static List<GestureSample> Tap(float x, float y)
    {
        return new List<GestureSample> { new GestureSample(GestureType.Tap, TimeSpan.Zero, new Vector2(x, y), Vector2.Zero, Vector2.Zero, Vector2.Zero) };
    }

    // Lets a panel finish sliding up (or down) with no input.
    private static void Settle(LifeModeNew mode)
    {
        for (int i = 0; i < 30; i++)
            mode.Update(33, new List<GestureSample>());
    }

    private static Player NewPlayer(int color)
    {
        var player = new Player();
        Car car = new Car();
        player.init(color, "Ann", Player.kFemale, false, false, ref car, Player.Character.kRachel);
        return player;
    }

    // The number buttons stand in three rows of three from (400, 140), 130 apart and 80 high; Buy is at (500, 390).
    private static void TapNumber(ModeInvestmentNew mode, int num)
    {
        mode.Update(33, Tap(400 + (num % 3) * 130 + 60, 140 + (num / 3) * 80 + 40));
    }

    private static void TapBuy(ModeInvestmentNew mode)
    {
        mode.Update(33, Tap(598, 438));
    }

    [Fact]
    public void PlayerBuysAFreeNumberAsTheComputerPlayersDo()
    {
        phone.Invoke(() =>
        {
            Player player = NewPlayer((int)Car.Color.BLUE);
            int cash = player.getCash();
            int[] investNums = Enumerable.Repeat(kFree, 10).ToArray();
            var mode = new ModeInvestmentNew();
            mode.init(player, investNums, true);
            Settle(mode);

            TapNumber(mode, 4);
            TapBuy(mode);

            Assert.Equal(cash - ModeGame.kInvestmentCost, player.getCash());
            Assert.Equal(4, player.getInvestment());
            Assert.Equal((int)Car.Color.BLUE, investNums[4]);
            Assert.Equal(9, investNums.Count(n => n == kFree));
            Settle(mode);
            Assert.False(mode.IsActivated());
        });
    }

    [Fact]
    public void TakenNumberCannotBeBought()
    {
        phone.Invoke(() =>
        {
            Player player = NewPlayer((int)Car.Color.RED);
            int cash = player.getCash();
            int[] investNums = Enumerable.Repeat(kFree, 10).ToArray();
            investNums[2] = (int)Car.Color.GREEN;
            var mode = new ModeInvestmentNew();
            mode.init(player, investNums, true);
            Settle(mode);

            TapNumber(mode, 2);
            TapBuy(mode);

            Assert.Equal(cash, player.getCash());
            Assert.False(player.hasInvestment());
            Assert.Equal((int)Car.Color.GREEN, investNums[2]);
            Assert.True(mode.IsActivated());
        });
    }
}
