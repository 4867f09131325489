/*
 * Holds a control message as three unsigned 32-bit fields, type, wparam and lparam, and exposes it
 * as a 12-byte Stream that cannot seek. Read packs the fields in that order with BitConverter, and
 * Write unpacks them the same way, so the two calls mirror each other. No position is kept, so
 * each Read or Write call starts again at type. Only whole 4-byte fields are copied, and a buffer
 * that is too short stops after the last complete field.
 */
namespace IrisClientMetro
{
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;
    using MetroHelpers;
    using Windows.Storage.Streams;
    using Windows.Networking.Sockets;
    using Windows.Networking;

    public class ControlMsg : Stream
    {
        /// <summary>
        /// Three 4-byte fields give 12, the same value that Length returns.
        /// </summary>
        public const int SIZE = 12;
        public UInt32 type;
        public UInt32 wparam;
        public UInt32 lparam;

        public ControlMsg()
        {
        }

        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return false;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return true;
            }
        }

        public override void Flush()
        {
        }

        public override long Seek(long nOffset, SeekOrigin origin)
        {
            throw new NotSupportedException("This method is not supported on a fix-size stream.");
        }

        public override void SetLength(long nLength)
        {
            throw new NotSupportedException("This method is not supported on a fix-size stream.");
        }

        public override long Length
        {
            get
            {
                return 12;
            }
        }

        /// <summary>
        /// Returns the number of bytes copied. For example, an nCount of 8 copies type and wparam,
        /// skips lparam and returns 8. Calling it again returns the same bytes, starting from type.
        /// </summary>
        public override int Read(byte[] buffer, int nOffset, int nCount)
        {
            int nPos = nOffset;
            int nBegin = nPos;
            int nEnd = nBegin + nCount;
            byte[] sizet = null;

            for (int i = 0; i < 3; i++)
            {
                switch (i)
                {
                    case 0:
                    {
                        sizet = BitConverter.GetBytes(type);
                    }
                    break;

                    case 1:
                    {
                        sizet = BitConverter.GetBytes(wparam);
                        break;
                    }

                    case 2:
                    {
                        sizet = BitConverter.GetBytes(lparam);
                        break;
                    }
                }

                // Stops here rather than write part of a field past nOffset + nCount.
                if (nBegin + sizet.Length > nEnd)
                {
                    break;
                }

                Array.Copy(sizet, 0, buffer, nBegin, sizet.Length);
                nBegin += sizet.Length;
            }

            return (nBegin - nPos);
        }

        /// <summary>
        /// The getter always returns -1 and the setter ignores its value, so Read and Write never
        /// depend on it.
        /// </summary>
        public override long Position
        {
            get
            {
                return -1;
            }

            set
            {
            }
        }

        /// <summary>
        /// Fields that are not reached keep their earlier values. For example, an nCount of 5 sets
        /// only type, and the fifth byte is ignored.
        /// </summary>
        public override void Write(byte[] buffer, int nOffset, int nCount)
        {
            int nPos = nOffset;
            int nEnd = nPos + nCount;
            int nSize = 0;
            byte[] value = null;

            for (int i = 0; i < 3; i++)
            {
                switch (i)
                {
                    case 0:
                    case 1:
                    case 2:
                        nSize = 4;
                        break;
                }

                if (nPos + nSize > nEnd)
                {
                    break;
                }

                // One 4-byte scratch array is reused for every field.
                if (value == null)
                {
                    value = new byte[nSize];
                }
                else if (value.Length < nSize)
                {
                    Array.Resize(ref value, nSize);
                }

                Array.Copy(buffer, nPos, value, 0, nSize);
                nPos += nSize;

                switch (i)
                {
                    case 0:
                    {
                        // BitConverter uses the machine's byte order, the same as in Read, so
                        // bytes that Read produces come back unchanged through Write.
                        type = BitConverter.ToUInt32(value, 0);
                        break;
                    }

                    case 1:
                    {
                        wparam = BitConverter.ToUInt32(value, 0);
                        break;
                    }

                    case 2:
                    {
                        lparam = BitConverter.ToUInt32(value, 0);
                        break;
                    }
                }
            }
        }
    }
}
