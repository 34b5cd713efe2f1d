/*
 * Moves a splash-screen cell sprite from its start position toward a final position. Each
 * MoveToFinalLocation call moves each axis by one plus a hundredth of the remaining gap (integer
 * division), so movement slows near the target and never overshoots it. AtFinalLocation reports
 * when both axes have arrived.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace GameOfLife
{
    class SplashCell
    {
        #region Private Variables

        private int m_iX;
        private int m_iY;
        private int m_iFinalX;
        private int m_iFinalY;

        private Texture2D m_txtCell;
        
        #endregion

        #region Constructors

        public SplashCell(int iX, int iY, int iFinalX, int iFinalY, Texture2D txtCell)
        {
            m_iX = iX;
            m_iY = iY;
            m_iFinalX = iFinalX;
            m_iFinalY = iFinalY;
            m_txtCell = txtCell;
        }

        #endregion

        #region Properties

        public int X { get { return m_iX; } }
        public int Y { get { return m_iY; } }
        public Texture2D CellTexture { get { return m_txtCell; } }
        public bool AtFinalLocation { get { return (m_iX == m_iFinalX && m_iY == m_iFinalY); } }
        #endregion

        #region Public Methods

        public void MoveToFinalLocation()
        {
            // For any gap of 1 or more, the step is at most the gap; e.g. a gap of 250 moves by 3,
            // and a gap of 99 or less moves by 1.
            if(m_iX > m_iFinalX)
                m_iX -= ((m_iX - m_iFinalX) / 100) + 1;

            else if(m_iX < m_iFinalX)
                m_iX += ((m_iFinalX - m_iX) / 100) + 1;

            if(m_iY > m_iFinalY)
                m_iY -= ((m_iY - m_iFinalY) / 100) + 1;
            
            else if(m_iY < m_iFinalY)
                m_iY += ((m_iFinalY - m_iY) / 100) + 1;

        }
        #endregion
    }
}
