using System;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Text;
using System.Threading.Tasks;
using Windows.Storage;
using Windows.Storage.Streams;

namespace IrisClientMetro
{
    /// <summary>
    /// Provides random access reading and writing over an in-memory stream
    /// </summary>
    public class IRISStreamIO
    {
        private const uint MAX_FILE_SIZE = 16384; // Max size of interal buffer.
        public const ulong APPEND_FILE_END = UInt64.MaxValue; // File position meaning "at the end".
        private string m_strFile = "temp.dat"; // File name
        private string m_strFolder = "temp"; // Folder the file reside

        public string File
        {
            get { return m_strFile; }
            set { m_strFile = value; }
        }
        public string Folder
        {
            get { return m_strFolder; }
            set { m_strFolder = value; }
        }

        public string FullPath
        {
            // Joined with a backslash, e.g. "temp" and "temp.dat" give "temp\temp.dat".
            get { return m_strFolder + "\\" + m_strFile; }
        }

        #region Member Variables

        protected IRandomAccessStream m_streamFile; // Our in-memory IRandomAccessStream object.

        protected DataWriter m_dataWriter; // Used to write out bytes from a buffer
        protected DataReader m_dataReader; // Used to read in bytes from the stream

        protected IOutputStream m_iOutputStream; // Output stream object
        protected IInputStream m_iInputStream; // Input stream object

        public UInt64 Size { get; set; }

        #endregion


        #region Methods

        /// <summary>
        /// Open file for reading and writing
        /// </summary>
        /// <param name="strFolder">Folder to save file in.</param>
        /// <param name="strFile">The files name.</param>
        /// <param name="nPreallocateSize">The amount of space to pre-allocate in our file buffer.</param>
        virtual public void OpenFile(string strFolder, string strFile, UInt64 nPreallocateSize = 0)
        {
            Folder = strFolder;
            File = strFile;
            // Pre-allocate the size we need, capped at the maximum buffer size.
            if (nPreallocateSize > MAX_FILE_SIZE)
            {
                // Requests above the 16 KB limit are clamped, e.g. 20000 becomes 16384.
                Size = MAX_FILE_SIZE;
            }
            else
            {
                Size = nPreallocateSize;
            }
            // The file is backed by an in-memory stream of the requested size.
            m_streamFile = new InMemoryRandomAccessStream();
            // The stream's length starts at Size, so an append with no position lands after the
            // preallocated space.
            m_streamFile.Size = Size;
        }

        /// <summary>
        /// Close our file
        /// </summary>
        virtual public async void CloseFile()
        {
            IRandomAccessStream streamFile = m_streamFile;
            if (streamFile != null)
            {
                // Cleared so a second close does nothing and writes skip the stream.
                m_streamFile = null;
                await streamFile.FlushAsync(); // Flush remaining bytes in buffer

                streamFile.Dispose();
            }
        }

        virtual public async Task<UInt32> WriteToFile(string strMsg, bool bWithNullEnd = true, UInt64 nPos = 0)
        {
            byte[] btData = System.Text.Encoding.UTF8.GetBytes(strMsg);
            UInt32 nCount = (UInt32)btData.Length;
            if (bWithNullEnd == true)
            {
                ++nCount;
            }
            // Growing the array by one leaves a trailing zero byte as the terminator, e.g. "hi"
            // gives 2 bytes, or 3 with the terminator.
            Array.Resize(ref btData, (int)nCount);

            // This overload defaults to position 0, so it writes over the start of the file, while
            // the byte overload appends by default.
            return await WriteToFile(btData, 0, nPos);
        }

        /// <summary>
        /// Disposes the writer and output stream of the previous write before a new pair is made.
        /// </summary>
        protected void ReleaseWriter()
        {
            if (m_dataWriter != null)
            {
                m_dataWriter.DetachStream();
                m_dataWriter.Dispose();
            }
            if (m_iOutputStream != null)
            {
                m_iOutputStream.Dispose();
            }
        }

