/*
 * Presents a fixed 52-byte response block as a Stream: a 16-bit pluginId, two 32-bit feature words
 * and a 42-byte Ext array. Read builds the whole image with BitConverter in the platform's byte
 * order and copies it out from Position. Write parses only the three numeric fields, from the
 * start of the caller's buffer; it leaves Ext and Position unchanged. Position is clamped to the
 * range 0 to Length - 1 through its setter.
 */
using System;
using System.IO;

namespace IrisClientMetro
{

    public class ST_RES_AUTH : Stream
    {
        /// <summary>
        /// 2 (pluginId) + 4 + 4 (feature words) + 42 (Ext) = 52 bytes.
        /// </summary>
        public const int SIZE = 52;
        public ushort pluginId;
        public uint cli_feat_opt;
        public uint cli_feat_must;
        public byte[] Ext;

        private long m_nPosition;

        // VALUES USED TO CONTROL WHERE MESSAGE BLOCK CAN BE READ/WRITTEN
        protected long m_nInternalStartPos;     // WHERE TO START READING/WRITING MESSAGE BLOCK ASSUMING SEEK POS==0
        protected long m_nInternalPos;     // WHERE TO NEXT READ/WRITE MESSAGE BLOCK ASSUMING SEEK POS==0
        protected long m_nInternalEndPos;       // WHERE TO STOP READING/WRITING MESSAGE BLOCK ASSUMING SEEK POS==0

        public ST_RES_AUTH()
        {
            m_nPosition = 0;
            Ext = new byte[42];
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
                }
                else if (value >= Length)
                {
                    // The value is clamped to the last byte index, so Position never equals Length
                    // through this setter.
                    m_nPosition = (Length - 1);
                }
                else
                {
                    m_nPosition = value;
                }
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

        // READ FUNCTIONS FOR STREAM
        public override int Read(byte[] buffer, int nOffset, int nCount)
        {
            // START WITH STARTING POSITION AND ADVANCE UP TO END OF ST_RES_AUTH STRUCTURE

            // The whole structure is laid out first, then copied out starting at Position.
            int nCur = 0;
            Byte[] b = null;
            // The full image is rebuilt on every call, so a Read always reflects the current field
            // values.
            Byte[] data = new Byte[SIZE];

            // BitConverter lays out the numbers in the platform's byte order
            // (BitConverter.IsLittleEndian), filling bytes 0-1, 2-5 and 6-9.
            for (int i = 0; i < 3; i++)
            {
                switch (i)
                {
                    case 0:
                        b = System.BitConverter.GetBytes(pluginId);
                        break;
                    case 1:
                        b = System.BitConverter.GetBytes(cli_feat_opt);
                        break;
                    case 2:
                        b = System.BitConverter.GetBytes(cli_feat_must);
                        break;
                }
                Array.Copy(b, 0, data, nCur, b.Length);
                nCur += b.Length;
            }

            // Ext follows the feature words; bytes are then copied from Position onward.
            Array.Copy(Ext, 0, data, nCur, Math.Min(Ext.Length, SIZE - nCur));
            // Returns at most the bytes left after Position and never a negative count. At
            // Position 50 with nCount 10, 2 bytes are copied. The field is advanced directly, so
            // after a full read it holds 52 and the next Read returns 0.
            int nRead = (int)Math.Max(0L, Math.Min(nCount, SIZE - m_nPosition));
            Array.Copy(data, (int)m_nPosition, buffer, nOffset, nRead);
            m_nPosition += nRead;
            return nRead;
        }

        public override void Write(byte[] buffer, int nOffset, int nCount)
        {
            // Parsing starts at nOffset regardless of Position and stops at the first field that
            // does not fit. With nCount 6, pluginId and cli_feat_opt are set and cli_feat_must is
            // left unchanged.
            int nCur = nOffset;
            int nEnd = nCur + nCount;
            int nDataLength = 0;
            Byte[] b = null;

            for (int i = 0; i < 3; i++)
            {
                switch (i)
                {
                    case 0:
                        nDataLength = 2;
                        break;
                    case 1:
                    case 2:
                        nDataLength = 4;
                        break;
                }
                // cannot finish this write
                if (nCur + nDataLength > nEnd)
                {
                    break;
                }
                b = new Byte[nDataLength];
                Array.Copy(buffer, nCur, b, 0, nDataLength);
                nCur += nDataLength;
                switch (i)
                {
                    case 0:
                        pluginId = System.BitConverter.ToUInt16(b, 0);
                        break;
                    case 1:
                        cli_feat_opt = System.BitConverter.ToUInt32(b, 0);
                        break;
                    case 2:
                        cli_feat_must = System.BitConverter.ToUInt32(b, 0);
                        break;
                }
            }
        }

        public override void SetLength(long nLength)
        {
            throw new NotSupportedException("This method is not supported on a fix-size stream.");
        }

        public override long Seek(long nOffset, System.IO.SeekOrigin origin)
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
                    // Counts back from the last byte: an offset of 0 gives 51. Seek returns 0 in
                    // every case.
                    Position = (Length - nOffset - 1);
                    break;
            }

            return 0;
        }

        public override void Flush()
        {
        }

    }
}
