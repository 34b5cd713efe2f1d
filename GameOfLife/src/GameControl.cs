/*
 * Shows a square grid of random cells as an image and advances it by Game.rule after the user
 * clicks. The constructor seeds the grid, runs three generations, draws it and starts the
 * GameWiring workflow on the UI thread. From then on update runs on the thread pool, and render
 * runs through the bitmap's dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Threading;
using GameOfLife;
using Bindings;
using System.Windows.Media.Imaging;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
namespace GameOfLife
{
    [Serializable()]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class GameControl : UserControl
    {
        internal int size;
        internal FSharpRef<bool[,]> game;
        internal WriteableBitmap bitmap;
        internal int phase;

        public GameControl(int size)
        {
            // Created empty and then filled with this, because MouseClickWaiter reads the control
            // through it when the workflow runs.
            FSharpRef<GameControl> control = new FSharpRef<GameControl>(null);
            this.size = size;
            control.contents = this;
            Random rand = new Random();
            game = new FSharpRef<bool[,]>(Array2DModule.Initialize<bool>(this.size, this.size, new GameWiring.RandomCellInit(rand)));
            bitmap = new WriteableBitmap(this.size, this.size);
            phase = 1;
            Image image = new Image();
            image.Source = bitmap;
            control.contents.Content = image;
            // Runs generations 1 to 3, so the first frame shows the grid three steps after
            // seeding.
            for (int generation = 1; generation < 4; generation++)
            {
                game.contents = update<Unit>(null);
            }
            render();
            AutoResetEvent handle = new AutoResetEvent(false);
            FSharpAsync<Unit> loop = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new GameWiring.MouseClickWaiter(this, control, handle));
            FSharpAsync.StartImmediate(loop, null);
        }

        /// <summary>
        /// Returns a fresh size×size grid built from the current one, which it leaves unchanged;
        /// the argument is ignored.
        /// </summary>
        internal bool[,] update<T>(T unused)
        {
            bool[,] cells = game.contents;
            return Array2DModule.Initialize<bool>(size, size, new GameWiring.RuleCellFunc(cells));
        }

        internal void render()
        {
            int[] pixels = bitmap.Pixels;
            for (int x = 0; x <= size - 1; x++)
            {
                for (int y = 0; y <= size - 1; y++)
                {
                    // Index is x plus y times size, so for size 256 cell (3, 2) maps to 3 + 2 ×
                    // 256 = 515. -1 marks live cells and the other value dead ones.
                    pixels[x + y * size] = game.contents[x, y] ? -1 : -16777216;
                }
            }
        }
    }
}
