/*
 * Serializes and parses a fixed 64-byte file-transfer header as a Stream: an 8-byte version
 * string, three 32-bit values and 44 reserved bytes, in that order. Read copies the fields into a
 * caller's array and Write fills them from one. Both stop at the first field that doesn't fit
 * within the count, and neither uses Position. FileTransferPackage derives from this class to add
 * a payload after the header.
 */
using System;
using System.IO;

namespace IrisClientMetro
{
    public class FileTransferHdr : Stream
    {
        public const string FILETRANSFER_HEADER_VER_1_0 = "1.0.0.0";
        // Public Data
        public const int SIZE = 64;
        /// <summary>
        /// Field widths 8+4+4+4+44 add up to SIZE, 64.
        /// </summary>
        public byte[] Version;
        public uint wparam;
        public uint lparam;
        public uint dwDataSize;
        public byte[] Res;

        // Private Data
        private long m_nPosition;
        public FileTransferHdr()
        {
            m_nPosition = 0;
            // These bytes spell FILETRANSFER_HEADER_VER_1_0, followed by a NUL terminator.
            Version = new byte[8];
            Version[0] = 0x31; // '1'
            Version[1] = 0x2E; // '.'
            Version[2] = 0x30; // '0'
            Version[3] = 0x2E; // '.'
            Version[4] = 0x30; // '0'
            Version[5] = 0x2E; // '.'
            Version[6] = 0x30; // '0'
            Version[7] = 0x0;
            Res = new byte[44];
        }
        // Overriding Public Methods
        public override long Length
        {
            get { return SIZE; }
        }

        /// <summary>
        /// Out-of-range values are clamped into 0..Length-1, so 100 becomes 63.
        /// </summary>
        public override long Position
        {
            get { return m_nPosition; }
            set
            {
                if (value < 0)
                    m_nPosition = 0;
                else if (value >= Length)
                    m_nPosition = Length - 1;
                else
                    m_nPosition = value;
            }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        /// <summary>
        /// Writes fields from buffer[nOffset] and returns the bytes written. With nCount 20,
        /// Version, wparam, lparam and dwDataSize fill exactly 20 bytes and Res (44) is skipped.
        /// </summary>
        public override int Read(byte[] buffer, int nOffset, int nCount)
        {
            int nBegin = nOffset;
            int nWritten = nBegin;
            int nWrittenLimit = nWritten + nCount;
            byte[] pbtBuffer = null;

            for (int i = 0; i < 5; i++)
            {
                switch (i)
                {
                    case 0:
                        // Version and Res are emitted at their current array lengths, so replacing
                        // either array changes the layout.
                        pbtBuffer = Version;
                        break;
                    case 1:
                        pbtBuffer = BitConverter.GetBytes(this.wparam);
                        break;
                    case 2:
                        pbtBuffer = BitConverter.GetBytes(this.lparam );
                        break;
                    case 3:
                        pbtBuffer = BitConverter.GetBytes(this.dwDataSize);
                        break;
                    case 4:
                        pbtBuffer = Res;
                        break;
                }
                if ((nWritten + pbtBuffer.Length) > nWrittenLimit)
                {
                    break;
                }
                Array.Copy(pbtBuffer, 0, buffer, nWritten, pbtBuffer.Length);
                nWritten += pbtBuffer.Length;
            }
            return (nWritten - nBegin);
        }

        /// <summary>
        /// Parses in the same order as Read. With nCount 20, Res needs 44 more bytes, so the loop
        /// stops and Res keeps its old contents.
        /// </summary>
        public override void Write(byte[] buffer, int nOffset, int nCount)
        {
            int nBegin = nOffset;
            int nReadLimit = nBegin + nCount;
            int nRead = 0;
            byte[] pbtBuffer = null;

            for (int i = 0; i < 5; i++)
            {
                switch (i)
                {
                    case 0:
                        // Widths follow the existing arrays, which keeps Read and Write symmetric.
                        nRead = Version.Length;
                        break;
                    case 1:
                    case 2:
                    case 3:
                        nRead = 4;
                        break;
                    case 4:
                        nRead = Res.Length;
                        break;
                }
                if ((nBegin + nRead) > nReadLimit)
                {
                    break;
                }
                pbtBuffer = new byte[nRead];
                Array.Copy(buffer, nBegin, pbtBuffer, 0, nRead);
                nBegin += nRead;
                switch (i)
                {
                    case 0:
                        Array.Copy(pbtBuffer, Version, nRead);
                        break;
                    case 1:
                        this.wparam = BitConverter.ToUInt32(pbtBuffer, 0);
                        break;
                    case 2:
                        this.lparam = BitConverter.ToUInt32(pbtBuffer, 0);
                        break;
                    case 3:
                        this.dwDataSize = BitConverter.ToUInt32(pbtBuffer, 0);
                        break;
                    case 4:
                        Array.Copy(pbtBuffer, Res, nRead);
                        break;
                }
            }
        }

        public override void SetLength(long nLength)
        {
            throw new NotSupportedException("This method is not supported on a fix-size stream.");
        }

        /// <summary>
        /// Clamps through Position and returns 0 whatever the result; from End with nOffset 0,
        /// Position becomes 63.
        /// </summary>
        public override long Seek(long nOffset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin: Position = nOffset; break;
                case SeekOrigin.Current: Position += nOffset; break;
                case SeekOrigin.End: Position = Length - nOffset - 1; break;
            }
            return 0;
        }

        public override void Flush()
        { }
    }
}
