/*
 * Extends the FOR_PROBE message with 56 more bytes: a 16-byte srv_uid, a 2-byte netdev_type, a
 * 6-byte phyaddr and a 32-byte plugin_bitmap, in that order after the base fields. Read serializes
 * the base part and then these fields into a buffer, with numbers high byte first. Write does the
 * reverse: the base parses first, and then these fields are taken from the bytes right after
 * base.Length. Both stop at the first field that would run past nCount bytes from nOffset.
 */
using System;

namespace IrisClientMetro
{
    public class EXTENDED_PAYLOAD:FOR_PROBE
    {
        /// <summary>
        /// 16 + 2 + 6 + 32 = 56; the arrays must keep the sizes the constructor gives them for
        /// Length, Read and Write to agree.
        /// </summary>
        public const int SIZE = 56;
        public const int UidLen = 16;
        public byte[] srv_uid;
        public ushort netdev_type;
        public byte[] phyaddr;
        public byte[] plugin_bitmap;

        public EXTENDED_PAYLOAD()
        {
            srv_uid = new byte[UidLen];
            phyaddr = new byte[6];
            plugin_bitmap = new byte[32];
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
            // The limit is nCount bytes from nOffset. A field that would cross it stops the loop,
            // so it and every later field are left out.
            Int32 nPeeledLength = (nOffset + nCount);
            byte[] target = null;
            for (Int32 i = 0; i < 4; ++i)
            {
                switch (i)
                {
                    case 0:
                        target = new byte[srv_uid.Length];
                        Array.Copy(srv_uid, 0, target, 0, srv_uid.Length);
                        break;
                    case 1:
                        target = BitConverter.GetBytes(netdev_type);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target); 
                        break;
                    case 2:
                        target = new byte[phyaddr.Length];
                        Array.Copy(phyaddr, 0, target, 0, phyaddr.Length);
                        break;
                    case 3:
                        target = new byte[plugin_bitmap.Length];
                        Array.Copy(plugin_bitmap, 0, target, 0, plugin_bitmap.Length);
                        break;
                }

                if ((nRetOffset + target.Length) > nPeeledLength)
                    break;
                Array.Copy(target, 0, buffer, nRetOffset, target.Length);
                nRetOffset += target.Length;
            }

            return (nRetOffset - nOffset);
        }

        /// <summary>
        /// Fills the fields from buffer. The base parses first from nOffset, and this class's
        /// fields are taken to start base.Length bytes later; e.g. if base.Length is 40, srv_uid is
        /// read from nOffset + 40.
        /// </summary>
        public override void Write(byte[] buffer, Int32 nOffset, Int32 nCount)
        {
            base.Write(buffer, nOffset, nCount);

            Int32 nPos = nOffset + (Int32)base.Length;
            // nCount covers the base and the extension together, so parsing the full message needs
            // nCount of at least Length.
            Int32 nMaxLen = nOffset + nCount;
            Int32 nLen = 0;

            byte[] temp = null;
            for (Int32 i = 0; i < 4; ++i)
            {               
                switch (i)
                {
                    case 0:
                        nLen = srv_uid.Length;
                        break;
                    case 1:
                        nLen = 2;
                        break;
                    case 2:
                        nLen = phyaddr.Length;
                        break;
                    case 3:
                        nLen = plugin_bitmap.Length;
                        break;
                }

                // A field not wholly inside the limit ends parsing; it and every later field keep
                // their previous values.
                if ((nPos + nLen) > nMaxLen)
                    break;

                temp = new byte[nLen];
                Array.Copy(buffer, nPos, temp, 0, nLen);
                nPos += nLen;

                switch (i)
                {
                    case 0:
                        Array.Copy(temp, 0, srv_uid, 0, nLen);
                        break;
                    case 1:
                        // Wire order is high byte first, so the bytes are reversed on
                        // little-endian hosts before ToUInt16; e.g. 00 01 gives 1.
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(temp);

                        netdev_type = BitConverter.ToUInt16(temp, 0);
                        break;
                    case 2:
                        Array.Copy(temp, 0, phyaddr, 0, nLen);
                        break;
                    case 3:
                        Array.Copy(temp, 0, plugin_bitmap, 0, nLen);
                        break;
                }
            }
        }

    }
}
