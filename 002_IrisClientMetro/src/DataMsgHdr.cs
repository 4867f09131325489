/*
 * Serializes and parses a fixed 24-byte message header by overriding Stream. Read writes the
 * public fields into a caller's byte array in a fixed order, and Write fills the fields from a
 * byte array in the same order and widths. Multi-byte fields go through BitConverter, so they use
 * the platform's byte order. Neither Read nor Write uses Position: both start at the offset they
 * are given and stop at the first field that would run past the count. DataPacket derives from
 * this class and reuses these methods for the header it writes ahead of its payload.
 */
using System;
using System.IO;
using System.Text;

namespace IrisClientMetro
{
    public class DataMsgHdr : Stream
    {
        /// <summary>
        /// Total size of header plus payload; DataPacket reports this as its Length and sizes its
        /// payload as 1460 - 24 = 1436 bytes.
        /// </summary>
        public const int MAX_DATAPACKET_LEN = 1460;

        // Public Data
        public const int SIZE = 24;
        /// <summary>
        /// Fields are listed in wire order, and their widths 1+1+2+1+1+2+4+4+4+2+2 add up to SIZE,
        /// 24.
        /// </summary>
        public byte checksum;
        public byte reserve2;
        public ushort pluginId;
        public byte fmt;
        public byte reserve3;
        public ushort trans;
        public uint timestamp;
        public UInt32 totalpkt;
        public UInt32 indexpkt;
        public ushort length;
        public byte[] reserve;

        // Private Data
        private long m_nPosition;
        public DataMsgHdr()
        {
            m_nPosition = 0;
            reserve2 = 0;
            reserve3 = 0;
            // reserve stays two bytes long: Write copies exactly two bytes into it, and Read emits
            // it as the last field.
            reserve = new byte[2];
        }
        // Overriding Public Methods
        public override long Length
        {
            get { return SIZE; }
        }

        /// <summary>
        /// Out-of-range values are clamped into 0..Length-1, so 30 becomes 23 and -5 becomes 0;
        /// because Length is virtual, a DataPacket clamps to 1459 instead.
        /// </summary>
        public override long Position
        {
            get { return m_nPosition; }
            set
            {
                if (value < 0)
                    m_nPosition = 0;
                else if (value >= Length)
                    m_nPosition = Length-1;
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
        /// Emits fields one at a time from buffer[nOffset] and returns the bytes written. With
        /// nCount 7, checksum, reserve2, pluginId, fmt and reserve3 fill 6 bytes, trans would need
        /// 8, so the loop stops and returns 6.
        /// </summary>
        public override int Read(byte[] buffer, int nOffset, int nCount)
        {
            int nBegin = nOffset;
            int nWritten = nBegin;
            int nWrittenLimit = nWritten + nCount;
            Byte[] pbtBuffer = null;

            for (int i = 0; i < 11; i++)
            {
                switch (i)
                {
                    case 0:
                        pbtBuffer = new byte[1];
                        pbtBuffer[0] = checksum;
                        break;
                    case 1:
                        pbtBuffer = new byte[1];
                        pbtBuffer[0] = reserve2;
                        break;
                    case 2:
                        // BitConverter.GetBytes returns 2 bytes for a ushort and 4 for a uint, in
                        // the platform's byte order.
                        pbtBuffer = BitConverter.GetBytes(pluginId);
                        break;
                    case 3:
                        pbtBuffer = new byte[1];
                        pbtBuffer[0] = fmt;
                        break;
                    case 4:
                        pbtBuffer = new byte[1];
                        pbtBuffer[0] = reserve3;
                        break;
                    case 5:
                        pbtBuffer = BitConverter.GetBytes(trans);
                        break;
                    case 6:
                        pbtBuffer = BitConverter.GetBytes(timestamp);
                        break;
                    case 7:
                        pbtBuffer = BitConverter.GetBytes(totalpkt);
                        break;
                    case 8:
                        pbtBuffer = BitConverter.GetBytes(indexpkt);
                        break;
                    case 9:
                        pbtBuffer = BitConverter.GetBytes(length);
                        break;
                    case 10:
                        // Step 10 copies reserve into the two-byte array left by step 9, so the
                        // emitted width is that array's length.
                        Array.Copy(reserve, pbtBuffer, reserve.Length);
                        break;
                }
                // A field that doesn't fit whole is never partly written; every later field is
                // skipped as well.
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
        /// Reads fields from buffer[nOffset] in the order Read emits them. With nCount 10, fields 0
        /// to 5 use 8 bytes and timestamp needs 4 more, so the loop stops and timestamp and every
        /// later field keep their old values.
        /// </summary>
        public override void Write(byte[] buffer, int nOffset, int nCount)
        {
            int nBegin = nOffset;
            int nReadLimit = nBegin + nCount;
            int nRead = 0;
            Byte[] pbtBuffer = null;

            for (int i = 0; i < 11; i++)
            {
                switch (i)
                {
                    case 0:
                    case 1:
                    case 3:
                    case 4:
                        nRead = 1;
                        break;
                    case 2:
                    case 5:
                    case 9:
                        nRead = 2;
                        break;
                    case 6:
                    case 7:
                    case 8:
                        nRead = 4;
                        break;
                    case 10:
                        nRead = 2;
                        break;
                }
                // Fields parsed before the stop stay updated, so a short buffer leaves the header
                // half old and half new.
                if (nBegin + nRead > nReadLimit)
                {
                    break;
                }
                pbtBuffer = new byte[nRead];
                Array.Copy(buffer, nBegin, pbtBuffer, 0, nRead);
                nBegin += nRead;
                switch (i)
                {
                    case 0:
                        checksum = pbtBuffer[0];
                        break;
                    case 1:
                        reserve2 = pbtBuffer[0];
                        break;
                    case 2:
                        pluginId = BitConverter.ToUInt16(pbtBuffer, 0);
                        break;
                    case 3:
                        fmt = pbtBuffer[0];
                        break;
                    case 4:
                        reserve3 = pbtBuffer[0];
                        break;
                    case 5:
                        trans = BitConverter.ToUInt16(pbtBuffer, 0);
                        break;
                    case 6:
                        timestamp = BitConverter.ToUInt32(pbtBuffer, 0);
                        break;
                    case 7:
                        totalpkt = BitConverter.ToUInt32(pbtBuffer, 0);
                        break;
                    case 8:
                        indexpkt = BitConverter.ToUInt32(pbtBuffer, 0);
                        break;
                    case 9:
                        length = BitConverter.ToUInt16(pbtBuffer, 0);
                        break;
                    case 10:
                        Array.Copy(pbtBuffer, reserve, reserve.Length);
                        break;
                }
            }
        }
        /// <summary>
        /// The header's size is fixed by its field layout, so changing the length is refused.
        /// </summary>
        public override void SetLength(long nLength)
        {
            throw new NotSupportedException("This method is not supported on a fix-size stream.");
        }
        /// <summary>
        /// Moves Position through its clamping setter and returns 0 whatever the result. For
        /// SeekOrigin.End with nOffset 0, Position becomes 24 - 0 - 1 = 23.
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
        {
        }
    }
}
