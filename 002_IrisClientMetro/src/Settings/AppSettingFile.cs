/*
 * Keeps application settings as a tree of SettingItem objects: a root, then named sections, then
 * name/value parameters. It stores that tree as INI-style text in the app's local folder.
 * ConstructDefaultSettings or ReadAsync fills the shared m_rootItem, GetValue and SetValue look up
 * or change entries under it, and SaveAsync writes it back over the file. On disk each section is
 * a "[Name]" line followed by its "name=value" lines, separated by '\n'. ReadAsync returns null
 * when the file is missing, fails to read or is too small, so the caller can build defaults
 * instead.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Windows.ApplicationModel;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.UI.Popups;

namespace IrisClientMetro.Settings
{
    public class AppSettingFile
    {
        /// <summary>
        /// An instance field rather than a constant, so the constructor can replace it; both
        /// ReadAsync and SaveAsync use it as the file name.
        /// </summary>
        protected string DEFAULT_FILE_NAME = "SelronoRemoteDesktop.rcs";
        private const int SAVE_RETRY_TIMES = 3;
        
        public const string PARAM_PRODUCT_IMPROVE = "ProductImprove";
        public const string PRODUCT_IMPROVE = "Product-Improve";

        private static int m_nSaveRetryTimes;

        /// <summary>
        /// Root of the settings tree, shared by every method below; it stays null until
        /// ConstructDefaultSettings runs, or ReadAsync finds a file of more than six bytes.
        /// </summary>
        protected SettingItem m_rootItem;

        public AppSettingFile(string fileName="")
        {
            // A null or empty name keeps the default file name.
            if (!string.IsNullOrEmpty(fileName))
                DEFAULT_FILE_NAME = fileName;
        }

        /// <summary>
        /// Replaces m_rootItem with a new tree of two sections, Video and Account, dropping any
        /// values read earlier; the same tree is also returned.
        /// </summary>
        public SettingItem ConstructDefaultSettings()
        {
            m_rootItem = new SettingItem();
            m_rootItem.Name = "root";

            SettingItem videoItem = new SettingItem();
            videoItem.Name = "Video";
            m_rootItem.Add(videoItem);
            // This default is an int, while the Account defaults are strings; after a save and a
            // read every value comes back as a string.
            SettingItem[] videoItems = {
                new SettingItem("FixedTimestampInterval", 68000)
            };
            for (int i = 0; i < videoItems.Length; i++)
            {
                videoItem.Add(videoItems[i]);
            }

            SettingItem accountItem = new SettingItem();
            accountItem.Name = "Account";
            m_rootItem.Add(accountItem);
            DateTime firstDay = new DateTime(2000, 1, 1);
            DateTime today = DateTime.Today;
            
            // InstallationDate is stored as whole days from the fixed first day above to today, so
            // a day 30 days later stores "30".
            TimeSpan diff = today.Subtract(firstDay);

            SettingItem[] accountItems = {
                new SettingItem("StayLoggedIn", "True"),
                new SettingItem("LastSPID", ""),
                new SettingItem("LastPW", ""),
                new SettingItem("ImprovementShown", "False"),
                new SettingItem("DisableRatePrompt", "0"),
                new SettingItem(PARAM_PRODUCT_IMPROVE, "True"),
                new SettingItem("ShowOffline", "True"),
                new SettingItem("BackgroundMode", "10"),
                new SettingItem("AdaptiveBandwidth", "False"),
                new SettingItem("InstallationDate", diff.Days.ToString()),
                new SettingItem("ShownAAP", "False"),
                new SettingItem("ShownInstallStreamer", "False"),
                new SettingItem("DefaultRelayDomain", "us-west-1.compute.amazonaws.com"),
                new SettingItem("QueryShow", ""),
                new SettingItem("QueryTag", ""),
                new SettingItem("QueryStreamer", "")
            };
            for (int i = 0; i < accountItems.Length; i++)
            {
                accountItem.Add(accountItems[i]);
            }

            return m_rootItem;
        }

        /// <summary>
        /// Writes one line per child: a child whose Value is a collection becomes a "[Name]" header
        /// followed by its own children, written recursively; any other child becomes "Name=Value"
        /// using ToString.
        /// </summary>
        private void SaveParameters(DataWriter Writer, Collection<SettingItem> settings)
        {
            if (Writer == null || settings == null)
                return;

            for (int i = 0; i < settings.Count(); i++)
            {
                SettingItem item = settings[i];
                if (item.Value is Collection<SettingItem>)
                {
                    Writer.WriteString("["+item.Name+"]\n");
                    SaveParameters(Writer, (item.Value as Collection<SettingItem>));
                }
                else
                {
                    Writer.WriteString(item.Name + "=" + item.Value.ToString() + "\n");
                }
            }

        }

        /// <summary>
        /// With no item, saves the shared root and returns false, after logging, if no tree was
        /// built yet; any exception is logged and gives false.
        /// </summary>
        public async Task<bool> SaveAsync(SettingItem item=null, SuspendingDeferral deferral=null)
        {
            try
            {
                bool bRet = false;
                if (item == null)
                {
                    if (m_rootItem == null)
                    {
                        App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("There are no items to save to {0}", DEFAULT_FILE_NAME));
                        return bRet;
                    }
                    item = m_rootItem;
                }

                // ReplaceExisting truncates the old file, so the new content never mixes with
                // leftovers from a longer previous save.
                StorageFile sampleFile =
                await ApplicationData.Current.LocalFolder.CreateFileAsync(
                    DEFAULT_FILE_NAME, CreationCollisionOption.ReplaceExisting);

                IRandomAccessStream sampleFileStream =
                    await sampleFile.OpenAsync(FileAccessMode.ReadWrite);

                IOutputStream sampleOutputStream =
                    sampleFileStream.GetOutputStreamAt(0);

                DataWriter sampleDataWriter =
                    new DataWriter(sampleOutputStream);

                // Only the item's children are written, not its own name, so the root never shows
                // up in the file; a non-collection item leaves the file empty.
                if (item.Value is Collection<SettingItem>)
                {
                    SaveParameters(sampleDataWriter, (item.Value as Collection<SettingItem>));
                }

                // StoreAsync commits the writer's buffered text to the stream before the flush;
                // DetachStream keeps disposing the writer from closing the output stream, which is
                // disposed on its own next.
                await sampleDataWriter.StoreAsync();
                await sampleOutputStream.FlushAsync();

                sampleDataWriter.DetachStream();
                sampleDataWriter.Dispose();
                sampleOutputStream.Dispose();
                sampleFileStream.Dispose();

                // The suspension deferral is completed only after the file is flushed and closed,
                // so suspension waits for the write.
                if (deferral != null)
                {
                    deferral.Complete();
                }
            }
            catch (Exception e)
            {
                App.logManager.LogException(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Fail to save file {0}", DEFAULT_FILE_NAME), e);
                return false;
            }
            return true;
        }

        private void AddParam(SettingItem parentItem, string strLine)
        {
            // Splitting at the first '=' only lets a value contain '='; "a=b=c" gives name "a" and
            // value "b=c", and a line with no '=' gets an empty value.
            string[] pair = strLine.Split(new char[] { '=' }, 2);
            SettingItem newitem = new SettingItem();
            newitem.Name = pair[0];
            if (pair.Count() > 1)
            {
                newitem.Value = pair[1];
            }
            else
            {
                newitem.Value = "";
            }
            parentItem.Add(newitem);
        }

        // Read setting file according to the setting file format.
        private void ParseSettings(SettingItem parentItem, string[] strSettings, ref int nIndex)
        {
            // Reads lines from nIndex on; at root level a header adds a section and recurses, and
            // inside a section the next header ends the recursion. The index protocol, traced for
            // "[A]", "x=1", "[B]": root sees [A] at 0 and recurses with 1, the child adds x and
            // moves to 2, sees [B] and steps back to 1, and the root's increment below returns it
            // to 2.
            while (nIndex < strSettings.Count())
            {
                string strLine = strSettings[nIndex];
                // Only a ';' in the first column marks a comment; cutting at it leaves an empty
                // line, which is skipped below, while a ';' later in the line stays part of the
                // value.
                int nCommentIndex = strLine.IndexOf(';');
                if (nCommentIndex == 0)
                {
                    strLine = strLine.Substring(0, nCommentIndex);
                }

                // Trimming drops the '\r' of CRLF lines and makes a line of only spaces empty.
                strLine = strLine.Trim();
                if (strLine.Length == 0)
                {
                    // no parmeter line.
                    nIndex++;
                    continue;
                }

                int nLocalIndex = strLine.IndexOf('[');
                // Any line that does not begin with '[' is a parameter, even if it holds '['
                // elsewhere.
                if (nLocalIndex != 0)
                {
                    AddParam(parentItem, strLine);
                    nIndex++;
                }
                else
                {
                    // Inside a section a new header belongs to the root, so the index steps back
                    // one to let the caller's increment land on that header again.
                    if (parentItem != m_rootItem)
                    {
                        nIndex--;
                        return;
                    }

                    //add parentItem
                    int nLocalIndex2 = strLine.IndexOf(']');

                    // A header without a closing ']' after the '[' is kept as an ordinary
                    // parameter instead of a section.
                    if (nLocalIndex2 != -1 && nLocalIndex2 > nLocalIndex)
                    {
                        SettingItem newitem = new SettingItem();
                        newitem.Name = strLine.Substring(nLocalIndex + 1, nLocalIndex2 - nLocalIndex - 1);

                        // add new root item
                        parentItem.Add(newitem);

                        if (parentItem == m_rootItem)
                        {
                            nIndex++;
                            ParseSettings(newitem, strSettings, ref nIndex);
                        }
                    }
                    else
                    {
                        AddParam(parentItem, strLine);
                    }
                    // Moves past a malformed header, or past the line that ended a section; the
                    // recursion left nIndex one before that line.
                    nIndex++;
                }
            }
        }

        /// <summary>
        /// Replaces m_rootItem only when the file holds more than six bytes; a smaller file, a
        /// missing file or a read error returns null and leaves the current tree as it was.
        /// </summary>
        public async Task<SettingItem> ReadAsync()
        {
            SettingItem readItem = null;
            try
            {
                StorageFile sampleFile = await ApplicationData.Current.LocalFolder.GetFileAsync(DEFAULT_FILE_NAME);

                IRandomAccessStream sampleRandomStream = await sampleFile.OpenAsync(FileAccessMode.Read);
                if (sampleRandomStream.Size <= 6)
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Invaild Setting File size {0}. Will be reconstucted.", sampleRandomStream.Size));
                }
                else
                {
                    m_rootItem = new SettingItem();
                    m_rootItem.Name = "root";
                    readItem = m_rootItem;
                    IInputStream sampleInStream = sampleRandomStream.GetInputStreamAt(0);
                    DataReader dataReader = new DataReader(sampleInStream);
                    uint nLoaded = await dataReader.LoadAsync((uint)sampleRandomStream.Size);

                    // The whole file is loaded at once and split on '\n'; the '\r' of CRLF line
                    // ends is removed later by the trim in ParseSettings.
                    string[] strSettings = dataReader.ReadString(nLoaded).Split(new char[] { '\n' });

                    int nIndex = 0;
                    ParseSettings(readItem, strSettings, ref nIndex);
                }
                sampleRandomStream.Dispose();
            }
            catch (Exception e)
            {
                // GetFileAsync throws FileNotFoundException when no settings were ever saved; both
                // branches only log, and null is returned either way.
                if (e is FileNotFoundException)
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("AppSettingFile::ReadAsync FileNotFoundException {0}", e.Message));
                }
                else
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("AppSettingFile::ReadAsync Exception {0}", e.Message));
                }

                return null;
            }

            return readItem;
        }

        /// <summary>
        /// Returns default(T) when the section or parameter is missing, so a missing entry cannot
        /// be told apart from a stored default value.
        /// </summary>
        public T GetValue<T>(string strSectionName, string strParam)
        {
            T value = default(T);
            GetValue<T>(strSectionName, strParam, out value);
            return value;
        }

        /// <summary>
        /// Returns true whenever the entry exists. If the direct cast fails, the value goes through
        /// Convert.ToInt32 and back to T, so a string read from the file such as "10" still gives
        /// 10 when T is int.
        /// </summary>
        public bool GetValue<T>(string strSectionName, string strParam, out T value)
        {
            bool bRet = false;
            value = default(T);
            if (m_rootItem != null)
            {
                SettingItem sectionItem = m_rootItem.Find(strSectionName);
                if (sectionItem != null)
                {
                    SettingItem item = sectionItem.Find(strParam);
                    if (item != null)
                    {
                        bRet = true;
                        try
                        {
                            value = (T)item.Value;
                        }
                        catch (System.InvalidCastException)
                        {
                            int nValue = Convert.ToInt32(item.Value);
                            value = (T)(object)nValue;
                        }
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// Does nothing until a tree exists. bAddNew only controls creating a missing section; a
        /// missing parameter in a section that exists is always added.
        /// </summary>
        public void SetValue<T>(string strSectionName, string strParam, T value, bool bAddNew=true)
        {
            if (m_rootItem != null)
            {
                SettingItem sectionItem = m_rootItem.Find(strSectionName);
                if (sectionItem == null)
                {
                    if (bAddNew)
                    {
                        sectionItem = new SettingItem();
                        sectionItem.Name =strSectionName; 
                        m_rootItem.Add(sectionItem);
                    }
                }

                if (sectionItem != null)
                {
                    SettingItem item = sectionItem.Find(strParam);
                    if (item != null)
                    {
                        // Equals compares type as well as value, so setting int 1 over the string
                        // "1" read from the file replaces the stored value.
                        if (!item.Value.Equals(value))
                        {
                            item.Value = value;
                        }
                    }
                    else
                    {
                        SettingItem newitem = new SettingItem(strParam, value);
                        sectionItem.Add(newitem);
                    }
                }

            }
        }

        /// <summary>
        /// Get ProductImprove status.
        /// </summary>
        /// <returns>
        ///     0: not to enable product improve
        ///     1: enable product improve
        ///     -1: first time launched.
        /// </returns>
        public int GetProductImprove()
        {
            // Looks in the "Product-Improve" section; if it or its ProductImprove parameter is
            // missing, GetValue returns false and the result becomes -1. A stored "1" comes back
            // as 1 through the Int32 fallback.
            int value = 0;
            if (!GetValue(PRODUCT_IMPROVE, PARAM_PRODUCT_IMPROVE, out value))
                value = -1;

            return value;
        }

        /// <summary>
        /// Set ProductImprove status.
        /// </summary>
        public void SetProductImprove(int sw)
        {
            // Stores an int, creating the section if needed; it is only written to disk on the
            // next SaveAsync.
            SetValue(PRODUCT_IMPROVE, PARAM_PRODUCT_IMPROVE, sw);
        }
    }
}
