/*
 * Adds a payload after the 64-byte header: Read writes the header and then all of data, and Write
 * parses the header and then fills data.
 */
using System;

namespace IrisClientMetro
{
    public class FileTransferPackage : FileTransferHdr
    {
        /// <summary>
        /// Left null by the constructor, so it must be assigned before Read or Write; data.Length
        /// sets how many payload bytes are copied, whatever nCount is.
        /// </summary>
        public Byte[] data;
        // Constructors
        public FileTransferPackage()
        {
        }

        // Overriding Public Methods
        public override long Length
        {
            get { return 0; }
        }

        public override int Read(byte[] buffer, int nOffset, int nCount)
        {
            int nBegin = nOffset;
            int nWritten = nBegin + base.Read(buffer, nOffset, nCount);
            Array.Copy(data, 0, buffer, nWritten, data.Length);
            nWritten += data.Length;
            return (nWritten - nBegin);
        }

        public override void Write(byte[] buffer, int nOffset, int nCount)
        {
            base.Write(buffer, nOffset, nCount);
            // The payload starts 64 bytes after nOffset.
            Array.Copy(buffer, nOffset + SIZE, data, 0, data.Length);
        }
    }
}
