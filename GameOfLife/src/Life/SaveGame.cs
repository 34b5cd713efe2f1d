/*
 * Reads and writes a save file in the application's isolated storage, choosing one of two fixed
 * file names by the flag given to init. To save, a caller calls init, then getDataWriter, writes
 * through the returned BinaryWriter, and ends with flushToDisk, which closes it. To load, a caller
 * calls init, then readFromDisk, then takes the reader from getDataReader. The writer and reader
 * live in fields, so getDataReader returns a reader only after readFromDisk found the file.
 * deleteSaveFile is static and ignores the flag.
 */
using GameOfLife.Life;
using System.IO.IsolatedStorage;
using System.IO;

namespace GameOfLife.Life
{
    public class SaveGame
    {
        const int kVersion = 1;
        const int kDataSize = 512;

        /// <summary>
        /// Picks getPNPFilename over getFilename in every open call; it is false until init sets
        /// it, so the regular file is used by default.
        /// </summary>
        bool m_isPNP;
        FGData m_pData;
        /// <summary>
        /// Set only by readFromDisk when the chosen file exists; otherwise it stays null on a fresh
        /// instance, or keeps an earlier reader.
        /// </summary>
        BinaryReader m_pReader;
        BinaryWriter m_pWriter;

        public SaveGame()
        {
            m_pWriter = null;
            m_pReader = null;
            m_pData = null;
        }

        public static string getFilename()
        {
            return "life.sav";
        }

        public static string getPNPFilename()
        {
            return "lifepnp.sav";
        }

        ~SaveGame() 
        {
            m_pWriter = null;
            m_pReader = null;
            m_pData = null;
        }

        /// <summary>
        /// Must run before getDataWriter or readFromDisk, since both branch on the stored flag.
        /// </summary>
        public void init(bool isPNP)
        {
            m_isPNP = isPNP;
        }
        /// <summary>
        /// Opens the chosen file with FileMode.Create, which makes it if it does not exist yet and
        /// empties it if it does.
        /// </summary>
        public BinaryWriter getDataWriter()
        {
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication()) 
            {
                if (m_isPNP)
                {
                    var stream = storage.OpenFile(getPNPFilename(), FileMode.Create);
                    m_pWriter = new BinaryWriter(stream);
                    m_pWriter.Flush();
                }
                else
                {
                    IsolatedStorageFileStream isoFileStream = storage.OpenFile(getFilename(), FileMode.Create);
                    m_pWriter = new BinaryWriter(isoFileStream);
                    m_pWriter.Flush();
                    var isoFileWriter = new BinaryWriter(m_pWriter.BaseStream);
                }
            }

            // The writer is also kept in m_pWriter so that flushToDisk can close it later.
            return m_pWriter;
        }

        public BinaryReader getDataReader()
        {
            return m_pReader;
        }

        /// <summary>
        /// Opens the chosen file with FileMode.Open only if it exists; when it is missing nothing
        /// changes and getDataReader keeps returning the previous value.
        /// </summary>
        public void readFromDisk()
        {

            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (m_isPNP)
                {
                    if (storage.FileExists(getPNPFilename()))
                    {
                        var stream = storage.OpenFile(getPNPFilename(),FileMode.Open);
                        m_pReader = new BinaryReader(stream);
                    }
                }
                else
                {
                    if (storage.FileExists(getFilename()))
                    {
                        IsolatedStorageFileStream isoFileStream = storage.OpenFile(getFilename(), FileMode.Open);
                        m_pReader = new BinaryReader(isoFileStream);
                    }
                }
            }
        }
        /// <summary>
        /// Closing the BinaryWriter also closes its underlying stream; does nothing if
        /// getDataWriter was never called.
        /// </summary>
        public void flushToDisk()
        {
            if (m_pWriter != null)
            {
                m_pWriter.Close();
            }
        }
        /// <summary>
        /// Removes both save files whatever the flag, checking existence first so a missing file
        /// raises no error.
        /// </summary>
        public static void deleteSaveFile()
        {
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (storage.FileExists(getPNPFilename()))
                {
                    storage.DeleteFile(getPNPFilename());
                }

                if (storage.FileExists(getFilename()))
                {
                    storage.DeleteFile(getFilename());
                }
            }
        }
    }
}
