/*
 * Holds the application-wide state of the remote-streamer client on the application object: the
 * server list data source, the connection managers, window and video sizes, and the setting trees.
 * Discovery callbacks add, update or remove entries in the data source and refresh the empty-list
 * warning on the server list page. To connect, DoConnect stores the target, Connected opens the
 * remote page, and LogingStreamer logs in by connect type, probing ST2 direct hosts first. Every
 * result goes to ConnectCallback. OnLaunched waits for the stored init task before the login page
 * opens, and Goto prepares the account's user file before showing the list.
 */
using IrisClientMetro.IrisCommon;
using MetroHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Activation;
using Windows.ApplicationModel.Core;
using Windows.ApplicationModel.Resources;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Networking.Connectivity;
using Windows.UI.Core;
using Windows.UI.ViewManagement;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;

namespace IrisClientMetro
{
    /// <summary>
    /// 可針對此應用程式提供應用程式特定行為，以補充預設的應用程式類別。
    /// </summary>
    public sealed partial class App : Application
    {
        /// <summary>
        /// Created in OnInitAppAsync before its first await, so it already exists when the
        /// constructor returns; the exception handler and the relay login path log through it.
        /// </summary>
        public static LogManager logManager;
        public static string FAKE_PASSWORD_STR = "IrisMetroFakePasword";
        /// <summary>
        /// Single server list shared by every member here. ServerItemIndex values into it use -1
        /// for a missing collection or item, and discovered servers are added to collection 0.
        /// </summary>
        static IrisClientMetro.ServerData.ServerDataSource _serverData = new IrisClientMetro.ServerData.ServerDataSource();

        // ConnectManager
        public static InputPaneHelper inputHelper = null;

        /// <summary>
        /// Plain direct servers go through the ST2 direct manager, set in StartConnectManager.
        /// </summary>
        static DirectConnectManager m_directConnectManager = null;
        /// <summary>
        /// Serves ctRelay. The relay lookups, service token and info requests and both access
        /// checks cast it to ST2ConnectManager, and Goto reads its SPID.
        /// </summary>
        static ST2ConnectManager m_st2ConnectManager = null;
        /// <summary>
        /// Serves ctST2Direct, and after StartConnectManager it also serves ctDirect.
        /// </summary>
        static ST2DirectConnectManager m_st2DirectConnectManager = null;

        // setting item
        static IrisClientMetro.Settings.SettingItem m_rootUserSettingItem = null;

        // video size for demo video
        public static uint m_WindowWidth = 0;
        /// <summary>
        /// Window and video sizes are taken from the window bounds at launch and on every resize.
        /// The requested pair is chosen by SetVideoInfo after a successful login and stays 0 until
        /// then.
        /// </summary>
        public static uint m_WindowHeight = 0;
        public static uint m_VideoWidth = 0;
        public static uint m_VideoHeight = 0;
        public static uint m_ReqVideoWidth = 0;
        public static uint m_ReqVideoHeight = 0;
        /// <summary>
        /// Screen width comes from the window bounds in full screen and from MetroAssist otherwise;
        /// the height always comes from the window bounds. Both values change on resize only while
        /// in full screen.
        /// </summary>
        static uint m_ScreenResX = 0;
        static uint m_ScreenResY = 0;

        /// <summary>
        /// Cleared in OnInitAppAsync when the package display name contains "Business", which also
        /// selects the second pair of analytics keys; IsSupportModeB is not changed anywhere here.
        /// </summary>
        public static bool IsSupportModeP = true;
        public static bool IsSupportModeB = true;

        /// <summary>
        /// Connection retry counter. Code here only ever resets it to 0: in DoConnect, in the two
        /// access checks and after a successful login; the setter is private.
        /// </summary>
        static int m_retryConnectStreamerTime = 0;
        public static int retryConnectStreamerTime
        {
            get
            {
                return m_retryConnectStreamerTime;
            }
            private set
            {
                m_retryConnectStreamerTime = value;
            }
        }

        /// <summary>
        /// Set by OnSuspending and cleared by OnResuming; while it is true, SaveSettingFile writes
        /// nothing.
        /// </summary>
        bool m_bIsSuspending;

        public bool IsSuspending()
        {
            return m_bIsSuspending;
        }

        /// <summary>
        /// Whether the search and group controls are shown. It is loaded from QueryShow on the
        /// first UpdateTagsInfo and written back by SaveSearchAndGroupSettings.
        /// </summary>
        static bool _bShowQuery = false;
        public static bool ShowQuery
        {
            get { return _bShowQuery; }
            set { _bShowQuery = value; }
        }

        /// <summary>
        /// True until the first ReadSearchAndGroupSettings call, and only that call takes the query
        /// values from the setting file.
        /// </summary>
        static bool _firstLoadFromSetting = true;

        static string _queryTag = "";
        public static string QueryTag
        {
            get { return _queryTag; }
            // The tag is mirrored into the data source, because SaveSearchAndGroupSettings
            // persists the data source's tag rather than this field.
            set {
                if (_serverData != null)
                {
                    _queryTag = value;
                    _serverData.QueryTag = _queryTag;
                }
            }
        }

        /// <summary>
        /// Streamer filter handed to the data source; it is filled only by the first settings read
        /// and emptied by every later one.
        /// </summary>
        static string _queryStreamer = "";

        /// <summary>
        /// Reads the query settings, then passes the show flag, tag, streamer filter, tags and
        /// combo-box items to the data source and returns its result unchanged. Only the first call
        /// reads the stored settings; every later call clears the tag and streamer filter first.
        /// </summary>
        public static int UpdateTagsInfo(List<TagInfo> tagsInfo, ItemCollection cbItems)
        {
            ReadSearchAndGroupSettings();

            int result = _serverData.UpdateTagsInfo(_bShowQuery, _queryTag, _queryStreamer, tagsInfo, cbItems);
            // Copied back after the call so that _queryTag matches whatever tag the data source
            // now holds.
            _queryTag = _serverData.QueryTag;
            return result;
        }

        /// <summary>
        /// Stores the flag and returns the data source's ShowQuery answer as it is.
        /// </summary>
        public static bool ShowQueryControls(bool show)
        {
            _bShowQuery = show;
            return _serverData.ShowQuery(_bShowQuery);
        }

        /// <summary>
        /// On the first call it loads QueryShow, QueryTag and QueryStreamer from the root settings.
        /// On every later call it empties the tag and streamer and keeps _bShowQuery. Example: with
        /// "Work" stored as QueryTag, the first UpdateTagsInfo passes "Work", and the second one
        /// passes an empty tag.
        /// </summary>
        private static void ReadSearchAndGroupSettings()
        {
            if (_firstLoadFromSetting == false)
            {
                _queryTag = "";
                _queryStreamer = "";
                return;
            }

            _firstLoadFromSetting = false;


            App appCurrent = App.GetAppInstance();
            Settings.SettingItem rootSettingItem = appCurrent.RootSettingItem;

            Settings.SettingItem foundItem_QueryShow = rootSettingItem.Find("QueryShow");
            // An empty QueryShow, as left by ResetSearchAndGroupSettings, keeps the current flag.
            // Convert.ToBoolean accepts "True" or "False" in any letter case and throws
            // FormatException on any other text.
            if (foundItem_QueryShow != null && (foundItem_QueryShow.Value as string) != "")
            {
                _bShowQuery = Convert.ToBoolean(foundItem_QueryShow.Value as string);
            }

            Settings.SettingItem foundItem_QueryTag = rootSettingItem.Find("QueryTag");
            if (foundItem_QueryTag != null)
            {
                // A Value that is not a string becomes null through the as cast.
                _queryTag = foundItem_QueryTag.Value as string;
            }

            Settings.SettingItem foundItem_QueryStreamer = rootSettingItem.Find("QueryStreamer");
            if (foundItem_QueryStreamer != null)
            {
                _queryStreamer = foundItem_QueryStreamer.Value as string;
            }
        }

