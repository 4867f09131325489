/*
 * Builds the lite probe message. After the base header, Read writes version, dev_id, feat_flag,
 * one reserved byte, signature, a 20-byte sha1_username and oem_id, with numbers high byte first.
 * Length is the header plus 36 bytes. Read stops at the first field that would pass nCount bytes
 * from nOffset and returns the bytes it wrote.
 */
using System;

namespace IrisClientMetro
{
    public class LITE_PROBE : HDR
    {
        /// <summary>
        /// 4 + 2 + 1 + 1 + 4 + 20 + 4 = 36.
        /// </summary>
        const int SIZE = 36;
        public uint version;      // the version of IRIS
        public ushort dev_id;       // device id of client
        public byte feat_flag;     // features that want to use is compressed in flag. 
        public byte[] res1;
        public uint signature;
        public byte[] sha1_username;
        public uint oem_id;

        public LITE_PROBE()
        {
            res1 = new byte[1];
            sha1_username = new byte[20];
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
                        target = BitConverter.GetBytes(version);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);
                        break;
                    case 1:
                        target = BitConverter.GetBytes(dev_id);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);
                        break;
                    case 2:
                        target = new byte[1]; target[0] = feat_flag;
                        break;
                    case 3:
                        target = res1;
                        break;
                    case 4:
                        target = BitConverter.GetBytes(signature);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);
                        break;
                    case 5:
                        // sha1_username is written as is, so it must stay 20 bytes for SIZE to
                        // match.
                        target = sha1_username;

                        break;
                    case 6:
                        target = BitConverter.GetBytes(oem_id);
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(target);
                        break;
                }

                // A field past the limit is dropped along with all later ones, and the return
                // value then falls short of Length.
                if ((nRetOffset + target.Length) > nPeeledLength)
                    break;
                Array.Copy(target, 0, buffer, nRetOffset, target.Length);
                nRetOffset += target.Length;
            }

            return (nRetOffset - nOffset);
        }
    }
}
