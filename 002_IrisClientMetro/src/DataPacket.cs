/*
 * Extends the 24-byte header with a payload array, so a packet of up to 1460 bytes can be
 * serialized and parsed as a whole. It adds helpers that merge two packets, append bytes, compute
 * an XOR checksum and unpack a file description from the payload. The header field length holds
 * header plus payload size and drives CheckSum, the + operator and AddData. CheckSum works by
 * serializing the packet through Read.
 */
using System;
using System.IO;
using System.Text;
using Windows.Foundation;
using Windows.Storage;

namespace IrisClientMetro
{
    public class DataPacket : DataMsgHdr
    {
        // fmt of a file sent by the client (IRIS.DataChannel.FMT_CLIENT_REQUEST).
        public enum DataMsgType
        {
            DATA_MSG_FILE = IRIS.DataChannel.FMT_CLIENT_REQUEST
        }

        public enum TransferType
        {
            TransMode_Cancel
        }

        // Public Data
        public const int SIZE = 1436;
        public Byte[] data;
        // Constructors
        public DataPacket()
        {
            // base.Length is a non-virtual call that gives 24, so data starts at 1460 - 24 = 1436
            // bytes, matching SIZE.
            data = new Byte[MAX_DATAPACKET_LEN - base.Length];
        }
        // Overriding Public Methods
        public override long Length
        {
            get { return DataMsgHdr.MAX_DATAPACKET_LEN; }
        }
        /// <summary>
        /// The header comes first, then payload bytes up to nCount in total. With nOffset 0 and
        /// nCount 100, 24 header bytes and 76 data bytes are written and 100 is returned; the
        /// payload part is capped at data.Length.
        /// </summary>
        public override int Read(byte[] buffer, int nOffset, int nCount)
        {
            int nBegin = nOffset;
            int nWritten = nBegin + base.Read(buffer, nOffset, nCount);
            if (nCount > (nWritten))
            {
                int nLeft = nCount - nWritten;
                if (nLeft > data.Length)
                {
                    nLeft = data.Length;
                }

                Array.Copy(data, 0, buffer, nWritten, nLeft);
                nWritten += nLeft;
            }

            return (nWritten - nBegin);
        }

        public override void Write(byte[] buffer, int nOffset, int nCount)
        {
            base.Write(buffer, nOffset, nCount);

            // The payload is taken from buffer index 24, counted from the start of buffer. With
            // nCount 100, 76 bytes go into data.
            int nWritten = (int)base.Length;
            if (nCount > base.Length)
            {
                int nLeft = nCount - (int)base.Length;
                if (nLeft > data.Length)
                {
                    nLeft = data.Length;
                }

                Array.Copy(buffer, nWritten, data, 0, nLeft);
            }
        }

        /// <summary>
        /// Serializes length bytes of the packet and XORs bytes 1 onward, leaving out byte 0, the
        /// checksum field itself. With length 0 or 1 it returns 0.
        /// </summary>
        public byte CheckSum()
        {
            byte check = 0;
            byte[] buffer = new byte[Math.Max(MAX_DATAPACKET_LEN, (int)this.length)];
            this.Read(buffer, 0, length);
            for (int i = 1; i < this.length; i++)
            {
                check ^= buffer[i];
            }
            return check;
        }

        public static DataPacket operator +(DataPacket packet1, DataPacket packet2)
        {
            DataPacket Addition = new DataPacket();

            // Header Copy
            Addition.timestamp = packet2.timestamp;
            // The packet indices are carried over only when packet2 directly follows packet1 in
            // the same series, for example indices 3 and 4 of 10. Otherwise they stay 0, as do
            // pluginId, fmt and trans.
            if (packet1.totalpkt == packet2.totalpkt && packet1.indexpkt == packet2.indexpkt - 1 )
            {
                Addition.indexpkt = packet2.indexpkt;
                Addition.totalpkt = packet2.totalpkt;
            }

            // Data Copy
            int pktlen1 = Math.Max(0, Math.Min(packet1.length - DataMsgHdr.SIZE, packet1.data.Length));
            int pktlen2 = Math.Max(0, Math.Min(packet2.length - DataMsgHdr.SIZE, packet2.data.Length));
            int pkttotallen = pktlen1 + pktlen2;
            if (pkttotallen > Addition.data.Length)
            {
                Array.Resize<Byte>(ref Addition.data, pkttotallen);
            }
            Array.Copy(packet1.data, Addition.data, pktlen1);
            Array.Copy(packet2.data, 0, Addition.data, pktlen1, pktlen2);

            Addition.length = (UInt16)(DataMsgHdr.SIZE + pkttotallen);
            // Runs after length is set, because CheckSum serializes exactly length bytes.
            Addition.checksum = Addition.CheckSum();
            return Addition;
        }

        public void AddData(byte[] newData)
        {
            int oldpktlen = Math.Max(0, Math.Min(this.length - DataMsgHdr.SIZE, this.data.Length));
            int newpktlen = oldpktlen + newData.Length;
            if (newpktlen > this.data.Length)
            {
                Array.Resize<Byte>(ref this.data, newpktlen);
            }
            Array.Copy(newData, 0, this.data, oldpktlen, newData.Length);
            // The payload grows past 1436 bytes when needed, and the cast keeps only the low 16
            // bits of the new length. The checksum is not recomputed here.
            this.length = (UInt16)(DataMsgHdr.SIZE + newpktlen);
        }

        /// <summary>
        /// Expects in data a NUL-terminated UTF-8 string, a 4-byte size, a 16-byte hash and a
        /// second NUL-terminated string. It returns -1 as soon as a terminator or a field would run
        /// past data; on success the first string goes to info.name and the second to info.path.
        /// </summary>
        public int UnpackFileInfo(out FileInfo info)
        {
            int offset = 0;
            info = new FileInfo();
            // file name
            for (; offset < this.data.Length && this.data[offset] != 0; offset++) ;
            if (offset >= this.data.Length)
                return -1;

            string path = Encoding.UTF8.GetString(this.data, 0, offset);

            // file size
            offset++;
            if (offset + 4 > this.data.Length)
                return -1;
            uint filesize = BitConverter.ToUInt32(this.data, offset);
            // Sizes above 64 are reduced by 64, so 1064 becomes 1000; 64 or less is kept as is.
            if (filesize > 64)
                filesize -= 64;

            offset += 4;
            if (offset >= this.data.Length)
                return -1;

            // MD5 Hash

            int md5hash = offset;

            offset += 16;
            if (offset >= this.data.Length)
                return -1;
            // file path
            int filename = offset;
            for (; offset < this.data.Length && this.data[offset] != 0; offset++) ;
            if (offset >= this.data.Length)
                return -1;

            string name = Encoding.UTF8.GetString(this.data, filename, offset - filename);

            info.name = path;
            info.size = filesize;
            Array.Copy(this.data, md5hash, info.md5Hash, 0, 16);
            info.path = name;

            return 0;
        }

        void CreateDataFolder(AsyncOperationCompletedHandler<StorageFolder> handler)
        {
            // Starts creating a Log folder under the app's local folder; handler is called when
            // the asynchronous operation completes.
            var asyncAction = ApplicationData.Current.LocalFolder.CreateFolderAsync("Log");
            asyncAction.Completed = handler;
        }
    }
}
