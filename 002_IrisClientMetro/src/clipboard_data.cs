/*
 * Builds and parses the pieces of a data-channel file or clipboard transfer. FileInfo holds one
 * transfer's metadata and a storage object, in memory or on disk, opened by CreateFile. On
 * receive, content is written through it, and ExtractExtraInfo first strips a leading clipboard or
 * cursor header. On send, StartPackingDataPackets runs once and PackNext is then called until it
 * returns null: a name/size/hash packet comes first, then a packet with the FileTransferHdr and an
 * optional clipboard header plus the first content, then fixed-size content chunks. CursorHeader
 * and ClipboardHeader are fixed-size records: Read serializes their fields into a buffer, and
 * Write parses them from one, field by field in a fixed order.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace IrisClientMetro
{
    /// <summary>
    /// FileTransferHdr.wparam of a data-channel file: 253 clipboard text (PageRemote), 255 a
    /// cursor image; the others in order.
    /// </summary>
    public enum WPARAM_FILE
    {
        /// <summary>
        /// Members without explicit values count up from 0, so CLIPBOARD_TEXT is 0 through
        /// CLIPBOARD_PACKAGE at 6; after the explicit 253, MOUSE_POINT_ON_CAPTURED_CURSOR is 254
        /// and CLIPBOARD_CURSOR_FILES is 255. They are compared against the ushort wparam, so
        /// values must stay within 0..65535.
        /// </summary>
        CLIPBOARD_TEXT,
        CLIPBOARD_IMAGE,
        CLIPBOARD_RTF,
        CLIPBOARD_HTML,
        CLIPBOARD_OTHER,
        CLIPBOARD_INTERNET_SHORTCUT,
        CLIPBOARD_PACKAGE,
        CLIPBOARD_FILES = 253,
        MOUSE_POINT_ON_CAPTURED_CURSOR,
        CLIPBOARD_CURSOR_FILES
    }

    /// <summary>
    /// Per-transfer state: the metadata sent in the first packet (name, size, md5Hash, path), the
    /// FileTransferHdr and any parsed extra header in objExtra, the storage object holding the
    /// content, and the cursor fields used while packing packets.
    /// </summary>
    public class FileInfo {
        public enum StorageType {
            stInMemory,
            stOnDisk
        }

        /// <summary>
        /// Defaults to disk storage. Change it before CreateFile, because the FileType setter
        /// ignores writes once a storage object exists.
        /// </summary>
        StorageType m_storageType = StorageType.stOnDisk;

        /// <summary>
        /// Holds the folder name, which is also sent NUL-terminated at the end of the first
        /// packet's data.
        /// </summary>
        public string path {
            get
            {
                return m_strFolder;
            }
            set
            {
                m_strFolder = value;
            }
        }
        public StorageType FileType {
            get
            {
                return m_storageType;
            }
            set
            {
                // Once CreateFile has assigned m_file, the storage kind is fixed and later
                // assignments are dropped without notice.
                if(m_file == null){
                    m_storageType = value;
                }
            }
        }

        IRISStreamIO m_file;
        string m_strFolder;

        public string name;
        public uint size;
        public byte[] md5Hash;
        public FileTransferHdr fileTransferHdr;
        public object[] objExtra;

        /// <summary>
        /// m_nNumPackets is the total set by StartPackingDataPackets, and m_nPacketIndex is the
        /// 1-based index of the next packet PackNext builds. m_nOffset is the file offset of the
        /// next content chunk, and m_nTimestamp is stamped into every packet of one transfer.
        /// </summary>
        uint m_nNumPackets;
        uint m_nPacketIndex = 1;
        int m_nOffset;
        uint m_nTimestamp;

        public FileInfo()
        {
            m_strFolder = "data";
            // Holds 16 bytes, the size of an MD5 digest; PackFirst copies its full length whatever
            // it contains.
            md5Hash = new byte[16];
            fileTransferHdr = new FileTransferHdr();
        }

        /// <summary>
        /// Chooses memory-backed IRISStreamIO or disk-backed IRISFileIO by FileType, opens the
        /// named file in strFolder, then records the folder for Open and path. Set name beforehand.
        /// </summary>
        public void CreateFile(string strFolder = "data")
        {
            if(FileType == StorageType.stInMemory){
                m_file = new IRISStreamIO();
            }else{
                m_file = new IRISFileIO();
            }
            m_file.OpenFile(strFolder, name, 0);

            m_strFolder = strFolder;
        }

        /// <summary>
        /// Reopens with the stored folder and name. CreateFile must have run first, since m_file is
        /// only assigned there.
        /// </summary>
        public void Open()
        {
            m_file.OpenFile(m_strFolder, name, 0);
        }

        /// <summary>
        /// Delegates to WriteContent with UInt64.MaxValue as the file offset, the same value Read
        /// uses by default when no offset is given.
        /// </summary>
        public async Task<ulong> AppendContent(byte[] btData, int nBufPos = 0){
            return await WriteContent(btData, nBufPos, UInt64.MaxValue);
        }

        /// <summary>
        /// Returns the byte count WriteToFile reports for this call, not a running total. Returns 0
        /// without writing when no storage object exists.
        /// </summary>
        public async Task<ulong> WriteContent(byte[] btData, int nBufPos, ulong nFileOffset = 0){
            ulong nFileSize = 0;
            
            if(m_file != null){
                uint nBytesWritten = await m_file.WriteToFile(btData, nBufPos, nFileOffset);
                nFileSize = nBytesWritten;
            }
            
            return nFileSize;
        }

        /// <summary>
        /// The local name changes only if the storage rename reports success, so name and the
        /// stored file stay in step on failure. CreateFile must have run first.
        /// </summary>
        public async Task<bool> Rename(string strNewName){
            bool bSuccess = await m_file.Rename(strNewName);
            if (bSuccess)
            {
                name = strNewName;
            }
            return bSuccess;
        }

        /// <summary>
        /// Returns null when no storage object exists; PackNext then leaves that packet's content
        /// empty.
        /// </summary>
        public async Task<byte[]> Read(uint nBytesToRead, ulong nFileOffset = UInt64.MaxValue) {
            byte[] btData = null;

            if(m_file != null){
                btData = await m_file.Read(nBytesToRead, nFileOffset);
            }

            return btData;
        }

        public void Close()
        {
            if (m_file != null)
            {
                m_file.CloseFile();
            }
        }

        public void Delete()
        {
            if (m_file != null)
            {
                m_file.Delete();
            }
        }

        /// <summary>
        /// Receive side: for CLIPBOARD_FILES or CLIPBOARD_CURSOR_FILES, the first bytes of btData
        /// are a header. It is parsed into objExtra, its size is removed from size, and its length
        /// is returned so the caller can skip it before writing content. Example: CLIPBOARD_FILES
        /// with 100 bytes of btData and size 1000 parses a 72-byte ClipboardHeader, leaves size at
        /// 928 and returns 72. Every other wparam returns 0 and changes nothing.
        /// </summary>
        public int ExtractExtraInfo(byte[] btData)
        {
            int nExtra = 0;

            switch (fileTransferHdr.wparam) {
            case (ushort) WPARAM_FILE.CLIPBOARD_TEXT:
            case (ushort) WPARAM_FILE.CLIPBOARD_IMAGE:
            case (ushort) WPARAM_FILE.CLIPBOARD_RTF:
            case (ushort) WPARAM_FILE.CLIPBOARD_HTML:
            case (ushort) WPARAM_FILE.CLIPBOARD_OTHER:
            case (ushort) WPARAM_FILE.CLIPBOARD_INTERNET_SHORTCUT:
            case (ushort) WPARAM_FILE.CLIPBOARD_PACKAGE:
            case (ushort) WPARAM_FILE.MOUSE_POINT_ON_CAPTURED_CURSOR:
                break;
            case (ushort)WPARAM_FILE.CLIPBOARD_FILES:
                // The test is strictly greater, so a buffer of exactly 72 bytes holds only the
                // header: it is logged as a warning, returns 0 and leaves size unchanged.
                if (btData.Length > ClipboardHeader.SIZE) {
                    ClipboardHeader header = new ClipboardHeader();
                    header.Write(btData, 0, ClipboardHeader.SIZE);
                    objExtra = new object[1]{header};
                    // size is a uint, so this subtraction wraps around if size was below the
                    // header size.
                    size -= ClipboardHeader.SIZE;
                    nExtra = ClipboardHeader.SIZE;

                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Clipboard data size {0}, file size {1}", btData.Length, size));
                }else{
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Total data size {0} < clipboard data size {1}, anything wrong?", btData.Length, ClipboardHeader.SIZE));
                }
                break;
            case (ushort)WPARAM_FILE.CLIPBOARD_CURSOR_FILES:
                // Same pattern for the 8-byte CursorHeader, which holds two 4-byte hotspot
                // coordinates.
                if(btData.Length > CursorHeader.SIZE){
                    CursorHeader header = new CursorHeader();
                    header.Write(btData, 0, CursorHeader.SIZE);
                    objExtra = new object[1]{header};
                    size -= CursorHeader.SIZE;
                    nExtra = CursorHeader.SIZE;

                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Cursor header size {0}, file size {1}", CursorHeader.SIZE, size));
                }else{
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Total data size {0} < cursor header size {1}, anything wrong?", btData.Length, CursorHeader.SIZE));
                }
                break;
            default:
                break;
            }

            return nExtra;
        }

        /// <summary>
        /// Must run before the first PackNext. Content is split into 1436-byte chunks, rounded up,
        /// plus one leading metadata packet. Example: size 3000 gives 3000/1436 = 2 with remainder
        /// 128, so 3 chunks and totalpkt 4. Size 0 gives totalpkt 1, only the metadata packet.
        /// </summary>
        public void StartPackingDataPackets()
        {
            // Captured once, so every packet of this transfer carries the same timestamp.
            m_nTimestamp = IRISUtil.GetBCDTime();
            m_nNumPackets = size / 1436u;

            if (size % 1436u > 0)
            {
                m_nNumPackets++;
            }

            m_nNumPackets++;

            m_nPacketIndex = 1;
        }

        /// <summary>
        /// Builds packet 1. Its data holds name as UTF-8 with a NUL, size as 4 bytes in machine
        /// byte order, the 16-byte md5Hash, then path as UTF-8 with a NUL. Example: name "a.txt"
        /// and path "data" give 6 + 4 + 16 + 5 = 31 payload bytes and length 55.
        /// </summary>
        DataPacket PackFirst()
        {
            DataPacket pkt = new DataPacket();
            pkt.pluginId = 0x00;
            pkt.fmt = (byte) DataPacket.DataMsgType.DATA_MSG_FILE;
            pkt.trans = (ushort)DataPacket.TransferType.TransMode_Cancel;
            pkt.timestamp = m_nTimestamp;
            pkt.totalpkt = m_nNumPackets;
            // The post-increment stamps index 1 and advances the cursor, so the next PackNext
            // builds packet 2.
            pkt.indexpkt = m_nPacketIndex++;

            int nOffset = 0;
            byte[] bt = System.Text.Encoding.UTF8.GetBytes(name);
            // Assumes name and path fit in pkt.data; Array.Copy throws if they are too long.
            System.Array.Copy(bt, 0, pkt.data, nOffset, bt.Length);
            nOffset += bt.Length;
            pkt.data[nOffset++] = 0x00;
            
            bt = BitConverter.GetBytes(size);
            System.Array.Copy(bt, 0, pkt.data, nOffset, bt.Length);
            nOffset += 4;

            System.Array.Copy(md5Hash, 0, pkt.data, nOffset, md5Hash.Length);
            nOffset += md5Hash.Length;
            
            bt = System.Text.Encoding.UTF8.GetBytes(path);
            System.Array.Copy(bt, 0, pkt.data, nOffset, bt.Length);
            nOffset += bt.Length;
            pkt.data[nOffset++] = 0x00;

            // length is the payload plus 24, the same rule PackNext uses; the checksum is taken
            // after length and data are final.
            pkt.length = (ushort) (24 + nOffset);

            /* calc check sum */
            pkt.checksum = pkt.CheckSum();
            
            return pkt;
        }

        /// <summary>
        /// Call repeatedly after StartPackingDataPackets. Each call builds the packet at
        /// m_nPacketIndex and advances it, returning null once all totalpkt packets exist. Packet 1
        /// is metadata. Packet 2 begins with the serialized FileTransferHdr; for CLIPBOARD_FILES it
        /// adds the ClipboardHeader and as much clipboard content as fits. Later packets carry
        /// content chunks of up to 1436 bytes read at m_nOffset.
        /// </summary>
        public async Task<DataPacket> PackNext()
        {
            DataPacket packet = null;

            // After the last packet, m_nPacketIndex exceeds m_nNumPackets, so further calls return
            // null.
            if(m_nPacketIndex <= m_nNumPackets)
            {
                if(m_nPacketIndex == 1){
                    packet = PackFirst();
                    return packet;
                }

                DataPacket pkt = new DataPacket();
                pkt.pluginId = 0x00;
                pkt.fmt = (byte) DataPacket.DataMsgType.DATA_MSG_FILE;
                pkt.trans = (ushort)DataPacket.TransferType.TransMode_Cancel;
                pkt.timestamp = m_nTimestamp;
                pkt.totalpkt = m_nNumPackets;
                pkt.indexpkt = m_nPacketIndex++;

                int nOffset = 0;
                // Packet 2 is the only one carrying headers; nOffset tracks how far pkt.data is
                // filled.
                if(pkt.indexpkt == 2){
                    nOffset = fileTransferHdr.Read(pkt.data, 0, (int) fileTransferHdr.Length);
                    // Marks where the headers end, so only content bytes advance m_nOffset below.
                    int nHeaderSize = nOffset;
                    switch ((WPARAM_FILE) fileTransferHdr.wparam) {
                    case WPARAM_FILE.CLIPBOARD_TEXT:
                    case WPARAM_FILE.CLIPBOARD_IMAGE:
                    case WPARAM_FILE.CLIPBOARD_RTF:
                    case WPARAM_FILE.CLIPBOARD_HTML:
                    case WPARAM_FILE.CLIPBOARD_OTHER:
                    case WPARAM_FILE.CLIPBOARD_INTERNET_SHORTCUT:
                    case WPARAM_FILE.CLIPBOARD_PACKAGE:
                        break;
                    case WPARAM_FILE.CLIPBOARD_FILES:
                        // The ClipboardHeader comes from objExtra, set by CreateInfo or
                        // ExtractExtraInfo. Without it, packet 2 holds only the FileTransferHdr.
                        if(objExtra != null && objExtra.Length > 0){
                            byte[] btData = null;
                            ClipboardHeader clipboardHeader = objExtra[0] as ClipboardHeader;
                            if (clipboardHeader != null)
                            {
                                clipboardHeader.Read(pkt.data, nOffset, (int)clipboardHeader.Length);
                                nOffset += (int)clipboardHeader.Length;
                                // Moved past the clipboard header so it is not counted as content.
                                nHeaderSize = nOffset;

                                // Reads clipboard content from file offset 0, capped by the space
                                // left in pkt.data after both headers; the rest follows in later
                                // packets from m_nOffset.
                                if(clipboardHeader.dwClipboardSize <= pkt.data.Length - nOffset){
                                    btData = await Read(clipboardHeader.dwClipboardSize, 0);
                                }else{
                                    btData = await Read((uint) (pkt.data.Length - nOffset), 0);
                                }

                                if(btData != null){
                                    System.Array.Copy(btData, 0, pkt.data, nOffset, btData.Length);
                                    nOffset += btData.Length;

                                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Clipboard data {0}/{1} have packed.", btData.Length, clipboardHeader.dwClipboardSize));
                                }
                            }else{
                                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("No clipboard header found"));
                            }
                        }else{
                            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("No clipboard header found.."));
                        }
                        break;
                    case WPARAM_FILE.MOUSE_POINT_ON_CAPTURED_CURSOR:
                    case WPARAM_FILE.CLIPBOARD_CURSOR_FILES:
                        break;
                    default:
                        break;
                    }

                    // Later packets read content starting at this file offset, set here to the
                    // number of content bytes packed into packet 2 (the headers before them not
                    // counted).
                    m_nOffset = nOffset - nHeaderSize;
                }else{
                    // Reads up to 1436 bytes at m_nOffset. nOffset starts at 0 here, so afterwards
                    // it equals the bytes read and advances m_nOffset by exactly that; a null read
                    // adds nothing. Example: if packet 2 packed 500 content bytes, packet 3 reads
                    // from 500 and a full read leaves m_nOffset at 1936.
                    byte[] btData = await Read(1436u, (ulong) m_nOffset);
                    if(btData != null){
                        System.Array.Copy(btData, 0, pkt.data, nOffset, btData.Length);
                        nOffset += btData.Length;

                        App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("{0} bytes data have packed. Packet index {1}/{2}", btData.Length, pkt.indexpkt, pkt.totalpkt));
                    }

                    m_nOffset += nOffset;
                }

                // Same length rule as PackFirst, the payload bytes plus 24, with the checksum
                // taken after.
                pkt.length = (ushort) (24 + nOffset);

                /* calc check sum */
                pkt.checksum = pkt.CheckSum();
                
                packet = pkt;
            }

            return packet;
        }

        /// <summary>
        /// Send-side factory that sets wparam to nInfoType. For CLIPBOARD_FILES it sets size to 136
        /// + nDataSize and the header data size to 72 + nDataSize, and attaches a ClipboardHeader
        /// whose dwClipboardSize is nDataSize. Example: nDataSize 500 gives size 636 and dwDataSize
        /// 572. Other types leave size at 0 and objExtra null for the caller.
        /// </summary>
        public static FileInfo CreateInfo(ushort nInfoType, uint nDataSize, string strFileName)
        {
            FileInfo fileInfo = new FileInfo();

            ClipboardHeader fileHeader = null;
            fileInfo.fileTransferHdr.wparam = nInfoType;

            switch (nInfoType) {
            case (ushort) WPARAM_FILE.CLIPBOARD_TEXT:
            case (ushort) WPARAM_FILE.CLIPBOARD_IMAGE:
            case (ushort) WPARAM_FILE.CLIPBOARD_RTF:
            case (ushort) WPARAM_FILE.CLIPBOARD_HTML:
            case (ushort) WPARAM_FILE.CLIPBOARD_OTHER:
            case (ushort) WPARAM_FILE.CLIPBOARD_INTERNET_SHORTCUT:
            case (ushort) WPARAM_FILE.CLIPBOARD_PACKAGE:
                break;
            case (ushort)WPARAM_FILE.CLIPBOARD_FILES:
                fileInfo.size = 136u + nDataSize;
                fileInfo.fileTransferHdr.dwDataSize = ClipboardHeader.SIZE + nDataSize;
                fileHeader = new ClipboardHeader();
                fileHeader.dwClipboardSize = nDataSize;
                fileInfo.objExtra = new object[1]{fileHeader};
                break;
            default:
                break;
            }

            fileInfo.name = strFileName;

            return fileInfo;
        }
    }
        
    /// <summary>
    /// Fixed 8-byte record of two hotspot coordinates. Read serializes the fields into the caller's
    /// buffer and Write parses them from it, both at the given offset; neither uses Position.
    /// </summary>
    public class CursorHeader:Stream {
        public const int SIZE = 8;

        public uint xHotspot;
        public uint yHotspot;

        public CursorHeader()
        {
            
        }

        public override long Length {
            get {
                return SIZE;
            }
        }

        long m_nPosition;
        public override long Position {
            get {
                return m_nPosition;
            }

            // Clamps into 0..Length-1: for this 8-byte header, -3 gives 0 and 20 gives 7.
            set {
                if(value < 0)
                {
                    m_nPosition = 0;
                }
                else if(value >= Length)
                {
                    m_nPosition = Length - 1;
                }
                else
                {
                    m_nPosition = value;
                }
            }
        }



        public override bool CanSeek {
            get {
                return false;
            }
        }

        public override bool CanRead {
            get {
                return true;
            }
        }

        public override bool CanWrite {
            get {
                return true;
            }
        }

        /// <summary>
        /// Copies xHotspot then yHotspot, 4 bytes each in machine byte order, stopping before the
        /// first field that would pass nOffset + nCount. Returns the bytes written: nCount 6 copies
        /// only xHotspot and returns 4.
        /// </summary>
        public override int Read (byte[] buffer, int nOffset, int nCount)
        {
            int nStart = nOffset;
            int nCur = nStart;
            int nEnd = nCur + nCount;
            byte[] bytes = null;

            for(int i = 0; i < 2; i++)
            {
                switch (i)
                {
                case 0:
                    bytes = BitConverter.GetBytes(xHotspot);
                    break;
                case 1:
                    bytes = BitConverter.GetBytes(yHotspot);
                    break;
                }

                if(nCur + bytes.Length > nEnd)
                {
                    break;
                }

                System.Array.Copy(bytes, 0, buffer, nCur, bytes.Length);
                nCur += bytes.Length;
            }

            return nCur - nStart;
        }

        /// <summary>
        /// Parses each 4-byte field in turn from buffer at nOffset. A field that does not fit
        /// within nCount keeps its old value, as does every field after it.
        /// </summary>
        public override void Write (byte[] buffer, int nOffset, int nCount)
        {
            int nStart = nOffset;
            int nEnd = nStart + nCount;
            int nParamSize = 0;
            byte[] bytes = null;

            for(int i = 0; i < 2; i++)
            {
                switch (i)
                {
                case 0:
                case 1:
                    nParamSize = 4;
                    break;
                }

                if(nStart + nParamSize > nEnd)
                {
                    break;
                }

                bytes = new byte[nParamSize];
                System.Array.Copy(buffer, nStart, bytes, 0, nParamSize);
                nStart += nParamSize;

                switch (i)
                {
                case 0:
                    xHotspot = BitConverter.ToUInt32(bytes, 0);
                    break;
                case 1:
                    yHotspot = BitConverter.ToUInt32(bytes, 0);
                    break;
                }
            }
        }

        public override void SetLength (long nLength)
        {
            throw new NotSupportedException("This method is not supported on a fix-size stream.");
        }

        /// <summary>
        /// End offsets count back from the last byte, so offset 0 from End gives Position Length -
        /// 1; every result passes through the clamping setter.
        /// </summary>
        public override long Seek (long nOffset, SeekOrigin origin)
        {
            switch (origin) {
            case SeekOrigin.Begin:
                Position = nOffset;
                break;
            case SeekOrigin.Current:
                Position += nOffset;
                break;
            case SeekOrigin.End:
                Position = Length - nOffset - 1;
                break;
            }

            return 0;
        }

        public override void Flush ()
        {
        }
    }

    /// <summary>
    /// Two-byte OS value followed by a 50-byte format block, 52 bytes in all; ClipboardHeader
    /// serializes the two parts separately.
    /// </summary>
    public class ClipboardFormat
    {
        public const int SIZE = 52;

        public ushort OS;
        public byte[] Org_Format;

        public ClipboardFormat()
        {
            OS = 0;
            Org_Format = new byte[SIZE - 2];
        }
    }
    
    /// <summary>
    /// Fixed 72-byte record: 12-byte Version, 4-byte uType, 2-byte OS, 50-byte Org_Format and
    /// 4-byte dwClipboardSize (12+4+2+50+4 = 72). Read serializes and Write parses, both in that
    /// order. PackNext uses dwClipboardSize to know how much clipboard content follows the header.
    /// </summary>
    public class ClipboardHeader:Stream {
        public const string CLIPBOARD_HEADER_VER_1_0 = "1.0";
        public const int SIZE = 72;

        public byte[] Version;
        public uint uType;
        public ClipboardFormat uClipboardFormat;
        public uint dwClipboardSize;

        public ClipboardHeader()
        {
            // Version starts as "1.0" plus a NUL, matching CLIPBOARD_HEADER_VER_1_0; the other 8
            // bytes stay zero.
            Version = new byte[12];
            Version[0] = (byte)'1';
            Version[1] = (byte)'.';
            Version[2] = (byte)'0';
            Version[3] = (byte)'\0';

            uClipboardFormat = new ClipboardFormat();
        }

        public override long Length {
            get {
                return SIZE;
            }
        }

        long m_nPosition;
        public override long Position {
            get {
                return m_nPosition;
            }

            set {
                if(value < 0)
                {
                    m_nPosition = 0;
                }
                else if(value >= Length)
                {
                    m_nPosition = Length - 1;
                }
                else
                {
                    m_nPosition = value;
                }
            }
        }



        public override bool CanSeek {
            get {
                return false;
            }
        }

        public override bool CanRead {
            get {
                return true;
            }
        }

        public override bool CanWrite {
            get {
                return true;
            }
        }

        /// <summary>
        /// Copies the five fields in order; Version and Org_Format go whole, so their lengths must
        /// stay 12 and 50 for a 72-byte record. Stops before the first field that does not fit and
        /// returns bytes copied: nCount 20 copies Version and uType and returns 16.
        /// </summary>
        public override int Read (byte[] buffer, int nOffset, int nCount)
        {
            int nStart = nOffset;
            int nCur = nStart;
            int nEnd = nCur + nCount;
            byte[] bytes = null;

            for(int i = 0; i < 5; i++)
            {
                switch (i)
                {
                case 0:
                    bytes = Version;
                    break;
                case 1:
                    bytes = BitConverter.GetBytes(uType);
                    break;
                case 2:
                    bytes = BitConverter.GetBytes(uClipboardFormat.OS);
                    break;
                case 3:
                    bytes = uClipboardFormat.Org_Format;
                    break;
                case 4:
                    bytes = BitConverter.GetBytes(dwClipboardSize);
                    break;
                }

                if(nCur + bytes.Length > nEnd)
                {
                    break;
                }

                System.Array.Copy(bytes, 0, buffer, nCur, bytes.Length);
                nCur += bytes.Length;
            }

            return nCur - nStart;
        }

        /// <summary>
        /// Version and Org_Format are filled in place from the buffer, while the numeric fields go
        /// through a temporary array. Parsing stops at the first field that does not fit, leaving
        /// it and the rest unchanged; a full 72-byte span sets all five.
        /// </summary>
        public override void Write (byte[] buffer, int nOffset, int nCount)
        {
            int nStart = nOffset;
            int nEnd = nStart + nCount;
            int nParamSize = 0;
            byte[] bytes = null;

            for(int i = 0; i < 5; i++)
            {
                switch (i)
                {
                case 0:
                    nParamSize = Version.Length;
                    break;
                case 1:
                case 4:
                    nParamSize = 4;
                    break;
                case 2:
                    nParamSize = 2;
                    break;
                case 3:
                    nParamSize = uClipboardFormat.Org_Format.Length;
                    break;
                }

                if(nStart + nParamSize > nEnd)
                {
                    break;
                }

                if(i == 0)
                {
                    System.Array.Copy(buffer, nStart, Version, 0, nParamSize);
                }
                else if(i == 3)
                {
                    System.Array.Copy(buffer, nStart, uClipboardFormat.Org_Format, 0, nParamSize);
                }
                else
                {
                    bytes = new byte[nParamSize];
                    System.Array.Copy(buffer, nStart, bytes, 0, nParamSize);
                }

                nStart += nParamSize;

                switch (i)
                {
                case 1:
                    uType = BitConverter.ToUInt32(bytes, 0);
                    break;
                case 2:
                    uClipboardFormat.OS = BitConverter.ToUInt16(bytes, 0);
                    break;
                case 4:
                    dwClipboardSize = BitConverter.ToUInt32(bytes, 0);
                    break;
                }
            }
        }

        public override void SetLength (long nLength)
        {
            throw new NotSupportedException("This method is not supported on a fix-size stream.");
        }

        public override long Seek (long nOffset, SeekOrigin origin)
        {
            switch (origin) {
            case SeekOrigin.Begin:
                Position = nOffset;
                break;
            case SeekOrigin.Current:
                Position += nOffset;
                break;
            case SeekOrigin.End:
                Position = Length - nOffset - 1;
                break;
            }

            return 0;
        }

        public override void Flush ()
        {
        }
    }
}
