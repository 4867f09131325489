/*
 * Serializes and parses a 60-byte message body that follows a header handled by CommandMsgHdr.
 * Read writes the header and then the fields into a buffer. Write lets the base parse the header,
 * then fills the fields from the bytes after it. Both methods walk the same fixed field order, so
 * their switch blocks must stay in step.
 */
using System;
using System.Text;

namespace IrisClientMetro
{
    #region Command Definations used to communicate with iPad9 server
    public class CommandBMMsg : CommandMsgHdr // size == 64
    {
        /// <summary>
        /// Counts the body only, 4+4+4+1+47 bytes, while Length reports 64 for the whole message.
        /// </summary>
        public const int SIZE = 60;

        public uint timestamp;
        public uint timestampRes;                                       // resolution of timestamp
        public uint latency;
        public byte rssiCtrlAgr;
        public byte[] res;

        public CommandBMMsg()
        {
            res = new byte[47];
        }

        public override long Length
        {
            get
            {
                return 64;
            }
        }

        /// <summary>
        /// Returns the bytes written, header included. nCount bounds only the body, measured from
        /// where the header ended, and the loop stops at the first field that won't fit. For
        /// example, nCount 13 writes the three uints and rssiCtrlAgr, skips res, and returns the
        /// header bytes plus 13.
        /// </summary>
        public override int Read(Byte[] buffer, int nOffset, int nCount)
        {
            int nHalf = nOffset;
            int nEnd = nHalf + base.Read(buffer, nOffset, nCount);
            int nBufferEnd = nEnd + nCount;
            Byte[] bytes = null;

            for (int i = 0; i < 5; i++)
            {
                switch (i)
                {
                    // BitConverter follows the host's byte order.
                    case 0: bytes = BitConverter.GetBytes(timestamp); break;
                    case 1: bytes = BitConverter.GetBytes(timestampRes); break;
                    case 2: bytes = BitConverter.GetBytes(latency); break;
                    case 3: bytes = new Byte[1]; bytes[0] = rssiCtrlAgr; break;
                    case 4: bytes = res; break;
                }


                if (nEnd + bytes.Length > nBufferEnd)
                    break;

                Array.Copy(bytes, 0, buffer, nEnd, bytes.Length);
                nEnd += bytes.Length;
            }

            return nEnd - nHalf;
        }

        /// <summary>
        /// Reads at most nCount bytes, starting after the header. Fields past that limit keep their
        /// old values, so nCount 12 fills only the three uints.
        /// </summary>
        public override void Write(Byte[] buffer, int nOffset, int nCount)
        {
            base.Write(buffer, nOffset, nCount);
            int nHalf = nOffset + (int)base.Length;
            int nEnd = nHalf + nCount;
            int byteToRead = 0;
            Byte[] bytes = null;

            for (int i = 0; i < 5; i++)
            {
                switch (i)
                {
                    case 0:
                    case 1:
                    case 2:
                        byteToRead = 4;
                        break;
                    case 3: byteToRead = 1; break;
                    case 4: byteToRead = res.Length; break;
                }

                if (nHalf + byteToRead > nEnd)
                    break;

                bytes = new Byte[byteToRead];
                Array.Copy(buffer, nHalf, bytes, 0, byteToRead);

                nHalf += byteToRead;

                switch (i)
                {
                    case 0: timestamp = BitConverter.ToUInt32(bytes, 0); break;
                    case 1: timestampRes = BitConverter.ToUInt32(bytes, 0); break;
                    case 2: latency = BitConverter.ToUInt32(bytes, 0); break;
                    case 3: rssiCtrlAgr = bytes[0]; break;
                    case 4: Array.Copy(bytes, 0, res, 0, byteToRead); break;
                }
            }
        }
    }
    #endregion
}
