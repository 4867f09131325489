/*
 * Writes timestamped, level-filtered log lines to a text file in a Log subfolder of the app's
 * local data, and offers log files through the share contract. Turning on LogFileEnabled starts a
 * chain of completion callbacks: OpenLog finds the folder, OnGetFolderAsync finds the file, and
 * OnGetFileAsync opens it for appending, creating the folder or file when a lookup fails. Log
 * formats each line and hands it to LogToFile, which appends through the shared DataWriter and
 * renames the file to a .old copy once it passes MAX_LOG_FILE_SIZE. Lines logged before the writer
 * exists are not written. Sharing needs SendLogFileInit before SendLogFileEnd, and it sends
 * whatever list m_lstFiles received last.
 */
using MetroHelpers;
using System;
using System.Collections.Generic;
using Windows.ApplicationModel.DataTransfer;
using Windows.ApplicationModel.DataTransfer.ShareTarget;
using Windows.Storage;
using Windows.Storage.Streams;

namespace IrisClientMetro
{
    public class LogManager
    {
        public enum LogLevel
        {
            /// <summary>
            /// Log keeps a message only when its number is at least LevelOfLog, so the order here
            /// is severity order; every name starts with the ten-character prefix LOG_LEVEL_, which
            /// Log strips when printing.
            /// </summary>
            LOG_LEVEL_DEBUG = 0,
            LOG_LEVEL_NORMAL,
            LOG_LEVEL_WARNING,
            LOG_LEVEL_ERROR,
            LOG_LEVEL_CRITICAL_ERROR,
            // Pointer down/up/move transitions of the input log; above the other levels, so kept
            // at any LevelOfLog.
            LOG_LEVEL_TRANSITION
        }

        private String m_strModuleName = "Log";
        /// <summary>
        /// Master switch, checked first in Log; when it is false nothing is formatted or written,
        /// whatever the level.
        /// </summary>
        private bool m_bDebugEnabled = true;
        private String m_strFile = "SRCMetro.log";
        /// <summary>
        /// Compared numerically with LogLevel values; with the default NORMAL (1), DEBUG (0)
        /// messages are dropped.
        /// </summary>
        private uint m_nLogLevel = (uint)LogLevel.LOG_LEVEL_NORMAL;
        private bool m_bEnableInputLog;
        private bool m_bLogFileEnabled;
        private uint m_nLineNum;
        private bool m_bEnableTimeCriticalLog;
        /// <summary>
        /// Set while OnGetFileAsync retries a failed open, so a second failure ends the chain
        /// instead of looping.
        /// </summary>
        private bool m_bRetryingCreate;


        /// <summary>
        /// Size in bytes above which the log is renamed to LogFile plus .old and a fresh file is
        /// started; checked when the file is opened and after each write.
        /// </summary>
        public const int MAX_LOG_FILE_SIZE = 2000000;
        private IRandomAccessStream m_streamFile;
        StorageFile m_fileLog;
        StorageFolder m_fldLog;
        /// <summary>
        /// Appends to m_streamFile from its end; it is null until OnGetFileAsync succeeds and again
        /// after CloseLog, and LogToFile writes nothing while it is null.
        /// </summary>
        DataWriter m_dataWriter;
        DataTransferManager m_dataTransferManager;
        /// <summary>
        /// Filled by GetFilesToShare with the log folder's files or by the user's picker selection,
        /// whichever finished last.
        /// </summary>
        System.Collections.Generic.IReadOnlyList<Windows.Storage.StorageFile> m_lstFiles;

        /// <summary>
        /// Starts signaled so the first LogToFile can go ahead; auto-reset lets only one
        /// write-and-rotate run at a time.
        /// </summary>
        private System.Threading.AutoResetEvent m_evtCanWriteFile = new System.Threading.AutoResetEvent(true);


        public LogManager()
        {
        }

        public LogManager(String strName)
        {
            m_strModuleName = strName;
        }

        /// <summary>
        /// Forwards only when m_bEnableInputLog is set, so input traces are switched separately
        /// from the level filter.
        /// </summary>
        public void LogInput(object sender, LogLevel level, String msg)
        {
            if(m_bEnableInputLog)
            {
                Log(sender, level, msg);
            }
        }