        /// <summary>
        /// Writes the three query values into the root settings and saves the whole tree. Existing
        /// items are overwritten. A missing item is created under the Account item, but when
        /// Account itself is missing the new item is never attached, so it is not in the saved
        /// tree. Because the method is async void, callers cannot await it or observe its
        /// exceptions.
        /// </summary>
        public async static void SaveSearchAndGroupSettings()
        {
            App appCurrent = App.GetAppInstance();
            Settings.SettingItem rootSettingItem = appCurrent.RootSettingItem;

            Settings.SettingItem item = rootSettingItem.Find("Account");
            Settings.SettingItem foundItem_QueryShow = rootSettingItem.Find("QueryShow");
            if (foundItem_QueryShow == null)
            {
                // QueryShow comes from the static flag, while the tag and streamer below come from
                // the data source.
                foundItem_QueryShow = new Settings.SettingItem("QueryShow", Convert.ToString(_bShowQuery));
                if (item != null)
                {
                    item.Add(foundItem_QueryShow);
                }
            }
            else
            {
                foundItem_QueryShow.Value = Convert.ToString(_bShowQuery);
            }

            Settings.SettingItem foundItem_QueryTag = rootSettingItem.Find("QueryTag");
            if (foundItem_QueryTag == null)
            {
                foundItem_QueryTag = new Settings.SettingItem("QueryTag", _serverData.QueryTag);
                if (item != null)
                {
                    item.Add(foundItem_QueryTag);
                }
            }
            else
            {
                foundItem_QueryTag.Value = _serverData.QueryTag;
            }

            Settings.SettingItem foundItem_QueryStreamer = rootSettingItem.Find("QueryStreamer");
            if (foundItem_QueryStreamer == null)
            {
                foundItem_QueryStreamer = new Settings.SettingItem("QueryStreamer", _serverData.QueryStreamer);
                if (item != null)
                {
                    item.Add(foundItem_QueryStreamer);
                }
            }
            else
            {
                foundItem_QueryStreamer.Value = _serverData.QueryStreamer;
            }

            // Nothing is written while the app is suspending; see SaveSettingFile.
            await appCurrent.SaveSettingFile(appCurrent.RootSettingItem);
        }

        /// <summary>
        /// Empties the stored query values and the matching runtime state, then saves. Items that
        /// do not exist are not created. On a later launch, ReadSearchAndGroupSettings skips the
        /// empty QueryShow, so the flag stays false.
        /// </summary>
        public async static void ResetSearchAndGroupSettings()
        {
            App appCurrent = App.GetAppInstance();
            Settings.SettingItem rootSettingItem = appCurrent.RootSettingItem;

            Settings.SettingItem foundItem_QueryShow = rootSettingItem.Find("QueryShow");
            if (foundItem_QueryShow != null)
            {
                foundItem_QueryShow.Value = "";
            }
            _bShowQuery = false;

            Settings.SettingItem foundItem_QueryTag = rootSettingItem.Find("QueryTag");
            if (foundItem_QueryTag != null)
            {
                foundItem_QueryTag.Value = "";
            }
            // Only the data source's tag is cleared here; the _queryTag field keeps its value
            // until it is next assigned.
            _serverData.QueryTag = "";

            Settings.SettingItem foundItem_QueryStreamer = rootSettingItem.Find("QueryStreamer");
            if (foundItem_QueryStreamer != null)
            {
                foundItem_QueryStreamer.Value = "";
            }
            _serverData.QueryStreamer = "";

            await appCurrent.SaveSettingFile(appCurrent.RootSettingItem);
        }

        /// <summary>
        /// Discovery callback for a reachable server; entries are matched by uuid. An unknown uuid
        /// is first added to group 0 with the resolution stored for that uuid. Then every entry,
        /// new or known, gets the fields below, including IsOnLine true. os must be an integer
        /// string, because Convert.ToInt32 throws FormatException on other text, including the
        /// default empty string.
        /// </summary>
        public static void ServerIsOnline(string strComputerName, string strIP, int nPort, int forceAuth, string key = "", string uuid = "", string macAddr = "", string os = "", bool bSupportIntelWakeUp = false, bool bSupportWoL = false, bool bShared = false, string s_spid = "", string s_token = "", int tag_id = 0, string tag_name = "")
        {
            if (Convert.ToInt32(os) == 9 /*OS_ANDROID_TV = 9*/)
            { 
                return;
            }

            App appCurrent = App.GetAppInstance();
            // Hides the empty-list warning as soon as any server reports, before the entry is
            // stored.
            if (appCurrent.ServerListPage != null)
            {
                appCurrent.ServerListPage.ShowEmptyStreamersWarning(false);
            }

            ServerData.ServerItemIndex idxItem = _serverData.GetIndex(uuid);
            if (idxItem.Collection == -1 || idxItem.Item == -1)
            {
                int nVideoRes = 0;
                int nGroup = 0;
                // Per-uuid resolution from the user file. UserSettingFile is only set once
                // DetectUserInfoFile has run, which Goto does before the server list opens.
                nVideoRes = appCurrent.UserSettingFile.GetResolutionIndex(uuid);
                _serverData.AddServer(nGroup, strComputerName, strIP, null, nPort, nVideoRes, forceAuth, true, true, key, uuid, macAddr, os, bSupportIntelWakeUp, bSupportWoL, bShared, s_spid, s_token, tag_id, tag_name);
                // The new entry takes its connect type (and the rest) below, as a listed one does.
                idxItem = _serverData.GetIndex(uuid);
            }
            {
                ServerData.ServerDataItem sdi = _serverData.GetServer(idxItem);
                if (sdi != null)
                {
                    sdi.IP = strIP;
                    sdi.Port = nPort;
                    // Connect type rule: a non-empty key means relay. Without a key, an empty uuid
                    // means plain direct and any other uuid means ST2 direct. Example: key "" with
                    // uuid "abc" gives ctST2Direct.
                    if (string.IsNullOrEmpty(key))
                    {
                        if (string.IsNullOrEmpty(uuid))
                        {
                            sdi.ConnectType = CONNECT_TYPE.ctDirect;
                        }
                        else
                        {
                            sdi.ConnectType = CONNECT_TYPE.ctST2Direct;
                        }
                    }
                    else
                    {
                        sdi.ConnectType = CONNECT_TYPE.ctRelay;
                    }
                    // MacAddress is not touched on this path, unlike the offline overload.
                    sdi.Key = key;
                    sdi.PlatformOS = os;
                    sdi.IsOnLine = true;
                    sdi.SupportIntelWakeup = bSupportIntelWakeUp;
                    sdi.SupportWoL = bSupportWoL;
                    sdi.Shared = bShared;
                    sdi.ShareToken = s_token;
                    sdi.ShareOwnerID = s_spid;
                    sdi.TagID = tag_id;
                    sdi.TagName = tag_name;
                    sdi.UpdateImage();
                }
            }
        }