        virtual public async Task<UInt32> WriteToFile(byte[] btData, int nBufPos = 0, UInt64 nFilePos = UInt64.MaxValue)
        {
            UInt32 nSoFar = 0;
            UInt64 nWritePos = 0;
            if (m_streamFile != null)
            {
                ReleaseWriter();
                // UInt64.MaxValue means no position was given, so the write starts at the current
                // end of the stream.
                if (nFilePos == UInt64.MaxValue)
                {
                    nWritePos = m_streamFile.Size;
                    m_iOutputStream = m_streamFile.GetOutputStreamAt(nWritePos);
                }
                else
                {
                    nWritePos = nFilePos;
                    m_iOutputStream = m_streamFile.GetOutputStreamAt(nFilePos);
                }
                m_dataWriter = new DataWriter(m_iOutputStream);

            }

            // Check to ensure our DataWriter object has been constructed
            if (m_streamFile != null && m_dataWriter != null)
            {
                // Only a fallback; it is replaced below whenever any room is left.
                UInt32 uWrite = MAX_FILE_SIZE;

                // If our current position if our file is past the maximum file size
                // then don't write any bytes
                if (nWritePos < MAX_FILE_SIZE)
                {
                    // Find out how many more bytes we can write in our buffer
                    uWrite = MAX_FILE_SIZE - (UInt32)nWritePos;

                    // Write out all the bytes (while we have in the buffer)
                    for (int i = nBufPos; i < btData.Length && i < nBufPos + uWrite; ++i)
                    {
                        // Bytes are only staged here; nothing reaches the stream until StoreAsync.
                        m_dataWriter.WriteByte(btData[i]);
                    }

                    // StoreAsync returns the number of bytes committed, which becomes the return
                    // value.
                    UInt32 rsp = await m_dataWriter.StoreAsync();
                    nSoFar = rsp;
                }

                // if the size of our file has grown, then increase our Size variable
                if (m_streamFile.Size > Size)
                {
                    // Size only ever grows to match the stream and is never reduced here.
                    Size = m_streamFile.Size;
                }
            }
            // Return all the bytes that were written
            return (nSoFar);
        }

        /// <summary>
        /// Change the internal file name to strNewName.
        /// </summary>
        /// <param name="strNewName"> The new file name. </param>
        /// <returns> bool indicative our desired goal of RenameFile was accomplished. </returns>
        virtual public async Task<bool> Rename(string strNewName)
        {
            try
            {
                // Only the stored name changes; the in-memory stream and its contents are
                // untouched.
                this.m_strFile = strNewName;
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Read a specified number of bytes
        /// </summary>
        /// <param name="nBytesToRead"></param>
        /// <param name="nFilePos"></param>
        /// <returns></returns>
        virtual public async Task<byte[]> Read(UInt32 nBytesToRead, UInt64 nFilePos = UInt64.MaxValue)
        {
            UInt64 uBytes = 0;
            byte[] btRetVal = null;

            if (m_streamFile != null)
            {
                if (nFilePos == UInt64.MaxValue)
                {
                    // With no position given, reading continues from the stream's current
                    // Position.
                    m_iInputStream = m_streamFile.GetInputStreamAt(m_streamFile.Position);
                }
                else
                {
                    m_iInputStream = m_streamFile.GetInputStreamAt(nFilePos);
                }
                m_dataReader = new DataReader(m_iInputStream);
            }

            if (m_dataReader != null)
            {
                // Load the requested bytes from the stream, then copy out
                // as many as were actually loaded.
                uBytes = await m_dataReader.LoadAsync(nBytesToRead);
                // LoadAsync can load fewer bytes than requested, so the array is sized to what
                // actually loaded. At the end of the stream this gives an empty array.
                btRetVal = new byte[uBytes];
                m_dataReader.ReadBytes(btRetVal);
                // A read with no position moves Position past the bytes read, so the next such
                // read continues where this one ended.
                if (nFilePos == UInt64.MaxValue)
                {
                    m_streamFile.Seek(m_streamFile.Position + uBytes);
                }
            }

            // Stays null only when no stream was ever opened, since no reader exists then.
            return btRetVal;
        }

        virtual public async void Delete()
        {
            // There is no backing file to remove, so discarding only closes and releases the
            // stream.
            CloseFile();
        }
        #endregion  
    }
}
