/*
 * Checks the grid's update, seeding and drawing by reading its cells back from the pixels it
 * draws, with no window shown. A one-step update with custom rule bits is traced cell by cell.
 * Each named pattern must seed a non-empty grid that no other pattern repeats. In palette cycle
 * mode, the drawn colours must come from the palette file.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using GameOfLife;
using Xunit;

namespace WinForms.Tests
{
    public class GridTests : Ui
    {
        static GameForm.Config Small()
        {
            var cfg = new GameForm.Config();
            cfg.ScreenResolution = 0; // 50 x 50
            return cfg;
        }

        [Fact]
        public void RuleBytesDecideBirthAndSurvival()
        {
            var cfg = Small();
            // Both seeds sit two columns apart in row 10, so each one has no live neighbour and
            // dies.
            cfg.SurvivalRuleB = 0;    // nothing survives
            cfg.BornRuleB = 1 << 1;   // born with 2 neighbours
            var grid = new GameForm.Grid("Glider", cfg, 50, false);
            var design = new byte[50, 50];
            design[10, 10] = design[12, 10] = 1;
            grid.InitGrid(design);
            // Cells (11,9), (11,10) and (11,11) each touch both seeds, so each has exactly 2
            // neighbours and is born.
            grid.UpdateGrid(cfg);
            var cells = Cells(grid, cfg, 50);
            Assert.True(cells[11, 9] && cells[11, 10] && cells[11, 11]);
            Assert.False(cells[10, 10] || cells[12, 10]);
        }

        [Fact]
        public void EachPatternSeedsADistinctNonEmptyGrid()
        {
            var cfg = Small();
            var seen = new HashSet<string>();
            foreach (string name in GameFrameForm.game_types)
            {
                var grid = new GameForm.Grid(name, cfg, 50, false);
                var cells = Cells(grid, cfg, 50);
                // Cast<bool> walks the 50×50 array in row order, so two patterns get the same key
                // only if every cell matches.
                string key = string.Concat(cells.Cast<bool>().Select(b => b ? '1' : '0'));
                Assert.True(key.Contains('1'), name + " is empty");
                Assert.True(seen.Add(key), name + " repeats another pattern");
            }
            // This also pins game_types to 16 names, all different.
            Assert.Equal(16, seen.Count);
        }

        [Fact]
        public void CycleModeDrawsWithThePaletteFile()
        {
            var names = new ColorPaletteList().Names;
            Assert.Contains("fire", names);
            string file = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "fire.pal");
            // Each line holds three space-separated integers, read as red, green and blue.
            var fire = File.ReadAllLines(file).Select(l => l.Split(' ').Select(int.Parse).ToArray())
                .Select(c => Color.FromArgb(c[0], c[1], c[2]).ToArgb()).ToList();
            var cfg = Small();
            cfg.color_cycle_mode = cfg.UsePeletteFiles = true;
            cfg.ActPalette = names.IndexOf("fire");
            var grid = new GameForm.Grid("HalfMax", cfg, 50, false);
            using (var bmp = new Bitmap(800, 800))
            {
                // Three draws let cycle mode move through the palette, and the sampled colour must
                // stay in the file each time.
                for (int i = 0; i < 3; i++)
                {
                    using (var g = Graphics.FromImage(bmp)) grid.DrawGrid(g, cfg);
                    // An 800-pixel bitmap split into 50 cells gives 16 pixels per cell, so (8,8)
                    // is the centre of the first cell.
                    Assert.Contains(bmp.GetPixel(8, 8).ToArgb(), fire);
                }
            }
        }
    }
}
