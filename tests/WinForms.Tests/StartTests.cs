using System.Drawing;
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
            Pump(500);
            var later = new Bitmap(form.ClientSize.Width, form.ClientSize.Height);
            form.DrawToBitmap(later, new Rectangle(Point.Empty, later.Size));
            Assert.Equal(new Size(800, 800), form.ClientSize);
            Assert.NotEqual(Lit(first), 0);
            bool moved = false;
            for (int x = 0; x < 200 && !moved; x++)
                for (int y = 0; y < 200 && !moved; y++)
                    moved = first.GetPixel(x, y) != later.GetPixel(x, y);
            Assert.True(moved, "the glider moves");
        }

        static int Lit(Bitmap b)
        {
            int n = 0;
            for (int x = 0; x < 200; x++) for (int y = 0; y < 200; y++) if (b.GetPixel(x, y).G > 100) n++;
            return n;
        }

        [Fact]
        public void FrameWindowOpensPausedAndStarts()
        {
            var form = new GameFrameForm();
            form.Show();
            Pump(300);
            var ctl = Field<GameFrameCtl>(form, "gameFrameCtl1");
            Assert.NotNull(ctl.GRID);
            Assert.False(ctl.IsRunning);
            Assert.True(Field<RibbonButton>(form, "ribbonButtonStart").Enabled);
            Call(form, "ribbonButtonStart_Click", null, System.EventArgs.Empty);
            Pump(600);
            Assert.True(ctl.IsRunning);
            Assert.True(ctl.Tick > 1);
            Assert.False(Field<RibbonButton>(form, "ribbonButtonStart").Enabled);
            Assert.Equal("Paint", Field<ToolStripStatusLabel>(form, "toolStripStatusLabelMessage").Text);
        }
    }
}
