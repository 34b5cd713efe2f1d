using System.Collections.Generic;

namespace GameOfLife
{
    /// <summary>
    /// A named starting layout for the pattern library: the grid size it is shown on and its
    /// living cells, in the order they were added.
    /// </summary>
    class Pattern
    {
        #region Private Variables

        private int m_iGridWidth;
        private int m_iGridHeight;
        private string m_strName;
        private int m_iGenerationsUntilLoop;
        private List<Coordinate> m_lstCoordinates = new List<Coordinate>();

        #endregion

        #region Constructors

        public Pattern(int iGridWidth, int iGridHeight, string strName)
            : this(iGridWidth, iGridHeight, strName, 0)
        {
        }

        public Pattern(int iGridWidth, int iGridHeight, string strName, int iGenerationsUntilLoop)
        {
            m_iGridWidth = iGridWidth;
            m_iGridHeight = iGridHeight;
            m_strName = strName;
            m_iGenerationsUntilLoop = iGenerationsUntilLoop;
        }

        #endregion

        #region Properties

        public int GridWidth { get { return m_iGridWidth; } }
        public int GridHeight { get { return m_iGridHeight; } }
        public string Name { get { return m_strName; } }
        /// <summary>
        /// Generations after which the pattern is reloaded; 0 means it never reloads.
        /// </summary>
        public int GenerationsUntilLoop { get { return m_iGenerationsUntilLoop; } }
        public List<Coordinate> Coordinates { get { return m_lstCoordinates; } }

        #endregion

        #region Public Methods

        public void AddCoordinate(Coordinate coordinate)
        {
            m_lstCoordinates.Add(coordinate);
        }

        #endregion
    }
}
