/*
 * Three fixed 52-byte records, each a Stream subclass. Read copies the public fields, in
 * declaration order, into a caller's byte array, and Write parses them back out of one. Both
 * methods work only on the array and offset they are given and never consult m_nPosition, which
 * Position and Seek just move within 0 to 51. Numbers go through BitConverter in the host's byte
 * order, unlike HDR and FOR_PROBE, which reverse theirs to big-endian. Each record ends in an Ext
 * array sized so that the fields total SIZE.
 */
using System;
using System.IO;
using System.Text;

namespace IrisClientMetro
{
    #region Aux Structs

    /// <summary>
    /// ST_RESANN2_DRAWTYPE
    /// </summary>
    public class ST_RESANN2_DRAWTYPE : Stream
    {
        /// <summary>
        /// Bytes in the record: 2 + 2 + 2 for the three ushorts, 4 for Color and 42 for Ext. Length
        /// returns this value, so the Position clamp follows it, and it must change with any array
        /// size.
        /// </summary>
        public const int SIZE = 52;

        public ushort SubType;
        public ushort Spacing;
        public ushort Size;
        /// <summary>
        /// Occupies offsets 6 to 9. Read and Write move Color.Length bytes, so an array of another
        /// length shifts Ext and changes the record's size.
        /// </summary>
        public Byte[] Color;
        /// <summary>
        /// Trailing bytes at offsets 10 to 51, copied verbatim in both directions.
        /// </summary>
        public Byte[] Ext;

        /// <summary>
        /// Cursor moved only by Position and Seek.
        /// </summary>
        private long m_nPosition;

        protected long m_nInternalStartPos;
        protected long m_nInternalPos;
        protected long m_nInternalEndPos;

        /// <summary>
        /// Constructor
        /// </summary>
        public ST_RESANN2_DRAWTYPE()
        {
            m_nPosition = 0;

            Color = new Byte[4];
            Ext = new Byte[42];
        }

        public override long Length
        {
            get { return SIZE; }
        }

        public override long Position
        {
            get
            {
                return m_nPosition;
            }
            set
            {
                // Out-of-range values are clamped, not rejected: -5 becomes 0 and 60 becomes 51
                // (Length - 1), so Position never reaches Length.
                if (value < 0)
                {
                    m_nPosition = 0;
                    return;
                }
                if (value >= Length)
                {
                    m_nPosition = Length - 1;
                    return;
                }

                m_nPosition = value;
            }
        }

        /// <summary>
        /// Reports false even though Seek and Position still move the cursor.
        /// </summary>
        public override bool CanSeek
        {
            get
            {
                return false;
            }
        }

        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Serializes the fields into buffer starting at nOffset, one whole field at a time. It
        /// stops at the first field that would run past nOffset + nCount, leaving that field and
        /// every later one unwritten. The return is the number of bytes written: nCount 10 fits
        /// SubType, Spacing, Size and Color (6 + 4) but not Ext's 42, so it returns 10, while
        /// nCount 52 or more returns 52.
        /// </summary>
        public override int Read(byte[] buffer, int nOffset, int nCount)
        {
            int nStartPos = nOffset;
            int nCurrPos = nOffset;
            int nEndPos = nCurrPos + nCount;
            Byte[] bytes = null;
            for (int i = 0; i < 5; i++)
            {
                switch (i)
                {
                    case 0: bytes = System.BitConverter.GetBytes(SubType); break;
                    case 1: bytes = System.BitConverter.GetBytes(Spacing); break;
                    case 2: bytes = System.BitConverter.GetBytes(Size); break;
                    case 3: bytes = Color; break;
                    case 4: bytes = Ext; break;
                }

                // Partial fields are never written; the first field that would cross nEndPos ends
                // the loop, so later fields are skipped too.
                if (nCurrPos + bytes.Length > nEndPos) break;

                Array.Copy(bytes, 0, buffer, nCurrPos, bytes.Length);
                nCurrPos += bytes.Length;
            }

            return nCurrPos - nStartPos;
        }

        /// <summary>
        /// Fills the fields from buffer starting at nOffset, using the same order and sizes as
        /// Read, so Write on the bytes Read produced restores the record. A field that would cross
        /// nOffset + nCount stops parsing, and it and all later fields keep their old values. For
        /// example, nCount 5 sets SubType and Spacing, then Size needs bytes 4 to 5 and is skipped.
        /// Nothing reports how many bytes were consumed.
        /// </summary>
        public override void Write(byte[] buffer, int nOffset, int nCount)
        {
            int nCurrPos = nOffset;
            int nEndPos = nCurrPos + nCount;
            int nSizeOfCurrVar = 0;
            Byte[] bytes = null;

            for (int i = 0; i < 5; i++)
            {
                switch (i)
                {
                    case 0:
                    case 1:
                    case 2: nSizeOfCurrVar = 2; break;
                    case 3: nSizeOfCurrVar = Color.Length; break;
                    case 4: nSizeOfCurrVar = Ext.Length; break;
                }
                if (nCurrPos + nSizeOfCurrVar > nEndPos) break;

                // A fresh array per field lets each conversion read from index 0.
                bytes = new Byte[nSizeOfCurrVar];
                Array.Copy(buffer, nCurrPos, bytes, 0, nSizeOfCurrVar);
                nCurrPos += nSizeOfCurrVar;

                switch (i)
                {
                    case 0: SubType = System.BitConverter.ToUInt16(bytes, 0); break;
                    case 1: Spacing = System.BitConverter.ToUInt16(bytes, 0); break;
                    case 2: Size = System.BitConverter.ToUInt16(bytes, 0); break;
                    case 3: Array.Copy(bytes, 0, Color, 0, nSizeOfCurrVar); break;
                    case 4: Array.Copy(bytes, 0, Ext, 0, nSizeOfCurrVar); break;
                }
            }
        }

