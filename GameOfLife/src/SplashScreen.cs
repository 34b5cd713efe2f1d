/*
 * Builds and cycles an animated layout of cells that form two rows of four letter glyphs on a grid
 * of cell-sized steps. The constructor takes the cell size from the first texture and computes a
 * start point that centers the first row horizontally and places the block about a third of the
 * way down the title-safe area. PopulateSplashScreen rebuilds the cell list glyph by glyph. Each
 * DrawLetter method adds cells and advances a shared X position passed by reference, while
 * m_iCurrentRow picks each row's texture. RepopulateCellsAsNeeded counts calls in which every cell
 * reports its final location and rebuilds once that count passes the limit.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace GameOfLife
{
    class SplashScreen
    {
        private const int m_iLetterHeightInCells = 5;
        private const int m_iLetterWidthInCells = 4;
        private const int m_iNumLettersinRow = 4;
        private const int m_iNumRowsOfLetters = 2;

        /// <summary>
        /// Counted calls to RepopulateCellsAsNeeded, made while every cell is at its final
        /// location, that must pass before the layout is rebuilt.
        /// </summary>
        private const int m_iCyclesToStayInFinalLocation = 150;
        

        private int m_iStartX;
        private int m_iStartY;

        List<SplashCell> m_lstCells = new List<SplashCell>();

        private int m_iScreenWidth;
        private int m_iScreenHeight;
        private Random m_rand = new Random();

        private int m_iCyclesAtFinalLocation = 0;

        private int m_iCellWidth;
        private int m_iCellHeight;
        private int m_iPaddingBetweenLetters;
        private int m_iPaddingBetweenRows;

        /// <summary>
        /// Index into m_txtCells for new cells: 0 for the first row of glyphs and 1 for the second,
        /// so the texture list needs at least two entries.
        /// </summary>
        int m_iCurrentRow = 0;

        List<Texture2D> m_txtCells;

        public SplashScreen(int iScreenWidth, int iScreenHeight, List<Texture2D> txtCells, Rectangle rectTitleSafeArea, float fCellScale)
        {
            m_txtCells = txtCells;
            m_iScreenWidth = iScreenWidth;
            m_iScreenHeight = iScreenHeight;
            // Every grid step uses the first texture's scaled size, truncated to whole pixels.
            m_iCellWidth = (int)(txtCells[0].Width * fCellScale);
            m_iCellHeight = (int)(txtCells[0].Height * fCellScale);

            m_iPaddingBetweenLetters = m_iCellWidth / 2;
            m_iPaddingBetweenRows = m_iPaddingBetweenLetters;

            // Centers a row of four glyphs, each four cells wide, with three paddings between
            // them. With 20-pixel cells the row is 16*20 + 3*10 = 350 wide, so on a 1280-wide
            // screen X starts at 640 - 175 = 465.
            m_iStartX = m_iScreenWidth / 2 - ((m_iLetterWidthInCells * m_iNumLettersinRow) * m_iCellWidth + ((m_iNumLettersinRow - 1) * m_iPaddingBetweenLetters)) / 2;

            // The two-row block is centered vertically on a point one third of the way down the
            // title-safe area.
            m_iStartY = rectTitleSafeArea.Top + rectTitleSafeArea.Height / 3;

            // Block height is two rows of five cells each plus one row gap.
            m_iStartY -= (m_iLetterHeightInCells * m_iNumRowsOfLetters * m_iCellHeight + m_iPaddingBetweenRows) / 2;
            // If centering pushes the block above the safe area, it is moved to just inside the
            // top edge.
            if (m_iStartY < rectTitleSafeArea.Top)
                m_iStartY = rectTitleSafeArea.Top + 1;
        }

        public List<SplashCell> SplashCells
        {
            get { return m_lstCells; }
        }

        public int Bottom
        {
            // Adds the same block height that the constructor subtracted, giving the Y just below
            // the second row.
            get { return m_iStartY + m_iLetterHeightInCells * m_iNumRowsOfLetters * m_iCellHeight + m_iPaddingBetweenRows; }
        }

        private bool FAllCellsAtFinalLocation()
        {
            // An empty list also yields true, so the counter still advances before the first
            // population.
            foreach (SplashCell splashCell in m_lstCells)
            {
                if (!splashCell.AtFinalLocation)
                    return false;
            }
            return true;
        }

        public void RepopulateCellsAsNeeded()
        {
            // The counter only increases here. Only PopulateSplashScreen resets it, not a cell
            // leaving its final location.
            if (FAllCellsAtFinalLocation())
                m_iCyclesAtFinalLocation++;

            // With a limit of 150, the rebuild happens on the 151st counted call.
            if (m_iCyclesAtFinalLocation > m_iCyclesToStayInFinalLocation)
                PopulateSplashScreen();
        }

        public void PopulateSplashScreen()
        {
            m_iCyclesAtFinalLocation = 0;

            // Old cells are discarded, and every rebuilt cell gets fresh random coordinates.
            m_lstCells.Clear();

            m_iCurrentRow = 0;

            int iCurrentX = m_iStartX;
            int iCurrentY = m_iStartY;

            DrawLetterC(ref iCurrentX, iCurrentY);

            iCurrentX += m_iPaddingBetweenLetters; //to add space between glyphs

            DrawLetterE(ref iCurrentX, iCurrentY);

            iCurrentX += m_iPaddingBetweenLetters; //to add space between glyphs

            DrawLetterL(ref iCurrentX, iCurrentY);

            iCurrentX += m_iPaddingBetweenLetters; //to add space between glyphs

            DrawLetterL(ref iCurrentX, iCurrentY);

            // The second row is three cells narrower, because DrawLetterI adds a single column.
            // Starting 1.5 cells further right centers it under the first row; with 20-pixel cells
            // that is 30 pixels.
            iCurrentX = m_iStartX + (m_iCellWidth + m_iCellWidth/2); 

            // Moves down one glyph height of five cells plus the row gap.
            iCurrentY += m_iPaddingBetweenRows + m_iLetterHeightInCells * m_iCellHeight;

            // Switches the cells that follow to the second texture.
            m_iCurrentRow++;

            DrawLetterL(ref iCurrentX, iCurrentY);

            iCurrentX += m_iPaddingBetweenLetters; //to add space between glyphs

            DrawLetterI(ref iCurrentX, iCurrentY);

            iCurrentX += m_iPaddingBetweenLetters; //to add space between glyphs

            DrawLetterF(ref iCurrentX, iCurrentY);

            iCurrentX += m_iPaddingBetweenLetters; //to add space between glyphs

            DrawLetterE(ref iCurrentX, iCurrentY);
        }

        /// <summary>
        /// Four columns wide: column 0 fills rows 1 to 3, column 1 fills every row but the middle
        /// one, and columns 2 and 3 hold only the top and bottom rows. iX ends one cell past the
        /// last column.
        /// </summary>
        private void DrawLetterC(ref int iX, int iY)
        {
            for (int i = 1; i <= 3; i++)
            {
                MakeCellAtIncrementFromColumnTop(iX, iY, i);
            }

            iX += m_iCellWidth;

            for (int i = 0; i <= 4; i++)
            {
                if (i != 2)
                    MakeCellAtIncrementFromColumnTop(iX, iY, i);
            }

            iX += m_iCellWidth;

            for (int i = 1; i <= 2; i++)
            {
                MakeCellAtIncrementFromColumnTop(iX, iY, 0);
                MakeCellAtIncrementFromColumnTop(iX, iY, 4);
                iX += m_iCellWidth;
            }

        }

        /// <summary>
        /// A full first column, then two columns with cells in rows 0 and 2, then a last column
        /// holding only row 0, for four columns in all.
        /// </summary>
        private void DrawLetterF(ref int iX, int iY)
        {


            MakeCellColumn(iX, iY, false);

            iX += m_iCellWidth;

            for (int i = 1; i <= 2; i++)
            {
                MakeCellAtIncrementFromColumnTop(iX, iY, 0);
                MakeCellAtIncrementFromColumnTop(iX, iY, 2);
                iX += m_iCellWidth;
            }

            MakeCellAtIncrementFromColumnTop(iX, iY, 0);
            iX += m_iCellWidth;
        }

        /// <summary>
        /// A full first column followed by three columns holding rows 0, 2 and 4.
        /// </summary>
        private void DrawLetterE(ref int iX, int iY)
        {
            MakeCellColumn(iX, iY, false);

            iX += m_iCellWidth;

            for (int i = 1; i <= 3; i++)
            {

                MakeCellColumn(iX, iY, true);

                iX += m_iCellWidth;
                
            }
        }

        /// <summary>
        /// A single full column, so this glyph advances iX by only one cell.
        /// </summary>
        private void DrawLetterI(ref int iX, int iY)
        {
            MakeCellColumn(iX, iY, false);

            iX += m_iCellWidth;
        }

        /// <summary>
        /// A full column followed by three columns holding only the bottom row 4.
        /// </summary>
        private void DrawLetterL(ref int iX, int iY)
        {
            MakeCellColumn(iX, iY, false);

            iX += m_iCellWidth;

            for (int i = 1; i <= 3; i++)
            {
                MakeCellAtIncrementFromColumnTop(iX, iY, 4);
                iX += m_iCellWidth;
            }
        }

        /// <summary>
        /// Adds up to five cells stacked downward from iY. With fAlternate only the odd counts 1, 3
        /// and 5 are kept, which gives rows 0, 2 and 4.
        /// </summary>
        private void MakeCellColumn(int iX, int iY, bool fAlternate)
        {
            int iCurrentY = iY;

            for (int i = 1; i <= 5; i++)
            {
                // Each cell gets random coordinates in [0, screen width) and [0, screen height),
                // along with its computed grid position and the current row's texture.
                if (!fAlternate || i % 2 != 0)
                    m_lstCells.Add (new SplashCell(m_rand.Next(m_iScreenWidth), m_rand.Next(m_iScreenHeight), iX, iCurrentY, m_txtCells[m_iCurrentRow]));

                iCurrentY += m_iCellHeight;
            }
        }

        /// <summary>
        /// Adds one cell iIncrement cell heights below iY in column iX; for example, increment 4 is
        /// the bottom row of a five-row glyph.
        /// </summary>
        private void MakeCellAtIncrementFromColumnTop(int iX, int iY, int iIncrement)
        {
            m_lstCells.Add (new SplashCell(m_rand.Next(m_iScreenWidth), m_rand.Next(m_iScreenHeight), iX, iY + iIncrement * m_iCellHeight, m_txtCells[m_iCurrentRow]));
        }
    }
}
