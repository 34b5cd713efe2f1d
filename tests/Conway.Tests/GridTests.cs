using System.Linq;
using GameOfLife;
using Xunit;

public class GridTests
{
    internal static Grid Empty(int width, int height)
    {
        Grid grid = new Grid(width, height, 0, 10, 10, 0, 0);
        grid.AllocateCellMemory();
        grid.Populate();
        grid.Reset();
        return grid;
    }

    internal static string Living(Grid grid)
    {
        return string.Join(" ", grid.LivingCells.Select(c => c.X + "," + c.Y).OrderBy(s => s));
    }

    [Fact]
    public void DeadCellWithThreeNeighboursIsBornAndLoneCellsDie()
    {
        Grid grid = Empty(5, 5);
        grid.AddCell(1, 2);
        grid.AddCell(2, 2);
        grid.AddCell(3, 2);

        grid.Update();

        // The ends (one neighbour) die, the middle (two) survives, and (2,1), (2,3) are born.
        Assert.Equal("2,1 2,2 2,3", Living(grid));
        Assert.Equal(2UL, grid.NumGenerations);
        grid.Update();
        Assert.Equal("1,2 2,2 3,2", Living(grid));
    }

    [Fact]
    public void NumLivingCellsCountsTheCellsAliveAfterTheStep()
    {
        Grid blinker = Empty(5, 5);
        foreach (var xy in new[] { (1, 2), (2, 2), (3, 2) })
            blinker.AddCell(xy.Item1, xy.Item2);
        blinker.Update();
        Assert.Equal(3UL, blinker.NumLivingCells);

        Grid lone = Empty(5, 5);
        lone.AddCell(2, 2);
        lone.Update();
        Assert.Equal(0UL, lone.NumLivingCells);
    }

    [Fact]
    public void CellsWithTwoOrThreeNeighboursSurviveAndAgeWhileCrowdedOnesDie()
    {
        Grid block = Empty(6, 6);
        foreach (var xy in new[] { (2, 2), (3, 2), (2, 3), (3, 3) })
            block.AddCell(xy.Item1, xy.Item2);
        block.Update();
        block.Update();
        Assert.Equal("2,2 2,3 3,2 3,3", Living(block));
        Assert.True(block.GetCellAtCoordinate(2, 2).IsOld);

        Grid plus = Empty(5, 5);
        foreach (var xy in new[] { (2, 1), (1, 2), (2, 2), (3, 2), (2, 3) })
            plus.AddCell(xy.Item1, xy.Item2);
        plus.Update();
        // The centre has four neighbours and dies; the arms survive and the corners are born.
        Assert.Equal(Cell.State.Dead, plus.GetCellAtCoordinate(2, 2).CellState);
        Assert.Equal(8, plus.LivingCells.Count);
    }

    [Fact]
    public void CellsOutsideTheEdgesCountAsDeadAndNothingWraps()
    {
        Grid grid = Empty(5, 5);
        grid.AddCell(0, 1);
        grid.AddCell(0, 2);
        grid.AddCell(0, 3);
        grid.Update();
        // A blinker on the left edge loses the half that would lie outside the grid.
        Assert.Equal("0,2 1,2", Living(grid));

        Grid corner = Empty(4, 4);
        foreach (var xy in new[] { (0, 0), (1, 0), (0, 1), (1, 1) })
            corner.AddCell(xy.Item1, xy.Item2);
        corner.AddCell(3, 3);
        corner.Update();
        // The block in the corner is still; the opposite corner does not see it as a neighbour.
        Assert.Equal("0,0 0,1 1,0 1,1", Living(corner));
    }
}
