/*
 * Lays out a 64-byte command message as a Stream: CommandMsgHdr holds a 4-byte header of two
 * UInt16 fields, and CommandMsg adds two UInt32 fields and a 52-byte block to fill the rest. Read
 * serializes the fields into the caller's buffer and Write parses them back out; each copies only
 * whole fields that fit in the given count, and neither uses nor moves Position. CommandMsg runs
 * the header's Read or Write first and continues after it, so the byte order of fields is
 * pluginId, msgType, wparam, lparam, res, each encoded in BitConverter's platform byte order.
 */
using System;
using System.Text;
using System.IO; 


namespace IrisClientMetro
{
    /// <summary>
    /// Implements the function of sending command data as HID IN report.
    /// </summary> 
    public class CommandMsgHdr : Stream
    {
        /// <summary>
        /// Equals the header's 4 bytes plus CommandMsg's 60-byte body.
        /// </summary>
        public const int MAX_COMMAND_MSG_SIZE = 64;
        public const int SIZE = 4;
        public UInt16 pluginId;    // h("2t")=25714, d("25714")
        public UInt16 msgType;     // 0x0000=COMMAND_HID_MSG

        /// <summary>
        /// Kept within 0 to Length - 1 by the Position setter.
        /// </summary>
        private long m_nPosition; 
        protected long m_nInternalPos; 

        public CommandMsgHdr()
        {
            m_nPosition = 0;
        }

        public override long Length
        {
            get { return SIZE;  }
        }

        public override long Position
        {
            get {  return m_nPosition; }
            set {
                // Out-of-range values are clamped instead of rejected: -5 becomes 0, and 9 on the
                // 4-byte header becomes 3.
                if (value < 0)
                {
                    m_nPosition = 0;
                }
                else if (value >= Length)
                {
                    m_nPosition = Length - 1;
                }
                else
                {
                    m_nPosition = value;
                }
            }
        }

        public override bool CanSeek
        {
            get {  return false; }
        }

        public override bool CanRead
        {
            get {  return true; }
        }

        public override bool CanWrite
        {
            get { return true ; }
        }

        public override int Read(byte[] buffer, int nOffset, int nCount)
        {
            // Copies pluginId then msgType, two bytes each, into buffer from nOffset, stopping at
            // the first field that would pass nOffset + nCount; with nCount 3 only pluginId is
            // copied and 2 is returned.
            int nOffsetBegin = nOffset;
            int nCurr = nOffsetBegin;
            int nOffsetEnd = nCurr + nCount;

            byte[] contents = null;

            for (int idx = 0; idx < 2; idx++)
            {
                switch (idx)
                {
                    case 0: contents = BitConverter.GetBytes(pluginId); break;
                    case 1: contents = BitConverter.GetBytes(msgType); break;
                }

                if( nCurr + contents.Length <= nOffsetEnd)
                {
                    Array.Copy(contents, 0, buffer, nCurr, contents.Length);
                    nCurr += contents.Length;
                }
                else
                {
                    break;
                }
            }

            // return read count
            return nCurr - nOffsetBegin;
        }

        public override void Write(byte[] buffer, int nOffset, int nCount)
        {
            // Reads pluginId then msgType from consecutive byte pairs at nOffset; a field whose
            // two bytes do not fit in nCount keeps its previous value.
            int nOffsetCurr = nOffset;
            int nOffsetEnd = nOffsetCurr + nCount;

            byte[] contents = new byte[2];

            for (int idx = 0; idx < 2; idx++)
            {
                if (nOffsetCurr + 2 > nOffsetEnd)
                {
                    break;
                }

                Array.Copy(buffer, nOffsetCurr, contents, 0, 2);
                nOffsetCurr += 2;
                switch (idx)
                {
                    case 0: this.pluginId = (BitConverter.ToUInt16(contents, 0)); break;
                    case 1: this.msgType = (BitConverter.ToUInt16(contents, 0)); break;
                }
            }
        }

        public override void SetLength(long nLength)
        {
            throw new NotSupportedException("This method is not supported on a fix-size stream.");
        }

        public override long Seek(long nOffset, SeekOrigin origin)
        {
            // Every case goes through the clamping setter; End counts back from the last byte, so
            // offset 0 from End lands on Length - 1.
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
        }
    };

    public class CommandMsg : CommandMsgHdr
    {
        // wparam of CMD_DESKTOP_TYPE_CLIENT_DISCONNECT.
        public enum DISCONNECTREASON
        {
            DISCONNECT_DISCONNECT
        }

        /// <summary>
        /// Hides the header's SIZE; the body is 4 + 4 + 52 bytes for wparam, lparam and res.
        /// </summary>
        public const int SIZE = 60;
        public UInt32 wparam;
        public UInt32 lparam;

        public byte[] res;

        public CommandMsg()
        {
            wparam = 0;
            lparam = 0;
            // 52 bytes fills the body after the two 4-byte fields; Read and Write copy res whole
            // or not at all.
            res = new byte[52];
        }

        public override long Length
        {
            // Header 4 plus body 60; this is also the bound the Position setter clamps to.
            get {  return 64;   }
        }
 
        public override int Read(byte[] buffer, int nOffset, int nCount)
        {
            int nOffsetBegin = nOffset;
            // The header is copied first and nCurr continues right after its bytes: with nCount 64
            // the header gives 4, wparam and lparam 8 and res 52, for 64; with nCount 20 res does
            // not fit and 12 is returned.
            int nCurr = nOffsetBegin + base.Read(buffer, nOffset, nCount);
            int nOffsetEnd = nOffsetBegin + nCount;

            byte[] contents = null;

            for (int idx = 0; idx < 3; idx++)
            {
                switch (idx)
                {
                    case 0: contents = BitConverter.GetBytes(wparam); break;
                    case 1: contents = BitConverter.GetBytes(lparam); break;
                    case 2: contents = res;  break;
                }

                if (nCurr + contents.Length <= nOffsetEnd)
                {
                    Array.Copy(contents, 0, buffer, nCurr, contents.Length);
                    nCurr += contents.Length;
                }
                else
                {
                    break;
                }
            }

            // return read count
            return nCurr - nOffsetBegin;
        }
 
        public override void Write(byte[] buffer, int nOffset, int nCount)
        {
            base.Write(buffer, nOffset, nCount);

            // base.Length calls the header's getter non-virtually, so body parsing starts 4 bytes
            // after nOffset.
            int nOffsetCurr = nOffset + (int)base.Length;
            int nOffsetEnd = nOffset + nCount;

            int nCount2 = 0;
            byte[] contents = null;
            for (int idx = 0; idx < 3; idx++)
            {
                switch(idx)
                {
                    case 0:
                    case 1: nCount2 = 4; break;
                    case 2: nCount2 = res.Length; break;
                }

                // A field that does not fit in the remaining count ends parsing, and it and every
                // later field keep their values; res needs all 52 bytes.
                if (nOffsetCurr + nCount2 > nOffsetEnd)
                {
                    break;
                }

                contents = new byte[nCount2];
                Array.Copy(buffer, nOffsetCurr, contents, 0, nCount2);
                nOffsetCurr += nCount2;
                switch (idx)
                {
                    case 0: this.wparam = (BitConverter.ToUInt32(contents, 0)); break;
                    case 1: this.lparam = (BitConverter.ToUInt32(contents, 0)); break;
                    case 2: Array.Copy(contents, 0, res, 0, nCount2); break;
                }
            }
        }
    }
}
