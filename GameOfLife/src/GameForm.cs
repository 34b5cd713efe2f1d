using System;
using System.Drawing;
using System.Windows.Forms;

namespace GameOfLife
{
    /// <summary>
    /// The default window: the grid of the saved pattern, one generation per tick of the saved interval;
    /// the settings are saved on close.
    /// </summary>
    public partial class GameForm : Form
    {
        private readonly Config config = new Config();
        private readonly Grid grid;
        private readonly Timer timer = new Timer();

        public GameForm()
        {
            grid = new Grid(GameFrameForm.game_types[config.pattern], config, config.GetResolution(), true);
            Text = "Game of Life";
            ClientSize = new Size(grid.SCREEN_SIZE, grid.SCREEN_SIZE);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            BackColor = Color.Black;
            DoubleBuffered = true;
            timer.Interval = config.interval;
            timer.Tick += (s, e) => Invalidate();
            timer.Start();
            FormClosing += (s, e) => { timer.Stop(); config.SaveConfig(); };
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            grid.DrawGrid(e.Graphics, config);
            grid.UpdateGrid(config);
        }
    }
}
