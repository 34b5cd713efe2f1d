/*
 * Holds a data buffer as a BinaryReader plus two sizes: the used length and the allocated length,
 * with a flag for whether the buffer counts as owned. clear resets the reader and both sizes but
 * leaves the ownership flag alone, so each loader sets that flag itself after calling clear. adopt
 * and duplicate attach a reader, while init only records a capacity. A separate BinaryWriter over
 * a new MemoryStream is created at construction and kept in m_dataWrite.
 */
using System.IO;

namespace GameOfLife.Life
{
    public class FGData
    {
        public int m_allocated;
        public bool m_bOwnData;
        public BinaryReader m_data;
        public int m_dataLength;
        public BinaryWriter m_dataWrite;

        public FGData()
        {
            m_data = null;
            m_dataLength = 0;
            m_allocated = 0;
            m_bOwnData = true;
            var save = new MemoryStream();
            m_dataWrite = new BinaryWriter(save);
            save = null;
        }

        /// <summary>
        /// Runs clear at finalization, which only drops the reader reference and zeroes the sizes;
        /// nothing is disposed here.
        /// </summary>
        ~FGData()
        {
            clear();
        }

        public void clear()
        {
            m_data = null;
            m_dataLength = 0;
            m_allocated = 0;
        }

        public void init(int size)
        {
            clear();
            // A zero or negative size leaves the object empty, and the ownership flag keeps
            // whatever value it had before.
            if (size <= 0)
            {
                return;
            }
            m_allocated = size;
            m_dataLength = 0;
            m_bOwnData = true;
        }

        public void adopt(Stream data, int dataLength)
        {
            adopt(data, dataLength, dataLength);
        }

        public void adopt(Stream data, int dataLength, int allocatedLength)
        {
            clear();
            m_data = new BinaryReader(data);
            m_dataLength = dataLength;
            m_allocated = allocatedLength;
            // Wrapping the stream in a reader makes later reads go through m_data, with the
            // caller's lengths taken as given.
            m_bOwnData = true;
        }

        public void contain(object data, int dataLength)
        {
            contain(data, dataLength, dataLength);
        }

        public void contain(object data, int dataLength, int allocatedLength)
        {
            clear();
            m_dataLength = dataLength;
            m_allocated = allocatedLength;
            m_bOwnData = false;
        }

        public void duplicate(FGData data)
        {
            duplicate(data.m_data, data.m_dataLength);
        }

        public void duplicate(BinaryReader data, int dataLength)
        {
            clear();
            init(dataLength);
            // Keeps the caller's reader reference, so both objects read from the same stream; init
            // above has already set the allocated size to dataLength when it is positive.
            m_data = data;
            m_dataLength = dataLength;
        }

        public void release()
        {
            // The flag is cleared before clear, which leaves it untouched, so the object ends
            // empty and marked as not owning.
            m_bOwnData = false;
            clear();
        }
    }
}
