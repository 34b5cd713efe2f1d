/*
 * Runs Conway's Game of Life on a fixed, non-wrapping grid of Cells stored as a jagged array
 * indexed [x][y]; positions off the grid count as dead. AllocateCellMemory must run first and
 * Populate must follow it, since only Populate creates the Cell objects that Reset, AddCell,
 * RemoveCell and Update use. The living-cell counter and list are kept in step with cells in the
 * Alive state: AddCell and RemoveCell adjust them one cell at a time, while Populate and Update
 * rebuild them from scratch. Update first stores every cell's neighbour count from the current
 * generation and only then applies the rules, so cells changed earlier in a pass never affect
 * counts for the rest of that pass.
 */
using System;
using System.Collections.Generic;

namespace GameOfLife
{
    class Grid
    {
        #region Private Variables

        private int m_iWidth;
        private int m_iHeight;
        private float m_fCellWidth;
        private float m_fCellHeight;
        private int m_iSafeStartX;
        private int m_iSafeStartY;
        /// <summary>
        /// Outer index is the column (x, 0 to width-1), inner index the row (y, 0 to height-1).
        /// </summary>
        private Cell[][] m_cCells;
        /// <summary>
        /// Starts at 1 after Populate or Reset and grows by one per Update.
        /// </summary>
        private ulong m_ulNumGenerations;
        private ulong m_ulNumLivingCells;
        /// <summary>
        /// Holds the same Cell objects as the array, only those currently Alive; its size matches
        /// m_ulNumLivingCells.
        /// </summary>
        private List<Cell> m_lstLivingCells = new List<Cell>();
        private int m_iTurnsToPauseSimulation;

        #endregion

        #region Properties

        public int Width { get { return m_iWidth; } }
        public int Height { get { return m_iHeight; } }
        public ulong NumGenerations { get { return m_ulNumGenerations; } }
        public ulong NumLivingCells { get { return m_ulNumLivingCells; } }
        public int WaitTime { get { return m_iTurnsToPauseSimulation; } set { m_iTurnsToPauseSimulation = value; } }
        public List<Cell> LivingCells { get { return m_lstLivingCells; } }

        #endregion

        #region Constructors

