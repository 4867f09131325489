/*
 * Builds the client's authentication request. After the base header, Read lays ten fields into a
 * caller's byte array in a fixed order, with multi-byte numbers written most significant byte
 * first. Length reports the header size plus the 196 bytes those fields take. Read writes field by
 * field and stops at the first field that would pass nCount bytes from nOffset, so a short buffer
 * gets a prefix of the message and no error is raised.
 */
using System;

namespace IrisClientMetro
{
    public class AUTH:HDR
    {
        /// <summary>
        /// These constants are one less than the name and cmdline array sizes (32 and 128) set in
        /// the constructor; LITE_AUTH and LITE_OSC_AUTH size their name arrays as MAX_DEV_NAME_SIZE
        /// + 1.
        /// </summary>
        public const int MAX_DEV_NAME_SIZE = 31;
        public const int MAX_CMDLINE_SIZE = 127;
        /// <summary>
        /// 196 = password 20 + width 2 + height 2 + two 4-byte feature words + dev_id 2 +
        /// using_srv_res 1 + reserve 1 + name 32 + cmdline 128; Length is right only while the
        /// arrays keep these sizes.
        /// </summary>
        const int SIZE = 196;
        public byte[] password;
        public REQ_VIDEO_RES req_video_res;
        public uint cli_feat_opt;
        public uint cli_feat_must;
        public ushort dev_id;
        public byte using_srv_res;
        public byte[] reserve;
        public byte[] name;
        public byte[] cmdline;

        public AUTH() 
        {
            req_video_res = new REQ_VIDEO_RES();
            password = new byte[20];
            reserve = new byte[1];
            name = new byte[32];
            cmdline = new byte[128];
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
            // This end limit applies to every field, and the header's bytes count against nCount
            // too, since nRetOffset already sits past them.
            Int32 nPeeledLength = (nOffset + nCount);
            byte[] target = null;
            for (Int32 i = 0; i < 10; ++i)
            {
                switch (i)
                {
                    case 0:
                        target = password;
                        break;
                    case 1:
                        target = BitConverter.GetBytes(req_video_res.w);
                        // GetBytes gives host order, so reversing on little-endian hosts puts the
                        // high byte first; e.g. w = 1280 (0x0500) is written 05 00.
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);
                        break;
                    case 2:
                        target = BitConverter.GetBytes(req_video_res.h);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target); 
                        break;
                    case 3:
                        target = BitConverter.GetBytes(cli_feat_opt);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);
                        break;
                    case 4:
                        target = BitConverter.GetBytes(cli_feat_must);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);
                        break;
                    case 5:
                        target = BitConverter.GetBytes(dev_id);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target); 
                        break;
                    case 6:
                        target = new byte[1];
                        target[0] = using_srv_res;
                        break;
                    case 7:
                        target = reserve;
                        break;
                    case 8:
                        target = name;
                        break;
                    case 9:
                        target = cmdline;
                        break;
                }

                // A field that does not fully fit ends the loop; earlier fields stay written and
                // the return value counts only them.
                if ((nRetOffset + target.Length) > nPeeledLength)
                    break;
                Array.Copy(target, 0, buffer, nRetOffset, target.Length);
                nRetOffset += target.Length;
            }

            // Bytes written are the header plus whole fields, e.g. header + 196 when nCount is at
            // least Length.
            return (nRetOffset - nOffset);
        }

    }
}
