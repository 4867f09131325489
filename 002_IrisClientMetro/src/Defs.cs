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
        ctST2Direct	//st2 direct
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
        cctGetSRSServiceToken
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
}
