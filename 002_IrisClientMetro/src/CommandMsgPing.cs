/*
 * Packs and unpacks a ping body after the shared header: six uint fields, two ushort fields and a
 * 32-byte reserve, 60 bytes in all. Read emits the header and then the fields into a buffer. Write
 * lets the base parse the header before filling the fields from what follows. The field order in
 * both methods' switch blocks defines the wire layout and must match.
 */
using System;
using System.Linq;
using System.Text;

namespace IrisClientMetro
{
    #region Command Definations used to communicate with iPad9 server
    public class CommandMsgPing : CommandMsgHdr // size == 64
    {
        /// <summary>
        /// Body size is 6×4 + 2×2 + 32 = 60 bytes, while Length reports 64 for the whole message.
        /// </summary>
        public const int SIZE = 60;

        // These are passed
        public uint wparam;
        public uint lparam;
        // These are replied
        public uint latency;
        public uint time;
        public uint size;
        public uint fps; // server -> client
        public ushort bandwidth;    // client<->server, kb
        public ushort abwSignature;
        public byte[] res;

        public CommandMsgPing()
        {
            // The 32 reserved bytes pad the body to 60. Read emits the array whole, so changing
            // its length changes the layout.
            res = new byte[32];
        }

        public override long Length
        {
            get
            {
                return 64;
            }
        }

        /// <summary>
        /// Returns the bytes written, including the header. Body fields stop at the first one that
        /// exceeds nCount. For example, nCount 26 writes the six uints (24 bytes) and bandwidth
        /// (2), stops before abwSignature, and returns the header bytes plus 26.
        /// </summary>
        public override int Read(Byte[] buffer, int nOffset, int nCount)
        {
            int nHalf = nOffset;
            int nEnd = nHalf + base.Read(buffer, nOffset, nCount);
            int nBufferEnd = nEnd + nCount;
            Byte[] bytes = null;

            for (int i = 0; i < 9; i++)
            {
                switch (i)
                {
                    case 0: bytes = BitConverter.GetBytes(wparam); break;
                    case 1: bytes = BitConverter.GetBytes(lparam); break;
                    case 2: bytes = BitConverter.GetBytes(latency); break;
                    case 3: bytes = BitConverter.GetBytes(time); break;
                    case 4: bytes = BitConverter.GetBytes(size); break;
                    case 5: bytes = BitConverter.GetBytes(fps); break;
                    // ushort values serialize to 2 bytes each, in host byte order.
                    case 6: bytes = BitConverter.GetBytes(bandwidth); break;
                    case 7: bytes = BitConverter.GetBytes(abwSignature); break;
                    case 8: bytes = res; break;
                }

                if (nEnd + bytes.Length > nBufferEnd)
                    break;

                Array.Copy(bytes, 0, buffer, nEnd, bytes.Length);
                nEnd += bytes.Length;
            }

            return nEnd - nHalf;
        }

        /// <summary>
        /// Fills fields from the bytes after the header, within nCount bytes; fields beyond that
        /// limit keep their prior values.
        /// </summary>
        public override void Write(Byte[] buffer, int nOffset, int nCount)
        {
            base.Write(buffer, nOffset, nCount);

            // from now on,  write specific data
            int nHalf = nOffset + (int)base.Length;
            int nEnd = nHalf + nCount;
            int byteToRead = 0;
            Byte[] bytes = null;

            for (int i = 0; i < 9; i++)
            {
                switch (i)
                {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                        byteToRead = 4;
                        break;
                    case 6:
                    case 7:
                        byteToRead = 2;
                        break;
                    case 8:
                        // Uses the existing array's length, so the size of the incoming reserve is
                        // fixed by the constructor.
                        byteToRead = res.Length;
                        break;
                };

                if (nHalf + byteToRead > nEnd)
                    break;

                bytes = new Byte[byteToRead];
                // Assumes buffer extends to nHalf + byteToRead; only nCount is checked.
                Array.Copy(buffer, nHalf, bytes, 0, byteToRead);

                nHalf += byteToRead;

                switch (i)
                {
                    case 0: wparam = BitConverter.ToUInt32(bytes, 0); break;
                    case 1: lparam = BitConverter.ToUInt32(bytes, 0); break;
                    case 2: latency = BitConverter.ToUInt32(bytes, 0); break;
                    case 3: time = BitConverter.ToUInt32(bytes, 0); break;
                    case 4: size = BitConverter.ToUInt32(bytes, 0); break;
                    case 5: fps = BitConverter.ToUInt32(bytes, 0); break;
                    case 6: bandwidth = BitConverter.ToUInt16(bytes, 0); break;
                    case 7: abwSignature = BitConverter.ToUInt16(bytes, 0); break;
                    case 8: Array.Copy(bytes, 0, res, 0, byteToRead); break;
                }
            }
        }
    }
    #endregion
}
