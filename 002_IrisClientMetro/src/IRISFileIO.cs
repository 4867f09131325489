/*
 * Writes, reads, renames and deletes one file under the app's local data folder, which is opened
 * through a chain of completion callbacks: OpenFile asks for the folder, OnGetFolderAsync asks for
 * the file, and OnGetFileAsync opens a read-write stream, with CreateFolder and CreateFile
 * supplying whichever is missing. The AutoResetEvent m_evtCanWriteFile acts as a gate that starts
 * unset and is set once OnGetFileAsync has a stream ready. Write, read, rename, delete and close
 * each take the gate with a timeout. When the stream grows past MAX_FILE_SIZE, the file is renamed
 * with an .old suffix and a fresh file is opened under the original name.
 */
using System;
using System.Threading;
using Windows.Foundation;
using Windows.Storage;
using Windows.Storage.Streams;
using System.Threading.Tasks;
using System.Runtime.InteropServices.WindowsRuntime;

namespace IrisClientMetro
{
    public class IRISFileIO: IRISStreamIO
    {
        public IRISFileIO()
            : base()
        {
        }

        /// <summary>
        /// Starts unset, so calls made before the file is open wait up to their timeouts. Being
        /// auto-reset, each successful WaitOne lets one caller through until Set is called again.
        /// </summary>
        private AutoResetEvent m_evtCanWriteFile = new AutoResetEvent(false);

