using IrisClientMetro.Common;

namespace IrisClientMetro
{
    public interface ISubmenu
    {
        void sendButtonCommand(int nIndex);
        void setIcon(int nIndex, Windows.UI.Xaml.Controls.Button button);
        void setIcon(int nIndex, ImageButton button);
        void setSlide(Windows.UI.Xaml.UIElement element);
        void setSize(double fSize);
        void doSendCommand();
    }

    public delegate void ConnectorDelegate(NetworkingCmdItem item);
    public delegate void CommunicatingCompletedHandler(NetworkingCmdItem item, object objData, int nErrCode);

    public delegate void InputPaneHidingHandler(Windows.UI.ViewManagement.InputPane input, Windows.UI.ViewManagement.InputPaneVisibilityEventArgs e);
    public delegate void InputPaneShowingHandler(object sender, Windows.UI.ViewManagement.InputPaneVisibilityEventArgs e);

    /// <summary>
    /// Members follow the order in which connection stages are listed, starting at zero; reordering
    /// changes their numeric values.
    /// </summary>
    public enum RemoteSessionStage
    {
        rssAuth,
        rssConnectingControl,
        rssConnectingVideo,
        rssConnectingReadCommand,
        rssConnectingWriteCommand,
        rssConnectingReadData,
        rssConnectingWriteData,
        rssConnectingAudio,
        rssRemoteSessionStarted,
    }

    public enum CONNECT_TYPE
    {
        ctDirect,		// direct connect
        ctRelay,		// relay connection
        ctST2Direct,	//st2 direct
        ctReversal
    }
    public enum CONNECTINGSTATUS
    {
        NeedAuth,
        Connecting,
        Failed
    }
    /// <summary>
    /// Values are implicit from zero, so inserting or reordering members renumbers every later
    /// command type.
    /// </summary>
    public enum CommunicatingCommandType
    {
        cctProbe,
        cctAuth,
        cctOpenControl,
        cctSendControl,
        cctCloseControl,
        cctOpenVideo,
        cctCloseVideo,
        cctOpenAudio,
        cctCloseAudio,
        cctOpenReadCommand,
        cctCloseReadCommand,
        cctOpenWriteCommand,
        cctSendWriteCommand,
        cctCloseWriteCommand,
        cctRequireVideoFrame,
        cctOpenReadData,
        cctCloseReadData,
        cctOpenWriteData,
        cctSendWriteData,
        cctCloseWriteData,
        cctGetRelayInfo,
        cctVerifySPID,
        cctCreateAccount,
        cctResetPassword,
        cctGetFeatureList,
        cctPurchase,
        cctRemoteWakeUP,
        cctGetTeamList,
        cctGetServiceInfo,
        cctGetSRSServiceToken,
        cctVideoData,
        cctCmdData,
        cctReadData,
        cctConnectVideoServer,
        cctRelay
    }

    public enum RelayRequest
    {
        RR_PROBE,
        RR_CONNECT,
    }
    public enum IRIS_PROBE
    {
        /// <summary>
        /// Flag value of one, so it can be tested with a bitwise AND.
        /// </summary>
        IRIS_PROBE_HAS_EXTENDED = 0x1
    }
    public enum DEV_TYPE
    {
        DEV_TYPE_IPAD = 0,
        DEV_TYPE_IPHONE = 1,
        DEV_TYPE_ANDROID = 2,
        DEV_TYPE_MAC = 3,
        DEV_TYPE_LINUX = 4,
        DEV_TYPE_WINDOWS = 5,
        DEV_TYPE_IPODTOUCH = 6,
        DEV_TYPE_WEBOS = 7,
        DEV_TYPE_HTML5 = 8,
        DEV_TYPE_MDS_GATEWAY = 9,
        DEV_TYPE_WINDOWS_METRO = 10,
        /// <summary>
        /// Sits outside the numbered range 0 to 10 so it cannot collide with a real device type.
        /// </summary>
        DEV_TYPE_UNKNOWN = 0xFFFF,
    }

    public enum MSG_TYPE
    {
        /// <summary>
        /// The first six members take 0 to 5 implicitly; values 6 to 10 and 18 to 20 are not used
        /// by any member.
        /// </summary>
        MSG_TYPE_ACK,
        MSG_TYPE_PROBE,
        MSG_TYPE_AUTH,
        MSG_TYPE_KEY,
        MSG_TYPE_MOUSE,
        MSG_TYPE_ENC,
        /// <summary>
        /// Explicit numbers from here on keep these values fixed even if the implicit members above
        /// change.
        /// </summary>
        MSG_TYPE_ST2_PROBE = 11,
        MSG_TYPE_ST2_PROBE_ACK = 12,
        MSG_TYPE_ST2_AUTH = 13,
        MSG_TYPE_ST2_AUTH_ACK = 14,
        MSG_TYPE_HELLO = 15,
        MSG_TYPE_HELLO_ACK = 16,
        MSG_TYPE_ST2_OSC_AUTH = 17,
        MSG_TYPE_WAKE_AGENT = 21,
        MSG_TYPE_WAKE_AGENT_ACK = 22
    }

    public enum MessageBoxButton
    {
        OK,
        OKCancel,
        TryAgainCancel
    }

