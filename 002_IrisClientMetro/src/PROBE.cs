/*
 * Builds the probe message. After the base header, Read writes a 4-byte version and a 2-byte
 * dev_id, both high byte first, then feat_flag and one reserved byte. Length is the header plus 8
 * bytes. Read stops at the first field that would pass nCount bytes from nOffset and returns the
 * bytes written.
 */
using System;

namespace IrisClientMetro
{
    public class PROBE : HDR
    {
        /// <summary>
        /// 4 + 2 + 1 + 1 = 8.
        /// </summary>
        const int SIZE = 8;

        public uint version;      // the version of IRIS
        public ushort dev_id;       // device id of client
        public byte feat_flag;     // features that want to use is compressed in flag. 
        public byte[] res1;

        public PROBE()
        {
            res1 = new byte[1];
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
            for (Int32 i = 0; i < 4; ++i)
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
                        target = new byte[1];
                        target[0] = feat_flag; 
                        break;
                    case 3:
                        // This copy of res1 has the 1-byte length set in the constructor, which
                        // counts toward SIZE.
                        target = new byte[res1.Length];
                        Array.Copy(res1, 0, target, 0, res1.Length);
                        break;
                }

                // E.g. nCount = header bytes + 6 writes version and dev_id only.
                if ((nRetOffset + target.Length) > nPeeledLength)
                    break;
                Array.Copy(target, 0, buffer, nRetOffset, target.Length);
                nRetOffset += target.Length;
            }

            return (nRetOffset - nOffset);
        }

    }
}