        /// <summary>
        /// Removes every match of the IP in group 0, then refreshes the empty-list warning.
        /// </summary>
        public static void ServerIsOffline(string IP)
        {
            // All of this runs only when EnableShowOffline is set. Matches in other groups are
            // skipped, and the warning refresh runs even when every match was skipped.
            App appCurrent = App.GetAppInstance();
            if (appCurrent.EnableShowOffline == true)
            {
                ServerData.ServerItemIndex[] indexArray = _serverData.GetAllIndex(IP);
                // When nothing matches, the method returns before the warning refresh.
                if(indexArray==null || indexArray.Length==0)
                {
                    return;
                }

                for (int i = 0; i < indexArray.Length; i++)
                {
                    int nGroup = indexArray[i].Collection;
                    if (nGroup != 0)
                    {
                        continue;
                    }
                    _serverData.RemoveServer(indexArray[i]);
                }
            }

            // The warning is shown exactly when group 0 is empty, and only while the server list
            // page is current.
            if (appCurrent.ServerListPage != null)
            {
                if (appCurrent.GetServerCount(0) == 0)
                {
                    appCurrent.ServerListPage.ShowEmptyStreamersWarning(true);
                }
                else
                {
                    appCurrent.ServerListPage.ShowEmptyStreamersWarning(false);
                }
            }
        }

        /// <summary>
        /// Instance overload for a server reported unreachable. With EnableShowOffline on and os
        /// not 9, it adds an unknown uuid to group 0, then writes the fields below, including
        /// IsOnLine false and the MAC address. With the option off, nothing is stored. The warning
        /// refresh runs in either case.
        /// </summary>
        public void ServerIsOffline(string strComputerName, string strIP, int nPort, int forceAuth, string key = "", string uuid = "", string macAddress = "", string os = "", bool bSupportIntelWakeUp = false, bool bSupportWoL = false,bool bShared = false, string s_spid = "", string s_token = "", int tag_id = 0, string tag_name = "")
        {
            // The && short-circuits, so os is only parsed when the option is on.
            if (EnableShowOffline == true && Convert.ToInt32(os) != 9 /*OS_ANDROID_TV = 9*/)
            {
                ServerData.ServerItemIndex idxItem = _serverData.GetIndex(uuid);
                if (idxItem.Collection == -1 || idxItem.Item == -1)
                {
                    int nVideoRes = 0;
                    int nGroup = 0;
                    nVideoRes = UserSettingFile.GetResolutionIndex(uuid);
                    _serverData.AddServer(nGroup, strComputerName, strIP, null, nPort, nVideoRes, forceAuth, false, true, key, uuid, macAddress, os, bSupportIntelWakeUp, bSupportWoL, bShared, s_spid, s_token, tag_id,tag_name);
                    // The new entry is looked up again so that the update block below applies to
                    // it as well.
                    idxItem = _serverData.GetIndex(uuid);
                }
                {
                    ServerData.ServerDataItem sdi = _serverData.GetServer(idxItem);
                    if (sdi != null)
                    {
                        sdi.IP = strIP;
                        sdi.Port = nPort;
                        sdi.MacAddress = macAddress;
                        // Uses the same connect-type rule as ServerIsOnline.
                        if (string.IsNullOrEmpty(key))
                        {
                            if (string.IsNullOrEmpty(uuid))
                            {
                                sdi.ConnectType = CONNECT_TYPE.ctDirect;
                            }
                            else
                            {
                                sdi.ConnectType = CONNECT_TYPE.ctST2Direct;
                            }
                        }
                        else
                        {
                            sdi.ConnectType = CONNECT_TYPE.ctRelay;
                        }
                        sdi.Key = key;
                        sdi.IsOnLine = false;
                        sdi.PlatformOS = os;
                        sdi.SupportIntelWakeup = bSupportIntelWakeUp;
                        sdi.SupportWoL = bSupportWoL;
                        sdi.Shared = bShared;
                        sdi.ShareToken = s_token;
                        sdi.ShareOwnerID = s_spid;
                        sdi.TagID = tag_id;
                        sdi.TagName = tag_name;
                        sdi.UpdateImage();
                    }
                }
            }

            // This refresh runs whether or not an entry was stored above.
            App appCurrent = App.GetAppInstance();
            if (appCurrent.ServerListPage != null)
            {
                if (appCurrent.GetServerCount(0) == 0)
                {
                    appCurrent.ServerListPage.ShowEmptyStreamersWarning(true);
                }
                else
                {
                    appCurrent.ServerListPage.ShowEmptyStreamersWarning(false);
                }
            }
        }

        public static void RemoveAllServer()
        {
            _serverData.RemoveAllServer();
        }

        /// <summary>
        /// Walks group 0 from the last index down, so removing an entry does not shift indices
        /// still to be visited. Example: with 3 entries and index 1 offline, it checks 2, removes
        /// 1, then checks 0, which is still the first entry. GetServer must return an entry for
        /// every index below the count.
        /// </summary>
        public static void RemoveAllOfflineServer()
        {
            ServerData.ServerItemIndex idxItem = new ServerData.ServerItemIndex(0, 0);
            int nCount = _serverData.GetServerCount(0);
            for (int i = nCount - 1; i >= 0; i--)
            {
                idxItem.Item = i;
                ServerData.ServerDataItem sdi = _serverData.GetServer(idxItem);
                if (!sdi.IsOnLine)
                {
                    _serverData.RemoveServer(idxItem);
                }
            }
        }

        /// <summary>
        /// Returns the server list page when it is the root frame's current content, otherwise
        /// null. At most one of this property and RemotePage is non-null at a time.
        /// </summary>
        public PageServerList ServerListPage
        {
            get
            {
                if (Window.Current != null)
                {
                    Frame rootFrame = Window.Current.Content as Frame;
                    if (rootFrame != null)
                    {
                        return rootFrame.Content as PageServerList;
                    }
                }
                return null;
            }

        }

