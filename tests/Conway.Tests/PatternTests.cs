/*
 * Checks the pattern library that the game builds into its private lstPatterns list: every pattern
 * fits its grid, the listed oscillators repeat after their period, and the listed spaceships
 * reappear shifted. Load sizes an empty grid to the pattern and places its cells, so these checks
 * run on Grid.Update alone, without the game loop.
 */
using System.Collections.Generic;
using System.Linq;
using GameOfLife;
using Xunit;

public class PatternTests
{
    static List<Pattern> Library()
    {
        // Constructing Play runs one frame of the game, after which the list is read. The game is
        // disposed on return, but the list object is kept.
        using (Play play = new Play())
            return play.Get<List<Pattern>>("lstPatterns");
    }

    static Grid Load(Pattern pattern)
    {
        Grid grid = GridTests.Empty(pattern.GridWidth, pattern.GridHeight);
        foreach (Coordinate c in pattern.Coordinates)
            grid.AddCell(c.X, c.Y);
        return grid;
    }

    [Fact]
    public void EveryPatternLiesInsideItsOwnGrid()
    {
        List<Pattern> patterns = Library();
        Assert.Equal(25, patterns.Count);
        foreach (Pattern pattern in patterns)
        {
            Assert.NotEmpty(pattern.Coordinates);
            Assert.All(pattern.Coordinates, c => Assert.True(c.X >= 0 && c.Y >= 0 && c.X < pattern.GridWidth && c.Y < pattern.GridHeight, pattern.Name));
        }
    }

    [Fact]
    public void OscillatorsReturnAfterTheirPeriod()
    {
        var periods = new Dictionary<string, int> { { "Cross", 3 }, { "Star", 3 }, { "French Kiss", 3 }, { "Smiley", 8 }, { "Fumarole", 5 },
            { "Pentadecathlon", 15 }, { "Kok's Galaxy", 8 }, { "Quad", 2 }, { "Dinner Table", 12 } };
        foreach (Pattern pattern in Library().Where(p => periods.ContainsKey(p.Name)))
        {
            Grid grid = Load(pattern);
            string start = GridTests.Living(grid);
            grid.Update();
            // The shape must change after one step, so a still life cannot pass as an oscillator.
            // The loop then adds period − 1 steps; for Quad, with period 2, that is one more.
            Assert.NotEqual(start, GridTests.Living(grid));
            for (int i = 1; i < periods[pattern.Name]; i++)
                grid.Update();
            Assert.True(start == GridTests.Living(grid), pattern.Name);
        }
    }

    [Fact]
    public void SpaceshipsTakeTheirShapeBackMovedOn()
    {
        var moves = new Dictionary<string, (int period, int dx, int dy)> { { "Glider", (4, 1, 1) }, { "Lightweight Spaceship", (4, 2, 0) },
            { "Middleweight Spaceship", (4, 2, 0) }, { "Heavyweight Spaceship", (4, 2, 0) }, { "Weekender", (7, 0, -2) } };
        foreach (Pattern pattern in Library().Where(p => moves.ContainsKey(p.Name)))
        {
            var move = moves[pattern.Name];
            Grid grid = Load(pattern);
            for (int i = 0; i < move.period; i++)
                grid.Update();
            // Each start cell is shifted by the move, so a Glider's (0,1) is expected at (1,2)
            // after 4 steps. The sorted strings are compared whole.
            string moved = string.Join(" ", pattern.Coordinates.Select(c => (c.X + move.dx) + "," + (c.Y + move.dy)).OrderBy(s => s));
            Assert.True(moved == GridTests.Living(grid), pattern.Name);
        }
    }
}
