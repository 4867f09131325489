/*
 * Writes byte arrays to a named file inside a subfolder of the app's local storage folder. Setting
 * FolderName starts a background get-or-create of that subfolder. Its Completed callbacks fill
 * m_folder later, so SaveAsync returns false until that work has finished. The file name comes
 * from SaveAsync's argument or, when that is empty, from FileName. Failures are logged and
 * reported as false rather than thrown.
 */
using IrisClientMetro.Common;
using System;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Storage;
using Windows.Storage.Streams;

namespace IrisClientMetro.Settings
{
    public class RawFile
    {
        /// <summary>
        /// Resolved target folder. It stays null until SetFolder's callbacks succeed, and it is set
        /// back to null when both the get and the create fail.
        /// </summary>
        private StorageFolder m_folder = null;
        /// <summary>
        /// Default name SaveAsync uses when it is called with a null or empty file name.
        /// </summary>
        private string m_FileName = "RawIsWar";
        public string FileName
        {
            get
            {
                return m_FileName;
            }
            set
            { 
                m_FileName = value;
            }
        }
        private string m_FolderName = "";
        public string FolderName
        {
            // Reports the resolved folder's DisplayName rather than the requested name, so it
            // reads as empty while the lookup is pending or after it failed.
            get
            {
                return m_folder == null ? "" : m_folder.DisplayName;
            }
            set
            {
                // The comparison is against the resolved folder, so setting the same name again
                // before the first lookup completes starts a second lookup.
                if(m_folder == null ||
                    m_folder.DisplayName != value)
                {
                    SetFolder(value);
                }
            }
        }

        public RawFile()
        {
        }

        /// <summary>
        /// Returns at once without awaiting. GetFolderAsync runs first, and only a non-Completed
        /// status (missing folder, error or cancel) leads to CreateFolderAsync. The outcome lands
        /// in m_folder from inside the callbacks.
        /// </summary>
        private void SetFolder(string strFolder)
        {
            var action = ApplicationData.Current.LocalFolder.GetFolderAsync(strFolder);
            action.Completed = new AsyncOperationCompletedHandler<StorageFolder>((asyncInfo, asyncStatus) => 
                {
                    if(asyncStatus == AsyncStatus.Completed)
                    {
                        m_folder = asyncInfo.GetResults();
                        return;
                    }
                    var task = ApplicationData.Current.LocalFolder.CreateFolderAsync(strFolder);
                    task.Completed = new AsyncOperationCompletedHandler<StorageFolder>((asyncInfo2, asyncStatus2) =>
                        {
                            if(asyncStatus2 == AsyncStatus.Completed)
                            {
                                m_folder = asyncInfo2.GetResults();
                                return;
                            }
                            // Clearing the field makes SaveAsync refuse to write instead of using
                            // a folder resolved by an earlier call.
                            m_folder = null;
                            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Get or create folder \"{0}\" failed.", strFolder));
                        });
                });
        }

        public enum CollisionOption
        {
            ReplaceIfExists,
            OpenIfExists
        }
        public async Task<bool> SaveAsync(byte[] btData, CollisionOption option, string strFileName = "")
        {
            bool fOk = true;
            try
            {
                string strName = strFileName;
                if (string.IsNullOrEmpty(strFileName))
                {
                    strName = m_FileName;
                }

                if (string.IsNullOrEmpty(strName) || m_folder == null)
                {
                    return false;
                }

                // FailIfExists remains only for option values cast from outside the two enum
                // members, because both named members are mapped below.
                CreationCollisionOption collisionOption = CreationCollisionOption.FailIfExists;
                if (option == CollisionOption.OpenIfExists)
                {
                    collisionOption = CreationCollisionOption.OpenIfExists;
                }
                else if (option == CollisionOption.ReplaceIfExists)
                {
                    collisionOption = CreationCollisionOption.ReplaceExisting;
                }

                StorageFile file = await m_folder.CreateFileAsync(strName, collisionOption);
                IRandomAccessStream stream = await file.OpenAsync(Windows.Storage.FileAccessMode.ReadWrite);
                // Positioning the writer at the current size appends. ReplaceExisting yields a new
                // empty file, so writing starts at 0. With OpenIfExists, writing 4 bytes to an
                // existing 10-byte file leaves 14 bytes.
                IOutputStream output = stream.GetOutputStreamAt(stream.Size);
                DataWriter writer = new DataWriter(output);
                writer.WriteBytes(btData);
                await writer.StoreAsync();
                await output.FlushAsync();
                // Detaching first keeps the writer's Dispose from closing output, which is
                // disposed separately on the next lines.
                writer.DetachStream();
                writer.Dispose();
                writer = null;

	            output.Dispose();
	            output = null;

	            stream.Dispose();
	            stream = null;

                file = null;
            }
            catch (Exception ex)
            {
                // Any exception from creating, opening or writing the file ends here and becomes a
                // false result.
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("SaveAsync: Exception message = {0}", ex.Message));
                fOk = false;
            }
            return fOk;
        }
    }
}
