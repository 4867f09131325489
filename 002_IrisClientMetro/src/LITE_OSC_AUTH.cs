/*
 * Builds an extended lite authentication request: the same twelve fields as LITE_AUTH, followed by
 * a 4-byte passcode, 257-byte osDomain and osAcct arrays, a 65-byte osPwd and a 20-byte
 * personalCode. v2 changes only Length: true gives header + 76 bytes, the LITE_AUTH size, and
 * false gives header + 679 bytes including the extra fields. Read always walks all seventeen
 * fields in order, with numbers high byte first, and stops at the first field that would pass
 * nCount bytes from nOffset, so nCount alone decides how much is written.
 */
using System;

namespace IrisClientMetro
{
    public class LITE_OSC_AUTH : HDR
    {
        /// <summary>
        /// 679 = 76 for the shared fields + passcode 4 + osDomain 257 + osAcct 257 + osPwd 65 +
        /// personalCode 20.
        /// </summary>
        private const int SIZE = 76+603;
        const int SIZE_v2 = 76;
        /// <summary>
        /// v2 defaults to false, so Length covers the longer layout until a caller sets it.
        /// </summary>
        public bool v2;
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

        public UInt32 passcode;       /* pin-code                                                */
        public byte[] osDomain;       /* os domain name for os authentication                    */
        public byte[] osAcct;         /* os login name for os authentication                     */
        public byte[] osPwd;          /* os password for os authentication                       */
        public byte[] personalCode;

        public LITE_OSC_AUTH()
        {
            v2 = false;
            sha1_auth = new byte[20];
            req_video_res = new REQ_VIDEO_RES();
            small_screen_res = new REQ_VIDEO_RES();
            // The 32-byte name matches LITE_AUTH, so the first 76 bytes after the header line up
            // with that message.
            name = new byte[AUTH.MAX_DEV_NAME_SIZE+1];

            osDomain = new byte[257];
            Array.Clear(osDomain, 0, 257);

            osAcct = new byte[257];
            Array.Clear(osAcct, 0, 257);

            osPwd = new byte[65];
            Array.Clear(osPwd, 0, 65);

            personalCode = new byte[20];
            Array.Clear(personalCode, 0, 20);
        }

        public override long Length
        {
            get
            {
                // Length depends on v2, but Read does not. A caller that passes nCount = Length
                // (80) gets the header and only the first twelve fields written.
                return (v2 ? (base.Length + SIZE_v2) : (base.Length + SIZE));
            }
        }

        public override Int32 Read(byte[] buffer, Int32 nOffset, Int32 nCount)
        {
            Int32 nRetOffset = nOffset;
            nRetOffset += base.Read(buffer, nOffset, nCount);
            // The limit comes from nCount alone; e.g. with nCount equal to header + 679, all
            // seventeen fields are written.
            Int32 nPeeledLength = (nOffset + nCount);
            byte[] target = null;
            for (Int32 i = 0; i < 17; ++i)
            {
                switch (i)
                {
                    case 0:
                        target = sha1_auth;
                        break;
                    case 1:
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
                        // Field 11 ends the 76-byte part; every field after it belongs only to the
                        // longer layout.
                        target = name;
                        break;
                    case 12:
                        // The passcode follows the name as a 4-byte value, high byte first.
                        target = BitConverter.GetBytes(passcode);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);
                        break;
                    case 13:
                        // The text arrays are copied whole, unused zero bytes included, so each
                        // takes its full size in the buffer.
                        target = osDomain;
                        break;
                    case 14:
                        target = osAcct;
                        break;
                    case 15:
                        target = osPwd;
                        break;
                    case 16:
                        target = personalCode;
                        break;
                }

                // If osPwd does not fit, neither it nor personalCode is written.
                if ((nRetOffset + target.Length) > nPeeledLength)
                    break;
                Array.Copy(target, 0, buffer, nRetOffset, target.Length);
                nRetOffset += target.Length;
            }

            // The count includes the header bytes.
            return (nRetOffset - nOffset);
        }
    }
}
