/*
 * Builds a 3D curve through the path points and answers position and direction queries by distance
 * travelled along the path. Init must run before any query: it keys each point by the running sum
 * of segment lengths, stores the total length, and only then computes tangents. Direction comes
 * either from two curve samples a small step apart, or from the straight segment between the two
 * points that bracket the distance.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace GameOfLife.Life
{
    public class Carpath
    {
        readonly Curve3D CarPosition;
        Curve3D CarDirection;

        float[] Lengths;

        private List<CIwPathNurbs.Pos> m_Points;

        float m_Length;

        public Carpath( )
        {
            CarPosition = new Curve3D();
            CarDirection = new Curve3D();
        }

        public void Init(List<CIwPathNurbs.Pos> Points, float[] Lengths)
        {
            m_Points = Points;

            Vector3 Position;

            float CurvePosition = 0;

            for (int i = 0; i < Points.Count; i++)
            {
                Position = Points[i].p;

                if (i == 0)
                    CurvePosition = 0;
                else
                    CurvePosition = CurvePosition + Lengths[i-1];

                CarPosition.AddPoint(Position, CurvePosition );
            }


            // After the loop this holds the last key, which is the full path length that
            // CalcCarDirectionOnPath clamps against.
            m_Length = CurvePosition;

            this.Lengths = Lengths;

            CarPosition.SetTangents();
        }

        public Vector3 GetCarPositionOnPath(float distance)
        {
            return CarPosition.GetPointOnCurve(distance);
        }

        public Vector3 GetCarDirectionOnPath(float distance)
        {            
            // A distance of exactly zero gives a zero vector rather than a direction.
            if (distance == 0)
                return Vector3.Zero;                        
            else        
                return GetCarPositionOnPath(distance + 0.01f ) - GetCarPositionOnPath(distance);
        }

        public Vector3 CalcCarDirectionOnPath(float distance)
        {
            Vector3 direction = Vector3.Zero;
            // Past either end, the direction of the first or last straight segment is used, or
            // zero if there are fewer than two keys.
            if (distance >= m_Length)
            {
                if (CarPosition.m_numKeys > 1)
                {
                    direction = m_Points[CarPosition.m_numKeys - 1].p - m_Points[CarPosition.m_numKeys - 2].p;
                    direction.Normalize();
                }
                return direction;
            }
            if (distance <= 0)
            {
                if (CarPosition.m_numKeys > 1)
                {
                    direction = m_Points[1].p - m_Points[0].p;
                    direction.Normalize();
                }
                return direction;
            }

            int indx;
            float len=0;
            // Walks the cumulative lengths until they pass the distance; with lengths {2, 3} and
            // distance 3, len becomes 2 and then 5, so indx stops at 1 and the segment from point
            // 1 to point 2 is used.
            for (indx = 0; indx < CarPosition.m_numKeys - 1; indx++)
            {
                len += Lengths[indx];
                if (distance < len)
                    break;
            }

            direction = m_Points[indx + 1].p - m_Points[indx].p;
            direction.Normalize();
            return direction;
        }
    }
}