        /// <summary>
        /// Completion handler for both GetFolderAsync and CreateFolderAsync. If the lookup failed,
        /// GetResults throws and m_folder keeps its value; while it is still null, CreateFile
        /// creates the folder and this handler runs again with the new folder.
        /// </summary>
        private void OnGetFolderAsync(IAsyncOperation<StorageFolder> asyncOp, AsyncStatus asyncStatus)
        {
            try
            {
                m_folder = asyncOp.GetResults();
                // This only looks up an existing file; if the file is missing, GetResults throws
                // in OnGetFileAsync, and that handler creates it.
                IAsyncOperation<StorageFile> fileOp = m_folder.GetFileAsync(File);
                fileOp.Completed = OnGetFileAsync;
            }
            catch (Exception e)
            {
                App.logManager.LogException(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Fail to get file [{0}]", File), e);
                CreateFile(OnGetFileAsync);
            }
        }

        /// <summary>
        /// 4,000,000,000 bytes, just under uint's maximum of 4,294,967,295.
        /// </summary>
        const uint MAX_FILE_SIZE = 4000000000;

        /// <summary>
        /// Final step of opening, which ends either in a rollover or in an appending writer and an
        /// open gate. Any failure, including a missing file, is logged, followed by a one-second
        /// wait and a retry through CreateFile.
        /// </summary>
        private async
        void OnGetFileAsync(IAsyncOperation<StorageFile> asyncOp, AsyncStatus asyncStatus)
        {
            try
            {
                m_file = asyncOp.GetResults();
                StorageFile file = m_file;
                m_streamFile = await file.OpenAsync(FileAccessMode.ReadWrite);

                if (Size > 0 && m_streamFile.Size == 0)
                {
                    // Preallocating sets the length of a new, empty file up front; an existing
                    // file keeps its length and data. OpenFile caps Size at MAX_FILE_SIZE, so this
                    // alone never triggers the rollover below.
                    m_streamFile.Size = Size;
                }

                if (m_streamFile.Size > MAX_FILE_SIZE)
                {
                    // ReplaceExisting overwrites an earlier .old copy, so only one rolled-over
                    // file remains. The next CreateFile opens a new file, because the original
                    // name is now free.
                    await file.RenameAsync(string.Format("{0}.old", File), NameCollisionOption.ReplaceExisting);
                    m_streamFile.Dispose();
                    CreateFile(OnGetFileAsync);
                }
                else
                {
                    // Positions the writer at the current end, so data goes after the existing
                    // content or after the preallocated length.
                    m_iOutputStream = m_streamFile.GetOutputStreamAt(m_streamFile.Size);
                    m_dataWriter = new DataWriter(m_iOutputStream);
                    m_evtCanWriteFile.Set();
                }

            }
            catch (Exception e)
            {
                App.logManager.LogException(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Fail to open/write file [{0}]", File), e);
                IRISUtil.Sleep(1000);
                CreateFile(OnGetFileAsync);
            }
        }

        private void CreateFolder(string strFolder, AsyncOperationCompletedHandler<StorageFolder> handler)
        {
            IAsyncOperation<StorageFolder> folderOp = ApplicationData.Current.LocalFolder.CreateFolderAsync(strFolder);
            folderOp.Completed = handler;
        }

        /// <summary>
        /// OpenIfExists reopens an existing file rather than replacing it. If no folder is known
        /// yet, the folder is created first, and its completion handler looks the file up again.
        /// </summary>
        private void CreateFile(AsyncOperationCompletedHandler<StorageFile> handler)
        {
            if (m_folder != null)
            {
                IAsyncOperation<StorageFile> fileOp = m_folder.CreateFileAsync(File, CreationCollisionOption.OpenIfExists);
                fileOp.Completed = handler;
            }
            else
            {
                CreateFolder(Folder, OnGetFolderAsync);
            }
        }

        /// <summary>
        /// Returns before the file is open, so callers depend on the gate to wait for it. A
        /// preallocation request of 5,000,000,000 bytes is stored as a Size of 4,000,000,000.
        /// </summary>
        public override void OpenFile(string strFolder, string strFile, ulong nPreallocateSize = 0)
        {
            try
            {
                Folder = strFolder;
                File = strFile;
                if (nPreallocateSize > MAX_FILE_SIZE)
                {
                    Size = MAX_FILE_SIZE;
                }
                else
                {
                    Size = nPreallocateSize;
                }
                IAsyncOperation<StorageFolder> folderOp = ApplicationData.Current.LocalFolder.GetFolderAsync(strFolder);
                folderOp.Completed = OnGetFolderAsync;
            }
            catch (Exception e)
            {
                App.logManager.LogException(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Fail to get folder [{0}]", strFolder), e);
                CreateFolder(strFolder, OnGetFolderAsync);
            }
        }

        /// <summary>
        /// Waits up to 5 seconds for the gate; on a timeout nothing is written and 0 is returned. A
        /// new DataWriter is placed at the stream's end for APPEND_FILE_END, or else at nFilePos.
        /// It writes btData from nBufPos onward, so nBufPos 2 with a 10-byte array writes 8 bytes,
        /// and the result is StoreAsync's count.
        /// </summary>
        public override async
        Task<uint> WriteToFile(byte[] btData, int nBufPos = 0, ulong nFilePos = IRISStreamIO.APPEND_FILE_END)
        {
            uint nBytesWritten = 0;
            if (m_evtCanWriteFile.WaitOne(5000) == true)
            {
                bool bRelease = true;
                try
                {
                    if (m_streamFile != null)
                    {
                        ReleaseWriter();
                        if (nFilePos == IRISStreamIO.APPEND_FILE_END)
                        {
                            m_iOutputStream = m_streamFile.GetOutputStreamAt(m_streamFile.Size);
                        }
                        else
                        {
                            m_iOutputStream = m_streamFile.GetOutputStreamAt(nFilePos);
                        }
                        m_dataWriter = new DataWriter(m_iOutputStream);
                    }

                    if (m_dataWriter != null)
                    {
                        for (int i = nBufPos; i < btData.Length; i++)
                        {
                            m_dataWriter.WriteByte(btData[i]);
                        }
                        nBytesWritten = await m_dataWriter.StoreAsync();
                        // Size tracks the largest stream length seen, including any preallocated
                        // length.
                        if (m_streamFile.Size > Size)
                        {
                            Size = m_streamFile.Size;
                        }

                        if (m_streamFile.Size > MAX_FILE_SIZE)
                        {
                            await m_file.RenameAsync(string.Format("{0}.old", File), NameCollisionOption.ReplaceExisting);
                            await CloseStreams();
                            // The gate stays unset here, and OnGetFileAsync sets it once the new
                            // file is open, so other callers wait instead of using the closed
                            // streams.
                            bRelease = false;
                            CreateFile(OnGetFileAsync);
                        }
                    }
                }
                finally
                {
                    if (bRelease)
                    {
                        m_evtCanWriteFile.Set();
                    }
                }
            }
            return nBytesWritten;
        }

        /// <summary>
        /// Holds the gate, obtained within 1 second, while renaming and retrying once per second.
        /// Each failure adds 1000 ms to nTotalTime, and the loop stops once the total exceeds
        /// 10000, so up to 11 attempts are made.
        /// </summary>
        public override async
        Task<bool> Rename(string strNewName)
        {
            bool bResult = false;
            if (m_file != null)
            {
                if (m_evtCanWriteFile.WaitOne(1000) == true)
                {
                    int nTotalTime = 0;
                    int nLoopTime = 1000;
                    int nTimeout = 10000;
                    while (true)
                    {
                        try
                        {
                            await m_file.RenameAsync(strNewName, NameCollisionOption.ReplaceExisting);
                            File = m_file.Name;
                            bResult = true;
                            break;
                        }
                        catch (Exception e)
                        {
                            App.logManager.LogException(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("Rename file {0} to {1} failed.", File, strNewName), e);
                            IRISUtil.Sleep(nLoopTime);
                            nTotalTime += nLoopTime;
                            if (nTotalTime > nTimeout)
                            {
                                break;
                            }
                        }
                    }
                    // The file still has its old name only when every attempt failed, and that
                    // case is logged as a warning.
                    if (m_file.Name != strNewName)
                    {
                        App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Rename file {0} to {1} failed. timeout {2} ms", File, strNewName, nTimeout));
                    }
                    m_evtCanWriteFile.Set();
                }
            }
            return bResult;
        }

        /// <summary>
        /// Shares the gate with writes, and returns null if the gate is not obtained within 5
        /// seconds.
        /// </summary>
        public override async
        Task<byte[]> Read(uint nBytesToRead, ulong nFilePos = IRISStreamIO.APPEND_FILE_END)
        {
            byte[] btData = null;
            if (m_evtCanWriteFile.WaitOne(5000) == true)
            {
                btData = await base.Read(nBytesToRead, nFilePos);
                m_evtCanWriteFile.Set();
            }
            return btData;
        }

        /// <summary>
        /// The gate is not set again afterwards, the same as in CloseFile, so later operations wait
        /// out their timeouts until OnGetFileAsync completes another open.
        /// </summary>
        public override async
        void Delete()
        {
            if (m_evtCanWriteFile.WaitOne(5000) == true)
            {
                await m_file.DeleteAsync(StorageDeleteOption.PermanentDelete);
                await CloseStreams();
            }
        }

        public override async
        void CloseFile()
        {
            if (m_evtCanWriteFile.WaitOne(5000) == true)
            {
                await CloseStreams();
            }
        }

        /// <summary>
        /// Flushes the writer so buffered data reaches the stream, and detaches it before Dispose
        /// so the underlying stream stays open to be disposed below. The file streams are released
        /// only when m_file is set; m_folder is kept so a later CreateFile can reuse it.
        /// </summary>
        private async Task CloseStreams()
        {
            if (m_dataWriter != null)
            {
                await m_dataWriter.FlushAsync();
                m_dataWriter.DetachStream();
                m_dataWriter.Dispose();
                m_dataWriter = null;
            }

            if ( m_dataReader != null )
            {
                m_dataReader.DetachStream();
                m_dataReader.Dispose();
                m_dataReader = null;
            }

            if (m_file != null)
            {
                m_iOutputStream.Dispose();
                m_iOutputStream = null;
                m_streamFile.Dispose();
                m_streamFile = null;
                m_file = null;
            }
        }

        private StorageFolder m_folder;
        private StorageFile m_file;
    }
}
