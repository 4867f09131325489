using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading;
using Windows.ApplicationModel.DataTransfer;
using Windows.Storage.Streams;
using Windows.System.Threading;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using IrisClientMetro.ServerData;

namespace IrisClientMetro
{
    /// <summary>
    /// Stage of the remote page as App sees it: rpssNULL once the page is being left, otherwise
    /// connecting until the remote session has started.
    /// </summary>
    public enum REMOTE_PAGE_SESSION_STAGE
    {
        rpssNULL,
        rpssConnecting,
        rpssRemoteSession,
    }

    /// <summary>
    /// The page's state and the session steps the other parts call.
    /// </summary>
    public sealed partial class PageRemote : Common.LayoutAwarePage
    {
        // A busy computer or a relay that has not connected yet is tried again this many times,
        // one attempt every RECONNECT_DELAY_MS.
        private const int MAX_RECONNECT_TIMES = 3;
        private const int RECONNECT_DELAY_MS = 3000;

        private ConnectManager m_connectManager;
        private CONNECT_TYPE ConnectType = CONNECT_TYPE.ctDirect;
        private RemoteSessionStage m_SessionStage = RemoteSessionStage.rssAuth;
        private AVMediaStreamSource m_MediaSource;

        // input
        private TwoFingerSwipeHandler m_irisInputEventHandler;
        private SpotlightPinchHandler m_spotlightPinchHandler;
        private CtrlMsgSender m_MsgSender;
        private RemoteStreamerInfo connectInfo;
        private SysCoorInfo coorInfo;
        private PointerMgrInitInfo pointerInitInfo;
        private KeyboardMgrInitInfo keyboardInitInfo;
        private TextBox m_tbForShowingKB;
        private readonly object m_LockObj = new object();
        private double fDeltaYWhenKbShowing;
        private string strPrevInputMethod = "";
        private Thickness margin;

        // annotation
        private AnnoToolbar m_annoToolBar;
        private object m_defaultTopToolBar;

        // timers and events
        private DispatcherTimer m_bgmodeTimer;
        private DispatcherTimer m_IMETimer;
        private DispatcherTimer m_tmrFadeoutPreview;
        private readonly AutoResetEvent m_evtForceDisconnect = new AutoResetEvent(false);

        // popups and app bars
        private Popup settingsPanePopup;
        private readonly Popup m_PopupAppBarTopRemote = new Popup();
        private readonly Popup m_PopupTrackPadHint = new Popup();
        private readonly TrackPadHints m_TrackPadHints = new TrackPadHints();
        private readonly List<UIElement> m_Win8BtnList = new List<UIElement>();
        private DataTransferManager m_dataTransferManager;
        private ServerDataItem m_CurrentServerDataItem;

        // first-run tutorial slides
        private readonly double[] m_SlidePos = new double[PAGE_COUNT];
        private CompositeTransform m_CompositeTransform;
        private TransformGroup m_TransformGroup;
        private int m_CurIndex = 1;
        private int m_bShowPivotScrollViewer;
        private int m_baddOnePivot;
        private int m_bShowHelp2;
        private float m_tPivotTime;
        private double m_fRemoteInfoOffset;
        private double m_fRemotePivotOffset;
        private double m_fAccumTransitionX;

        // state
        private bool m_bHandlerInited;
        private bool m_bInputInitialized;
        private bool m_bForceManipulationsToEnd;
        private bool m_bDisablePageScroll;
        private bool m_bExit;
        private bool m_bSmoothLogin;
        private bool m_bShowFTUE;
        private bool m_bShowFTWB;
        private bool m_bAlertLowBandwidth;
        private bool m_bIsStickyAppBarOpened;
        private bool m_bTrackPadHintsClosed = true;
        private bool m_CursorDisplay;
        private bool m_ArrowKeyMode;
        private bool m_ScrollBarMode;
        private bool m_bLastWin8GestureEnableState;
        private bool m_bLastTrackpadModeEnableState;
        private bool m_bIsAnnoStatusIconPressed;
        private bool m_bIsFadeoutCountdown;
        private double m_fOriginalPointerX;
        private double m_fOriginalLeftMargin;
        private int m_nLine;

        public ConnectManager CurrentConnectManager
        {
            get { return m_connectManager; }
        }

