/*
 * Starts the application with GameFrameForm when any argument is "/frame" in any letter case, and
 * with GameForm otherwise. Holding Shift at launch swaps the choice.
 */
using System;
using System.Windows.Forms;

namespace GameOfLife
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            bool puretexture = false;
            foreach (string s in args)
            {
                if (s.ToLower() == "/frame") { puretexture = true; break; }
            }

            if ((Control.ModifierKeys & Keys.Shift) != 0)
                puretexture = !puretexture;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (puretexture) Application.Run(new GameFrameForm());
            else Application.Run(new GameForm());
        }
    }
}