        /// <summary>
        /// The size is fixed by SIZE, so any resize is refused.
        /// </summary>
        public override void SetLength(long nLength)
        {
            throw new NotSupportedException("This method is not supported on a fix-size stream.");
        }

        /// <summary>
        /// Each origin goes through the clamping Position setter, so End with nOffset 0 lands on
        /// 51, not 52, and Current past the end stops at 51. The return value is 0 whatever the
        /// result, so the new position must be read from Position.
        /// </summary>
        public override long Seek(long nOffset, SeekOrigin origin)
        {
            switch (origin) {
                case SeekOrigin.Begin: 
                    Position = nOffset;
                    break;
                case SeekOrigin.Current:
                    Position += nOffset;
                    break;
                case SeekOrigin.End:
                    Position = Length - nOffset - 1;
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Any Flush call throws NotSupportedException, whereas HDR.Flush just returns.
        /// </summary>
        public override void Flush()
        {
            throw new NotSupportedException("This method is not supported on a fix-size stream.");
        }
    }

    /// <summary>
    /// ST_RESANN2_UNDOREDOREMAIN
    /// </summary>
    public class ST_RESANN2_UNDOREDOREMAIN : Stream
    {
        /// <summary>
        /// Also 52 bytes: UndoRemain at 0 to 1, RedoRemain at 2 to 3 and 48 bytes of Ext at 4 to
        /// 51.
        /// </summary>
        public const int SIZE = 52;

        public ushort UndoRemain;
        public ushort RedoRemain;
        public Byte[] Ext;

        private long m_nPosition;

        protected long m_nInternalStartPos;
        protected long m_nInternalPos;
        protected long m_nInternalEndPos;

        /// <summary>
        /// Constructor
        /// </summary>
        public ST_RESANN2_UNDOREDOREMAIN()
        {
            m_nPosition = 0;

            // Sized so that 2 + 2 + 48 equals SIZE.
            Ext = new Byte[48];
        }

        public override long Length
        {
            get { return SIZE; }
        }

        public override long Position
        {
            get
            {
                return m_nPosition;
            }
            set
            {
                if (value < 0)
                {
                    m_nPosition = 0;
                    return;
                }
                if (value >= Length)
                {
                    m_nPosition = Length - 1;
                    return;
                }

                m_nPosition = value;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return false;
            }
        }

        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Uses the same whole-field scheme as ST_RESANN2_DRAWTYPE.Read over three fields: nCount 4
        /// returns 4 without Ext, and nCount 3 returns 2 with only UndoRemain.
        /// </summary>
        public override int Read(byte[] buffer, int nOffset, int nCount)
        {
            int nStartPos = nOffset;
            int nCurrPos = nOffset;
            int nEndPos = nCurrPos + nCount;
            Byte[] bytes = null;
            for (int i = 0; i < 3; i++)
            {
                switch (i)
                {
                    case 0: bytes = System.BitConverter.GetBytes(UndoRemain); break;
                    case 1: bytes = System.BitConverter.GetBytes(RedoRemain); break;
                    case 2: bytes = Ext; break;
                }

                if (nCurrPos + bytes.Length > nEndPos) break;

                Array.Copy(bytes, 0, buffer, nCurrPos, bytes.Length);
                nCurrPos += bytes.Length;
            }

            return nCurrPos - nStartPos;
        }

        /// <summary>
        /// Mirror of Read. A count below 52 leaves Ext untouched, and a count below 4 leaves
        /// RedoRemain unchanged too.
        /// </summary>
        public override void Write(byte[] buffer, int nOffset, int nCount)
        {
            int nCurrPos = nOffset;
            int nEndPos = nCurrPos + nCount;
            int nSizeOfCurrVar = 0;
            Byte[] bytes = null;

            for (int i = 0; i < 3; i++)
            {
                switch (i)
                {
                    case 0:
                    case 1: nSizeOfCurrVar = 2; break;
                    case 2: nSizeOfCurrVar = Ext.Length; break;
                }
                if (nCurrPos + nSizeOfCurrVar > nEndPos) break;

                bytes = new Byte[nSizeOfCurrVar];
                Array.Copy(buffer, nCurrPos, bytes, 0, nSizeOfCurrVar);
                nCurrPos += nSizeOfCurrVar;

                switch (i)
                {
                    case 0: UndoRemain = System.BitConverter.ToUInt16(bytes, 0); break;
                    case 1: RedoRemain = System.BitConverter.ToUInt16(bytes, 0); break;
                    case 2: Array.Copy(bytes, 0, Ext, 0, nSizeOfCurrVar); break;
                }
            }
        }

        public override void SetLength(long nLength)
        {
            throw new NotSupportedException("This method is not supported on a fix-size stream.");
        }

        public override long Seek(long nOffset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    Position = nOffset;
                    break;
                case SeekOrigin.Current:
                    Position += nOffset;
                    break;
                case SeekOrigin.End:
                    Position = Length - nOffset - 1;
                    break;
            }
            return 0;
        }

        public override void Flush()
        {
            throw new NotSupportedException("This method is not supported on a fix-size stream.");
        }
    }