        public String ModuleName
        {
            get { return m_strModuleName; }
            set { m_strModuleName = value; }
        }

        public bool DebugEnabled
        {
            get { return m_bDebugEnabled; }
            set { m_bDebugEnabled = value; }
        }

        public String LogFile
        {
            get { return m_strFile; }
            set { m_strFile = value; }
        }

        public bool LogFileEnabled
        {
            get { return m_bLogFileEnabled; }
            set
            {
                // Ignoring an unchanged value keeps a repeated true from starting a second open
                // chain.
                if(m_bLogFileEnabled != value)
                {
                    if(value)
                    {
                        // The open finishes later in callbacks, so messages logged before the
                        // writer exists are not written.
                        OpenLog();
                    }
                    else
                    {
                        CloseLog();
                    }

                    m_bLogFileEnabled = value;
                }
            }
        }

        private uint LineNum
        {
            get
            {
                // Wraps to 0 instead of overflowing; the counter starts at 0 and is incremented
                // before it is returned, so the first line is numbered 1.
                if(m_nLineNum >= UInt32.MaxValue)
                {
                    m_nLineNum = 0;
                }
                else
                {
                    ++m_nLineNum;
                }

                return m_nLineNum;
            }
        }

        public uint LevelOfLog
        {
            get { return m_nLogLevel; }
            set { m_nLogLevel = value; }
        }

        public bool EnabelTimeCriticalLog
        {
            get { return m_bEnableTimeCriticalLog; }
            set { m_bEnableTimeCriticalLog = value; }
        }


        private void OpenLog()
        {
            try
            {
                // Assigning Completed starts the chain; a missing folder usually shows up as an
                // exception from GetResults inside OnGetFolderAsync, while this catch covers a
                // lookup that fails to start.
                Windows.Storage.ApplicationData.Current.LocalFolder.GetFolderAsync("Log").Completed = OnGetFolderAsync;
            }
            catch (Exception ex)
            {
                Log(this, LogLevel.LOG_LEVEL_WARNING, ex.Message);
                CreateLogFolder(OnGetFolderAsync);
            }
        }

        private void OnGetFolderAsync(Windows.Foundation.IAsyncOperation<StorageFolder> asyncOp, Windows.Foundation.AsyncStatus asyncStatus)
        {
            try
            {
                m_fldLog = asyncOp.GetResults();
                m_fldLog.GetFileAsync(LogFile).Completed = OnGetFileAsync;
            }
            catch (Exception ex)
            {
                Log(this, LogLevel.LOG_LEVEL_WARNING, String.Format("{0}(Log folder)", ex.Message));
                // If m_fldLog is still null, CreateLog creates the folder and OnGetFolderAsync
                // runs again with it; otherwise it creates the file.
                CreateLog(OnGetFileAsync);
            }
        }

        private async void OnGetFileAsync(Windows.Foundation.IAsyncOperation<StorageFile> asyncOp, Windows.Foundation.AsyncStatus asyncStatus)
        {
            try
            {
                m_fileLog = asyncOp.GetResults();
                m_streamFile = await m_fileLog.OpenAsync(FileAccessMode.ReadWrite);
                // A file already over the limit is rotated before anything is appended: it is
                // renamed to .old, replacing any older copy, and CreateLog makes a new LogFile,
                // which brings this handler back for it.
                if(m_streamFile.Size > MAX_LOG_FILE_SIZE)
                {
                    await m_fileLog.RenameAsync(String.Format("{0}.old", LogFile), NameCollisionOption.ReplaceExisting);
                    CloseLog();
                    CreateLog(OnGetFileAsync);
                }
                else
                {
                    // Opening the output stream at the current size appends after the existing
                    // content instead of overwriting it.
                    var outputStream = m_streamFile.GetOutputStreamAt(m_streamFile.Size);
                    m_dataWriter = new DataWriter(outputStream);
                    m_bRetryingCreate = false;
                }
            }
            catch (Exception ex)
            {
                Log(this, LogLevel.LOG_LEVEL_WARNING, String.Format("{0}(Log file)", ex.Message));
                // A failure here retries creation once; if that retry also fails, opening stops.
                if (!m_bRetryingCreate)
                {
                    m_bRetryingCreate = true;
                    CreateLog(OnGetFileAsync);
                }
                else
                {
                    m_bRetryingCreate = false;
                }
            }
        }

