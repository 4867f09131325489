/*
 * Carries the server's answer to authentication: after the base header come accept, a reserved
 * byte, dev_id, a 20-byte session_id and four 4-byte server words, 40 bytes in all. Write parses
 * these from a received buffer: the base header parses first, and the fields are then read from
 * base.Length bytes past nOffset, with numbers taken high byte first. Read serializes the same
 * fields back in the same order. Both methods stop at the first field that would pass nCount bytes
 * from nOffset, so fields beyond a short buffer are skipped and no error is raised.
 */
using System;

namespace IrisClientMetro
{
    public class FOR_AUTH:HDR
    {
        /// <summary>
        /// 1 + 1 + 2 + 20 + 4 × 4 = 40.
        /// </summary>
        const int SIZE  = 40;
        public byte accept;
        public byte[] res1;     
        public ushort dev_id;
        public byte[] session_id;
        public uint serv_feat;
        public uint serv_ver_ms;
        public uint serv_ver_ls;
        public uint serv_res;

        public FOR_AUTH() 
        {
            res1 = new byte[1];
            session_id = new byte[20];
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
            for (Int32 i = 0; i < 8; ++i)
            {
                switch (i)
                {
                    case 0:
                        // A single byte is wrapped in a one-element array so every case leaves
                        // target as an array for the shared copy below.
                        target = new byte[1];
                        target[0] = accept;
                        break;
                    case 1:
                        target = res1;
                        break;
                    case 2:
                        // GetBytes is host order; the reverse on little-endian hosts gives the
                        // high-byte-first wire order.
                        target = BitConverter.GetBytes(dev_id);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target); 
                        break;
                    case 3:
                        target = session_id;
                        break;
                    case 4:
                        target = BitConverter.GetBytes(serv_feat);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target); 
                        break;
                    case 5:
                        target = BitConverter.GetBytes(serv_ver_ms);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);
                        break;
                    case 6:
                        target = BitConverter.GetBytes(serv_ver_ls);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);
                        break;
                    case 7:
                        target = BitConverter.GetBytes(serv_res);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);                        
                        break;
                }

                // Fields that would pass nCount bytes from nOffset are dropped, together with every
                // field after them.
                if ((nRetOffset + target.Length) > nPeeledLength)
                    break;
                Array.Copy(target, 0, buffer, nRetOffset, target.Length);
                nRetOffset += target.Length;
            }

            // Counts the header bytes plus all fields that fit.
            return (nRetOffset - nOffset);
        }

        /// <summary>
        /// Parses the reply fields that follow the header. Each field is taken only if it ends
        /// within nCount bytes of nOffset.
        /// </summary>
        public override void Write(byte[] buffer, Int32 nOffset, Int32 nCount)
        {
            base.Write(buffer, nOffset, nCount);

            // Parsing of this class's fields begins right after the header's base.Length bytes.
            Int32 nPos = (nOffset + (Int32)base.Length);
            Int32 nMaxLen = (nOffset + nCount);
            Int32 nLen = 0;
            Int32 nEndPos;

            byte[] temp = null;
            for (Int32 i = 0; i < 8; ++i)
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
                        nLen = 2;
                        break;
                    case 3:
                        nLen = session_id.Length;
                        break;
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        nLen = 4;
                        break;    
                }

                nEndPos = (nPos + nLen);
                if (nEndPos <= nOffset)
                    continue;

                // nCount includes the header; with nCount = Length the last field ends exactly at
                // nMaxLen, so all eight fields are taken.
                if (nEndPos > nMaxLen)
                    break;

                temp = new byte[nLen];
                Array.Copy(buffer, nPos, temp, 0, nLen);
                // nPos advances only after a field is taken, so after a break the later fields
                // hold whatever values they had before.
                nPos += nLen;

                switch (i)
                {
                    case 0:
                        // accept is stored as the raw byte; nothing in this class interprets it.
                        accept = temp[0];
                        break;
                    case 1:
                        Array.Copy(temp, 0, res1, 0, nLen);
                        break;
                    case 2:
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(temp);    
                        dev_id = BitConverter.ToUInt16(temp, 0);
                        break;
                    case 3:
                        Array.Copy(temp, 0, session_id, 0, nLen);
                        break;
                    case 4:
                        // Each 4-byte word is reversed on little-endian hosts before conversion;
                        // e.g. 00 00 01 00 becomes 256.
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(temp);
                        serv_feat = BitConverter.ToUInt32(temp, 0);
                        break;
                    case 5:
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(temp);
                        serv_ver_ms = BitConverter.ToUInt32(temp, 0);
                        break;
                    case 6:
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(temp);
                        serv_ver_ls = BitConverter.ToUInt32(temp, 0);
                        break;
                    case 7:
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(temp);
                        serv_res = BitConverter.ToUInt32(temp, 0);
                        break;                    
                }
            }

        }

    }
}