        public REMOTE_PAGE_SESSION_STAGE SessionStage
        {
            get
            {
                if (m_bExit)
                    return REMOTE_PAGE_SESSION_STAGE.rpssNULL;
                return m_SessionStage == RemoteSessionStage.rssRemoteSessionStarted ?
                    REMOTE_PAGE_SESSION_STAGE.rpssRemoteSession : REMOTE_PAGE_SESSION_STAGE.rpssConnecting;
            }
        }

        /// <summary>
        /// Trackpad mode is on while its cursor is shown (see TurnOnOffTrackPadMode).
        /// </summary>
        public bool isTrackPadeMode
        {
            get { return TrackPadCursor.Visibility == Visibility.Visible; }
        }

        /// <summary>
        /// Shows or hides both app bars; hiding also closes them.
        /// </summary>
        public void AppBar(bool bShow)
        {
            if (!bShow)
                HideAppBar();
            m_AppBar.Visibility = m_AppBarTop.Visibility = bShow ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Hides the trackpad buttons while the trackpad hints cover them and shows them again when
        /// the hints are closed.
        /// </summary>
        public void TrackpadButton(bool bShow)
        {
            TrackPadLeftButtom.Visibility = TrackPadRightButtom.Visibility = bShow ? Visibility.Visible : Visibility.Collapsed;
            m_bTrackPadHintsClosed = bShow;
        }

        /// <summary>
        /// The stored "show trackpad hints" choice: -1 when never stored, else 1 (show) or 0.
        /// </summary>
        public int IsShowHintsEveryTime()
        {
            return App.GetAppInstance().UserSettingFile.GetTrackPadHintsDisplay();
        }

        private void ShowRemoteAppIcon()
        {
            MainPivot.SelectedIndex = 0;
        }

        public async void ShowWarningInSession(string strTitle, string strMessage)
        {
            await new MessageDialog(strMessage, strTitle).ShowAsync();
        }

        /// <summary>
        /// Shows why connecting failed on the connecting page, opening it again if it was closed;
        /// from there the user tries again or goes back to the list.
        /// </summary>
        public void ShowErrorResult(int nErrCode)
        {
            m_PopupConnecting.IsOpen = true;
            m_PageConnectingPage.ShowErrorResult(nErrCode);
        }

        /// <summary>
        /// A channel or the login failed after the streamer was reached: the chain starts again
        /// from the login when the user retries.
        /// </summary>
        public void StreamerConnectErrorHandle(int nErrCode)
        {
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING,
                string.Format("Streamer connect error {0} at stage {1}", nErrCode, m_SessionStage));
            m_SessionStage = RemoteSessionStage.rssAuth;
            ShowErrorResult(nErrCode);
        }

        /// <summary>
        /// The control channel timed out: the session is closed and the failure shown.
        /// </summary>
        public void HandleConnectionFailure()
        {
            CloseConnections(false, true);
            MarkTargetServerFailure();
            StreamerConnectErrorHandle((int)IRIS_ERROR_CODE.IRIS_ERROR_TIMEOUT);
        }

        /// <summary>
        /// The computer being connected to is shown offline in the list until the list is next
        /// refreshed from the service.
        /// </summary>
        private void MarkTargetServerFailure()
        {
            ServerDataItem server = App.GetAppInstance().GetCurrentServerTarget();
            if (server != null)
                server.IsOnLine = false;
        }

        /// <summary>
        /// True while the app is being suspended, when a timed-out channel is not a failure to
        /// report.
        /// </summary>
        private bool IsOSEnded()
        {
            return App.GetAppInstance().IsSuspending();
        }

        /// <summary>
        /// Reconnect handler of the media source: the session is closed and logged in again.
        /// </summary>
        private void DisconnectAndReconnect(int nErrCode)
        {
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Disconnect and reconnect, err={0}", nErrCode));
            CloseConnections(false, true);
            m_SessionStage = RemoteSessionStage.rssAuth;
            m_PopupConnecting.IsOpen = true;
            m_PageConnectingPage.FlowStart();
        }

        /// <summary>
        /// A login refused by App.ConnectCallback. A wrong security code or an incompatible version
        /// is shown on the connecting page, where the code can be typed again; a busy computer or a
        /// relay not connected yet is tried again up to MAX_RECONNECT_TIMES.
        /// </summary>
        public void reConnectStreamer(int nErrCode)
        {
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING,
                string.Format("Login refused, err={0}, retry={1}", nErrCode, m_PageConnectingPage.RetryTimes));
            if (nErrCode == (int)SR_ERROR.SrErr_Incorrect_Password ||
                nErrCode == (int)SR_ERROR.SrErr_Incompatible_Version ||
                m_PageConnectingPage.RetryTimes >= MAX_RECONNECT_TIMES)
            {
                ShowErrorResult(nErrCode);
                return;
            }
            m_PageConnectingPage.RetryTimes++;
            IRISUtil.DeferRunning4UI(RECONNECT_DELAY_MS, () =>
            {
                if (!m_bExit)
                    m_PageConnectingPage.FlowStart();
            });
        }

