/*
 * Keeps a fixed-size ring of float samples and reports a scaled mean: AddSample overwrites the
 * oldest slot once the ring wraps, Average reads only the filled slots, and Clear empties it
 * again.
 */
namespace GameOfLife.Life
{
    public class Averager
    {
        private readonly float[] m_container;
        private bool m_isFull;
        private readonly int m_maxSize;
        private int m_sampleIndex;

        public Averager(int maxSize)
        {
            m_container = new float[maxSize];
            m_sampleIndex = 0;
            m_maxSize = maxSize;
            m_isFull = false;
        }

        public void AddSample(float sampleValue)
        {
            // Once the index wraps, m_isFull stays true until Clear, so each later sample replaces
            // the oldest entry.
            m_container[m_sampleIndex] = sampleValue;
            m_sampleIndex++;
            if (m_sampleIndex >= m_maxSize)
            {
                m_sampleIndex = 0;
                m_isFull = true;
            }
        }

        public float Average()
        {
            int numSamples = m_isFull ? m_maxSize : m_sampleIndex;
            float totalSamples = 0;
            for (int i = 0; i < numSamples; i++)
            {
                totalSamples += m_container[i];
            }
            float avgSamples = 0;
            if (numSamples > 0)
            {
                avgSamples = totalSamples / numSamples;
            }
            // The result is twice the mean: samples 1 and 3 give a mean of 2, returned as 4. An
            // empty averager returns 0.
            return avgSamples * 2.0f;
        }

        public void Clear()
        {
            for (int i = 0; i < m_maxSize; i++)
            {
                m_container[i] = 0;
            }
            m_sampleIndex = 0;
            m_isFull = false;
        }
    }
}
