/*
 * Starts the real windows and drives them with the message pump. Two things are checked on each
 * window: its timer advances the game, and its settings go through the per-test config folder. The
 * default window must run and redraw on its own. It must load saved settings and write them again
 * when it closes. The frame window must open paused, and its Start and Pause handlers must switch
 * the buttons, the status texts and the running state.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GameOfLife;
using Xunit;

namespace WinForms.Tests
{
    public class StartTests : Ui
    {
        [Fact]
        public void DefaultWindowRunsTheGrid()
        {
            var form = new GameForm();
            form.Show();
            Pump(300);
            var first = new Bitmap(form.ClientSize.Width, form.ClientSize.Height);
            form.DrawToBitmap(first, new Rectangle(Point.Empty, first.Size));
            // The two snapshots are taken 500 ms apart, which gives the timer several ticks to
            // change the picture.
            Pump(500);
            var later = new Bitmap(form.ClientSize.Width, form.ClientSize.Height);
            form.DrawToBitmap(later, new Rectangle(Point.Empty, later.Size));
            Assert.Equal(new Size(800, 800), form.ClientSize);
            bool moved = false;
            // Only the top-left 200×200 pixels are compared, and the scan stops at the first pixel
            // that differs.
            for (int x = 0; x < 200 && !moved; x++)
                for (int y = 0; y < 200 && !moved; y++)
                    moved = first.GetPixel(x, y) != later.GetPixel(x, y);
            Assert.True(moved, "the glider moves");
        }

        [Fact]
        public void DefaultWindowRunsTheSavedSettingsAndSavesThemOnClose()
        {
            var saved = new GameForm.Config { pattern = 3, interval = 60 };
            // The settings are written under Home through XDG_CONFIG_HOME, which the Ui
            // constructor sets, so the new form reads them back.
            saved.SaveConfig();
            var form = new GameForm();
            form.Show();
            Pump(200);
            Assert.Equal(60, Field<Timer>(form, "timer").Interval);
            string file = Directory.GetFiles(Home, "*.cfg", SearchOption.AllDirectories)[0];
            // Deleting the file before closing means that if it exists afterwards, the close must
            // have written it.
            File.Delete(file);
            form.Close();
            Assert.True(File.Exists(file));
            // A new Config carries the saved pattern, so its constructor loads the file that was
            // written on close.
            Assert.Equal(3, new GameForm.Config().pattern);
        }

        [Fact]
        public void FrameWindowOpensPausedThenStartsAndPauses()
        {
            var form = new GameFrameForm();
            form.Show();
            Pump(300);
            var ctl = Field<GameFrameCtl>(form, "gameFrameCtl1");
            var start = Field<RibbonButton>(form, "ribbonButtonStart");
            var pause = Field<RibbonButton>(form, "ribbonButtonPause");
            var message = Field<ToolStripStatusLabel>(form, "toolStripStatusLabelMessage");
            Assert.NotNull(ctl.GRID);
            Assert.False(ctl.IsRunning);
            Assert.True(start.Enabled && !pause.Enabled);

            // This runs the handler straight through reflection. The null and EventArgs.Empty
            // become its sender and e arguments.
            Call(form, "ribbonButtonStart_Click", null, System.EventArgs.Empty);
            Pump(600);
            Assert.True(ctl.IsRunning && ctl.Tick > 1);
            Assert.True(!start.Enabled && pause.Enabled);
            Assert.Equal("Paint", message.Text);
            // The tick label uses "N0", which is a whole number with group separators.
            Assert.Equal(ctl.Tick.ToString("N0"), Field<ToolStripStatusLabel>(form, "toolStripStatusLabelTimerTick").Text);

            Call(form, "ribbonButtonPause_Click", null, System.EventArgs.Empty);
            Pump(100);
            Assert.False(ctl.IsRunning);
            Assert.True(start.Enabled && !pause.Enabled);
            Assert.Equal("Pause", message.Text);
        }
    }
}
