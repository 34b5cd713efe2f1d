/*
 * Drives each screen of the game through Play, which steps whole frames, turns each key press into
 * a down frame and a release frame, and reads private fields of Life by name. Each test builds a
 * fresh Play inside using, so the game is disposed and the held keys are cleared even when an
 * assertion fails. Play.Open reaches every mode from the splash screen. Waits for slow events loop
 * a bounded number of frames and then assert, so a missing event fails instead of hanging.
 */
using System.Linq;
using GameOfLife;
using Microsoft.Xna.Framework.Input;
using Xunit;

/// <summary>
/// Each screen of the game, driven from its start with the keys a player uses.
/// </summary>
public class GameTests
{
    [Fact]
    public void SplashCellsFlyIntoTheTitleAndAOpensTheMenu()
    {
        using (Play play = new Play())
        {
            SplashScreen splash = play.Get<SplashScreen>("splashScreen");
            // The loop gives the cells up to 1000 frames and stops as soon as every one has
            // reached its place.
            Assert.Equal(78, splash.SplashCells.Count);
            for (int i = 0; i < 1000 && !splash.SplashCells.All(c => c.AtFinalLocation); i++)
                play.Frames(1);
            Assert.True(splash.SplashCells.All(c => c.AtFinalLocation));

            play.Press(Keys.A);
            Assert.Equal(GameState.State.MainMenu, play.State);

            // The title keeps the cell size it was laid out with after a smaller grid was shown.
            float scale = play.Get<float>("fSplashScreenCellScale");
            // Enter opens the item selected after A, which the next test shows is Experimentation
            // Mode. The two B presses then back out to the splash screen, where the scale must be
            // unchanged.
            play.Press(Keys.Enter);
            play.Press(Keys.B);
            play.Press(Keys.B);
            Assert.Equal(GameState.State.SplashScreen, play.State);
            Assert.Equal(scale, play.Get<float>("fSplashScreenCellScale"));
        }
    }

    [Fact]
    public void MenuSelectionWrapsShowsPurchaseInTrialAndBGoesBack()
    {
        using (Play play = new Play())
        {
            play.Press(Keys.A);
            Assert.Equal("Experimentation Mode", play.Selected);
            // Up from the first item wraps to the last and then reaches Purchase Full Game. The
            // two Downs go through Exit to Game Library and wrap to Experimentation Mode.
            play.Press(Keys.Up);
            Assert.Equal("Exit to Game Library", play.Selected);
            play.Press(Keys.Up);
            Assert.Equal("Purchase Full Game", play.Selected);
            play.Press(Keys.Down, 2);
            Assert.Equal("Experimentation Mode", play.Selected);
            play.Press(Keys.B);
            Assert.Equal(GameState.State.SplashScreen, play.State);
        }
    }

    [Fact]
    public void SimulationRunsARandomGridThatCanBeReseededResizedAndSlowed()
    {
        using (Play play = new Play())
        {
            play.Open("Simulation Mode");
            Assert.Equal(GameState.State.Simulation, play.State);
            Assert.Equal(50, play.Grid.Width);
            Assert.True(play.Grid.NumLivingCells > 0);
            play.Frames(30);
            Assert.True(play.Grid.NumGenerations >= 4);

            // A reseeds the grid and restarts the generation count, which the press's two frames
            // can raise to at most 2.
            play.Press(Keys.A);
            Assert.True(play.Grid.NumGenerations <= 2);
            play.Press(Keys.Right);
            Assert.Equal(8, play.Grid.WaitTime);
            play.Press(Keys.Down);
            Assert.Equal(40, play.Grid.Width);
            Assert.Equal(GameState.State.Simulation, play.State);
        }
    }

    [Fact]
    public void ExperimentStartsEmptyPlacesCellsRunsAndClears()
    {
        using (Play play = new Play())
        {
            play.Open("Experimentation Mode");
            Assert.Equal(20, play.Grid.Width);
            Assert.Empty(play.Grid.LivingCells);

            // Holding A for two frames and releasing it on the third is one press. The new cell
            // lands at (0,0).
            play.Frames(2, Keys.A);
            play.Frames(1);
            Assert.Equal(Cell.State.Alive, play.Grid.GetCellAtCoordinate(0, 0).CellState);

            // Three Lefts leave no delay, as the Pattern Library test notes, so two frames after X
            // are enough for the first generation.
            play.Press(Keys.Left, 3);
            play.Press(Keys.X);
            Assert.True(play.Get<bool>("fExperimentRunning"));
            play.Frames(2);
            // A lone cell dies in the first generation.
            Assert.Empty(play.Grid.LivingCells);
            Assert.True(play.Grid.NumGenerations > 1);

            play.Press(Keys.Y);
            Assert.False(play.Get<bool>("fExperimentRunning"));
            Assert.Equal(1UL, play.Grid.NumGenerations);
        }
    }

