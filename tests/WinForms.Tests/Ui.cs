/*
 * Isolates each test and gives the tests access to private form state. Each test instance gets its
 * own temp folder, and the XDG variables point at it. Dispose closes every open form and deletes
 * the folder. Pump runs the message loop so timers fire. Field and Call reach private members by
 * reflection. Cells turns a grid drawing into a live/dead array.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using GameOfLife;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WinForms.Tests
{
    /// <summary>Runs the windows as the program does, with the settings kept in a folder of the test's own.</summary>
    public abstract class Ui : IDisposable
    {
        /// <summary>
        /// The GUID makes the folder different for each test class instance.
        /// </summary>
        protected readonly string Home = Path.Combine(Path.GetTempPath(), "gol-tests-" + Guid.NewGuid().ToString("N"));

        protected Ui()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Home, "config"));
            Environment.SetEnvironmentVariable("XDG_PICTURES_DIR", Path.Combine(Home, "pictures"));
        }

        public void Dispose()
        {
            // Closing a form removes it from OpenForms, so the loop walks a copied list instead of
            // the live collection.
            foreach (Form f in Application.OpenForms.Cast()) f.Close();
            Pump(100);
            if (Directory.Exists(Home)) Directory.Delete(Home, true);
        }

        /// <summary>Processes window messages for ms milliseconds.</summary>
        protected static void Pump(int ms)
        {
            var sw = Stopwatch.StartNew();
            // Timer ticks and paints are handled only while DoEvents runs, so a plain Sleep would
            // freeze the windows.
            while (sw.ElapsedMilliseconds < ms) { Application.DoEvents(); System.Threading.Thread.Sleep(5); }
        }

        protected static T Field<T>(object o, string name)
        {
            // If no field has this name, GetField returns null and the GetValue call throws.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        protected static void Call(object o, string method, params object[] args)
        {
            o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, args);
        }

        /// <summary>The cells of a grid of the given size, read from what DrawGrid draws.</summary>
        protected static bool[,] Cells(GameForm.Grid grid, GameForm.Config cfg, int size)
        {
            using (var bmp = new Bitmap(grid.SCREEN_SIZE, grid.SCREEN_SIZE))
            {
                using (var g = Graphics.FromImage(bmp)) grid.DrawGrid(g, cfg);
                // With an 800-pixel screen and 50 cells, cell is 16 and the pixel read for column
                // x is x*16+8.
                int cell = grid.SCREEN_SIZE / size;
                var cells = new bool[size, size];
                int black = Color.Black.ToArgb();
                for (int x = 0; x < size; x++)
                    for (int y = 0; y < size; y++)
                        cells[x, y] = bmp.GetPixel(x * cell + cell / 2, y * cell + cell / 2).ToArgb() != black;
                return cells;
            }
        }
    }

    static class FormsExtensions
    {
        /// <summary>
        /// Copies the forms into a new list, so the list stays the same while the forms it holds
        /// are closed.
        /// </summary>
        public static System.Collections.Generic.List<Form> Cast(this FormCollection forms)
        {
            var list = new System.Collections.Generic.List<Form>();
            foreach (Form f in forms) list.Add(f);
            return list;
        }
    }
}
