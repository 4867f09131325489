/*
 * Holds audio stream parameters and sample packets: AudioFormat fills its three fields from 8
 * bytes of a buffer, high byte first, and AudioParamWrapper pairs one format with one package.
 */
using System;

namespace IrisClientMetro
{
    /// <summary>
    /// Both members are allocated in the constructor, so they are non-null until a caller replaces
    /// them.
    /// </summary>
    public class AudioParamWrapper
    {
        public AudioFormat format;
        public AudioPackage package;

        public AudioParamWrapper()
        {
            format = new AudioFormat();
            package = new AudioPackage();
        }
    }

    public class AudioFormat
    {
        /// <summary>
        /// 8 = a 4-byte sample, a 2-byte bitspersample and a 2-byte framesize.
        /// </summary>
        public const int SIZE = 8;
	    public uint sample;
        public ushort bitspersample;
        public ushort framesize;

        /// <summary>
        /// Reads from buffer into the fields; a field that would end past nOffset + nCount stops
        /// the loop, and it and later fields keep their previous values.
        /// </summary>
        public void Write(byte[] buffer, Int32 nOffset, Int32 nCount)
        {
            Int32 nPos = nOffset;

            Int32 nMaxLen = (nPos + nCount);
            Int32 nLen = 0;

            byte[] temp = null;
            for (Int32 i = 0; i < 3; ++i)
            {
                switch (i)
                {
                    case 0:
                        nLen = 4;
                        break;
                    case 1:
                    case 2:
                        nLen = 2;
                        break;
                }

                if ((nPos + nLen) > nMaxLen)
                    break;

                temp = new byte[nLen];
                Array.Copy(buffer, nPos, temp, 0, nLen);
                nPos += nLen;

                switch (i)
                {
                    case 0:
                        // Bytes arrive high byte first, so they are reversed on little-endian
                        // hosts before conversion; e.g. 00 00 AC 44 gives sample = 44100.
                        if (System.BitConverter.IsLittleEndian)
                            Array.Reverse(temp);
                        sample = System.BitConverter.ToUInt32(temp, 0);
                        break;
                    case 1:
                        if (System.BitConverter.IsLittleEndian)
                            Array.Reverse(temp);
                        bitspersample = System.BitConverter.ToUInt16(temp, 0);
                        break;
                    case 2:
                        if (System.BitConverter.IsLittleEndian)
                            Array.Reverse(temp);
                        framesize = System.BitConverter.ToUInt16(temp, 0);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// data is not allocated here and stays null until set.
    /// </summary>
    public class AudioPackage
    {
	    public uint size;
        public uint timestamp;
        public byte[] data;
    }
}
