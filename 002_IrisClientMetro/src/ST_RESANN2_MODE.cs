/*
 * Presents a fixed 52-byte message block as a Stream: the one-byte State, SubMode and ToolBar
 * fields come first, followed by a 49-byte Ext array. Read serialises the fields in that order
 * starting from Position, while Write parses them from the start of the caller's buffer without
 * consulting or moving Position. The Position setter keeps the value between 0 and Length - 1, and
 * Seek assigns through that setter.
 */
using System;
using System.IO;

namespace IrisClientMetro
{

    public class ST_RESANN2_MODE : Stream
    {
        /// <summary>
        /// 1 + 1 + 1 + 49 (Ext) = 52 bytes.
        /// </summary>
        public const int SIZE = 52;
        public byte State;
        public byte SubMode;
        public byte ToolBar;
        public byte[] Ext;

        private long m_nPosition;

        // VALUES USED TO CONTROL WHERE MESSAGE BLOCK CAN BE READ/WRITTEN
        protected long m_nInternalStartPos;     // WHERE TO START READING/WRITING MESSAGE BLOCK ASSUMING SEEK POS==0
        protected long m_nInternalPos;     // WHERE TO NEXT READ/WRITE MESSAGE BLOCK ASSUMING SEEK POS==0
        protected long m_nInternalEndPos;       // WHERE TO STOP READING/WRITING MESSAGE BLOCK ASSUMING SEEK POS==0

        public ST_RESANN2_MODE()
        {
            m_nPosition = 0;
            // Write copies Ext.Length bytes, so giving Ext another length changes how many bytes
            // Write consumes.
            Ext = new byte[49];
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
                    // The value is clamped to the last byte index, so setting Position to 52
                    // yields 51.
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
            // START WITH STARTING POSITION AND ADVANCE UP TO END OF ST_RESANN2_MODE STRUCTURE

            int nStart = nOffset;
            // Read starts at the current position and advances it by the bytes returned.
            int nCur = nStart;
            // Counts how many bytes of the layout to skip before copying begins; it is drawn down
            // field by field.
            long nSkip = m_nPosition;
            int nEnd = nCur + nCount;     // nEND IS EXCLUSIVE, WILL WRONG IF WE PASS THIS VALUE
            Byte[] b = null;

            for (int i = 0; i < 4; i++)
            {
                switch (i)
                {
                    case 0:
                        b = new Byte[1];
                        b[0] = State;
                        break;
                    case 1:
                        b = new Byte[1];
                        b[0] = SubMode;
                        break;
                    case 2:
                        b = new Byte[1];
                        b[0] = ToolBar;
                        break;
                    case 3:
                        b = Ext;
                        break;
                }
                // Whole fields before the position are skipped. For example, at Position 2, State
                // and SubMode are passed over, and then ToolBar plus all 49 Ext bytes are copied,
                // returning 50 when nCount allows it.
                if (nSkip >= b.Length)
                {
                    nSkip -= b.Length;
                    continue;
                }
                // Fields are never split at the end of the buffer. At Position 0 with nCount 10,
                // the three single bytes are copied, Ext (49) does not fit, and the read returns
                // 3.
                if (nCur + (int)(b.Length - nSkip) > nEnd)
                {
                    break;
                }
                Array.Copy(b, (int)nSkip, buffer, nCur, (int)(b.Length - nSkip));
                nCur += (int)(b.Length - nSkip);
                nSkip = 0;
            }

            // The field is advanced directly, bypassing the setter's clamp. After a full read from
            // 0 it holds 52, and the next Read skips every field and returns 0.
            m_nPosition += nCur - nStart;
            return nCur - nStart;
        }

        public override void Write(byte[] buffer, int nOffset, int nCount)
        {
            // Parsing starts at nOffset in layout order whatever Position is, and stops at the
            // first field that does not fit. With nCount 2, only State and SubMode are set.
            int nCur = nOffset;
            int nEnd = nCur + nCount;
            int nDataLength = 0;
            Byte[] b = null;

            for (int i = 0; i < 4; i++)
            {
                switch (i)
                {
                    case 0:
                    case 1:
                    case 2:
                        nDataLength = 1;
                        break;
                    case 3:
                        nDataLength = Ext.Length;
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
                        State = b[0];
                        break;
                    case 1:
                        SubMode = b[0];
                        break;
                    case 2:
                        ToolBar = b[0];
                        break;
                    case 3:
                        Array.Copy(b, 0, Ext, 0, nDataLength);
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