        private void CreateLogFolder(Windows.Foundation.AsyncOperationCompletedHandler<StorageFolder> handler)
        {
            Windows.Storage.ApplicationData.Current.LocalFolder.CreateFolderAsync("Log").Completed = handler;
        }

        private void CreateLog(Windows.Foundation.AsyncOperationCompletedHandler<StorageFile> handler)
        {
            if (m_fldLog != null)
            {
                m_fldLog.CreateFileAsync(LogFile, CreationCollisionOption.OpenIfExists).Completed = handler;
            }
            else
            {
                CreateLogFolder(OnGetFolderAsync);
            }
        }

        private void CloseLog()
        {
            if (m_dataWriter != null)
            {
                m_dataWriter.FlushAsync();
                m_dataWriter.DetachStream();
                m_dataWriter.Dispose();
                m_dataWriter = null;
            }
        }

        private async void LogToFile(String strMsg)
        {
            // Waits at most 1 ms; if another write or rotation still holds the event, this message
            // is dropped, not queued.
            if (m_evtCanWriteFile.WaitOne(1))
            {
                try
                {
                    if (m_dataWriter != null)
                    {
                        m_dataWriter.WriteString(strMsg + "\r\n");
                        // Committing the text before the size check means Size already counts this
                        // line.
                        await m_dataWriter.StoreAsync();

                        // Rotating while the event is held keeps other writes out until CloseLog
                        // has dropped the writer; the new file opens later in a callback, so lines
                        // logged in between are skipped.
                        if (m_streamFile.Size > MAX_LOG_FILE_SIZE)
                        {
                            await m_fileLog.RenameAsync(String.Format("{0}.old", LogFile), NameCollisionOption.ReplaceExisting);
                            CloseLog();
                            CreateLog(OnGetFileAsync);                            
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine(ex.Message);
                }
                finally
                {
                    // Set only runs when this call took the event, so it is never released twice;
                    // it runs even when StoreAsync or RenameAsync throws.
                    m_evtCanWriteFile.Set();
                }
            }
        }

        public void Log(object sender, LogLevel level, String msg)
        {
            // With LevelOfLog at 1 (NORMAL), a WARNING (2) passes and a DEBUG (0) is dropped; a
            // line that passes uses up a line number even when nothing reaches the file.
            if (DebugEnabled && (uint)level >= LevelOfLog)
            {
                String strLogLine = "";
                String strClass = "";
                String strClassMode = "";

                var now = DateTime.Now;
                if (sender != null)
                {
                    strClassMode = sender.GetType().ToString();
                }
                else
                {
                    strClassMode = ModuleName;
                }

                // Adds three-digit milliseconds after the seconds, so 7 ms prints as .007.
                if (EnabelTimeCriticalLog)
                {
                    // 24-hour clock, so morning and evening times differ.
                    strClass = String.Format("{0}.{1:000}", now.ToString("MMM dd HH:mm:ss"), now.Millisecond);
                }
                else
                {
                    strClass = String.Format("{0}", now.ToString("MMM dd HH:mm:ss"));
                }

                // Fields are tab-separated: line number, time, [source], then the level name with
                // its first ten characters removed (LOG_LEVEL_WARNING prints WARNING), then the
                // message.
                strLogLine = String.Format("{0}\t{1}\t[{2}] {3} {4}", LineNum, strClass, strClassMode, level.ToString().Remove(0, 10), msg);

                if (LogFileEnabled)
                {
                    LogToFile(strLogLine);
                }
            }
        }

        public void Log(LogLevel level, String msg)
        {
            Log(null, level, msg);
        }

        public void LogNormal(String msg)
        {
            Log(LogLevel.LOG_LEVEL_NORMAL, msg);
        }

        public void LogWarning(String msg)
        {
            Log(LogLevel.LOG_LEVEL_WARNING, msg);
        }

        public void LogError(String msg)
        {
            Log(LogLevel.LOG_LEVEL_ERROR, msg);
        }

        public void LogCriticalError(String msg)
        {
            Log(LogLevel.LOG_LEVEL_CRITICAL_ERROR, msg);
        }

        public void LogException(LogLevel level, String msg, Exception ex)
        {
            LogException(this, level, msg, ex);
        }

        public void LogException(object sender, LogLevel level, String msg, Exception ex)
        {
            // HResult prints as eight hex digits, so 5 becomes 00000005.
            Log(sender, level, String.Format("{0}, exception type={1}, HResult:{2:x8}, {3}", msg, ex.GetType().ToString(), ex.HResult, ex.Message));
            AggregateException aggr = ex as AggregateException;
            // For an AggregateException, each inner exception gets its own line at the same level,
            // tagged with its index, after the summary line.
            if(aggr != null)
            {
                for (int i = 0; i < aggr.InnerExceptions.Count; i++)
                {
                    var inner = aggr.InnerExceptions[i];
                    Log(sender, level, String.Format("InnerExceptions {3}:type={0}, HResult:{1:x8}, {2}", inner.GetType().ToString(), inner.HResult, inner.Message, i));
                }
            }
        }

        public void LogHttpMessage(object sender, LogLevel level, String msg)
        {
            // The message's own newlines stay inside this single log entry, between the two marker
            // lines.
            String strMsg = String.Format("----- Start of http message -----\n{0}\n----- End of http message -----", msg);
            Log(sender, level, strMsg);
        }

        public void Dump(LogLevel level, byte[] btData)
        {
            Dump(this, level, btData);
        }

        public void Dump(object sender, LogLevel level, byte[] btData)
        {
            // Each of the three lines passes the level filter on its own and takes its own line
            // number.
            String strHex = IRISUtil.ToHexString(btData);

            Log(sender, level, "----- Start of raw data -----");
            Log(sender, level, strHex);
            Log(sender, level, "----- End of raw data -----");
        }


        public async void SendLogFileInit()
        {
            // SendLogFileEnd uses this manager, so it only works after this call.
            m_dataTransferManager = DataTransferManager.GetForCurrentView();
            m_dataTransferManager.DataRequested += OnDataRequested;

            // Not awaited, so a share requested before it finishes finds m_lstFiles unset and
            // sends only the title.
            GetFilesToShare();
        }

        public void SendLogFileEnd()
        {
            m_dataTransferManager.DataRequested -= OnDataRequested;
        }

        private async void OnDataRequested(Windows.ApplicationModel.DataTransfer.DataTransferManager sender, Windows.ApplicationModel.DataTransfer.DataRequestedEventArgs args)
        {
            var data = args.Request.Data;
            data.Properties.Title = "SRC Log";

            if (m_lstFiles != null)
            {
                data.SetStorageItems(m_lstFiles);
            }
        }

        private async void GetFilesToShare()
        {
            // m_fldLog is set only after a log open has found or created the folder; until then
            // nothing is listed.
            if(m_fldLog != null)
            {
                m_lstFiles = await m_fldLog.GetFilesAsync();
            }
        }

        public async void SelectFilesToShare()
        {
            Windows.Storage.Pickers.FileOpenPicker fop = new Windows.Storage.Pickers.FileOpenPicker();
            fop.ViewMode = Windows.Storage.Pickers.PickerViewMode.List;
            fop.SuggestedStartLocation = Windows.Storage.Pickers.PickerLocationId.DocumentsLibrary;
            fop.FileTypeFilter.Add("*");
            m_lstFiles = await fop.PickMultipleFilesAsync();
        }

        public async void RenameLog()
        {
            // Rotates only when the current file is over the limit; reopening goes through
            // OpenLog, whose lookup misses the renamed file, so a fresh LogFile is created.
            if (m_streamFile.Size > MAX_LOG_FILE_SIZE)
            { 
                if (m_fileLog != null)
                {
                    await m_fileLog.RenameAsync(String.Format("{0}.old", LogFile), NameCollisionOption.ReplaceExisting);
                }

                CloseLog();
                if (LogFileEnabled)
                {
                    OpenLog();
                }
            }
        }
    }
}