    [Fact]
    public void PatternLibraryBrowsesAndALoopingPatternReloads()
    {
        using (Play play = new Play())
        {
            play.Open("Pattern Library");
            Assert.Equal(5, play.Grid.LivingCells.Count);
            play.Press(Keys.Up);
            Assert.Equal(1, play.Get<int>("iCurrentPattern"));
            Assert.Equal(28, play.Grid.LivingCells.Count);
            play.Press(Keys.Down);
            Assert.Equal(0, play.Get<int>("iCurrentPattern"));

            // No delay, so one generation a frame; the Glider reloads at generation 68.
            play.Press(Keys.Left, 3);
            play.Press(Keys.X);
            // The loop keeps in last the count seen before each frame and stops once a frame makes
            // it fall. This leaves in last the highest generation before the reload. The 100-frame
            // bound turns a missing reload into a failure.
            ulong last = play.Grid.NumGenerations;
            for (int i = 0; i < 100 && play.Grid.NumGenerations >= last; i++)
            {
                last = play.Grid.NumGenerations;
                play.Frames(1);
            }
            Assert.Equal(67UL, last);
            Assert.Equal(1UL, play.Grid.NumGenerations);
            Assert.Equal("0,1 1,2 2,0 2,1 2,2", GridTests.Living(play.Grid));
            Assert.True(play.Get<bool>("fExperimentRunning"));

            play.Frames(5);
            play.Press(Keys.Y);
            Assert.Equal(1UL, play.Grid.NumGenerations);
        }
    }

    [Fact]
    public void ScreensaverFillsTheWindowTogglesItsControlsAndReseedsAStillColony()
    {
        using (Play play = new Play())
        {
            play.Open("Screensaver Mode");
            // The cast to int truncates, so a partial column that would not fit the viewport is
            // not part of the grid.
            Assert.Equal((int)(play.Game.GraphicsDevice.Viewport.Width / play.Get<float>("fStandardCellWidth")), play.Grid.Width);
            play.Press(Keys.Space);
            Assert.False(play.Get<bool>("fShowControlsInScreensaverMode"));
            play.Press(Keys.Space);
            Assert.True(play.Get<bool>("fShowControlsInScreensaverMode"));

            // An empty colony never changes, so it is reseeded after 10 + 50 generations.
            play.Press(Keys.Left, 3);
            // Reset empties the grid. The loop then waits up to 200 frames for the reseed to bring
            // cells back, and the screen must still be the screensaver.
            play.Grid.Reset();
            for (int i = 0; i < 200 && play.Grid.LivingCells.Count == 0; i++)
                play.Frames(1);
            Assert.NotEmpty(play.Grid.LivingCells);
            Assert.Equal(GameState.State.ScreenSaver, play.State);
        }
    }

    [Fact]
    public void ScreensaverJudgesStabilityByGenerationsNotFrames()
    {
        using (Play play = new Play())
        {
            play.Open("Screensaver Mode");
            // Ten frames a generation: a random colony is active and must not be reseeded
            // before the trial stops it at generation 100.
            play.Press(Keys.Right, 2);
            // The count must never fall from one frame to the next, since a reseed would restart
            // it. 100 generations at ten frames each take 1000 frames, inside the 1200-frame
            // bound.
            ulong last = play.Grid.NumGenerations;
            for (int i = 0; i < 1200 && play.State == GameState.State.ScreenSaver; i++)
            {
                play.Frames(1);
                Assert.True(play.Grid.NumGenerations >= last, "reseeded at generation " + last);
                last = play.Grid.NumGenerations;
            }
            Assert.Equal(100UL, last);
        }
    }

    [Fact]
    public void TutorialTurnsSixPagesForwardAndBack()
    {
        using (Play play = new Play())
        {
            play.Open("Tutorial");
            Assert.Equal(GameState.State.Tutorial, play.State);
            // Six A presses end on page 5, X steps back to 4, and five more X presses from 4 stop
            // at 0 instead of going below it.
            play.Press(Keys.A, 6);
            Assert.Equal(5, play.Get<int>("iCurrentTutorialPage"));
            play.Press(Keys.X);
            Assert.Equal(4, play.Get<int>("iCurrentTutorialPage"));
            play.Press(Keys.X, 5);
            Assert.Equal(0, play.Get<int>("iCurrentTutorialPage"));
        }
    }

    [Fact]
    public void ExitEndsTheGame()
    {
        using (Play play = new Play())
        {
            bool exited = false;
            // The handler records the Exiting event, and the two frames let the menu choice take
            // effect.
            play.Game.Exiting += (s, e) => exited = true;
            play.Open("Exit to Game Library");
            play.Frames(2);
            Assert.Equal(GameState.State.Exiting, play.State);
            Assert.True(exited);
        }
    }
}
