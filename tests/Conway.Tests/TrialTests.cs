/*
 * Checks the trial limits as the game applies them while Guide.IsTrialMode is true; the last test
 * sets it false and restores it in finally. AssertPopupOver confirms that the trial popup sits
 * over the expected screen, read through LastState, and that B returns to that screen. Widths
 * follow steps of 10 from the 50 that Simulation starts with.
 */
using GameOfLife;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

/// <summary>
/// The trial limits, reached through the game's own screens while the stand-in answers "trial".
/// </summary>
public class TrialTests
{
    static void AssertPopupOver(Play play, GameState.State screen)
    {
        Assert.Equal(GameState.State.TrialPopup, play.State);
        Assert.Equal(screen, play.LastState);
        play.Press(Keys.B);
        Assert.Equal(screen, play.State);
    }

    [Fact]
    public void SimulationKeepsToTrialGridSizesAndStopsAtGeneration100()
    {
        using (Play play = new Play())
        {
            play.Open("Simulation Mode");
            // The first Down shrinks the grid from 50 to 40. The second would go below the trial's
            // range and brings the popup instead.
            play.Press(Keys.Down);
            play.Press(Keys.Down);
            AssertPopupOver(play, GameState.State.Simulation);
            Assert.Equal(40, play.Grid.Width);
            // From 40 the Ups give 50 and 60. The third is refused, so 60 is the trial's widest
            // grid, against 80 without trial.
            play.Press(Keys.Up, 3);
            // The popup is shown once; later tries are refused without it.
            Assert.Equal(GameState.State.Simulation, play.State);
            Assert.Equal(60, play.Grid.Width);

            // With no delay, 120 frames pass generation 100 and bring the popup. Ten more frames
            // leave the count at 100.
            play.Press(Keys.Left, 3);
            play.Frames(120);
            AssertPopupOver(play, GameState.State.Simulation);
            play.Frames(10);
            Assert.Equal(100UL, play.Grid.NumGenerations);
        }
    }

    [Fact]
    public void ExperimentKeepsItsGridSizeAndAllowsFiveRuns()
    {
        using (Play play = new Play())
        {
            play.Open("Experimentation Mode");
            play.Press(Keys.Up);
            AssertPopupOver(play, GameState.State.Experiment);
            Assert.Equal(20, play.Grid.Width);

            // Ten X presses start and stop a run five times. The eleventh would start a sixth run,
            // brings the popup instead, and leaves the run off.
            play.Press(Keys.X, 10);
            Assert.Equal(GameState.State.Experiment, play.State);
            play.Press(Keys.X);
            AssertPopupOver(play, GameState.State.Experiment);
            Assert.False(play.Get<bool>("fExperimentRunning"));
        }
    }

    [Fact]
    public void PatternsPastTheFifthCanBeViewedButNotRun()
    {
        using (Play play = new Play())
        {
            play.Open("Pattern Library");
            // Four Ups reach index 4, the fifth pattern. The next Up shows the popup yet still
            // moves to index 5, where X is refused.
            play.Press(Keys.Up, 4);
            Assert.Equal(GameState.State.Pattern, play.State);
            play.Press(Keys.Up);
            AssertPopupOver(play, GameState.State.Pattern);
            Assert.Equal(5, play.Get<int>("iCurrentPattern"));
            play.Press(Keys.X);
            AssertPopupOver(play, GameState.State.Pattern);
            Assert.False(play.Get<bool>("fExperimentRunning"));
        }
    }

    [Fact]
    public void PurchaseReachesTheMarketplaceStandInAndTheGameStaysInTrial()
    {
        using (Play play = new Play())
        {
            play.Open("Purchase Full Game");
            Assert.Equal(GameState.State.MainMenu, play.State);
            Assert.True(Guide.IsTrialMode);

            play.Press(Keys.Up, 4);
            Assert.Equal("Simulation Mode", play.Selected);
            play.Press(Keys.Enter);
            play.Press(Keys.Down, 2);
            play.Press(Keys.A);
            // "Purchase" on the popup returns to the screen, still limited.
            Assert.Equal(GameState.State.Simulation, play.State);
            Assert.True(Guide.IsTrialMode);
            play.Press(Keys.Down);
            Assert.Equal(40, play.Grid.Width);
        }
    }

    [Fact]
    public void WithoutTrialTheLimitsAreLifted()
    {
        // Set before Play is built so the game starts without trial. Tests run one at a time, so
        // restoring it in finally keeps the other tests in trial.
        Guide.IsTrialMode = false;
        try
        {
            using (Play play = new Play())
            {
                play.Open("Simulation Mode");
                play.Press(Keys.Up, 3);
                Assert.Equal(80, play.Grid.Width);
                play.Press(Keys.Left, 3);
                play.Frames(120);
                Assert.Equal(GameState.State.Simulation, play.State);
                Assert.True(play.Grid.NumGenerations > 100);
            }
        }
        finally
        {
            Guide.IsTrialMode = true;
        }
    }
}
