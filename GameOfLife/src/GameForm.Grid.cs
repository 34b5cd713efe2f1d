/*
 * Holds the cells as flat row-major byte arrays (1 alive, 0 dead) and drives three steps: InitGrid
 * seeds `cells`, UpdateGrid reads `cells` and writes `next`, then swaps the two, and DrawGrid
 * paints `cells` into a cached bitmap. The two arrays must always have size*size entries.
 * InitGrid(string) reallocates both from `size`, so GridSizeChange sets `size` first. Colours come
 * from Config at each draw, with the palette list regenerated from the cell colour by the
 * constructor and UpdatePalette.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace GameOfLife
{
    public partial class GameForm
    {
        /// <summary>
        /// The cells of the game, cellsPerSide x cellsPerSide, drawn on a square of SCREEN_SIZE pixels.
        /// A live cell with n neighbours survives when bit n-1 of SurvivalRuleB is set; a dead one is born
        /// when bit n-1 of BornRuleB is set. With wrap the edges join (a torus), else outside cells are dead.
        /// </summary>
        public class Grid
        {
            public int SCREEN_SIZE = 800;

            /// <summary>
            /// Cells per side. The arrays are indexed y * size + x.
            /// </summary>
            private int size;
            /// <summary>
            /// `next` is only written by UpdateGrid, so every generation reads a stable copy of the
            /// previous one. Updating `cells` in place would let later cells see neighbours that
            /// have already changed.
            /// </summary>
            private byte[] cells, next;
            /// <summary>
            /// Kept so that GridSizeChange can reseed the same pattern at the new size.
            /// </summary>
            private string gameType;
            private readonly bool wrap;
            private readonly ColorPaletteList palettes = new ColorPaletteList();
            /// <summary>
            /// Reused across frames while its width still matches the drawn side.
            /// </summary>
            private Bitmap bitmap;

            public Grid(string gameType, Config cfg, int cellsPerSide, bool wrap)
            {
                this.wrap = wrap;
                // Must be set before InitGrid, which sizes both arrays from it.
                this.size = cellsPerSide;
                palettes.Generate(cfg.frontColor);
                InitGrid(gameType);
            }

            public List<string> GetPaletteNames { get { return palettes.Names; } }

            /// <summary>Clears the grid and seeds the named pattern (one of GameFrameForm's 16 names).</summary>
            public void InitGrid(string gameType)
            {
                this.gameType = gameType;
                cells = new byte[size * size];
                next = new byte[size * size];
                // For size 100: c = 50 (centre) and q = 25, so "Square" draws a 50-cell box
                // spanning 25..74.
                int n = size, c = size / 2, q = size / 4;
                switch (gameType)
                {
                    case "Glider":
                        Put(1, 1, ".O.", "..O", "OOO");
                        break;
                    case "Glider-Gun":
                        Put(1, 1, GliderGun);
                        break;
                    case "Two Guns fighting":
                        Put(1, 1, GliderGun);
                        // The gun is 36 wide and 9 tall. Placed at (n-37, n-10), it spans
                        // n-37..n-2 by n-10..n-2, mirroring the first gun's 1..36 by 1..9 with the
                        // same one-cell margin.
                        Put(n - 37, n - 10, Rotate180(GliderGun));
                        break;
                    case "Square":
                        Box(c - q, c - q, 2 * q);
                        break;
                    case "Random":
                        var random = new Random();
                        // Each cell is alive with probability 3 in 10.
                        for (int i = 0; i < cells.Length; i++) cells[i] = (byte)(random.Next(10) < 3 ? 1 : 0);
                        break;
                    case "Cross":
                        for (int i = 0; i < n; i++) { Set(i, c); Set(c, i); }
                        break;
                    case "Diagonals":
                        for (int i = 0; i < n; i++) { Set(i, i); Set(n - 1 - i, i); }
                        break;
                    case "Grid":
                        // Lines sit at 4, 12, 20, ... in both directions.
                        for (int i = 0; i < n; i++) for (int j = 4; j < n; j += 8) { Set(i, j); Set(j, i); }
                        break;
                    case "Grid 2":
                        for (int i = 0; i < n; i++) for (int j = 6; j < n; j += 12) { Set(i, j); Set(j, i); }
                        break;
                    case "Line":
                        for (int i = c - q; i < c + q; i++) Set(i, c);
                        break;
                    case "Crossed square":
                        Box(c - q, c - q, 2 * q);
                        for (int i = 0; i < 2 * q; i++) { Set(c - q + i, c - q + i); Set(c + q - 1 - i, c - q + i); }
                        break;
                    case "Fish":
                        Put(1, c - 2, ".O..O", "O....", "O...O", "OOOO.");
                        break;
                    case "SpaceShip":
                        Put(1, c - 2, "...OO..", ".O....O", "O......", "O.....O", "OOOOOO.");
                        break;
                    case "HalfMax":
                        for (int y = 0; y < n; y++) for (int x = 0; x < c; x++) Set(x, y);
                        break;
                    case "LinePuffer":
                        for (int i = 0; i < n; i++) Set(q, i);
                        break;
                    case "GreyShip":
                        for (int y = c - q / 2; y < c + q / 2; y++) for (int x = c - q / 2; x < c + q / 2; x++) if ((x + y) % 2 == 0) Set(x, y);
                        break;
                }
            }

            /// <summary>Seeds the grid from a design, cell [x, y] alive where the design holds 1.</summary>
            public void InitGrid(byte[,] design)
            {
                // Only the overlap of grid and design is copied (Math.Min on each axis). Cells
                // outside it stay dead.
                cells = new byte[size * size];
                for (int x = 0; x < Math.Min(size, design.GetLength(0)); x++)
                    for (int y = 0; y < Math.Min(size, design.GetLength(1)); y++)
                        if (design[x, y] == 1) Set(x, y);
            }

            static readonly string[] GliderGun = {
                "........................O...........",
                "......................O.O...........",
                "............OO......OO............OO",
                "...........O...O....OO............OO",
                "OO........O.....O...OO..............",
                "OO........O...O.OO....O.O...........",
                "..........O.....O.......O...........",
                "...........O...O....................",
                "............OO......................" };

            /// <summary>
            /// Reverses the order of the rows and the characters in each row, which turns the
            /// pattern by 180 degrees.
            /// </summary>
            static string[] Rotate180(string[] rows)
            {
                var result = new string[rows.Length];
                for (int i = 0; i < rows.Length; i++)
                {
                    char[] row = rows[rows.Length - 1 - i].ToCharArray();
                    Array.Reverse(row);
                    result[i] = new string(row);
                }
                return result;
            }

            void Set(int x, int y)
            {
                // Out-of-range points are silently dropped, so a pattern larger than the grid is
                // clipped rather than throwing.
                if (x >= 0 && y >= 0 && x < size && y < size) cells[y * size + x] = 1;
            }

            /// <summary>
            /// Only 'O' sets a cell. Any other character leaves that cell as it was.
            /// </summary>
            void Put(int x0, int y0, params string[] rows)
            {
                for (int y = 0; y < rows.Length; y++)
                    for (int x = 0; x < rows[y].Length; x++)
                        if (rows[y][x] == 'O') Set(x0 + x, y0 + y);
            }

            void Box(int x0, int y0, int side)
            {
                // Draws only the outline. For side 4 at (0,0), the border cells of 0..3 are set
                // and the four inner cells are left alone.
                for (int i = 0; i < side; i++) { Set(x0 + i, y0); Set(x0 + i, y0 + side - 1); Set(x0, y0 + i); Set(x0 + side - 1, y0 + i); }
            }

            /// <summary>Draws the cells scaled to SCREEN_SIZE: the cell colour (the next palette colour in
            /// colour-cycle mode) on black, or black on the cell colour when inverse.</summary>
            public void DrawGrid(Graphics g, Config cfg)
            {
                Color front = cfg.frontColor;
                if (cfg.color_cycle_mode)
                    front = palettes.Get(cfg.UsePeletteFiles, cfg.ActPalette).NextColor();
                int live = (cfg.inverse ? Color.Black : front).ToArgb();
                int dead = (cfg.inverse ? front : Color.Black).ToArgb();

                // Pixels per cell come from integer division. With size 100, cell = 8 and side =
                // 800. With 300 cells, cell = 2 and side = 600, leaving part of the 800 px square
                // undrawn.
                int cell = SCREEN_SIZE / size, side = cell * size;
                if (bitmap == null || bitmap.Width != side) bitmap = new Bitmap(side, side, PixelFormat.Format32bppArgb);
                var row = new int[side];
                BitmapData data = bitmap.LockBits(new Rectangle(0, 0, side, side), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                for (int y = 0; y < size; y++)
                {
                    // x / cell maps each pixel column to its cell. Once built, the row is copied
                    // `cell` times to fill that cell row's pixel band.
                    for (int x = 0; x < side; x++) row[x] = cells[y * size + x / cell] == 1 ? live : dead;
                    for (int k = 0; k < cell; k++)
                        Marshal.Copy(row, 0, data.Scan0 + (y * cell + k) * data.Stride, side);
                }
                bitmap.UnlockBits(data);
                g.DrawImageUnscaled(bitmap, 0, 0);
            }

            /// <summary>Computes one generation by the rule bytes of cfg.</summary>
            public void UpdateGrid(Config cfg)
            {
                for (int y = 0; y < size; y++)
                    for (int x = 0; x < size; x++)
                    {
                        int count = 0;
                        for (int dy = -1; dy <= 1; dy++)
                            for (int dx = -1; dx <= 1; dx++)
                            {
                                if (dx == 0 && dy == 0) continue;
                                int nx = x + dx, ny = y + dy;
                                // Adding size before % turns -1 into size-1, joining opposite
                                // edges.
                                if (wrap) { nx = (nx + size) % size; ny = (ny + size) % size; }
                                else if (nx < 0 || ny < 0 || nx >= size || ny >= size) continue;
                                count += cells[ny * size + nx];
                            }
                        int i = y * size + x;
                        byte rule = cells[i] == 1 ? cfg.SurvivalRuleB : cfg.BornRuleB;
                        // Bit count-1 is tested. For a dead cell with 3 neighbours, BornRuleB 0x04
                        // & (1 << 2) is non-zero, so the cell is born. A count of 0 always gives a
                        // dead cell.
                        next[i] = (byte)(count > 0 && (rule & (1 << (count - 1))) != 0 ? 1 : 0);
                    }
                // The swap reuses both buffers, so no generation allocates.
                byte[] swap = cells; cells = next; next = swap;
            }

            /// <summary>Takes the resolution level of cfg and seeds the current pattern anew.</summary>
            public void GridSizeChange(Config cfg)
            {
                // Resolution level 2 gives 200 cells per side.
                size = cfg.GetResolution();
                InitGrid(gameType);
            }

            /// <summary>Generates the default palette from the cell colour.</summary>
            public void UpdatePalette(Config cfg)
            {
                palettes.Generate(cfg.frontColor);
            }
        }
    }
}