    /// <summary>
    /// Results the connection managers hand to the UI handlers. The numbered ones are the codes
    /// they pass (15 backend status, 16 connection lost, 18 backend data, 21 a command for the
    /// open handler, 22 low bandwidth, 27 server unreachable); FAILED, SERVICE_IS_STOPPED and
    /// NOT_SUPPORTED are compared by their low byte with the plugin result the streamer sends
    /// (IRIS.ACK_AUTH_IAP_PLUGIN_*).
    /// </summary>
    public enum IRIS_ERROR_CODE
    {
        IRIS_ERROR_SUCCESS = LibErrorCode.IERR_OK,
        IRIS_ERROR_TIMEOUT = LibErrorCode.IERR_NET_TIMEOUT,
        IRIS_ERROR_RSP_STATUS_FAILURE = 15,
        IRIS_ERROR_DISCONNECTED_FROM_SERVER = 16,
        IRIS_ERROR_SERVER_DATA_INVALID = 18,
        IRIS_ERROR_UNEXPECTED_MESSAGE = 21,
        IRIS_ERROR_POOR_NETWORK = 22,
        IRIS_ERROR_CONNECT = 27,
        IRIS_ERROR_FAILED = IRIS.ACK_AUTH_IAP_PLUGIN_REJECT,
        IRIS_ERROR_SERVICE_IS_STOPPED = IRIS.ACK_AUTH_IAP_PLUGIN_FEAT_NOT_WORK_NOW,
        IRIS_ERROR_NOT_SUPPORTED = IRIS.ACK_AUTH_IAP_PLUGIN_NOT_REQUIREMENT
    }

    public enum LibErrorCode
    {
        IERR_OK,
        IERR_FAIL,
        IERR_NET_TIMEOUT,
        IERR_NET_READ_SOCKET,
        IERR_NET_WRITE_SOCKET,
        IERR_NET_CONNECTION_MISMATCH
    }

    /// <summary>
    /// Relay request results: OK, local failures, or the HTTP status of the relay's reply.
    /// </summary>
    public static class CommonConstant
    {
        public const int OK = 0;
        public const int ERR_CONNECT_TIMEOUT = 1;
        public const int ERR_CONNECTION_REFUSED = 2;
        public const int ERR_INVALID_PARAMETER = 3;
        public const int ERR_INVALID_COMMAND = 4;
        public const int ERR_RECV_ERR = 5;
        public const int ERR_BAD_REQUEST = 400;
        public const int ERR_FORBIDDEN = 403;
        public const int ERR_NOT_FOUND = 404;
    }

    public static class CommunicatingCommands
    {
        // End of the relay's HTTP-style reply header.
        public const string PROTOCOL_ENDING = "\r\n\r\n";
    }

    // Backend request failures; other results are the HTTP status.
    public enum ErrorMessageCode
    {
        ERROR_HTTP_SENDREQUEST = 1,
        ERROR_RSP_REMOTEWAKEUP,
        ERROR_RSP_TEAMS,
        ERROR_BACKEND_NO_RELAYSRC
    }

    /// <summary>
    /// Pairing keys a server may force (ServerDataItem.ForceAuth); OTP_KEY is the 1 that
    /// StreamerInfo.force_auth describes.
    /// </summary>
    public enum PAIRING_FLAG
    {
        OTP_KEY = 0x01,
        SMK_KEY = 0x02,
        RSAPUB_KEY = 0x04
    }

    // Command plugin ids: the remote desktop and the annotation plugin (IRIS.PLUGIN_ID_*).
    public enum ANO_COMMAND
    {
        ANO_COMMAND_PID_STREAMER = IRIS.PLUGIN_ID_REMOTEDESKTOP,
        ANO_COMMAND_PID_ANNO = IRIS.PLUGIN_ID_ANNOTATION_IAP
    }

    // The hot-swap feature number of annotation: the lparam of the feature-run request and of
    // its hot-swap reply.
    public enum Plugin
    {
        PLUGIN_ANNOTATION = 1
    }

    public enum STMR_COMMAND
    {
        STMR_COMMAND_BANDWIDTH = IRIS.CommandMsgType.CMD_DESKTOP_TYPE_PING
    }

    // wparam 1 (IRIS.STREAMER_REQ_TYPE_MULTITOUCH) or 0 (user session switch).
    public enum CLIENT_COMMAND
    {
        IRIS_CLIENT_COMMAND_THROTTLE_SERVER = IRIS.CommandMsgType.CMD_DESKTOP_TYPE_STREAMER_REQUEST
    }

    // The plugin hot-swap command; its wparam says what happened to the plugin.
    public enum HOTSWAP_COMMAND
    {
        HOTSWAP_COMMAND_REMOTE = IRIS.CommandMsgType.CMD_DESKTOP_TYPE_PLUGIN_HOTSWAP,
        HOTSWAP_AUTH = 0,
        HOTSWAP_RUN,
        HOTSWAP_STOP
    }

    public enum CLIENT_FEATURE : uint
    {
        CLIENT_FEATURE_ANNOTATION_MASK = IRIS.FEAT_MUST_PLUGIN
    }

    public static class MetroPlatform
    {
        // The device id reported in the client info.
        public enum ePlatform
        {
            Metro_WIN8 = DEV_TYPE.DEV_TYPE_WINDOWS_METRO
        }
    }
}

namespace IrisCore
{
    // Client info items the streamer asks for (IRIS.CLIENT_INFO_*).
    public enum c2sClientInfo : uint
    {
        irisCC2Suuid = IrisClientMetro.IRIS.CLIENT_INFO_UDID,
        irisCC2SVersion = IrisClientMetro.IRIS.CLIENT_INFO_APPVERSION,
        irisCC2SDevid = IrisClientMetro.IRIS.CLIENT_INFO_DEVICEID,
        irisCC2Suseraccount = IrisClientMetro.IRIS.CLIENT_INFO_USERACCOUNT,
        irisCC2Suseraccount2 = IrisClientMetro.IRIS.CLIENT_INFO_SPID
    }
}
