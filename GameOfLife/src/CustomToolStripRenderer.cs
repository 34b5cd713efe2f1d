/*
 * Draws status-label text with an end ellipsis so long text is cut short, first drawing the
 * label's image at the left edge when the text would overlap it; every other item type falls back
 * to the professional renderer.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GameOfLife
{
    public class CustomToolStripRenderer : ToolStripProfessionalRenderer
    {
        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            if (e.Item is ToolStripStatusLabel)
            {
                // Text that starts inside the image-scaling width is moved right by the image
                // width, so the image drawn at x 0 stays uncovered.
                if (e.Item.Image != null && e.TextRectangle.X < e.Item.GetCurrentParent().ImageScalingSize.Width)
                {
                    e.TextRectangle = new Rectangle(e.Item.Image.Width, e.TextRectangle.Y, e.TextRectangle.Width - e.Item.Image.Width, e.TextRectangle.Height);
                    e.Graphics.DrawImage(e.Item.Image, new Point(0, e.TextRectangle.Y));
                }

                TextRenderer.DrawText(e.Graphics, e.Text, e.TextFont, e.TextRectangle, e.TextColor, Color.Transparent, e.TextFormat | TextFormatFlags.EndEllipsis);
            }
            else
            {
                base.OnRenderItemText(e);
            }
        }
    }
}
