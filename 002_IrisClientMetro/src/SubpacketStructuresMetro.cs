/*
 * Byte encodings for a 4-byte type/size header and for FOR_PROBE's fields, written as Stream
 * subclasses. Read serializes the public fields into a caller's byte array, and Write parses them
 * back. Unlike the ST_RESANN2 records, multi-byte numbers are big-endian: each is reversed on
 * little-endian hosts after BitConverter. FOR_PROBE extends HDR, so its Read and Write first
 * handle the header through the base class, then the probe fields right after it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace IrisClientMetro
{
    #region Subpacket Structs
    /// <summary>
    /// HDR
    /// </summary>
    public class HDR : Stream
    {
        /// <summary>
        /// Two big-endian ushorts: type at offsets 0 to 1 and size at 2 to 3.
        /// </summary>
        public const int SIZE = 4;

        public ushort type;
        public ushort size;

        private long m_nPosition;

        protected long m_nInternalStartPos;
        protected long m_nInternalPos;
        protected long m_nInternalEndPos;

        public HDR()
        {
            m_nPosition = 0;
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
        /// Writes type then size, each reversed to big-endian on little-endian hosts, so type
        /// 0x0102 becomes bytes 01 02. A count under 4 stops after type and returns 2, and a count
        /// under 2 writes nothing and returns 0.
        /// </summary>
        public override int Read(byte[] buffer, int nOffset, int nCount)
        {
            int nStartPos = nOffset;
            int nCurrPos = nOffset;
            int nEndPos = nCurrPos + nCount;
            byte[] dataStream = null;
            for (int i = 0; i < 2; i++)
            {
                switch (i)
                {
                    case 0:
                        dataStream = BitConverter.GetBytes(type);
                        break;
                    case 1:
                        dataStream = BitConverter.GetBytes(size);
                        break;
                }
                if (BitConverter.IsLittleEndian && dataStream != null)
                    Array.Reverse(dataStream);

                if (nCurrPos + dataStream.Length > nEndPos) break;

                Array.Copy(dataStream, 0, buffer, nCurrPos, dataStream.Length);
                nCurrPos += dataStream.Length;
            }

            return nCurrPos - nStartPos;
        }
        /// <summary>
        /// Reads type and size back from big-endian bytes at nOffset. With nCount under 4, a field
        /// that doesn't fit keeps its old value. The one data array is reused because each pass
        /// overwrites both bytes before converting.
        /// </summary>
        public override void Write(byte[] buffer, int nOffset, int nCount)
        {
            int nStartPos = nOffset;
            int nCurrPos = nOffset;
            int nEndPos = nCurrPos + nCount;
            int nEndOfCurrVar;
            Byte[] data = new Byte[2];

            for (int i = 0; i < 2; i++)
            {
                nEndOfCurrVar = nCurrPos + 2;
                if (nEndOfCurrVar <= nStartPos) continue;
                if (nEndOfCurrVar > nEndPos) break;

                Array.Copy(buffer, nCurrPos, data, 0, 2);
                nCurrPos += 2;

                if (BitConverter.IsLittleEndian)
                    Array.Reverse(data);
                switch (i)
                {
                    case 0:
                        this.type = BitConverter.ToUInt16(data, 0);
                        break;
                    case 1:
                        this.size = BitConverter.ToUInt16(data, 0);
                        break;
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
        /// <summary>
        /// Does nothing, unlike the ST_RESANN2 records, whose Flush throws.
        /// </summary>
        public override void Flush()
        {
            return;
        }
    }

    /// <summary>
    /// FOR_PROBE
    /// </summary>
    public class FOR_PROBE : HDR
    {
        /// <summary>
        /// Size of the probe fields alone: 4 + 2 + 1 + 1 + 64 + 4 = 76. The new keyword hides
        /// HDR.SIZE, which still reads 4, and Length adds the two to get 80.
        /// </summary>
        public new const int SIZE = 4 + 2 + 1 + 1 + servernameLen * 1 + 4;
        /// <summary>
        /// Read and Write move servername.Length bytes, which equals this value unless the array is
        /// replaced.
        /// </summary>
        public const int servernameLen = 64;

        public UInt32 serv_feat;
        public UInt16 dev_id;
        public Byte feat_flag;
        public Byte[] res1;
        public Byte[] servername;
        public UInt32 extended_size;

        public FOR_PROBE()
        {
            res1 = new Byte[1];
            servername = new Byte[servernameLen];
        }

        /// <summary>
        /// Header plus probe fields, 4 + 76 = 80. HDR's Position setter calls this override, so
        /// positions clamp to 0 to 79.
        /// </summary>
        public override long Length
        {
            get { return base.Length + SIZE; }
        }

        /// <summary>
        /// Lets HDR.Read put the header at nOffset, then appends serv_feat at 4, dev_id at 8,
        /// feat_flag at 10, res1 at 11, servername at 12 to 75 and extended_size at 76 to 79, with
        /// numbers big-endian. The same whole-field cutoff applies: nCount 80 returns 80, and
        /// nCount 12 returns 12, stopping before servername.
        /// </summary>
        public override int Read(byte[] buffer, int nOffset, int nCount)
        {
            int nStartPos = nOffset;
            int nCurrPos = nStartPos + base.Read(buffer, nOffset, nCount);
            int nEndPos = nStartPos + nCount;
            byte[] dataStream = null;

            for (int i = 0; i < 6; i++)
            {
                switch (i)
                {
                    case 0:
                        dataStream = BitConverter.GetBytes(serv_feat);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(dataStream);
                        break;
                    case 1:
                        dataStream = BitConverter.GetBytes(dev_id);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(dataStream);
                        break;
                    case 2:
                        dataStream = new byte[1];
                        dataStream[0] = feat_flag;
                        break;
                    case 3:
                        dataStream = res1;
                        break;
                    case 4:
                        dataStream = servername;
                        break;
                    case 5:
                        dataStream = BitConverter.GetBytes(extended_size);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(dataStream);
                        break;
                }

                if (nCurrPos + dataStream.Length > nEndPos) break;

                Array.Copy(dataStream, 0, buffer, nCurrPos, dataStream.Length);
                nCurrPos += dataStream.Length;
            }

            return nCurrPos - nStartPos;
        }

        /// <summary>
        /// Parses the header through HDR.Write, then starts the probe fields at nOffset + 4
        /// whatever the header consumed. Numbers are reversed back from big-endian, while single
        /// bytes and servername are copied as is. With nCount 10, only serv_feat and dev_id are set
        /// beyond the header.
        /// </summary>
        public override void Write(byte[] buffer, int nOffset, int nCount)
        {
            base.Write(buffer, nOffset, nCount);

            // base.Length is HDR.Length, fixed at 4, not this object's 80.
            int nCurrPos = nOffset + (int)base.Length;
            int nEndPos = nOffset + nCount;
            int nSizeOfCurrVar = 0;
            Byte[] data = null;

            for (int i = 0; i < 6; i++)
            {
                switch (i)
                {
                    case 0: nSizeOfCurrVar = 4; break;
                    case 1: nSizeOfCurrVar = 2; break;
                    case 2: nSizeOfCurrVar = 1; break;
                    case 3: nSizeOfCurrVar = res1.Length; break;
                    case 4: nSizeOfCurrVar = servername.Length; break;
                    case 5: nSizeOfCurrVar = 4; break;
                }
                if (nCurrPos + nSizeOfCurrVar > nEndPos) break;

                data = new Byte[nSizeOfCurrVar];
                Array.Copy(buffer, nCurrPos, data, 0, nSizeOfCurrVar);
                nCurrPos += nSizeOfCurrVar;

                switch (i)
                {
                    case 0:
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(data);
                        serv_feat = BitConverter.ToUInt32(data, 0);
                        break;
                    case 1:
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(data);
                        dev_id = BitConverter.ToUInt16(data, 0);
                        break;
                    case 2: feat_flag = data[0]; break;
                    case 3: Array.Copy(data, 0, res1, 0, nSizeOfCurrVar); break;
                    case 4: Array.Copy(data, 0, servername, 0, nSizeOfCurrVar); break;
                    case 5:
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(data);
                        extended_size = BitConverter.ToUInt32(data, 0);
                        break;
                }

            }
        }
    }
    #endregion
}
