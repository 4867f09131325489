/*
 * Models a 4-byte message header: a tag byte, a byte packing the version, reserved and
 * sequence_control bit fields, and a 16-bit length. It is exposed as a Stream, so Read serializes
 * the fields into a byte array and Write parses them back. StreamRead pulls exactly one header off
 * a DataReader. StreamWrite builds a header for a payload, prepends it and sends the whole message
 * through a DataWriter. Position and Seek keep their own position, but Read and Write always start
 * from the given offset and do not use it.
 */
using Windows.Foundation;
using Windows.System.Threading;
using Windows.Storage.Streams;

using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading.Tasks;

namespace IrisClientMetro
{
    public class TLVHeader : Stream
    {
        /// <summary>
        /// Wire size of the header: 1 tag byte, 1 packed byte and 2 length bytes, matching Length.
        /// </summary>
        public const int SIZE = 4;
        public byte tag;
        /// <summary>
        /// Packed bits: bits 0–3 hold version, bits 4–6 reserved, bit 7 sequence_control.
        /// </summary>
        private byte Data;
        public ushort len;

        public byte version
        {
            get { return Convert.ToByte(Data & 0x0F); }
            // Keeps the high nibble and replaces the low one; for Data 0xA5, setting version 3
            // gives 0xA3. Values above 15 lose their high bits.
            set { Data = Convert.ToByte((Data & 0xF0) | (value & 0x0F)); }
        }

        public byte reserved
        {
            get { return Convert.ToByte((Data & 0x70) >> 4); }
            // Mask 0x8F keeps bit 7 and the version nibble, so only bits 4–6 change; value is
            // limited to 0–7.
            set { Data = Convert.ToByte((Data & 0x8F) | ((value & 0x07) << 4)); }
        }

        public byte sequence_control
        {
            get { return Convert.ToByte((Data & 0x80) >> 7); }
            // Only bit 0 of value is used, and it is placed in bit 7.
            set { Data = Convert.ToByte((Data & 0x7F) | ((value & 0x01) << 7)); }
        }

        private long m_nPosition;
        protected long m_nInternalPos;

        //
        // Constructor
        //
        public TLVHeader()
            : base()
        {
            this.m_nPosition = 0;
        }

