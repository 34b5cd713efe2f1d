using GameOfLife;
using Xunit;

namespace WinForms.Tests
{
    public class GridTests : Ui
    {
        [Fact]
        public void ConwayRuleTurnsABlinker()
        {
            var cfg = new GameForm.Config();
            cfg.ScreenResolution = 0; // 50 x 50
            var grid = new GameForm.Grid("Glider", cfg, cfg.GetResolution(), false);
            var design = new byte[50, 50];
            design[10, 20] = design[11, 20] = design[12, 20] = 1;
            grid.InitGrid(design);
            grid.UpdateGrid(cfg);
            var cells = Cells(grid, cfg, 50);
            Assert.True(cells[11, 19] && cells[11, 20] && cells[11, 21]);
            Assert.False(cells[10, 20] || cells[12, 20]);
        }
    }
}
