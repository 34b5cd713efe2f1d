using System.Drawing;
using System.Windows.Forms;

namespace GameOfLife
{
    /// <summary>
    /// Drawing and ribbon helpers for GameFrameForm.
    /// </summary>
    public static class GameFrameHelper
    {
        /// <summary>
        /// Tiles the control's background with a checker pattern of squares of the given size, in the
        /// given colour and the control's own back colour.
        /// </summary>
        public static void SetBackground(Control ctl, int size, Color color)
        {
            Bitmap tile = new Bitmap(2 * size, 2 * size);
            using (Graphics g = Graphics.FromImage(tile))
            using (Brush brush = new SolidBrush(color))
            {
                g.Clear(ctl.BackColor);
                g.FillRectangle(brush, 0, 0, size, size);
                g.FillRectangle(brush, size, size, size, size);
            }
            ctl.BackgroundImage = tile;
            ctl.BackgroundImageLayout = ImageLayout.Tile;
        }

        /// <summary>
        /// An image of the given size filled with backColor, the text centred on it in foreColor.
        /// </summary>
        public static Image DrawText(Size size, string text, Font font, Color foreColor, Color backColor)
        {
            Bitmap bmp = new Bitmap(size.Width, size.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(backColor);
                TextRenderer.DrawText(g, text, font, new Rectangle(Point.Empty, size), foreColor, backColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
            return bmp;
        }

        /// <summary>
        /// Checks the item whose Value equals value and unchecks any other.
        /// </summary>
        public static void RibbonItemChekedSwap(RibbonItem item, string value)
        {
            item.Checked = item.Value == value;
        }
    }
}