        /// <summary>
        /// Assigned in OnLaunched from the frame content right after navigating to the login page.
        /// </summary>
        static PageServerList m_PageServerList;
        /// <summary>
        /// Returns the current remote page or null. ConnectCallback, Connected and LogingStreamer
        /// report connection progress through it.
        /// </summary>
        public PageRemote RemotePage
        {
            get
            {
                if (Window.Current != null)
                {
                    Frame rootFrame = Window.Current.Content as Frame;
                    if (rootFrame != null)
                    {
                        return rootFrame.Content as PageRemote;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Root of the app setting tree, filled by ReadSettingFile. OnLaunched waits for that read
        /// before the first page opens.
        /// </summary>
        private Settings.SettingItem m_rootSettingItem;
        public Settings.SettingItem RootSettingItem
        {
            get { return m_rootSettingItem; }
        }

        /// <summary>
        /// Per-account tree set by DetectUserInfoFile and CreateUserInfoFile; it lives in a static
        /// field although this property is per instance.
        /// </summary>
        public Settings.SettingItem RootUserSettingItem
        {
            get { return m_rootUserSettingItem; }
        }

        private Settings.AppSettingFile m_appSettingFile;
        public Settings.AppSettingFile AppSettingFile
        {
            get { return m_appSettingFile; }
        }

        /// <summary>
        /// Backs EnableShowOffline and starts false.
        /// </summary>
        bool m_bShowOffline;

        int m_nBackgroundMode = 10; // SR_KEYEVENT_BACKGROUND;

        /// <summary>
        /// Replaced by DetectUserInfoFile with a file object bound to the current account's file
        /// name.
        /// </summary>
        Settings.UserSettingFile m_appUserSettingFile;
        public Settings.UserSettingFile UserSettingFile
        {
            get { return m_appUserSettingFile; }
        }
        /// <summary>
        /// Overwritten by PrepareUserInfoFile with the per-account name before the file is opened.
        /// </summary>
        private string DEFAULT_USER_FILE_NAME = @"Selrono2_UserInfo.rcs";

        private ApplicationViewState m_CurViewState = Windows.UI.ViewManagement.ApplicationView.Value;

        private ResourceLoader m_resourceLoader = new ResourceLoader();
        public ResourceLoader AppResLoader
        {
            get { return m_resourceLoader; }
        }

        public int BackgroundMode
        {
            get
            {
                return m_nBackgroundMode;
            }
            set
            {
                m_nBackgroundMode = value;
            }
        }

        /// <summary>
        /// Setting this to false also drops every offline entry from group 0 at once. Setting it to
        /// true only affects later discovery callbacks.
        /// </summary>
        public bool EnableShowOffline
        {
            get
            {
                return m_bShowOffline;
            }
            set
            {
                m_bShowOffline = value;
                if (!m_bShowOffline)
                {
                    RemoveAllOfflineServer();
                }
            }
        }

        bool m_bAllowCommercialUse;
        public bool AllowCommercialUse
        {
            get
            {
                return m_bAllowCommercialUse;
            }
            set
            {
                m_bAllowCommercialUse = value;
            }
        }

        bool m_bWithPP;
        public bool WithProductivityPack
        {
            get
            {
                return m_bWithPP;
            }
            set
            {
                m_bWithPP = value;
            }
        }

        public static uint ScreenResX
        {
            get { return m_ScreenResX; }
        }

        public static uint ScreenResY
        {
            get { return m_ScreenResY; }
        }


        /// <summary>
        /// Remembered flags for the two list backgrounds; SetFavoriteBg and SetDiscoveredBg apply
        /// them to the list page when it is current.
        /// </summary>
        bool m_bShowFavoriteBg = true;
        bool m_bShowDiscoveredBg = true;

        /// <summary>
        /// Created in OnInitAppAsync after the settings are read; ExecuteWakeONLAN needs it to be
        /// set.
        /// </summary>
        WakeOnLAN m_wakeOnLAN;

        Windows.Media.MediaExtensionManager mediaExtMgr;

        /// <summary>
        /// Root frame created in OnLaunched and used for every navigation here. It is static so
        /// that the static DoConnect and Connected can navigate.
        /// </summary>
        static Frame m_AppFrame;


        /// <summary>
        /// OnInitApp starts the async init (settings, analytics); OnLaunched awaits it before the
        /// first page reads the settings.
        /// </summary>
        public App()
        {
            // The session data is created before InitializeComponent. OnInitAppAsync runs
            // synchronously up to its first await, so the logger the exception handler uses exists
            // before the constructor returns.
            m_remoteSessionData = new RemoteSessionData();

            this.InitializeComponent();
            this.UnhandledException += Application_UnhandledException;

            OnInitApp();
        }


        // we use m_bShowSplashScreen to make the transition between the Splash screen and a page nice;
        // it avoids the default size of the app from loading just before we want to load
        // our customized one.  This makes it behave much better at startup.
        bool m_bShowSplashScreen = true;


        /// <summary>
        /// Logs the exception message and stack trace at normal level. e.Handled is left unset, so
        /// the platform's default handling still follows.
        /// </summary>
        void Application_UnhandledException(object sender, Windows.UI.Xaml.UnhandledExceptionEventArgs e)
        {
            if (e.Exception != null)
            {
                logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("[Application_UnhandledException] Message='{0}', StackTrace='{1}'", e.Exception.Message, e.Exception.StackTrace));
            }
            else
            {
                logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Application_UnhandledException: Null Exception {0}", e));
            }
        }



        /// <summary>
        /// 在應用程式由一般使用者啟動時叫用。當啟動應用程式以
        /// 例如專門啟動某個檔案時，會使用其他進入點。
        /// </summary>
        /// <param name="args">起始啟動要求及處理序的相關資訊。</param>
        protected override async void OnLaunched(LaunchActivatedEventArgs args)
        {
            // Suspending stops and Resuming restarts the connection managers that are started just
            // below.
            Suspending += OnSuspending;
            Resuming += OnResuming;

            StartConnectManager();

            m_AppFrame = new Frame();

            Window.Current.Content = m_AppFrame;
            Window.Current.Activate();

            // In full screen the window bounds give the screen width; otherwise MetroAssist
            // supplies the resolution. Example: a 1366x768 full-screen window gives a screen size
            // of 1366x768.
            bool bFullScr = Windows.UI.ViewManagement.ApplicationView.GetForCurrentView().IsFullScreen;
            if (bFullScr == true)
            {
                m_ScreenResX = (uint)Window.Current.Bounds.Width;
            }
            else
            {
                MetroHelpers.MetroAssist assist = new MetroHelpers.MetroAssist();
                Point ptRes = assist.ScreenResolution;
                m_ScreenResX = (uint)ptRes.X;
            }

            m_ScreenResY = (uint)Window.Current.Bounds.Height;

            // Window and video sizes start out equal; SetVideoInfo later chooses between the
            // window size and the streamer's reported size.
            m_WindowWidth = m_VideoWidth = (uint)Window.Current.Bounds.Width;
            m_WindowHeight = m_VideoHeight = (uint)Window.Current.Bounds.Height;

            // receive the window size change event
            Window.Current.SizeChanged += OnWindowSizeChanged;

            // The window is already active and the sizes are set before this wait, so only the
            // navigation is held back until the settings are loaded. An exception from the init
            // task surfaces here.
            await m_initTask;
            // The login page receives the shared item groups as its navigation parameter.
            m_AppFrame.Navigate(typeof(PageLogin), _serverData.ItemGroups);
            m_PageServerList = m_AppFrame.Content as PageServerList;

            logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("screen({0},{1}), video({2},{3}), full({4})", m_ScreenResX, m_ScreenResY, m_VideoWidth, m_VideoHeight, bFullScr));
        }

        /// <summary>
        /// The screen size follows the window only while in full screen, but the window and video
        /// sizes always follow it. Example: resizing a windowed app to 1024x600 sets both pairs to
        /// 1024x600 and keeps the screen size.
        /// </summary>
        void OnWindowSizeChanged(object sender, Windows.UI.Core.WindowSizeChangedEventArgs args)
        {
            bool bFullScr = Windows.UI.ViewManagement.ApplicationView.GetForCurrentView().IsFullScreen;
            if (bFullScr == true)
            {
                m_ScreenResX = (uint)Window.Current.Bounds.Width;
                m_ScreenResY = (uint)Window.Current.Bounds.Height;
            }

            m_VideoWidth = m_WindowWidth = (uint)Window.Current.Bounds.Width;
            m_VideoHeight = m_WindowHeight = (uint)Window.Current.Bounds.Height;
        }

        /// <summary>
        /// Navigates without the item groups, unlike OnLaunched and Goto, so the login page
        /// receives a null parameter.
        /// </summary>
        public void ReNavigateLoginPage()
        {
            m_AppFrame.Navigate(typeof(PageLogin));
        }

        /// <summary>
        /// Marks the app as suspending first, so SaveSettingFile skips writes, then stops every
        /// manager.
        /// </summary>
        private void OnSuspending(object sender, Windows.ApplicationModel.SuspendingEventArgs args)
        {
            m_bIsSuspending = true;
            this.StopConnectManager();
        }

        /// <summary>
        /// Clears the flag and calls StartConnectManager, which reuses the existing managers and
        /// only starts them again.
        /// </summary>
        private void OnResuming(object sender, object e)
        {
            m_bIsSuspending = false;
            this.StartConnectManager();
        }

        /// <summary>
        /// Set by the constructor through OnInitApp and awaited once by OnLaunched.
        /// </summary>
        Task<bool> m_initTask;

        void OnInitApp()
        {
            m_initTask = OnInitAppAsync();
        }

        /// <summary>
        /// Sets up logging, reads or creates the app settings, and creates the wake-on-LAN helper.
        /// It then sets the edition flag from the package name and starts an analytics session. It
        /// always returns true.
        /// </summary>
        async Task<bool> OnInitAppAsync()
        {
            App.logManager = new LogManager();
            App.logManager.LogFileEnabled = true;
            App.logManager.LevelOfLog = 2;

            await this.ReadSettingFile();
            m_wakeOnLAN = new WakeOnLAN();

            //因主流程UI改變, Windows 8 Support 以 Product Display Name 為請依歸
            if (Package.Current.DisplayName.Contains("Business"))
            {
                IsSupportModeP = false;
            }

            // Initialize analytics
            if (IsSupportModeP)
            {
                // One of four session keys is used, chosen by the edition flag and by whether the
                // OS platform string contains "RT".
                if (SystemInfo.m_strOSPlatform.Contains("RT"))
                {
                    Analytics.StartSession("YOUR_ANALYTICS_KEY_P_WIN8RT");
                }
                else
                {
                    Analytics.StartSession("YOUR_ANALYTICS_KEY_P_WIN8");
                }
            }
            else
            {
                if (SystemInfo.m_strOSPlatform.Contains("RT"))
                {
                    Analytics.StartSession("YOUR_ANALYTICS_KEY_B_WIN8RT");
                }
                else
                {
                    Analytics.StartSession("YOUR_ANALYTICS_KEY_B_WIN8");
                }
            }

            return true;
        }

        /// <summary>
        /// Forwards to the helper, which stays null until the init task has finished its settings
        /// read.
        /// </summary>
        public void ExecuteWakeONLAN(string mac, string port, string address)
        {
            m_wakeOnLAN.WakeUp(mac, port, address);
        }

        /// <summary>
        /// Per-account file. For example, account "bob" gives Selrono2UserInfo(bob).rcs. It returns
        /// false when no file existed, even after a default one has been created.
        /// </summary>
        public async Task<bool> PrepareUserInfoFile(string account)
        {
            // The account's file name is set first, because DetectUserInfoFile builds its file
            // object from it.
            bool bRet = true;
            DEFAULT_USER_FILE_NAME = string.Format("Selrono2UserInfo({0}).rcs", account);

            bool bExist =  await DetectUserInfoFile();
            bRet = bExist;

            // When the read finds nothing, defaults are created and saved, and bRet takes
            // CreateUserInfoFile's result, which is always true. So the method returns true both
            // when the file existed and when it had to be created.
            if (m_rootUserSettingItem == null)
            {
                bRet = await CreateUserInfoFile();
            }

            return bRet;
        }

        /// <summary>
        /// Binds a new user file object to the current name and reads it, returning false when the
        /// read yields no tree. It must run before CreateUserInfoFile, which uses the object set
        /// here.
        /// </summary>
        public async Task<bool> DetectUserInfoFile()
        {
            bool bRet = true;

            m_appUserSettingFile = new Settings.UserSettingFile(DEFAULT_USER_FILE_NAME);
            m_rootUserSettingItem = await m_appUserSettingFile.ReadAsync();
            if (m_rootUserSettingItem == null)
            {
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// Builds the default tree, sets adaptive bandwidth to 0 and saves through the file object
        /// that DetectUserInfoFile created; it always returns true.
        /// </summary>
        public async Task<bool> CreateUserInfoFile()
        {
            bool bRet = true;

            m_rootUserSettingItem = m_appUserSettingFile.ConstructDefaultSettings();
            m_appUserSettingFile.SetAdaptiveBandWidth(0);
            await m_appUserSettingFile.SaveAsync();

            return bRet;
        }

        /// <summary>
        /// Reads the app setting tree. When the read yields nothing, the default tree is built and
        /// saved at once, so later reads find it. It always returns true.
        /// </summary>
        async Task<bool> ReadSettingFile()
        {
            m_appSettingFile = new Settings.AppSettingFile("");
            m_rootSettingItem = await m_appSettingFile.ReadAsync();
            if (m_rootSettingItem == null)
            {
                m_rootSettingItem = m_appSettingFile.ConstructDefaultSettings();
                await m_appSettingFile.SaveAsync(m_rootSettingItem);
            }
            return true;
        }

        /// <summary>
        /// Does nothing before the setting file exists or while suspending; otherwise it saves the
        /// given item, which callers here pass as the whole root.
        /// </summary>
        public async Task SaveSettingFile(Settings.SettingItem item)
        {
            if (m_appSettingFile != null && m_bIsSuspending == false)
            {
                await m_appSettingFile.SaveAsync(item);
            }
        }

        /// <summary>
        /// m_ServerTarget is the server being connected to. m_CurrentServerTarget is the one the
        /// remote page was last opened for.
        /// </summary>
        static ServerData.ServerDataItem m_ServerTarget;
        /// <summary>
        /// Set by Connected for every connect type before the remote page opens; CancelConnecting
        /// leaves it in place.
        /// </summary>
        static ServerData.ServerDataItem m_CurrentServerTarget;

        public ServerData.ServerDataItem GetCurrentServerTarget()
        {
            return m_CurrentServerTarget;
        }

        /// <summary>
        /// Because the method is async void, it returns to the caller at the await, before the
        /// navigation happens. CancelConnecting relies on it only to start the move to the list
        /// page.
        /// </summary>
        public async void Goto(Type t)
        {
            // The server list fills in with the per-server settings of the signed-in account, so
            // that account's file is read (or created) before the list page fetches the servers.
            if (t == typeof(PageServerList))
            {
                // Needs the relay manager, which StartConnectManager creates at launch, before any
                // page can call this.
                await PrepareUserInfoFile(GetConnectManager(CONNECT_TYPE.ctRelay).SPID);
            }
            // Every navigation through here passes the shared item groups as the parameter.
            m_AppFrame.Navigate(t, _serverData.ItemGroups);
        }

        RemoteSessionData m_remoteSessionData;
        public RemoteSessionData RemoteSessionData
        {
            get
            {
                return m_remoteSessionData;
            }
        }

        /// <summary>
        /// Starts a connection from a selected tile, resetting the retry counter first in every
        /// case. A null or non-real entry does nothing. The "More..." entry is found by its hash
        /// code, and its whole group is set to show every item before the list reloads. Any other
        /// entry becomes the target, and Connected(true) opens the remote page, which then goes on
        /// to log in.
        /// </summary>
        static public void DoConnect(ServerData.ServerDataItem Server)
        {
            retryConnectStreamerTime = 0;
            if (Server != null && Server.IsReal == true)
            {
                if (Server.ComputerName == "More...")
                {
                    ServerData.ServerItemIndex idxItem = _serverData.GetIndexByHash(Server.GetHashCode());
                    _serverData.ItemGroups[idxItem.Collection].ShowAll = true;
                    m_AppFrame.Navigate(typeof(PageServerList), _serverData.ItemGroups);
                }
                else
                {
                    m_ServerTarget = Server;
                    Connected(true, CONNECT_TYPE.ctDirect);
                }
            }
        }

        /// <summary>
        /// Logs in to sdi, or to m_ServerTarget when sdi is null, and returns when both are null.
        /// Relay targets fetch relay info first. ST2 direct targets are probed and then log in with
        /// ssc as passed, possibly null. Other targets build ssc from the stored password when none
        /// is given. Every result reaches ConnectCallback.
        /// </summary>
        public void LogingStreamer(ServerData.ServerDataItem sdi, StreamerSecurityCode ssc = null)
        {
            App appCurrent = App.GetAppInstance();

            if ( sdi == null && m_ServerTarget != null)
            {
                sdi = m_ServerTarget;
            }

            if (sdi == null && m_ServerTarget == null)
            {
                return;
            }

            if (sdi.ConnectType == CONNECT_TYPE.ctRelay)
            {
                CommunicatingCompletedHandler CommonHandler = null;
                // Get the relay info from service
                ST2ConnectManager connectManager = GetConnectManager(CONNECT_TYPE.ctRelay) as ST2ConnectManager;
                if (connectManager != null)
                {
                    string keyCode = "";
                    int nPIN = 0;
                    // The key code and PIN go out as empty and 0, with the uuid as the last
                    // argument. On success, the relay address, port and key replace the values
                    // stored on sdi before the login, so the entry keeps the relay values
                    // afterwards.
                    connectManager.GetRelayInfo(keyCode, nPIN, CommonHandler = new CommunicatingCompletedHandler(delegate (NetworkingCmdItem item, object objData, int nErrCode)
                    {
                        if (nErrCode == 0)
                        {
                            // We replace the Relay address and key to reconnect the streamer
                            StreamerInfo streamerInfo = objData as StreamerInfo;
                            if (streamerInfo != null)
                            {
                                sdi.IP = streamerInfo.relayAddress;
                                // relayPort is parsed as a decimal string, and Convert.ToInt32
                                // throws FormatException on any other text.
                                sdi.Port = Convert.ToInt32(streamerInfo.relayPort, 10);
                                sdi.Key = streamerInfo.key;
                            }

                            // When the remote page is current, it is given the relay target as
                            // well.
                            if (appCurrent.RemotePage != null)
                            {
                                IPPortParam<string> p = new IPPortParam<string>(streamerInfo.relayAddress, Convert.ToInt32(streamerInfo.relayPort), streamerInfo.key);
                                appCurrent.RemotePage.InitTargetInfo(p);
                            }

                            connectManager.LoginStreamer(ssc, sdi.IP, sdi.Port, sdi.ResolutionIndex, new CommunicatingCompletedHandler(ConnectCallback), sdi);
                        }
                        else
                        {
                            // On failure, the command's own address goes into the warning when it
                            // is present; the error code is then handled like any login failure.
                            IPPortParam<string> p = item.CommandData as IPPortParam<string>;
                            if (p != null)
                            {
                                logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Fail to get relay information. BS={0}:{1}", p.address, p.nPort));
                            }
                            else
                            {
                                logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_ERROR, "Fail to get relay information. Internal error, wrong command data");
                            }

                            ConnectCallback(item, objData, nErrCode);
                        }

                    }), sdi.UUID);
                }
                else
                {
                    logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_ERROR, string.Format("Can not get ST2 connect manager." ));
                }
            }
            else
            {
                if (sdi.ConnectType == CONNECT_TYPE.ctST2Direct)
                {
                    ConnectManager connectManager = GetConnectManager(CONNECT_TYPE.ctST2Direct);
                    // The host is probed first; its answer must carry the streamer's uuid.
                    connectManager.ProbeStreamer(sdi.IP, sdi.Port, delegate (NetworkingCmdItem item, object objData, int nErrCode)
                    {
                        // A successful probe leads to the login on the same address and port; any
                        // probe error goes to ConnectCallback as a login failure would.
                        if (nErrCode == 0)
                            connectManager.LoginStreamer(ssc, sdi.IP, sdi.Port, sdi.ResolutionIndex, new CommunicatingCompletedHandler(ConnectCallback), sdi);
                        else
                            ConnectCallback(item, objData, nErrCode);
                    }, sdi.UUID);
                }
                else
                {
                    // Only this path fills in a missing security code; the relay and ST2 direct
                    // paths pass ssc through as given.
                    if (ssc == null)
                    {
                        ssc = new StreamerSecurityCode(sdi.Password);
                    }

                    // Here the connect type is ctDirect or some other non-relay, non-ST2 type,
                    // which maps to the ST2 direct manager after startup.
                    ConnectManager connectManager = GetConnectManager(sdi.ConnectType);
                    connectManager.LoginStreamer(ssc, sdi.IP, sdi.Port, sdi.ResolutionIndex, new CommunicatingCompletedHandler(ConnectCallback), sdi);
                }
            }
        }

        /// <summary>
        /// Routes a login result to the remote page, and does nothing when that page is not
        /// current. Code 0 tells the page it is connected, resets the retry counter and takes the
        /// requested video size from the target's manager. Password, version and busy errors
        /// reconnect only during an active session stage or while the list page is waking.
        /// Relay-not-connected always reconnects. Offline and auth failures show a result, timeout
        /// and disconnect go to the error handler, and any other code is shown by number.
        /// </summary>
        static public void ConnectCallback(NetworkingCmdItem item, object objData, int nErrCode)
        {
            App appCurrent = App.GetAppInstance();
            if (appCurrent != null && appCurrent.RemotePage != null)
            {
                if (nErrCode == 0)
                {
                    appCurrent.RemotePage.StreamerConnectedHandle();
                    App.retryConnectStreamerTime = 0; // restore the retry counter.
                    if (m_ServerTarget != null)
                    {
                        ConnectManager conn = App.GetConnectManager(m_ServerTarget.ConnectType);
                        // A manager that reports 0 for either side makes SetVideoInfo fall back to
                        // the window size.
                        SetVideoInfo(conn.VideoWidth, conn.VideoHeight);
                    }
                }
                else if (nErrCode == (int)(SR_ERROR.SrErr_Incorrect_Password)
                    || nErrCode == (int)(SR_ERROR.SrErr_Incompatible_Version)
                    || nErrCode == (int)(SR_ERROR.SrErr_Streamer_Is_Busy))
                {
                    if ((appCurrent.RemotePage != null && appCurrent.RemotePage.SessionStage != REMOTE_PAGE_SESSION_STAGE.rpssNULL) || (appCurrent.ServerListPage != null && appCurrent.ServerListPage.IsWaking))
                    {
                        appCurrent.RemotePage.reConnectStreamer(nErrCode);
                    }
                }
                else if (nErrCode == ((int)SR_ERROR.SrErr_Relay_Has_Not_Connected))
                {
                    if (appCurrent.RemotePage != null)
                    {
                        appCurrent.RemotePage.reConnectStreamer(nErrCode);
                    }
                }
                else if (nErrCode == ((int)SR_ERROR.SrErr_Server_Offline) || nErrCode == ((int)SR_ERROR.SrErr_Service_Auth_Failed))
                {
                    if (appCurrent.RemotePage != null)
                        appCurrent.RemotePage.ShowErrorResult(nErrCode);
                }
                else if (nErrCode == (int)(SR_ERROR.SrErr_Communication_Timeout) || nErrCode == (int)(SR_ERROR.SrErr_Communication_Disconnect))
                {
                    if (appCurrent.RemotePage != null)
                        appCurrent.RemotePage.StreamerConnectErrorHandle(nErrCode);
                }
                else
                {
                    appCurrent.RemotePage.ShowConnectingMessage(string.Format("Connect Failed. Error code {0}", nErrCode), nErrCode);
                }
            }
        }

        /// <summary>
        /// Drops the target so that a later Connected(true) returns early. The remote page handles
        /// going back itself; otherwise the list page is opened directly.
        /// </summary>
        public void CancelConnecting()
        {
            m_ServerTarget = null;

            if (RemotePage != null)
            {
                RemotePage.GotoServerListPage();
            }
            else
            {
                Goto(typeof(PageServerList));
            }
        }

        /// <summary>
        /// On success, records the streamer OS and the current target, then opens the remote page
        /// with the target's address. Plain direct passes the IP converted to a number, with
        /// ControlPort and no key. Relay passes the IP string with Port and key. Any other type
        /// passes the IP string with ControlPort and key. On failure, it only shows a message on a
        /// current remote page.
        /// </summary>
        static public void Connected(bool Success, CONNECT_TYPE type = CONNECT_TYPE.ctDirect)
        {
            if (Success)
            {
                if (m_ServerTarget == null)
                {
                    return;
                }

                App appCurrent = App.GetAppInstance();

                // record remote OS
                appCurrent.RemoteSessionData.StreamerOS = m_ServerTarget.PlatformOS;
                // Set before the type branch, so GetCurrentServerTarget matches the page that
                // opens for every connect type.
                m_CurrentServerTarget = m_ServerTarget;

                if (m_ServerTarget.ConnectType == CONNECT_TYPE.ctDirect)
                {
                    long ip;
                    IRISUtil.IPv4StringToLong(m_ServerTarget.IP, out ip);
                    IPPortParam p = new IPPortParam(ip, m_ServerTarget.ControlPort, null);
                    m_AppFrame.Navigate(typeof(PageRemote), p);
                }
                else
                {
                    IPPortParam<string> p = null;
                    if (m_ServerTarget.ConnectType == CONNECT_TYPE.ctRelay)
                    {
                        p = new IPPortParam<string>(m_ServerTarget.IP, m_ServerTarget.Port, m_ServerTarget.Key);
                    }
                    else
                    {
                        p = new IPPortParam<string>(m_ServerTarget.IP, m_ServerTarget.ControlPort, m_ServerTarget.Key);
                    }

                    m_AppFrame.Navigate(typeof(PageRemote), p);
                }
            }
            else
            {
                App appCurrent = App.GetAppInstance();
                if (appCurrent != null && appCurrent.RemotePage != null)
                {
                    appCurrent.RemotePage.ShowConnectingMessage("Connect Failed", (int)(SR_ERROR.SrErr_Failure));
                }
            }
        }

        /// <summary>
        /// These three forward to the relay manager, passing an empty string and 0 as the first two
        /// arguments and the server last; the handler receives the result.
        /// </summary>
        public static void GetSRSServiceTokenAndConnect(ServerData.ServerDataItem Server, CommunicatingCompletedHandler handler = null)
        {
            ST2ConnectManager st2Conn = App.GetConnectManager(CONNECT_TYPE.ctRelay) as ST2ConnectManager;
            st2Conn.GetSRSServiceToken("", 0, handler, Server);
        }

        public static void GetServiceInfoAndConnect(ServerData.ServerDataItem Server, CommunicatingCompletedHandler handler = null)
        {
            ST2ConnectManager st2Conn = App.GetConnectManager(CONNECT_TYPE.ctRelay) as ST2ConnectManager;
            st2Conn.GetServiceInfo("", 0, handler, Server);
        }

        public static void GetRelayInfoAndConnect(ServerData.ServerDataItem Server, CommunicatingCompletedHandler handler = null)
        {
            ST2ConnectManager st2Conn = App.GetConnectManager(CONNECT_TYPE.ctRelay) as ST2ConnectManager;
            st2Conn.GetRelayInfo("", 0, handler, Server);
        }

        /// <summary>
        /// Works like the forwarders above but resets the retry counter first;
        /// CheckProductivityPack below does the same.
        /// </summary>
        public static void CheckAnyWhereAccess(ServerData.ServerDataItem Server, CommunicatingCompletedHandler handler = null)
        {
            retryConnectStreamerTime = 0;
            ST2ConnectManager st2Conn = App.GetConnectManager(CONNECT_TYPE.ctRelay) as ST2ConnectManager;
            st2Conn.CheckAnyWhereAccess("", 0, handler, Server);
        }

        public static void CheckProductivityPack(ServerData.ServerDataItem Server, CommunicatingCompletedHandler handler = null)
        {
            retryConnectStreamerTime = 0;
            ST2ConnectManager st2Conn = App.GetConnectManager(CONNECT_TYPE.ctRelay) as ST2ConnectManager;
            st2Conn.CheckProductivityPack("", 0, handler, Server);
        }

        /// <summary>
        /// Removes the entry with this uuid; an unknown uuid yields -1 indices and nothing happens.
        /// </summary>
        public void RemoveServer(string uuid)
        {
            ServerData.ServerItemIndex item = _serverData.GetIndex(uuid);
            if (item.Collection != -1 && item.Item != -1)
            {
                _serverData.RemoveServer(item.Collection, item.Item);
            }
        }

        /// <summary>
        /// Looks the server up by IP through the same string lookup used for uuids. It drops that
        /// entry only when it sits in group 0, then closes the list page's app bar; entries in
        /// other groups stay.
        /// </summary>
        public void SaveServerConfig(ServerData.ServerDataItem Server)
        {
            ServerData.ServerItemIndex item = _serverData.GetIndex(Server.IP);
            int nCollection = item.Collection;
            if (nCollection == 0)
            {
                _serverData.RemoveServer(item);
            }

            if(ServerListPage != null)
            {
                ServerListPage.CloseAppBar();
            }
        }

        /// <summary>
        /// Needs the list page to be current; otherwise ServerListPage is null and the call throws
        /// NullReferenceException.
        /// </summary>
        public ServerData.ServerDataItem GetSelectedServer()
        {
            return ServerListPage.GetSelectedServer();
        }

        public static ServerData.ServerDataItem GetServerFromIndex(int IndexCollection, int IndexItem)
        {
            return _serverData.GetServer(new ServerData.ServerItemIndex(IndexCollection, IndexItem));
        }

        /// <summary>
        /// The data source turns an index counted across all collections into a collection and item
        /// pair.
        /// </summary>
        public static ServerData.ServerItemIndex GetIndexFromTotal(int Index)
        {
            return _serverData.GetIndex(Index);
        }

        /// <summary>
        /// Uses the same string overload of GetIndex as GetIndexFromUUID, so the data source
        /// decides what the string is matched against.
        /// </summary>
        public static ServerData.ServerItemIndex GetIndexFromIP(string IP)
        {
            return _serverData.GetIndex(IP);
        }

        public ServerData.ServerItemIndex GetIndexFromUUID(string uuid)
        {
            return _serverData.GetIndex(uuid);
        }
        /// <summary>
        /// An unknown uuid passes its -1 index straight on to GetServer.
        /// </summary>
        public ServerData.ServerDataItem GetItemByUUID(string uuid)
        {
            return _serverData.GetServer(_serverData.GetIndex(uuid));
        }

        /// <summary>
        /// Defaults to group 0, the group the empty-list warning counts.
        /// </summary>
        public int GetServerCount(int IndexCollection = 0)
        {
            return _serverData.GetServerCount(IndexCollection);
        }

        public void ShowServerIP(bool bShow)
        {
            _serverData.ShowIP = bShow;
        }

        /// <summary>
        /// Always stores the flag, but applies it at once only when the list page is the frame's
        /// current content.
        /// </summary>
        public void SetFavoriteBg(bool bShow)
        {
            m_bShowFavoriteBg = bShow;

            if (Window.Current == null)
            {
                return;
            }

            Frame rootFrame = Window.Current.Content as Frame;
            if (rootFrame != null)
            {
                PageServerList p = rootFrame.Content as PageServerList;
                if (p != null)
                {
                    if (m_bShowFavoriteBg)
                    {
                        p.ShowFavoriteBg();
                    }
                    else
                    {
                        p.HideFavoriteBg();
                    }
                }
            }
        }

        public bool IsFavoriteBgShown()
        {
            return m_bShowFavoriteBg;
        }


        /// <summary>
        /// Follows the same pattern as SetFavoriteBg, for the discovered-servers background.
        /// </summary>
        public void SetDiscoveredBg(bool bShow)
        {
            m_bShowDiscoveredBg = bShow;

            if (Window.Current == null)
            {
                return;
            }

            Frame rootFrame = Window.Current.Content as Frame;
            if (rootFrame != null)
            {
                PageServerList p = rootFrame.Content as PageServerList;
                if (p != null)
                {
                    if (m_bShowDiscoveredBg)
                    {
                        p.ShowDiscoveredBg();
                    }
                    else
                    {
                        p.HideDiscoveredBg();
                    }
                }
            }
        }

        public bool IsDiscoveredBgShown()
        {
            return m_bShowDiscoveredBg;
        }

        /// <summary>
        /// Returns null when the running Application is not this App type.
        /// </summary>
        static public App GetAppInstance()
        {
            return Windows.UI.Xaml.Application.Current as App;
        }

        /// <summary>
        /// Looks the resource up through the loader; the fixed text is returned only when no App
        /// instance exists.
        /// </summary>
        static public string GetResString(string resource)
        {
            App appCurrent = (Windows.UI.Xaml.Application.Current as App);
            if (appCurrent != null)
            {
                // the App may not be initialized fully...
                return appCurrent.AppResLoader.GetString(resource);
            }

            return "Resource String Not Found";
        }

        /// <summary>
        /// ctRelay and ctST2Direct map to their own managers; every other type, ctDirect included,
        /// maps to m_directConnectManager.
        /// </summary>
        public static ConnectManager GetConnectManager(CONNECT_TYPE type)
        {
            if (type == CONNECT_TYPE.ctRelay)
            {
                return m_st2ConnectManager;
            }

            if (type == CONNECT_TYPE.ctST2Direct)
            {
                return m_st2DirectConnectManager;
            }

            return m_directConnectManager;
        }

        /// <summary>
        /// Creates and initializes each of the two ST2 managers once, then starts both on every
        /// call. It runs at launch and on each resume.
        /// </summary>
        void StartConnectManager()
        {
            if (m_st2ConnectManager == null)
            {
                m_st2ConnectManager = new ST2ConnectManager();
                m_st2ConnectManager.Initialize();
            }

            m_st2ConnectManager.Start();

            if (m_st2DirectConnectManager == null)
            {
                m_st2DirectConnectManager = new ST2DirectConnectManager();
                m_st2DirectConnectManager.Initialize();
                // From this point GetConnectManager returns one object for both ctDirect and
                // ctST2Direct, and StopConnectManager reaches it through both fields.
                m_directConnectManager = m_st2DirectConnectManager;
            }

            m_st2DirectConnectManager.Start();
        }

        /// <summary>
        /// Stops each manager that exists, in the order direct, relay, ST2 direct.
        /// </summary>
        void StopConnectManager()
        {
            if (m_directConnectManager != null)
            {
                m_directConnectManager.Stop();
            }

            if (m_st2ConnectManager != null)
            {
                m_st2ConnectManager.Stop();
            }

            if (m_st2DirectConnectManager != null)
            {
                m_st2DirectConnectManager.Stop();
            }
        }

        /// <summary>
        /// Chooses the size requested from the streamer: the given pair when both values are
        /// non-zero, otherwise the current window size. Example: 1280x720 is kept, while 1280x0
        /// falls back to a 1366x768 window.
        /// </summary>
        public static void SetVideoInfo(uint VideoWidth, uint VideoHeight)
        {
            if (VideoWidth != 0 && VideoHeight != 0)
            {
                m_ReqVideoWidth = VideoWidth;
                m_ReqVideoHeight = VideoHeight;
                return;
            }

            m_ReqVideoWidth = m_WindowWidth;
            m_ReqVideoHeight = m_WindowHeight;
        }

        public void UseLargeIcon(bool bUse)
        {
            _serverData.LargeIcon = bUse;
        }

        public bool IsShowSplashScreen()
        {
            return m_bShowSplashScreen;
        }

        public void SetShowSplashScreen(bool bShow)
        {
            m_bShowSplashScreen = bShow;
        }

        /// <summary>
        /// Switches the current view in or out of full screen. The window size and, in full screen,
        /// the screen size are then picked up by OnWindowSizeChanged.
        /// </summary>
        public void SetFullScreenMode(bool bFullScreen)
        {
            ApplicationView view = ApplicationView.GetForCurrentView();
            if (bFullScreen)
            {
                // The bool result of TryEnterFullScreenMode is not checked, so a refused request
                // leaves the view as it was.
                view.TryEnterFullScreenMode();
            }
            else
            {
                view.ExitFullScreenMode();
            }
        }

        /// <summary>
        /// Reads a yes/no root setting as 1 or 0. It gives 0 only for exactly "False", as
        /// Convert.ToString(false) writes it, and 1 when the item is missing or holds anything
        /// else. Example: "false" in lower case gives 1. A Value that is not a string becomes null,
        /// and Equals then throws NullReferenceException.
        /// </summary>
        public int GetSettingValue(string strItemName)
        {
            // default value
            int nIsEnable = 1;

            Settings.SettingItem foundItem = RootSettingItem.Find(strItemName);
            if (foundItem != null)
            {
                string value = foundItem.Value as string;
                if (value.Equals("False"))
                {
                    nIsEnable = 0;
                }
            }

            return nIsEnable;
        }
    }
}