        public Grid(int iWidth, int iHeight, int iTurnsToPauseSimulation, float fCellWidth, float fCellHeight, int iSafeStartX, int iSafeStartY)
        {
            m_iWidth = iWidth;
            m_iHeight = iHeight;
            m_iTurnsToPauseSimulation = iTurnsToPauseSimulation;
            m_fCellWidth = fCellWidth;
            m_fCellHeight = fCellHeight;
            m_iSafeStartX = iSafeStartX;
            m_iSafeStartY = iSafeStartY;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates the column arrays but leaves every entry null until Populate fills them.
        /// </summary>
        public void AllocateCellMemory()
        {
            m_cCells = new Cell[m_iWidth][];

            for (int i = 0; i < m_iWidth; i++)
                m_cCells[i] = new Cell[m_iHeight];
        }

        /// <summary>
        /// No bounds check; coordinates outside the grid throw IndexOutOfRangeException.
        /// </summary>
        public Cell GetCellAtCoordinate(int x, int y) {
            return m_cCells[x][y];
        }
        
        /// <summary>
        /// Reads all eight neighbours directly, so x must be 1 to width-2 and y 1 to height-2;
        /// CalculateCellNeighbors uses it only for interior cells.
        /// </summary>
        private int GetNumberOfCellNeighborsNoBoundsCheck(int x, int y)
        {
            int iNumNeighbors = 0;
            if (m_cCells[x - 1][y - 1].CellState == Cell.State.Alive)
                iNumNeighbors++;
            if (m_cCells[x - 1][y].CellState == Cell.State.Alive)
                iNumNeighbors++;
            if (m_cCells[x - 1][y + 1].CellState == Cell.State.Alive)
                iNumNeighbors++;
            if (m_cCells[x][y - 1].CellState == Cell.State.Alive)
                iNumNeighbors++;
            if (m_cCells[x][y + 1].CellState == Cell.State.Alive)
                iNumNeighbors++;
            if (m_cCells[x + 1][y - 1].CellState == Cell.State.Alive)
                iNumNeighbors++;
            if (m_cCells[x + 1][y].CellState == Cell.State.Alive)
                iNumNeighbors++;
            if (m_cCells[x + 1][y + 1].CellState == Cell.State.Alive)
                iNumNeighbors++;

            return iNumNeighbors;
        }

        /// <summary>
        /// Skips neighbours outside the grid, so a corner cell can have at most 3 live neighbours
        /// and a non-corner edge cell at most 5.
        /// </summary>
        private int GetNumberOfCellNeighbors(int x, int y)
        {
            int iNumNeighbors = 0;
            for (int i = -(1); i <= 1; i++)
            {
                for (int j = -(1); j <= 1; j++)
                {
                    if (i == 0 && j == 0)
                        continue;

                    if (x + i >= 0 && x + i <= m_iWidth - 1 && y + j >= 0 && y + j <= m_iHeight - 1)
                    {
                        if (m_cCells[x + i][y + j].CellState == Cell.State.Alive)
                            iNumNeighbors++;
                    }
                }
            }
            return iNumNeighbors;
        }

        /// <summary>
        /// Keeps the existing Cell objects; assigning Dead also zeroes each cell's age through the
        /// CellState setter.
        /// </summary>
        public void Reset()
        {
            m_ulNumGenerations = 1;
            m_ulNumLivingCells = 0;
            m_lstLivingCells.Clear();
            for (int i = 0; i < m_iWidth; i++)
                for (int j = 0; j < m_iHeight; j++)
                    m_cCells[i][j].CellState = Cell.State.Dead;

        }

        public void AddCell(int x, int y)
        {
            // An already living cell is left alone so it is not counted or listed twice.
            if (m_cCells[x][y].CellState == Cell.State.Alive)
                return;

            m_cCells[x][y].CellState = Cell.State.Alive;
            m_ulNumLivingCells++;
            m_lstLivingCells.Add(m_cCells[x][y]);
        }

        public void RemoveCell(int x, int y)
        {
            if (m_cCells[x][y].CellState == Cell.State.Dead)
                return;

            m_cCells[x][y].CellState = Cell.State.Dead;
            m_ulNumLivingCells--;

            // Linear search by grid coordinates to drop the matching list entry.
            for (int i = 0; i < m_lstLivingCells.Count; i++)
            {
                if (m_lstLivingCells[i].X == x && m_lstLivingCells[i].Y == y)
                {
                    m_lstLivingCells.RemoveAt(i);
                    break;
                }
            }

        }
        /// <summary>
        /// Replaces every Cell object, so all ages restart at zero and the counters are rebuilt
        /// from the new cells.
        /// </summary>
        public void Populate()
        {
            // populate cell grid
            m_ulNumGenerations = 1;
            m_ulNumLivingCells = 0;
            m_lstLivingCells.Clear();

            Random randomNumberGenerator = new Random();

            for (int i = 0; i < m_iWidth; i++)
            {
                for (int j = 0; j < m_iHeight; j++)
                {
                    // Next(1, 3) returns 1 or 2, i.e. Alive or Dead with roughly equal chance;
                    // None is never produced.
                    m_cCells[i][j] = new Cell((Cell.State)(randomNumberGenerator.Next(1, 3)), i, j, m_iSafeStartX, m_iSafeStartY, m_fCellWidth, m_fCellHeight);
                    if (m_cCells[i][j].CellState == Cell.State.Alive)
                    {
                        m_ulNumLivingCells++;
                        m_lstLivingCells.Add(m_cCells[i][j]);
                    }
                }
            }
        }

        /// <summary>
        /// The first loop covers the top and bottom rows including the corners, so the column loop
        /// runs only over rows 1 to height-2; the remaining interior uses the faster unchecked
        /// count.
        /// </summary>
        private void CalculateCellNeighbors()
        {
            for (int i = 0; i < m_iWidth; i++)
            {
                m_cCells[i][0].NumberOfNeighbors = GetNumberOfCellNeighbors(i, 0);
                m_cCells[i][m_iHeight - 1].NumberOfNeighbors = GetNumberOfCellNeighbors(i, m_iHeight - 1);
            }

            for (int j = 1; j < m_iHeight - 1; j++)
            {
                m_cCells[0][j].NumberOfNeighbors = GetNumberOfCellNeighbors(0, j);
                m_cCells[m_iWidth - 1][j].NumberOfNeighbors = GetNumberOfCellNeighbors(m_iWidth - 1, j);
            }

            for (int i = 1; i < m_iWidth - 1; i++)
            {
                for (int j = 1; j < m_iHeight - 1; j++)
                    m_cCells[i][j].NumberOfNeighbors = GetNumberOfCellNeighborsNoBoundsCheck(i, j);
                
            }
        }

        /// <summary>
        /// Each pass sets a neighbour count on every cell before any state changes, then applies
        /// the rules cell by cell.
        /// </summary>
        public void Update()
        {
            m_ulNumGenerations++;
            m_ulNumLivingCells = 0;
            m_lstLivingCells.Clear();

            CalculateCellNeighbors();

            for (int i = 0; i < m_iWidth; i++)
            {
                for (int j = 0; j < m_iHeight; j++)
                {
                    if (m_cCells[i][j].CellState == Cell.State.Alive)
                    {
                        // Survival: a live cell with 2 or 3 live neighbours stays alive and ages
                        // by one; with 1 or 4 it dies.
                        if (m_cCells[i][j].NumberOfNeighbors == 2 || m_cCells[i][j].NumberOfNeighbors == 3)
                        {
                            m_cCells[i][j].Age = m_cCells[i][j].Age + 1;
                            m_ulNumLivingCells++;
                            m_lstLivingCells.Add(m_cCells[i][j]);
                        }
                        else
                        {
                            // Dying resets the age to zero through the CellState setter.
                            m_cCells[i][j].CellState = Cell.State.Dead;
                        }
                    }
                    else if (m_cCells[i][j].CellState == Cell.State.Dead && m_cCells[i][j].NumberOfNeighbors == 3)
                    {
                        m_cCells[i][j].CellState = Cell.State.Alive;
                        m_ulNumLivingCells++;
                        m_lstLivingCells.Add(m_cCells[i][j]);
                    }
                }
            }

        }
        #endregion

    }
}
