/*
 * Builds the lite authentication request. After the base header, Read writes twelve fields: a
 * 20-byte sha1_auth, two width/height pairs, signature, two feature words, dev_id, two single
 * bytes and a 32-byte name. Multi-byte numbers are written high byte first. Length is the header
 * plus 76 bytes. Read stops at the first field that would pass nCount bytes from nOffset and
 * returns how many bytes it wrote, so a result below Length shows the buffer was short.
 */
using System;

namespace IrisClientMetro
{
    public class LITE_AUTH : HDR
    {
        /// <summary>
        /// 20 + 4 × 2 + 3 × 4 + 2 + 1 + 1 + 32 = 76.
        /// </summary>
        const int SIZE = 76;

        public byte[] sha1_auth;
        public REQ_VIDEO_RES req_video_res;
        public REQ_VIDEO_RES small_screen_res;        
        public uint signature;
        public uint cli_feat_opt;  // request features
        public uint cli_feat_must; // required features
        public ushort dev_id;       // device ID of client
        public byte using_srv_res;
        public byte option;
        public byte[] name;

        public LITE_AUTH()
        {
            sha1_auth = new byte[20];
            req_video_res = new REQ_VIDEO_RES();
            small_screen_res = new REQ_VIDEO_RES();
            // The name is 32 bytes, one more than AUTH.MAX_DEV_NAME_SIZE; Read copies the whole
            // array, so it must stay this size for Length to hold.
            name = new byte[AUTH.MAX_DEV_NAME_SIZE + 1];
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
            for (Int32 i = 0; i < 12; ++i)
            {
                switch (i)
                {
                    case 0:
                        // sha1_auth is written as is, so its 20-byte length counts toward SIZE.
                        target = sha1_auth;
                        break;
                    case 1:
                        // Each resolution is two ushorts of 2 bytes each, high byte first; e.g. h
                        // = 720 (0x02D0) is written 02 D0.
                        target = BitConverter.GetBytes(req_video_res.w);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);
                        break;
                    case 2:
                        target = BitConverter.GetBytes(req_video_res.h);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);
                        break;
                    case 3:
                        target = BitConverter.GetBytes(small_screen_res.w);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);
                        break;
                    case 4:
                        target = BitConverter.GetBytes(small_screen_res.h);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);
                        break;
                    case 5:
                        target = BitConverter.GetBytes(signature);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);
                        break;
                    case 6:
                        target = BitConverter.GetBytes(cli_feat_opt);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);
                        break;
                    case 7:
                        target = BitConverter.GetBytes(cli_feat_must);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);
                        break;
                    case 8:
                        target = BitConverter.GetBytes(dev_id);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target); 
                        break;
                    case 9:
                        target = new byte[1];
                        target[0] = using_srv_res;
                        break;
                    case 10:
                        target = new byte[1];
                        target[0] = option;
                        break;
                    case 11:
                        target = name;
                        break;
                }

                // Once a field does not fit, no field after it is written, even a shorter one that
                // would fit.
                if ((nRetOffset + target.Length) > nPeeledLength)
                    break;
                Array.Copy(target, 0, buffer, nRetOffset, target.Length);
                nRetOffset += target.Length;
            }

            // The returned count includes the header bytes.
            return (nRetOffset - nOffset);
        }
    }
}
