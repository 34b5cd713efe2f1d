/*
 * A dialog where the user draws a pattern of live cells on a grid of 10-pixel squares, kept in
 * DesignGrid as 1 for set and 0 for empty. The mouse handlers change the grid and invalidate only
 * the touched cell. The paint handler then either redraws the dotted guide lines and every set
 * cell, or, while isMouseDraw is true, paints just the cell under the saved X, Y. A click toggles
 * one cell, and a drag sets each cell it crosses. Return closes the dialog with OK so the caller
 * can read DesignGrid.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GameOfLife
{
    public partial class DesignForm : Form
    {
        const int GridSize = 500;
        const int DrawingGridSize = 100;
        const int CellSize = 10;

        /// <summary>
        /// Snaps a pixel position down to the square of its cell, for example (37, 52) gives the 10
        /// by 10 square at (30, 50).
        /// </summary>
        Rectangle MousePos2Cell(int x, int y)
        {
            return new Rectangle((x / CellSize) * CellSize, (y / CellSize) * CellSize, CellSize, CellSize);
        }

        /// <summary>
        /// Indexed [column, row]; 500 cells a side cover 5000 pixels, so any position that passes
        /// the checks below fits.
        /// </summary>
        public byte[,] DesignGrid = new byte[GridSize, GridSize];

        private bool isMouseDown = false;
        private bool isMouseDraw = false;
        private bool isMouseDragged = false;

        /// <summary>
        /// Last mouse position in panel pixels, shared by the mouse handlers and the paint handler.
        /// </summary>
        private int X, Y;

        #region Constructor
        public DesignForm()
        {
            InitializeComponent();
            this.DoubleBuffered = true;

            this.Text = string.Format("ClientRectangle X:{0} Y:{1}",ClientRectangle.Width,ClientRectangle.Height);
        }
        #endregion

        private void paneDesign_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            Pen pen = new Pen(System.Drawing.Color.DarkGray, 1);
            float[] dashValues = { 1, 5 };
            pen.DashPattern = dashValues;


            if (isMouseDraw == false)
            {
                // Dotted guide lines every DrawingGridSize pixels (ten cells), each pushed one
                // further pixel by its index: 0, 101, 202 and so on.
                for (int i = 0; i < ClientRectangle.Width / DrawingGridSize; i++)
                    for (int j = 0; j < ClientRectangle.Height / DrawingGridSize; j++)
                    {
                        g.DrawLine(pen, 0, j + j * DrawingGridSize, ClientRectangle.Width, j + j * DrawingGridSize);
                        g.DrawLine(pen, i + i * DrawingGridSize, 0, i + i * DrawingGridSize, ClientRectangle.Height);
                    }
                for (int i = 0; i < ClientRectangle.Width / CellSize; i++)
                    for (int j = 0; j < ClientRectangle.Height / CellSize; j++)
                        if (DesignGrid[i, j] == 1) g.FillRectangle(new SolidBrush(System.Drawing.Color.LightPink), i * CellSize, j * CellSize, CellSize, CellSize);
            }
            else
            {
                // Quick path: only the cell under the last position is painted, pink if set and
                // black if not. The flag is then cleared and the cell invalidated again, so the
                // next paint takes the full path clipped to that cell.
                int i = X / CellSize;
                int j = Y / CellSize;
                if (DesignGrid[i, j] == 1) g.FillRectangle(new SolidBrush(System.Drawing.Color.LightPink), MousePos2Cell(X, Y));
                else g.FillRectangle(new SolidBrush(System.Drawing.Color.Black), MousePos2Cell(X, Y));
                isMouseDraw = false;
                paneDesign.Invalidate(MousePos2Cell(X, Y));
            }

            // While the button is held, the cell under the last position is painted again after
            // whichever path ran.
            if (isMouseDown)
            {
                int i = X / CellSize;
                int j = Y / CellSize;
                if (DesignGrid[i, j] == 1) g.FillRectangle(new SolidBrush(System.Drawing.Color.LightPink), MousePos2Cell(X, Y));
                else g.FillRectangle(new SolidBrush(System.Drawing.Color.Black), MousePos2Cell(X, Y));
            }
        }

        private void btnReturn_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a form shown as a dialog closes it.
            DialogResult = DialogResult.OK;
        }


        #region Mouse events
        private void paneDesign_MouseDown(object sender, MouseEventArgs e)
        {
            isMouseDown = true;
            isMouseDraw = true;
            // Cleared on every press, so a later click is only skipped when this press turned into
            // a drag.
            isMouseDragged = false;
            X = e.X;
            Y = e.Y;
        }

        private void paneDesign_MouseUp(object sender, MouseEventArgs e)
        {
            isMouseDown = false;
            isMouseDraw = false;
        }

        private void paneDesign_MouseMove(object sender, MouseEventArgs e)
        {
            // These bounds keep both indexes inside DesignGrid.
            if (isMouseDown && e.X >= 0 && e.Y >= 0 && e.X < GridSize * CellSize && e.Y < GridSize * CellSize)
            {
                // Dragging only sets cells and never clears them.
                DesignGrid[e.X / CellSize, e.Y / CellSize] = 1;
                // A move inside the same cell marks nothing for repaint; only entering a new cell
                // invalidates it and counts as a drag.
                if ((X / CellSize != e.X / CellSize) || (Y / CellSize != e.Y / CellSize))
                {
                    paneDesign.Invalidate(MousePos2Cell(e.X, e.Y));
                    isMouseDragged = true;
                }
                X = e.X;
                Y = e.Y;
            }
        }

        private void paneDesign_MouseClick(object sender, MouseEventArgs e)
        {
            // The release that ends a drag keeps the cells the drag set.
            if (isMouseDragged) return;
            isMouseDraw = true;
            X = e.X;
            Y = e.Y;
            Rectangle r = MousePos2Cell(e.X, e.Y);
            int i = r.X / CellSize;
            int j = r.Y / CellSize;

            this.Text = string.Format("X:{0} Y:{1} Rectangle X:{2} Y:{3} Grid i:{4} j:{5}", e.X, e.Y, r.X,r.Y,i,j);

            // A plain click toggles the cell between set and empty.
            if (DesignGrid[i, j] == 0) DesignGrid[i, j] = 1;
            else DesignGrid[i, j] = 0;

            Region region = new Region(MousePos2Cell(e.X, e.Y));
            paneDesign.Invalidate(region);
        }
        #endregion
    }
}