    /// <summary>
    /// ST_RESANN2_VIDEORECORDING
    /// </summary>
    public class ST_RESANN2_VIDEORECORDING : Stream
    {
        /// <summary>
        /// Same 2 + 2 + 48 layout: VRState, then VRErrorCode, then Ext.
        /// </summary>
        public const int SIZE = 52;

        public ushort VRState;
        public ushort VRErrorCode;
        public Byte[] Ext;

        private long m_nPosition;

        protected long m_nInternalStartPos;
        protected long m_nInternalPos;
        protected long m_nInternalEndPos;

        /// <summary>
        /// Constructor
        /// </summary>
        public ST_RESANN2_VIDEORECORDING()
        {
            m_nPosition = 0;

            Ext = new Byte[48];
        }

        public override long Length
        {
            get { return SIZE; }
        }

        public override long Position
        {
            get
            {
                return m_nPosition;
            }
            set
            {
                if (value < 0)
                {
                    m_nPosition = 0;
                    return;
                }
                if (value >= Length)
                {
                    m_nPosition = Length - 1;
                    return;
                }

                m_nPosition = value;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return false;
            }
        }

        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Emits VRState at offset 0 and VRErrorCode at 2 in host byte order, then the 48 Ext
        /// bytes. Any nCount from 4 up to 51 drops Ext and returns 4.
        /// </summary>
        public override int Read(byte[] buffer, int nOffset, int nCount)
        {
            int nStartPos = nOffset;
            int nCurrPos = nOffset;
            int nEndPos = nCurrPos + nCount;
            Byte[] bytes = null;
            for (int i = 0; i < 3; i++)
            {
                switch (i)
                {
                    case 0: bytes = System.BitConverter.GetBytes(VRState); break;
                    case 1: bytes = System.BitConverter.GetBytes(VRErrorCode); break;
                    case 2: bytes = Ext; break;
                }

                if (nCurrPos + bytes.Length > nEndPos) break;

                Array.Copy(bytes, 0, buffer, nCurrPos, bytes.Length);
                nCurrPos += bytes.Length;
            }

            return nCurrPos - nStartPos;
        }

        /// <summary>
        /// Fills VRState, VRErrorCode and Ext from buffer; any field that does not fit within
        /// nCount keeps its prior value.
        /// </summary>
        public override void Write(byte[] buffer, int nOffset, int nCount)
        {
            int nCurrPos = nOffset;
            int nEndPos = nCurrPos + nCount;
            int nSizeOfCurrVar = 0;
            Byte[] bytes = null;

            for (int i = 0; i < 3; i++)
            {
                switch (i)
                {
                    case 0:
                    case 1: nSizeOfCurrVar = 2; break;
                    case 2: nSizeOfCurrVar = Ext.Length; break;
                }
                if (nCurrPos + nSizeOfCurrVar > nEndPos) break;

                bytes = new Byte[nSizeOfCurrVar];
                Array.Copy(buffer, nCurrPos, bytes, 0, nSizeOfCurrVar);
                nCurrPos += nSizeOfCurrVar;

                switch (i)
                {
                    case 0: VRState = System.BitConverter.ToUInt16(bytes, 0); break;
                    case 1: VRErrorCode = System.BitConverter.ToUInt16(bytes, 0); break;
                    case 2: Array.Copy(bytes, 0, Ext, 0, nSizeOfCurrVar); break;
                }
            }
        }

        public override void SetLength(long nLength)
        {
            throw new NotSupportedException("This method is not supported on a fix-size stream.");
        }

        public override long Seek(long nOffset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    Position = nOffset;
                    break;
                case SeekOrigin.Current:
                    Position += nOffset;
                    break;
                case SeekOrigin.End:
                    // End counts back from the last byte: nOffset 1 gives 50, and any negative
                    // nOffset clamps to 51.
                    Position = Length - nOffset - 1;
                    break;
            }
            return 0;
        }

        public override void Flush()
        {
            throw new NotSupportedException("This method is not supported on a fix-size stream.");
        }
    }
    #endregion
}