        /// <summary>
        /// Video completion handler, the step after the control channel: on success the command
        /// and data channels are opened (OnTimer); a failure ends the session.
        /// </summary>
        private void OnVideoStream(NetworkingCmdItem item, object objData, int nErrCode)
        {
            App localApp = App.GetAppInstance();
            if (0 == nErrCode)
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format(
                    "[VideoStream]: Open video succeeded. ip:port={0}:{1}", localApp.RemoteSessionData.Address, localApp.RemoteSessionData.PortVideo));
                m_SessionStage = RemoteSessionStage.rssConnectingReadCommand;
                ThreadPoolTimer.CreateTimer(OnTimer, TimeSpan.Zero);
            }
            else
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_ERROR,
                    string.Format("[VideoStream]: {0}:{1}, err={2}", localApp.RemoteSessionData.Address, localApp.RemoteSessionData.PortVideo, nErrCode));
                if (localApp.RemotePage != null)
                {
                    CloseConnections(false, true);
                    if (m_SessionStage >= RemoteSessionStage.rssConnectingVideo)
                        StreamerConnectErrorHandle(nErrCode);
                }
            }
        }

        /// <summary>
        /// Handles a file received from the streamer, sorted by wparam: 253 is clipboard text, 255
        /// is a cursor image, and 1 is an annotation image to share while annotation is working.
        /// The file is deleted afterwards unless it is being shared.
        /// </summary>
        private async void OnReadData(FileInfo info)
        {
            App localApp = App.GetAppInstance();
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("Read data ip:port={0}:{1}", localApp.RemoteSessionData.Address, localApp.RemoteSessionData.PortData));

            // Reads the whole file, info.size bytes from offset 0, before deciding what it is.
            byte[] data = await info.Read(info.size, 0);
            bool bDeleteFile = true;

            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Read data wparam:{0},lparam:{1}", info.fileTransferHdr.wparam, info.fileTransferHdr.lparam));

            if (info.fileTransferHdr.wparam == 253)
            {
                ST2Clipboard.SetTextContent(data, data.Length);
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("Copy data from streamer to clipboard. File name:{0}, length={1}", info.name, data.Length));
            }
            else if (info.fileTransferHdr.wparam == 255)
            {
                BitmapImage cursorImage = new BitmapImage();
                InMemoryRandomAccessStream stIO = new InMemoryRandomAccessStream();
                await stIO.WriteAsync(data.AsBuffer());

                CursorHeader cursorHeader = info.objExtra[0] as CursorHeader;
                if (cursorHeader != null)
                {
                    Thickness margin = new Thickness();
                    // The margins are the negated hotspot, so the hotspot pixel lands on the
                    // cursor position. For example, a hotspot of (4, 6) gives margins Left -4 and
                    // Top -6.
                    margin.Left = -cursorHeader.xHotspot;
                    margin.Top = -cursorHeader.yHotspot;
                    margin.Right = margin.Bottom = 0.0;
                    Grid_TrackpadCursor.Margin = margin;
                }

                // WriteAsync leaves the stream position at the end, so it is rewound to 0 before
                // decoding. Otherwise SetSource would read nothing.
                stIO.Seek(0);
                cursorImage.SetSource(stIO);
                TrackPadCursor.Source = cursorImage;
            }
            else if (info.fileTransferHdr.wparam == 1 && localApp.RemoteSessionData.AnnotationInfo.IsWorking)
            {
                CurrentConnectManager.AnnotationSendFileTransferCommandChannelMessage(
                    FILE_TRANSFER.PROCESSING,
                    localApp.RemoteSessionData.Address,
                    localApp.RemoteSessionData.PortCommand,
                    null, localApp.RemoteSessionData.StreamerKey);

                // The annotation file is kept and renamed to image.jpg because the share UI opened
                // next still needs it. All other files, including unrecognised wparam values, are
                // deleted.
                bDeleteFile = false;
                await info.Rename("image.jpg");
                DataTransferManager.ShowShareUI();
            }

            if (bDeleteFile)
            {
                info.Delete();
            }
        }
    }
}
