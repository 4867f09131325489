/*
 * Holds the server's reply to lite authentication: accept, three reserved bytes, signature and
 * four more 32-bit server words, 24 bytes after the base header. Write fills these fields from a
 * received buffer: the base parses its own part first, and the fields are then read from
 * base.Length bytes past nOffset, with each 4-byte value converted from high-byte-first order.
 * Read writes the same fields back in the same order. Both stop at the first field that would end
 * past nOffset + nCount: on parse, fields not reached keep their previous values, and on write
 * they are left out.
 */
using System;

namespace IrisClientMetro
{
    public class LITE_AUTH_ACK : HDR
    {
        /// <summary>
        /// 1 + 3 + 5 × 4 = 24.
        /// </summary>
        public const int SIZE = 24;
        public byte accept;
        public byte[] res1;
        public uint signature;
        public uint serv_feat;
        public uint serv_ver_ms;
        public uint serv_ver_ls;
        public uint serv_res;

        public LITE_AUTH_ACK()
        {
            // accept plus these three bytes take 4 bytes before signature.
            res1 = new byte[3];
        }

        public override long Length
        {
            get
            {
                return (base.Length + SIZE);
            }
        }

        public override Int32 Read(byte[] buffer, Int32 nOffset, Int32 nCount)
        {
            Int32 nRetOffset = nOffset;
            nRetOffset += base.Read(buffer, nOffset, nCount);
            Int32 nPeeledLength = (nOffset + nCount);
            byte[] target = null;
            for (Int32 i = 0; i < 7; ++i)
            {
                switch (i)
                {
                    case 0:
                        target = new byte[1];
                        target[0] = accept;
                        break;
                    case 1:
                        target = res1;
                        break;
                    case 2:
                        target = BitConverter.GetBytes(signature);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);
                        break;
                    case 3:
                        target = BitConverter.GetBytes(serv_feat);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);
                        break;
                    case 4:
                        target = BitConverter.GetBytes(serv_ver_ms);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);
                        break;
                    case 5:
                        target = BitConverter.GetBytes(serv_ver_ls);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);
                        break;
                    case 6:
                        target = BitConverter.GetBytes(serv_res);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);
                        break;
                }

                // This byte limit is shared with the header, since nRetOffset already includes its
                // bytes.
                if ((nRetOffset + target.Length) > nPeeledLength)
                    break;
                Array.Copy(target, 0, buffer, nRetOffset, target.Length);
                nRetOffset += target.Length;
            }

            return (nRetOffset - nOffset);
        }

        /// <summary>
        /// Parses from buffer; e.g. nCount = base.Length + 8 takes accept, res1 and signature and
        /// leaves serv_feat through serv_res unchanged.
        /// </summary>
        public override void Write(byte[] buffer, Int32 nOffset, Int32 nCount)
        {
            base.Write(buffer, nOffset, nCount);

            Int32 nPos = (nOffset + (Int32)base.Length);
            Int32 nMaxLen = (nOffset + nCount);
            Int32 nLen = 0;

            byte[] temp = null;
            for (Int32 i = 0; i < 7; ++i)
            {
                switch (i)
                {
                    case 0:
                        nLen = 1;
                        break;
                    case 1:
                        nLen = res1.Length;
                        break;
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                        nLen = 4;
                        break;
                }

                // A partial buffer ends parsing here; no exception is thrown for a short message.
                if ((nPos + nLen) > nMaxLen)
                    break;

                temp = new byte[nLen];
                Array.Copy(buffer, nPos, temp, 0, nLen);
                nPos += nLen;

                switch (i)
                {
                    case 0:
                        // accept is stored raw; nothing in this class interprets it.
                        accept = temp[0];
                        break;
                    case 1:
                        Array.Copy(temp, 0, res1, 0, nLen);
                        break;
                    case 2:
                        // Bytes arrive high byte first and are reversed on little-endian hosts
                        // before ToUInt32; e.g. 00 00 00 05 gives 5.
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(temp);
                        signature = BitConverter.ToUInt32(temp, 0);
                        break;
                    case 3:
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(temp);
                        serv_feat = BitConverter.ToUInt32(temp, 0);
                        break;
                    case 4:
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(temp);
                        serv_ver_ms = BitConverter.ToUInt32(temp, 0);
                        break;
                    case 5:
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(temp);
                        serv_ver_ls = BitConverter.ToUInt32(temp, 0);
                        break;
                    case 6:
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(temp);
                        serv_res = BitConverter.ToUInt32(temp, 0);
                        break;
                }
            }
        }
    }
}
