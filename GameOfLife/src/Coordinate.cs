/*
 * Immutable pair of integer X and Y values, set once in the constructor and read through get-only
 * properties.
 */
namespace GameOfLife
{
    class Coordinate
    {
        int m_iX;
        int m_iY;

        public Coordinate(int iX, int iY)
        {
            m_iX = iX;
            m_iY = iY;
        }

        public int X
        {
            get { return m_iX; }
        }

        public int Y
        {
            get { return m_iY; }
        }
    }
}
