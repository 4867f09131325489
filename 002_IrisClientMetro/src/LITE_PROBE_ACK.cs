/*
 * Holds the server's reply to a lite probe: oem_id, dev_id, max_enc_level, pw_requested, a 64-byte
 * servername, a 16-byte srv_uid, signature, a 32-byte plugin_bitmap, netdev_type and a 6-byte
 * phyaddr, 132 bytes after the base header. Write parses these from a buffer: the base parses its
 * part first, and the fields are then read from base.Length bytes past nOffset. Read serializes
 * them in the same order. Multi-byte numbers are high byte first in the buffer. Both methods stop
 * at the first field that would end past nOffset + nCount.
 */
using System;

namespace IrisClientMetro
{
    public class LITE_PROBE_ACK : HDR
    {
        /// <summary>
        /// 4 + 2 + 1 + 1 + 64 + 16 + 4 + 32 + 2 + 6 = 132.
        /// </summary>
        public const int SIZE = 132;
        public const int servernameLen = 64;
        public uint oem_id;
        public ushort dev_id;
        public byte max_enc_level;
        public byte pw_requested;
        public byte[] servername;
        public byte[] srv_uid;
        public uint signature;
        public byte[] plugin_bitmap;
        public ushort netdev_type;
        public byte[] phyaddr;

        public LITE_PROBE_ACK()
        {
            servername = new byte[servernameLen];
            srv_uid = new byte[16];
            plugin_bitmap = new byte[32];
            phyaddr = new byte[6];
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
            for (Int32 i = 0; i < 10; ++i)
            {
                switch (i)
                {
                    case 0:
                        target = BitConverter.GetBytes(oem_id);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);
                        break;
                    case 1:
                        target = BitConverter.GetBytes(dev_id);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);
                        break;
                    case 2:
                        target = new byte[1]; target[0] = max_enc_level;
                        break;
                    case 3:
                        target = new byte[1]; target[0] = pw_requested;
                        break;
                    case 4:
                        // Arrays go into the buffer whole, so their lengths must match the parts
                        // of SIZE.
                        target = servername;
                        break;
                    case 5:
                        target = srv_uid;
                        break;
                    case 6:
                        target = BitConverter.GetBytes(signature);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);
                        break;
                    case 7:
                        target = plugin_bitmap;
                        break;
                    case 8:
                        target = BitConverter.GetBytes(netdev_type);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);
                        break;
                    case 9:
                        target = phyaddr;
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
        /// Fills the fields from buffer. The first switch picks each field's byte count by index
        /// and the second stores its value, so both switches must list the fields in the same
        /// order.
        /// </summary>
        public override void Write(byte[] buffer, Int32 nOffset, Int32 nCount)
        {
            base.Write(buffer, nOffset, nCount);

            Int32 nPos = (nOffset + (Int32)base.Length);
            Int32 nMaxLen = (nOffset + nCount);
            Int32 nLen = 0;

            byte[] temp = null;
            for (Int32 i = 0; i < 10; ++i)
            {
                // Indexes are grouped by width: 0 and 6 are 4-byte words, 1 and 8 are 2-byte, 2
                // and 3 are single bytes, and the rest take their array lengths.
                switch (i)
                {
                    case 0:
                    case 6:
                        nLen = 4;
                        break;
                    case 1:
                    case 8:       
                        nLen = 2;
                        break;
                    case 2:
                    case 3:
                        nLen = 1;
                        break;         
                    case 4:
                        nLen = servername.Length;
                        break;
                    case 5:
                        nLen = srv_uid.Length;
                        break;
                    case 7:
                        nLen = plugin_bitmap.Length;
                        break;
                    case 9:
                        nLen = phyaddr.Length;
                        break;
                }

                // Short input stops here; e.g. nCount = base.Length + 72 parses through servername
                // (4 + 2 + 1 + 1 + 64) and leaves srv_uid and every later field unchanged.
                if ((nPos + nLen) > nMaxLen)
                    break;

                temp = new byte[nLen];
                Array.Copy(buffer, nPos, temp, 0, nLen);
                nPos += nLen;

                switch (i)
                {
                    case 0:
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(temp);
                        oem_id = BitConverter.ToUInt32(temp, 0);
                        break;
                    case 1:
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(temp);
                        dev_id = BitConverter.ToUInt16(temp, 0);
                        break;
                    case 2:
                        max_enc_level = temp[0];
                        break;
                    case 3:
                        pw_requested = temp[0];
                        break;
                    case 4:
                        // The bytes are copied into the existing array, so servername keeps its
                        // 64-byte size.
                        Array.Copy(temp, 0, servername, 0, nLen);
                        break;
                    case 5:
                        Array.Copy(temp, 0, srv_uid, 0, nLen);
                        break;
                    case 6:
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(temp);
                        signature = BitConverter.ToUInt32(temp, 0);
                        break;
                    case 7:
                        Array.Copy(temp, 0, plugin_bitmap, 0, nLen);
                        break;
                    // Here netdev_type and phyaddr come after plugin_bitmap, whereas
                    // EXTENDED_PAYLOAD places them right after srv_uid.
                    case 8:
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(temp);
                        netdev_type = BitConverter.ToUInt16(temp, 0);
                        break;
                    case 9:
                        Array.Copy(temp, 0, phyaddr, 0, nLen);
                        break;
                }
            }
        }
    }
}
