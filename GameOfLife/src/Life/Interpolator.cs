/*
 * Eases a move offset and a look offset toward targets set by SetupInterpolator over a given
 * number of time units. Each Update call adds the elapsed time and pulls the caller's ref vectors
 * toward the targets with SmoothStep, and the type string can limit this to only one of the two.
 * The stored current offsets change only when the run is over: the next Update then snaps them to
 * the targets, and GetMoveOffset and GetLookOffset return them.
 */
using Microsoft.Xna.Framework;

namespace GameOfLife.Life
{
    public class Interpolator
    {
        public string m_InterpType;

        private Vector3 m_currentLookOffset;
        private Vector3 m_currentMoveOffset;
        private Vector3 m_destLookOffset;
        private Vector3 m_destMoveOffset;
        private int m_destTime;
        private int m_elapsedTime;

        public Interpolator()
        {
        }

        public Interpolator(Vector3 moveOffset, Vector3 lookOffset)
        {
            m_currentMoveOffset = moveOffset;
            m_currentLookOffset = lookOffset;
        }

        public Vector3 GetMoveOffset()
        {
            return m_currentMoveOffset;
        }

        public Vector3 GetLookOffset()
        {
            return m_currentLookOffset;
        }

        /// <summary>
        /// A new instance has both times at zero and so counts as finished; StopInterpolator
        /// returns it to that state.
        /// </summary>
        public bool IsFinished()
        {
            return m_elapsedTime >= m_destTime;
        }

        public void Update(ref Vector3 moveInterp, ref Vector3 lookInterp, int time)
        {
            // The snap happens on the call after time runs out, not in the call that crosses the
            // limit.
            if (IsFinished())
            {
                m_currentMoveOffset = m_destMoveOffset;
                m_currentLookOffset = m_destLookOffset;
                return;
            }
            m_elapsedTime += time;
            // With m_destTime 500, two calls of 100 give fractions 0.2 then 0.4; SmoothStep starts
            // from the vector's present value each call, not from a saved start, so the easing
            // compounds.
            float fraction = (float) m_elapsedTime/m_destTime;
            // Any type other than rotOnly moves the position; a null type differs from both names,
            // so both parts move.
            if (string.Compare(m_InterpType, "rotOnly") != 0)
            {
                moveInterp.X = MathHelper.SmoothStep(moveInterp.X, m_destMoveOffset.X, fraction);
                moveInterp.Y = MathHelper.SmoothStep(moveInterp.Y, m_destMoveOffset.Y, fraction);
                moveInterp.Z = MathHelper.SmoothStep(moveInterp.Z, m_destMoveOffset.Z, fraction);
            }
            if (string.Compare(m_InterpType, "posOnly") != 0)
            {
                lookInterp.X = MathHelper.SmoothStep(lookInterp.X, m_destLookOffset.X, fraction);
                lookInterp.Y = MathHelper.SmoothStep(lookInterp.Y, m_destLookOffset.Y, fraction);
                lookInterp.Z = MathHelper.SmoothStep(lookInterp.Z, m_destLookOffset.Z, fraction);
            }
            // Exact equality with both targets ends the run early by forcing elapsed time up to
            // the target time.
            if ((moveInterp == m_destMoveOffset) && (lookInterp == m_destLookOffset))
            {
                m_elapsedTime = m_destTime;
            }
        }

        public void SetupInterpolator(Vector3 destMoveOffset, Vector3 destLookOffset, int time, string type)
        {
            m_destMoveOffset = destMoveOffset;
            m_destLookOffset = destLookOffset;
            m_elapsedTime = 0;
            m_InterpType = type;
            // A zero or negative time becomes 1, so the fraction in Update never divides by zero.
            if (time > 0)
            {
                m_destTime = time;
                return;
            }
            m_destTime = 1;
        }

        public void StopInterpolator()
        {
            m_destTime = 0;
            m_elapsedTime = 0;
        }
    }
}
