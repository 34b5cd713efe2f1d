/*
 * Applies Conway's rule to one cell of a bounded grid; cells past the edges count as dead, with no
 * wrap-around.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
namespace GameOfLife
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Game
    {
        /// <summary>
        /// Sums live cells in the 3×3 window clipped to the grid, then removes the centre if it is
        /// live. For example, corner (0,0) of an all-live grid sees 4 in-bounds cells and returns
        /// 3. x and y must be in range, or cells[x, y] throws.
        /// </summary>
        [CompilationArgumentCounts(new int[] { 1, 1, 1 })]
        public static int count(bool[,] cells, int x, int y)
        {
            int width = cells.GetLength(0);
            int height = cells.GetLength(1);
            int total = 0;
            for (int i = x - 1; i <= x + 1; i++)
            {
                for (int j = y - 1; j <= y + 1; j++)
                {
                    if (i >= 0 && i < width && j >= 0 && j < height && cells[i, j])
                    {
                        total++;
                    }
                }
            }
            if (cells[x, y])
            {
                return total - 1;
            }
            return total;
        }

        /// <summary>
        /// A live cell stays live with 2 or 3 neighbours; a dead cell becomes live with exactly 3.
        /// </summary>
        [CompilationArgumentCounts(new int[] { 1, 1, 1 })]
        public static bool rule(bool[,] cells, int x, int y)
        {
            bool alive = cells[x, y];
            int neighbours = count(cells, x, y);
            if (alive)
            {
                return neighbours == 2 || neighbours == 3;
            }
            return neighbours == 3;
        }
    }
}
