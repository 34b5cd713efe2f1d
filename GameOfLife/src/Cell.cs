/*
 * Holds one grid cell's life state, grid coordinates, last computed neighbour count and age, plus
 * a screen position fixed at construction. Assigning CellState always resets the age to zero, so
 * age counts only consecutive updates in which the cell kept its state without being reassigned.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameOfLife
{
    /// <summary>
    /// A Cell represents a small unit in a Cellular Automaton.
    /// </summary>
    class Cell
    {
        #region Cell State
        /// <summary>
        /// None is value 0, Alive is 1 and Dead is 2; Grid.Populate depends on this order when it
        /// casts a random 1 or 2 to a State.
        /// </summary>
        public enum State
        {
            None,
            Alive,
            Dead,
        }

        #endregion

        #region Private Variables

		private int m_iXInGrid;
		private int m_iYInGrid;
        private State m_state;
        private int m_iNumNeighbors;
        private int m_iAge;
        private Vector2 m_vVector;
        #endregion

        #region Constructors

        public Cell(State state, int iXInGrid, int iYInGrid, int iSafeStartX, int iSafeStartY, float fCellWidth, float fCellHeight)
        {
            m_state = state;
            m_iXInGrid = iXInGrid;
            m_iYInGrid = iYInGrid;
            // Offsets by the safe-area start plus one pixel; e.g. width 8, column 3, safe start X
            // 20 gives X = 1 + 20 + 24 = 45.
            m_vVector = new Vector2(1 + iSafeStartX + (fCellWidth * iXInGrid), 1 + iSafeStartY + (fCellHeight * iYInGrid));
        }

        #endregion

        #region Properties

        /// <summary>
        /// The setter zeroes the age even when the new state equals the old one.
        /// </summary>
        public State CellState { get { return m_state; } set { m_state = value; m_iAge  = 0; } }
        public int NumberOfNeighbors { get { return m_iNumNeighbors; } set { m_iNumNeighbors = value; } }
        /// <summary>
        /// True only once Age reaches 2, i.e. after the cell survived two updates in a row.
        /// </summary>
        public bool IsOld { get { return m_iAge > 1; } }
        public int Age { get { return m_iAge; } set { m_iAge = value;} }
        public int X { get { return m_iXInGrid; } }
        public int Y { get { return m_iYInGrid; } }
        public Vector2 Vector { get { return m_vVector; } }

        #endregion
    }
}