        //nLength is read only.
        public override long Length
        {
            get
            {
                return 4;
            }
        }
        //nPosition can be changed.
        public override long Position
        {
            get
            {
                return this.m_nPosition;
            }
            set
            {
                // Clamps into 0..Length-1, so any value of 4 or more becomes 3 and negatives
                // become 0.
                if (value < 0) this.m_nPosition = 0;
                else if (value >= this.Length) this.m_nPosition = this.Length - 1;
                else this.m_nPosition = value;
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
        /// Copies tag, then the packed byte, then len into buffer starting at nOffset, stopping at
        /// the first field that would pass nOffset+nCount, and returns the bytes written; with
        /// nCount 3 only tag and the packed byte fit, and 2 is returned.
        /// </summary>
        public override int Read(byte[] buffer, int nOffset, int nCount)
        {
            int nOldOffset = nOffset;
            int current = nOffset;
            int end = current + nCount;
            byte[] val = null;
            for (int i = 0; i < 3; i++)
            {
                switch (i)
                {
                    case 0:
                        val = new byte[1];
                        val[0] = this.tag;
                        break;
                    case 1:
                        val = new byte[1];
                        val[0] = this.Data;
                        break;
                    case 2:
                        // BitConverter uses the machine's byte order for the two length bytes.
                        val = BitConverter.GetBytes(this.len);
                        break;
                }

                if (current + val.Length > end) break;
                Array.Copy(val, 0, buffer, current, val.Length);
                current += val.Length;
                
            }
            return current - nOldOffset;
        }

        /// <summary>
        /// Mirror of Read: fills tag, the packed byte and len in that order from buffer, leaving
        /// unchanged any field that doesn't fully fit within nCount.
        /// </summary>
        public override void Write(byte[] buffer, int nOffset, int nCount)
        {
            int current = nOffset;
            int end = current + nCount;
            int length = 0;
            for (int i = 0; i < 3; i++)
            {
                switch (i)
                {
                    case 0:
                    case 1:
                        length = 1;
                        break;
                    case 2:
                        length = 2;
                        break;
                }
                byte[] val = null;
                if (current + length > end)
                    break;
                val = new byte[length];
                Array.Copy(buffer, current, val, 0, length);
                current += length;

                switch (i)
                {
                    case 0:
                        this.tag = val[0];
                        break;
                    case 1:
                        this.Data = val[0];
                        break;
                    case 2:
                        // Decoded with the same machine byte order that Read used, so a header
                        // produced by Read round-trips through Write on the same machine.
                        this.len = BitConverter.ToUInt16(val, 0);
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
                    this.Position = nOffset;
                    break;
                case SeekOrigin.Current:
                    this.Position = this.Position + nOffset;
                    break;
                case SeekOrigin.End:
                    // From End, an offset of 0 lands on the last byte (3) because Length-0-1 is
                    // used; Position then clamps the result. The method returns 0 whatever the new
                    // position is.
                    this.Position = (this.Length - nOffset) - 1;
                    break;
            }
            return 0;
        }

        public override void Flush()
        {
        }

        /// <summary>
        /// Waits for exactly SIZE bytes; returns null if reader is null or fewer bytes arrive, such
        /// as when the stream ends.
        /// </summary>
        public static async Task<TLVHeader> StreamRead(DataReader reader)
        {
            TLVHeader recvTL = null;
            if (reader != null)
            {
                var size = await reader.LoadAsync(TLVHeader.SIZE);
                if (size == TLVHeader.SIZE)
                {
                    var buffer = new byte[size];
                    reader.ReadBytes(buffer);
                    recvTL = new TLVHeader();
                    recvTL.Write(buffer, 0, buffer.Length);
                }
            }
            return recvTL;
        }

        /// <summary>
        /// Builds a header with the TLV tag, the message type in the version nibble and nSize as
        /// the length. It prepends that header to the first nSize bytes of btBuffer, logs the bytes
        /// and writes them.
        /// </summary>
        public static async Task<uint> StreamWrite(DataWriter writer, byte[] btBuffer, int nSize,
            TLVTAG type, MSG_TYPE msgType = MSG_TYPE.MSG_TYPE_ACK,
            AsyncOperationCompletedHandler<uint> delegateOp = null)
        {
            uint nByTeStored = 0;
            if (writer != null)
            {
                TLVHeader tl = new TLVHeader();
                tl.tag = (byte)type;
                tl.version = (byte)msgType;
                tl.len = (ushort)(nSize);
                // Header bytes go at 0–3 and the payload follows at offset 4, so a 10-byte payload
                // gives a 14-byte message.
                byte[] strMsg = new byte[nSize + tl.Length];
                tl.Read(strMsg, 0, (int)tl.Length);
                Array.Copy(btBuffer, 0, strMsg, (int)tl.Length, nSize);
                App.logManager.Dump(LogManager.LogLevel.LOG_LEVEL_DEBUG, strMsg);
                writer.WriteBytes(strMsg);
                // With a callback, StoreAsync is started, its completion goes to delegateOp and
                // the method returns 0 at once. Without one it awaits the store and returns the
                // byte count, or 0 after logging if the store throws.
                if (delegateOp != null)
                {
                    var dwso = writer.StoreAsync();
                    dwso.Completed = delegateOp;
                }
                else
                {
                    try
                    {
                        nByTeStored = await writer.StoreAsync();
                    }
                    catch (Exception e)
                    {
                        App.logManager.LogException(LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("TLV write error"), e);
                    }
                }
            }
            return nByTeStored;
        }
    }
}
