/*
 * Handles a client's connection to a streaming host over one socket, where TLV frames tagged by
 * channel carry video, command and data traffic; subclasses supply the transport through the
 * abstract members. Login options arrive through SPID and live in static fields that every
 * instance shares, and ParseAuthAck turns the host's auth reply into a video size, feature flags
 * and an ErrorCode number. Outgoing command-channel messages are built here and either queued with
 * AddCommand or handed to SendCommandChannelMessage. Incoming frames are read by SingleStreamRead,
 * routed by plugin in ReadCommand and reported upward through InvokeHandler. Video payloads are
 * counted in VideoFrameReceived, and SendVideoToken turns pending mode and display events into
 * tokens. Data-channel packets are rebuilt from chunks in ProcessDataStream and written to a file
 * by ReadData, which acknowledges the last packet through SendDataPacket.
 */
using MetroHelpers;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Networking;
using Windows.Networking.Sockets;
using Windows.Security.Cryptography;
using Windows.Security.Cryptography.Certificates;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Popups;
using Windows.UI.StartScreen;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media.Imaging;
using Windows.Web.Http;
using Windows.Web.Http.Filters;
using IrisClientMetro.ServerData;

namespace IrisClientMetro
{
    public abstract class ConnectManager : BaseConnectManager
    {
        #region static data
        //
        // network broker implementation
        //
        static NetworkBroker m_networkBroker = null;

        //
        // debug video for bandwidth issue.
        //
        static private bool enableDebugVideo = false;

        //
        // Login/Logoff authentication data.
        //
        static protected String spid = "";
        /// <summary>
        /// Credentials and 2SV values are static, so every ConnectManager instance reads and writes
        /// the same values through SPID, SPIDPW, CODE2SV and AUTHTOKEN.
        /// </summary>
        static protected String spidpw = "";

        static protected String code2SV = "";
        static protected String authToken = "";

        public enum BackendVerifyStausCode
        {
            STATUS_OK = 20200,
            STATUS_NOT_VERIFIED = 20201,
            STATUS_NOT_SUPPORTED_2SV = 40401,
            STATUS_PRODUCT_BANNED = 40402,
            STATUS_FEATURE_DISABLED = 40403,
            STATUS_ITEM_NOT_FOUND = 40404,
            STATUS_WRONG_PASSWORD = 41401,
            STATUS_ACCOUNT_DISABLED = 41403,
            STATUS_ACCOUNT_NOT_FOUND = 41404,
            STATUS_ACCOUNT_NEED_2SV = 41405,
            STATUS_ACCOUNT_CONFLICT = 41409,
            STATUS_WRONG_USER_AGENT = 40417, /* User-Agent */ 
            STATUS_UNPROCESSABLE = 40422,
            STATUS_DEVICE_NOT_FOUND = 42404,
        };
        #endregion
        /// <summary>
        /// Handlers receive these as plain ints, and ParseAuthAck and the S2C handlers pass literal
        /// numbers that equal member positions (21 is S2C_COMMAND_RECEIVED, 22 is
        /// S2C_POOR_NETWORK), so the members must keep their order.
        /// </summary>
        public enum ErrorCode
        {
            CONNECT_ERROR_NONE = 0,
            CONNECT_ERROR_CONNECTION_DATA,
            CONNECT_ERROR_CONNECTION_DATA_HOST,
            CONNECT_ERROR_CONNECTION_DATA_BUSY,
            CONNECT_ERROR_CONNECTION_DATA_SOCKET,
            CONNECT_ERROR_BACKGROUND_WORKER_CREATE,
            CONNECT_ERROR_BACKGROUND_WORKER_BUSY,
            CONNECT_ERROR_AUTH_REJECTED,
            CONNECT_ERROR_AUTH_BUSY,
            CONNECT_ERROR_CONTROL_NOT_OPEN,
            CONNECT_ERROR_VIDEO_NOT_OPEN,
            CONNECT_ERROR_AUDIO_NOT_OPEN,
            CONNECT_ERROR_LOGIN_BACKEND_FORBIDDEN,
            CONNECT_ERROR_GET_SERVERLIST_FORBIDDEN,
            CONNECT_ERROR_BACKEND_GET_RELAY_KEY_FORBIDDEN,
            CONNECT_ERROR_BACKEND_CREATE_ACCOUNT_FORBIDDEN,
            CONNECT_ERROR_CONNECTION_NOT_OPEN,
            CONNECT_ERROR_CONNECTION_HAS_BEEN_OPENED,
            CONNECT_ERROR_RESET_PASSWORD_FAIL,
            CONNECT_ERROR_DEBUG,
            CONNECT_ERROR_SRS_NOT_READY,
            CONNECT_ERROR_S2C_COMMAND_RECEIVED,
            CONNECT_ERROR_S2C_POOR_NETWORK,
            CONNECT_ERROR_GET_FEATURELIST_FORBIDDEN,
            CONNECT_ERROR_SOCKET_READ,
            CONNECT_ERROR_SOCKET_WRITE,
            CONNECT_ERROR_UNKNOW,
            CONNECT_ERROR_NETWORK_FAILED,
            CONNECT_ERROR_WRONG_SRS,
            CONNECT_ERROR_CERT_ERROR,
            CONNECT_ERROR_UNSUPPORTED_RESOLUTION,
            CONNECT_ERROR_GET_TEAMLIST_FORBIDDEN,
            CONNECT_ERROR_REMOTEWAKEUP_FORBIDDEN,
            CONNECT_ERROR_USER_CANCEL,
            CONNECT_ERROR_USER_TIMEOUT,
            CONNECT_ERROR_SHARE_SRS_NOT_READY,
            CONNECT_ERROR_AUTH_WRONG_OSC,
            CONNECT_ERROR_AUTH_WRONG_PSC,
        };

        protected const int SOCKET_TIMEOUT = 15000;    // 15000ms
        protected const int SOCKET_PROBE_TIMEOUT = 3000;    // 3000ms
        protected const int SOCKET_VIDEO_TIMEOUT = 8000;    // 8000ms
        protected const int SOCKET_CONNECT_TIMEOUT = 15000;    // 15000ms

        /// <summary>
        /// RemoteDesktopCommandHandler compares this with the bandwidth field of a host ping; a
        /// nonzero value below it raises a poor-network report.
        /// </summary>
        protected const int LOW_BANDWIDTH_THRESHOLD = 300;    // 300 kBps

        // network setting
        protected String m_strBEStatusUrl = "http://be-status.example/";

        protected PageRemoteAudio m_Audio = new PageRemoteAudio();

        /// <summary>
        /// These are auto-reset events, so each WaitOne in SendVideoToken consumes one signal. Each
        /// mode change, display change or ResumeVideo call is therefore reported in a single video
        /// token.
        /// </summary>
        protected AutoResetEvent m_eventChangeSharpSmoothMode = new AutoResetEvent(false);
        protected AutoResetEvent m_eventChangeDisplay = new AutoResetEvent(false);

        /// <summary>
        /// Decides whether outgoing pings carry the ABW signature; ResetStatus reloads it from the
        /// AdaptiveBandwidth setting.
        /// </summary>
        protected bool m_bAdaptiveBandwidth = false;

        //
        // Video/Audio Data
        //
        protected uint serverVersion = 0;
        /// <summary>
        /// ParseAuthAck fills these during login after ResetStatus has cleared them.
        /// </summary>
        protected uint videoWidth = 0;
        protected uint videoHeight = 0;
        protected uint serverType = 0;
        protected bool enableAVSync = false;
        protected bool enableCommandChannel = false;
        protected bool enableDataChannel = false;
        protected bool enableVideoSyncOverlap = false;

        protected bool enable2SVTrust = false;

        protected uint featOpt = 0;

        /// <summary>
        /// Changing smoothMode or extDisplay through its property signals the matching event;
        /// ResetStatus writes the fields directly and signals nothing.
        /// </summary>
        protected bool smoothMode = false;
        protected bool extDisplay = false;
        protected bool m_SupportWin8Gesture = false;
        protected bool m_SmoothLogin = false;

        // for video queue management
        protected uint m_nVideoTS = 0;
        protected uint m_nAudioTS = 0;
        /// <summary>
        /// Counts SendVideoToken calls; on the 20th call the mode event is signaled, so that token
        /// carries the current sharp/smooth mode.
        /// </summary>
        protected uint m_nVideoFrameCount = 0;
        public const int SINGLE_STREAM_PORT = 443;
        /// <summary>
        /// Keep the progress of the video frame being received across calls to VideoFrameReceived:
        /// bytes so far and expected total.
        /// </summary>
        public int VideoBufferCurrentLentgh = 0;
        public UInt32 VideoFrameLength = 0;
        /// <summary>
        /// Static and shared by all instances; ParseAuthAck calls SetVideoFormat on it when a login
        /// is accepted, so it must be assigned before then.
        /// </summary>
        protected static AVMediaStreamSource m_MediaSource = null;

        /// <summary>
        /// m_peekPacket, m_buffer and m_offset hold a data-channel packet being reassembled between
        /// calls to ProcessDataStream; a packet cannot exceed the 1460-byte buffer.
        /// </summary>
        private DataPacket m_peekPacket = new DataPacket();

        private byte[] m_buffer = new byte[1460];
        int m_offset = 0;
        /// <summary>
        /// The file arriving on the data channel: set by its first packet in ReadData and filled by
        /// the packets after it.
        /// </summary>
        FileInfo m_dataFileInfo = null;

        //
        // Network Brocker
        //
        static protected VideoBridgingBroker m_videoBridgingBroker = new VideoBridgingBroker();

        #region abstract interfaces

        public abstract void ProbeStreamer(String strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null);

        public abstract void LoginStreamer(StreamerSecurityCode ssc, String strAddress, int nPort = 0, int nResIdx = 0, CommunicatingCompletedHandler handler = null, Object objParam = null);

        public abstract void OpenControlConnection(String strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null);

        public abstract void SendControlMsg(ControlMsg msg, String strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null);

        public abstract void CloseControlConnection(String strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null);

        public abstract void StartVideoStream(String strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null);

        public abstract void StopVideoStream(String strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null);

        public abstract void StartAudioStream(String strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null);

        public abstract void StopAudioStream(String strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null);

        public abstract void OpenReadCommandConnection(String strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null);

        public abstract void CloseReadCommandConnection(String strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null);

        public abstract void OpenWriteCommandConnection(String strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null);

        public abstract void CloseWriteCommandConnection(String strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null);

        public abstract void OpenReadDataConnection(String strIP, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null);

        public abstract void CloseReadDataConnection(String strIP, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null);

        public abstract void OpenWriteDataConnection(String strIP, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null);

        public abstract void CloseWriteDataConnection(String strIP, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null);

        public abstract void SendDataChannelMessage(FileInfo info, String strIP, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null);

        /// <summary>
        /// The feature and whiteboard builders hand their messages straight to this with nPort as
        /// given; unlike the queued senders, they do not replace port 0 with 443.
        /// </summary>
        protected abstract void SendCommandChannelMessage(CommandMsg msg, String strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null);

        protected abstract void StandardConnector(NetworkingCmdItem item);

        /// <summary>
        /// Receives an ErrorCode number and a payload. The S2C handlers pass host commands up with
        /// 21 and low-bandwidth pings with 22, and ReadData delivers a finished file with 0.
        /// </summary>
        protected abstract void InvokeHandler(SingleStreamConnectionData ssData, TLVTAG tag, int nErrCode, object objData);

        /// <summary>
        /// Queues a cctSendWriteCommand instead of sending at once: the message travels inside a
        /// StreamerInfo wrapped in an IPPortParam. The stream key comes from objParam only when it
        /// is a string; any other object gives a null key. The other queued senders below follow
        /// this pattern.
        /// </summary>
        public void SendBlendCursorCommandChannelMessage(bool bBlendCursor, string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            // Port 0 means the single-stream port 443.
            if (nPort == 0) nPort = SINGLE_STREAM_PORT;
            CommandBMMsg msg = new CommandBMMsg();
            msg.pluginId = 0;
            msg.msgType = 3;
            msg.timestamp = bBlendCursor ? 1u : 0u;   //1: blend always 0: no blend
            StreamerInfo objData = new StreamerInfo();
            if (objParam != null) objData.key = objParam as string;
            objData.relayAddress = strAddress;
            objData.relayPort = nPort.ToString();
            objData.cmdMsg = msg;
            IPPortParam<string> ippdata = new IPPortParam<string>(strAddress, nPort, objData);
            AddCommand(CommunicatingCommandType.cctSendWriteCommand, handler, ippdata);
        }
        public void SendDisconnectCommandChannelMessage(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            if (nPort == 0) nPort = SINGLE_STREAM_PORT;
            CommandMsg msg = new CommandMsg();
            msg.pluginId = 0;
            msg.msgType = 7;
            msg.wparam = (uint)CommandMsg.DISCONNECTREASON.DISCONNECT_DISCONNECT;
            msg.lparam = 0;
            StreamerInfo objData = new StreamerInfo();
            if (objParam != null) objData.key = objParam as string;
            objData.relayAddress = strAddress;
            objData.relayPort = nPort.ToString();
            objData.cmdMsg = msg;
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Send disconnect command: ({0}:{1} key {2})", strAddress, nPort, objData.key));
            IPPortParam<string> ippdata = new IPPortParam<string>(strAddress, nPort, objData);
            AddCommand(CommunicatingCommandType.cctSendWriteCommand, handler, ippdata);
        }
        /// <summary>
        /// Queues message type 23 with wparam 2 and lparam 1, logging the target and key first.
        /// </summary>
        public void SendOSKCommandChannelMessage(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            if (nPort == 0) nPort = SINGLE_STREAM_PORT;
            CommandMsg msg = new CommandMsg();
            msg.pluginId = 0;
            msg.msgType = 23;
            msg.wparam = 2u;
            msg.lparam = 1u;
            StreamerInfo objData = new StreamerInfo();
            if (objParam != null) objData.key = objParam as string;
            objData.relayAddress = strAddress;
            objData.relayPort = nPort.ToString();
            objData.cmdMsg = msg;
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Send OSK command: ({0}:{1} key {2})", strAddress, nPort, objData.key));
            IPPortParam<string> ippdata = new IPPortParam<string>(strAddress, nPort, objData);
            AddCommand(CommunicatingCommandType.cctSendWriteCommand, handler, ippdata);
        }
		public void SendRequestingIconCommandChannelMessage(bool bStart, string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
		{
            if (nPort == 0) nPort = SINGLE_STREAM_PORT;
			CommandMsg msg = new CommandMsg();
			msg.pluginId = 0;
			// bStart selects type 13 and otherwise type 14; both carry zero parameters.
			if (bStart) msg.msgType = 13;
			else msg.msgType = 14;
			msg.wparam = 0;
			msg.lparam = 0;
			StreamerInfo objData = new StreamerInfo();
			if (objParam != null) objData.key = objParam as string;
			objData.relayAddress = strAddress;
			objData.relayPort = nPort.ToString();
			objData.cmdMsg = msg;
			App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Send icon {2} command: ({0}:{1} key {3})", strAddress, nPort, bStart ? "start" : "stop", objData.key));
			IPPortParam<string> ippdata = new IPPortParam<string>(strAddress, nPort, objData);
			AddCommand(CommunicatingCommandType.cctSendWriteCommand, handler, ippdata);
		}
        /// <summary>
        /// Sends the client's measured latency, frame receive time, throughput and frame rate back
        /// to the host as a ping message.
        /// </summary>
        protected void SendABWPingCommandChannelMessage(UInt32 nPing, UInt32 nFrameReceiveTime, UInt32 nBps, UInt32 nFps, string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            if (nPort == 0) nPort = SINGLE_STREAM_PORT;
            CommandMsgPing msg = new CommandMsgPing();
            msg.pluginId = 0;
            msg.msgType = 1;
            // DateTime ticks are 100 ns, so ticks / 10 is microseconds. unchecked keeps only the
            // low 32 bits, so the value wraps about every 71.6 minutes (2^32 µs).
            msg.wparam = unchecked((UInt32)(DateTime.Now.Ticks / 10));
            msg.latency = nPing;
            msg.time = nFrameReceiveTime;
            msg.size = nBps;
            msg.fps = nFps;
            // The signature is sent only while adaptive bandwidth is enabled; otherwise the field
            // is 0.
            if (m_bAdaptiveBandwidth)
                msg.abwSignature = 19531;
            else
                msg.abwSignature = 0;

            StreamerInfo objData = new StreamerInfo();
            if (objParam != null)
                objData.key = objParam as string;

            objData.relayAddress = strAddress;
            objData.relayPort = nPort.ToString();
            objData.cmdMsg = msg;
            IPPortParam<string> ippdata = new IPPortParam<string>(strAddress, nPort, objData);
            AddCommand(CommunicatingCommandType.cctSendWriteCommand, handler, ippdata);
        }

        /// <summary>
        /// Builds the ping from the connection's benchmark averages and reuses its StreamerInfo key
        /// so the ping targets the same stream. Sends nothing when data is null or carries no
        /// StreamerInfo.
        /// </summary>
        protected void SendABWPingCommandChannelMessage(SingleStreamConnectionData data)
        {
            if (data == null)
                return;
            StreamerInfo si = data.ippParam.objData as StreamerInfo;
            if (si == null)
                return;

            SRBenchmarkStatistics benchData = data.BenchmarkStatistics;
            benchData.ResetPingTime();
            SendABWPingCommandChannelMessage(benchData.pingAvg, benchData.framesReceiveTime,
                benchData.bpsLastAvg, benchData.fpsLastAvg, data.ippParam.address, data.ippParam.nPort, null, si.key);
        }

        /// <summary>
        /// The requested rate goes in both wparam and lparam.
        /// </summary>
        protected void SendSetFPSCommandChannelMessage(UInt32 nFPS, string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            if (nPort == 0) nPort = SINGLE_STREAM_PORT;
            CommandMsg msg = new CommandMsg();
            msg.pluginId = 0;
            msg.msgType = 2;
            msg.wparam = nFPS;
            msg.lparam = nFPS;
            StreamerInfo objData = new StreamerInfo();
            if (objParam != null) objData.key = objParam as string;
            objData.relayAddress = strAddress;
            objData.relayPort = nPort.ToString();
            objData.cmdMsg = msg;
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Set FPS to {0}({1}:{2} key {3})", nFPS, strAddress, nPort, objData.key));
            IPPortParam<string> ippdata = new IPPortParam<string>(strAddress, nPort, objData);
            AddCommand(CommunicatingCommandType.cctSendWriteCommand, handler, ippdata);
        }

        /// <summary>
        /// Copies the security code and, for a server item, its key and share data into the
        /// StreamerInfo a login sends.
        /// </summary>
        protected static void CopySecurityCodeAndShare(StreamerInfo streamerInfo, StreamerSecurityCode ssc, object objParam)
        {
            // Each half is optional: a null ssc leaves the credential fields untouched, and an
            // objParam that is not a ServerDataItem adds no key or share data.
            if (ssc !=null)
            {
                streamerInfo.force_auth = ssc.force_auth;
                streamerInfo.pwdHash = ssc.pwdHash;
                streamerInfo.osc_domain = ssc.domain;
                streamerInfo.osc_user = ssc.username;
                streamerInfo.osc_pwd = ssc.password;
                streamerInfo.osc_personalCode = ssc.personalcode;
            }
            if (objParam != null)
            {
                ServerDataItem svitem = objParam as ServerDataItem;
                if (svitem != null)
                {
                    streamerInfo.key = svitem.Key;
                    streamerInfo.share = svitem.Shared;
                    streamerInfo.s_spid = svitem.ShareOwnerID;
                    streamerInfo.s_key = svitem.ShareKey;
                    streamerInfo.s_token = svitem.ShareToken;
                }
            }
        }

        /// <summary>
        /// Only feature 0x0E000000 gets a payload: res is filled with the client's must and
        /// optional feature masks, and the optional mask merges that value with FeatureOpt from the
        /// last accepted login. Any other feature is sent with res as constructed and logged as
        /// unknown. The run and stop senders below differ only in wparam.
        /// </summary>
        public void SendFeatureDoAuthCommandChannelMessage(UInt32 nFeature, String strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null)
        {
            CommandMsg cmd = new CommandMsg();

            cmd.pluginId = 0x00;        // core
            cmd.msgType = 0x15;         // feature cmd
            cmd.wparam = 0;             // request auth
            cmd.lparam = 1;
            string strFeature = "unknown";

            switch (nFeature)
            {
                case 0x0E000000u:
                    {
                        ST_RES_AUTH msgRes = new ST_RES_AUTH();

                        msgRes.pluginId = 0x00;
                        // Example: with FeatureOpt 0x00000132 the optional mask is 0x0E000132.
                        msgRes.cli_feat_opt = 0x0E000000u | FeatureOpt;
                        msgRes.cli_feat_must = 0x00000002u;
                        // In these message classes, Read serializes the fields out into the given
                        // buffer (here cmd.res), and Write parses fields in from a buffer.
                        msgRes.Read(cmd.res, 0, cmd.res.Length);

                        strFeature = String.Format("annotation,must={0:X8},opt={1:X8}", msgRes.cli_feat_must, msgRes.cli_feat_opt);
                    }
                    break;
            }
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, String.Format("Send Do Auth({2}) to {0}:{1}", strAddress, nPort, strFeature));
            // nPort goes on as given; a 0 is not replaced with 443 here.
            SendCommandChannelMessage(cmd, strAddress, nPort, handler, objParam);
        }

        /// <summary>
        /// Same payload rule as the do-auth request: only feature 0x0E000000 fills res.
        /// </summary>
        public void SendFeatureRunCommandChannelMessage(UInt32 nFeature, String strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null)
        {
            CommandMsg cmd = new CommandMsg();

            cmd.pluginId = 0x00;        // core
            cmd.msgType = 0x15;         // feature cmd
            cmd.wparam = 1;             // request run
            cmd.lparam = 1;
            string strFeature = "unknown";

            switch (nFeature)
            {
                case 0x0E000000u:
                    {
                        ST_RES_AUTH msgRes = new ST_RES_AUTH();

                        msgRes.pluginId = 0x00;
                        msgRes.cli_feat_opt = 0x0E000000u | FeatureOpt;
                        msgRes.cli_feat_must = 0x00000002u;
                        msgRes.Read(cmd.res, 0, cmd.res.Length);

                        strFeature = String.Format("annotation,must={0:X8},opt={1:X8}", msgRes.cli_feat_must, msgRes.cli_feat_opt);
                    }
                    break;
            }
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, String.Format("Send feature run({2}) to {0}:{1}", strAddress, nPort, strFeature));

            SendCommandChannelMessage(cmd, strAddress, nPort, handler, objParam);
        }

        /// <summary>
        /// Same payload rule as the do-auth request: only feature 0x0E000000 fills res.
        /// </summary>
        public void SendFeatureStopCommandChannelMessage(UInt32 nFeature, String strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null)
        {
            CommandMsg cmd = new CommandMsg();

            cmd.pluginId = 0x00;        // core
            cmd.msgType = 0x15;         // feature cmd
            cmd.wparam = 2;             // request stop
            cmd.lparam = 1;
            string strFeature = "unknown";

            switch (nFeature)
            {
                case 0x0E000000u:
                    {
                        ST_RES_AUTH msgRes = new ST_RES_AUTH();

                        msgRes.pluginId = 0x00;
                        msgRes.cli_feat_opt = 0x0E000000u | FeatureOpt;
                        msgRes.cli_feat_must = 0x00000002u;
                        msgRes.Read(cmd.res, 0, cmd.res.Length);

                        strFeature = String.Format("annotation,must={0:X8},opt={1:X8}", msgRes.cli_feat_must, msgRes.cli_feat_opt);
                    }
                    break;
            }
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, String.Format("Send feature stop({2}) to {0}:{1}", strAddress, nPort, strFeature));

            SendCommandChannelMessage(cmd, strAddress, nPort, handler, objParam);
        }
        /// <summary>
        /// Every whiteboard command uses plugin 16 with message type 1. wparam picks the operation
        /// and lparam carries its argument, and ReadCommand routes this plugin's replies to
        /// AnnotationCommandHandler.
        /// </summary>
        public void AnnotationSendSwitchModeCommandChannelMessage(UInt32 nMode, byte btState, byte btSubMode, byte btToolbar, String strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null)
        {
            CommandMsg cmd = new CommandMsg();

            cmd.pluginId = 16;
            cmd.msgType = 1;
            cmd.wparam = 0;

            cmd.lparam = nMode;
            ST_RESANN2_MODE msgRes = new ST_RESANN2_MODE();
            msgRes.State = btState;
            msgRes.SubMode = btSubMode;
            msgRes.ToolBar = btToolbar;

            // State, sub-mode and toolbar bytes are serialized into res behind the header fields.
            msgRes.Read(cmd.res, 0, cmd.res.Length);

            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("Whiteboard: switch mode to {2}, state={3},submode={4},toolbar={5}({0}:{1})", strAddress, nPort, nMode, btState, btSubMode, btToolbar));

            SendCommandChannelMessage(cmd, strAddress, nPort, handler, objParam);
        }

        /// <summary>
        /// The color is stored in the four color bytes in A, R, G, B order, as the log also prints
        /// it.
        /// </summary>
        public void AnnotationSendDrawTypeCommandChannelMessage(UInt32 nDrawType, ushort nSubType, ushort nSpacing, ushort nSize, Color color, String strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null)
        {
            CommandMsg cmd = new CommandMsg();

            cmd.pluginId = 16;
            cmd.msgType = 1;
            cmd.wparam = 1;

            cmd.lparam = nDrawType;
            ST_RESANN2_DRAWTYPE msgRes = new ST_RESANN2_DRAWTYPE();
            msgRes.SubType = nSubType;
            msgRes.Spacing = nSpacing;
            msgRes.Size = nSize;
            msgRes.Color[0] = color.A;
            msgRes.Color[1] = color.R;
            msgRes.Color[2] = color.G;
            msgRes.Color[3] = color.B;

            msgRes.Read(cmd.res, 0, cmd.res.Length);

            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("Whiteboard: set draw type to {2}, subtype={3},spacing={4},size={5},color={6:X2},{7:X2},{8:X2},{9:X2}({0}:{1})", strAddress, nPort, nDrawType, nSubType, nSpacing, nSize, color.A, color.R, color.G, color.B));

            SendCommandChannelMessage(cmd, strAddress, nPort, handler, objParam);
        }

        /// <summary>
        /// Values other than 1 and 2 are still sent; only the log text calls them unknown.
        /// </summary>
        public void AnnotationSendRedoUndoCommandChannelMessage(UInt32 nDo, String strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null)
        {
            CommandMsg cmd = new CommandMsg();

            cmd.pluginId = 16;
            cmd.msgType = 1;
            cmd.wparam = 0x11;

            cmd.lparam = nDo;   // 0x01: undo; 0x02: redo;
            string strDo = "do unknown???";
            if (nDo == 0x01)
            {
                strDo = "undo";
            }
            else if (nDo == 0x02)
            {
                strDo = "redo";
            }
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("Whiteboard: set {2}({0}:{1})", strAddress, nPort, strDo));

            SendCommandChannelMessage(cmd, strAddress, nPort, handler, objParam);
        }

        public void AnnotationSendAutoClearCommandChannelMessage(bool bEnable, String strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null)
        {
            CommandMsg cmd = new CommandMsg();

            cmd.pluginId = 16;
            cmd.msgType = 1;
            cmd.wparam = 0x02;  // auto clear

            cmd.lparam = bEnable ? (uint)1 : 0;   // 0x00: disable; 0x01: enable;
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("Whiteboard: {2} auto clear({0}:{1})", strAddress, nPort, bEnable ? "enable" : "disable"));

            SendCommandChannelMessage(cmd, strAddress, nPort, handler, objParam);
        }

        /// <summary>
        /// Page values above 3 are sent as given and only logged as unknown.
        /// </summary>
        public void AnnotationSendPageCommandChannelMessage(UInt32 nPage, String strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null)
        {
            CommandMsg cmd = new CommandMsg();

            cmd.pluginId = 16;
            cmd.msgType = 1;
            cmd.wparam = 0x10;

            cmd.lparam = nPage;    // 0x00: page disable; 0x01: page enable; 0x02: page up; 0x03: page down
            string strPageCmd = "unknown";
            switch (nPage)
            {
                case 0x00: strPageCmd = "page disable"; break;
                case 0x01: strPageCmd = "page enable"; break;
                case 0x02: strPageCmd = "page up"; break;
                case 0x03: strPageCmd = "page down"; break;
            }
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("Whiteboard: set {2} ({0}:{1})", strAddress, nPort, strPageCmd));

            SendCommandChannelMessage(cmd, strAddress, nPort, handler, objParam);
        }
        /// <summary>
        /// Only mode 2 selects the gallery; any other value, 0 included, becomes a snapshot (lparam
        /// 1).
        /// </summary>
        public void AnnotationSendSaveResultCommandChannelMessage(UInt32 nMode, String strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null)
        {
            CommandMsg cmd = new CommandMsg();

            cmd.pluginId = 16;
            cmd.msgType = 1;
            cmd.wparam = 0x12;
            string strSaveResult = "unknown";
            if (nMode == 0x02)
            {
                cmd.lparam = 0x02;    // 0x01: save snapshot; 0x02: save gallery
                strSaveResult = "save gallery";
            }
            else
            {
                cmd.lparam = 0x01;    // 0x01: save snapshot; 0x02: save gallery
                strSaveResult = "save snapshot";
            }
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("Whiteboard: {2} ({0}:{1})", strAddress, nPort, strSaveResult));

            SendCommandChannelMessage(cmd, strAddress, nPort, handler, objParam);
        }
        public void AnnotationSendRecordingCommandChannelMessage(bool bEnable, String strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null)
        {
            CommandMsg cmd = new CommandMsg();

            cmd.pluginId = 16;
            cmd.msgType = 1;
            cmd.wparam = 0x15;

            cmd.lparam = bEnable ? (uint)1 : 0;    // 0x00: stop; 0x01: start;
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("Whiteboard: {2} recording({0}:{1})", strAddress, nPort, bEnable ? "enable" : "disable"));

            SendCommandChannelMessage(cmd, strAddress, nPort, handler, objParam);
        }

        public void AnnotationSendClearAllCommandChannelMessage(String strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null)
        {
            CommandMsg cmd = new CommandMsg();

            cmd.pluginId = 16;
            cmd.msgType = 1;
            cmd.wparam = 0x13;

            cmd.lparam = 1;
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("Whiteboard: erase all({0}:{1})", strAddress, nPort));

            SendCommandChannelMessage(cmd, strAddress, nPort, handler, objParam);
        }

        /// <summary>
        /// An action outside the three cases leaves lparam as constructed. The distance fills the
        /// first eight bytes of res through BitConverter, so it uses the machine's byte order.
        /// </summary>
        public void AnnotationSendSpotlightPinchCommandChannelMessage(SpotlightPinchAction action, long nDistance, String strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null)
        {
            CommandMsg cmd = new CommandMsg();

            cmd.pluginId = 16;
            cmd.msgType = 1;
            cmd.wparam = 0xEFFB;

            switch (action)
            {
                case SpotlightPinchAction.Start:    cmd.lparam = 0x00; break;
                case SpotlightPinchAction.Move:     cmd.lparam = 0x01; break;
                case SpotlightPinchAction.End:      cmd.lparam = 0x02; break;
            }
            byte[] values = BitConverter.GetBytes(nDistance);
            Array.Copy(values, cmd.res, values.Length);

            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("Whiteboard: spotlight pinch ({0}:{1})", strAddress, nPort));

            SendCommandChannelMessage(cmd, strAddress, nPort, handler, objParam);
        }

        public void AnnotationSendFileTransferCommandChannelMessage(FILE_TRANSFER fileTransferParam, String strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, Object objParam = null)
        {
            CommandMsg cmd = new CommandMsg();

            cmd.pluginId = 16;
            cmd.msgType = 1;
            cmd.wparam = 0xEFFC;

            // The enum member's numeric value becomes lparam, passing through int before the
            // unsigned cast.
            int nLParam = (int)fileTransferParam;
            cmd.lparam = (uint)nLParam;

            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("Whiteboard: file transfer {2}({0}:{1})", strAddress, nPort, fileTransferParam));

            SendCommandChannelMessage(cmd, strAddress, nPort, handler, objParam);
        }
        #endregion

        /// <summary>
        /// The broker is static: the first instance creates it and every later instance reuses it.
        /// </summary>
        public ConnectManager()
        {
            if (m_networkBroker == null)
            {
                m_networkBroker = new NetworkBroker();
            }
        }

        public NetworkBroker networkBroker
        {
            get
            {
                return m_networkBroker;
            }
        }

        /// <summary>
        /// Only the SPID setter sets these. It restores the default backend on port 443 before
        /// applying any address option.
        /// </summary>
        public String BackendServerAddress
        {
            get;
            private set;
        }

        public Int32 BackendServerPort
        {
            get;
            private set;
        }


        public AVMediaStreamSource MediaStreamSource
        {
            get {
                return m_MediaSource;
            }
        }

        public AutoResetEvent EventChangeSharpSmoothMode
        {
            get { return m_eventChangeSharpSmoothMode; }
        }

        /// <summary>
        /// Signals the mode event without changing smoothMode, so the next video token restates the
        /// current sharp/smooth mode.
        /// </summary>
        public void ResumeVideo()
        {
            m_eventChangeSharpSmoothMode.Set();
        }

        public bool SupportWin8Gesture
        {
            get { return m_SupportWin8Gesture; }
            set
            {
                m_SupportWin8Gesture = value;
            }
        }

        public bool SmoothLogin
        {
            get { return m_SmoothLogin; }
            set { m_SmoothLogin = value; }
        }
        //
        //	Login/Logoff Authentication
        //
        public String SPID
        {
            get { return spid; }
            // The value is the account ID followed by options, all separated by "@@@". Every set
            // first restores the defaults (debug video off, default backend on port 443). It then
            // takes the trimmed first part as the ID and keeps the whole text in OriginalSPID.
            set
            {
                String[] delimiters = {"@@@"};
                String[] split = value.Split(delimiters, StringSplitOptions.None);

                enableDebugVideo = false;

                BackendServerAddress = "https://st2.api.example/";
                BackendServerPort = 443;

                spid = split[0].Trim();
                OriginalSPID = value;

                for (var i = 1; i < split.Length; i++)
                {
                    var tmpUnit = split[i].Trim();
                    if (tmpUnit.ToUpperInvariant() == "DVMTEST")
                    {
                        enableDebugVideo = true;
                    }
                    else if (tmpUnit.ToUpperInvariant().IndexOf("HTTP") == 0)
                    {
                        // like https://host:port
                        int dotIndex = tmpUnit.IndexOf(':', 7);
                        if (dotIndex != -1)        // with port
                        {
                            BackendServerAddress = tmpUnit.Substring(0, dotIndex);
                            try
                            {
                                // A port that is not a number falls back to 443 for https and 80
                                // otherwise; the address still stops at the colon.
                                BackendServerPort = Convert.ToInt32(tmpUnit.Substring(dotIndex + 1));
                            }
                            catch (Exception)
                            {
                                // use default port 
                                if (tmpUnit.ToUpperInvariant().IndexOf("HTTPS://") == 0)
                                {
                                    BackendServerPort = 443;
                                }
                                else
                                {
                                    BackendServerPort = 80; // http
                                }
                            }
                        }
                        else
                        {
                            //No port, use default
                            BackendServerAddress = tmpUnit;
                            // Without a port, the whole part is the address and the port follows
                            // the scheme.
                            if (tmpUnit.ToUpperInvariant().IndexOf("HTTPS://") == 0)
                            {
                                BackendServerPort = 443;
                            }
                            else
                            {
                                BackendServerPort = 80; // http
                            }
                        }

                        // The comparison is exact apart from case, so an address with a trailing
                        // slash does not match and keeps the default status URL.
                        if (BackendServerAddress.ToUpperInvariant() == "HTTPS://BE-QA.API.EXAMPLE")
                        {
                            m_strBEStatusUrl = "http://be-status-qa.example/";
                        }
                        else
                        {
                            m_strBEStatusUrl = "http://be-status.example/";
                        }
                    }
                }
            }
        }
        public String OriginalSPID
        {
            get;
            private set;
        }

        public String SPIDPW
        {
            get { return spidpw; }
            set
            {
                spidpw = value;
            }
        }

        public String AUTHTOKEN
        {
            get { return authToken; }
            set { authToken = value; }
        }

        public String CODE2SV
        {
            get { return code2SV; }
            set
            {
                code2SV = value;
            }
        }

        public bool Enable2SVTrust
        {
            get { return enable2SVTrust; }
            set { enable2SVTrust = value; }
        }


        //
        //	Video/Audio
        //
        public UInt32 ServerVersion { get { return serverVersion; } }
        public UInt32 VideoWidth { get { return videoWidth; } }
        public UInt32 VideoHeight { get { return videoHeight; } }
        public UInt32 ServerType { get { return serverType; } }
        public bool EnableAVSync { get { return enableAVSync; } }
        public bool EnableCommandChannel { get { return enableCommandChannel; } }
        public bool EnableDataChannel { get { return enableDataChannel; } }
        public bool EnableVideoSyncOverlap { get { return enableVideoSyncOverlap; } }

        public bool SmoothMode
        {
            get
            {
                return smoothMode;
            }
            set
            {
                // Signals only on an actual change, so setting the same value again sends no mode
                // token.
                if (smoothMode != value)
                {
                    m_eventChangeSharpSmoothMode.Set();
                    smoothMode = value;
                }
            }
        }

        public bool ExtendedDisplay
        {
            get
            {
                return extDisplay;
            }
            set
            {
                // Only a real change signals the display event, which SendVideoToken turns into
                // its display-change token.
                if (extDisplay != value)
                {
                    m_eventChangeDisplay.Set();
                    extDisplay = value;
                }
            }
        }

        /// <summary>
        /// Holds the server feature mask from the last accepted auth ack; the feature request
        /// builders merge it into their optional mask.
        /// </summary>
        public UInt32 FeatureOpt
        {
            get { return featOpt; }
            protected set
            {
                featOpt = value;
            }
        }

        public bool EnableDebugVideo
        {
            get { return enableDebugVideo; }
        }

        public bool EnableAdaptiveBandwidth
        {
            get { return m_bAdaptiveBandwidth; }
            set { m_bAdaptiveBandwidth = value; }
        }

        /// <summary>
        /// Clears the negotiated state first. When accept is 0 it fills that state from the ack and
        /// returns 0; a refusal leaves the cleared values and returns an ErrorCode number.
        /// </summary>
        protected int ParseAuthAck(LITE_AUTH_ACK msg)
        {
            int ret = 0;
            ResetStatus();

            // Packs the low byte of each 16-bit half of the two version words into one 32-bit
            // value. Example: serv_ver_ms 0x00010002 and serv_ver_ls 0x00030004 give 0x01020304.
            serverVersion = ((msg.serv_ver_ms << 8) & 0xFF000000) |
                            ((msg.serv_ver_ms << 16) & 0x00FF0000) |
                            ((msg.serv_ver_ls >> 8) & 0x0000FF00) |
                            (msg.serv_ver_ls & 0x000000FF);
            if (msg.accept == 0)
            {
                // serv_res carries the width in its high 16 bits and the height in its low 16
                // bits: 0x07800438 gives 1920 x 1080, which is passed to the media source.
                videoWidth = (msg.serv_res & 0xFFFF0000) >> 16;
                videoHeight = msg.serv_res & 0x0000FFFF;

                m_MediaSource.SetVideoFormat((int)videoWidth, (int)videoHeight);


                // The whole mask is kept in FeatureOpt, and four bits also set flags: 0x0002 AV
                // sync, 0x0010 command channel, 0x0020 data channel, 0x0100 video sync overlap.
                FeatureOpt = msg.serv_feat;
                if ((msg.serv_feat & 0x0002) != 0)
                {
                    enableAVSync = true;
                }
                else
                {
                    enableAVSync = false;
                }
                if ((msg.serv_feat & 0x0010) != 0)
                {
                    enableCommandChannel = true;
                }
                else
                {
                    enableCommandChannel = false;
                }
                if ((msg.serv_feat & 0x0020) != 0)
                {
                    enableDataChannel = true;
                }
                else
                {
                    enableDataChannel = false;
                }
                if ((msg.serv_feat & 0x0100) != 0)
                {
                    enableVideoSyncOverlap = true;
                }
                else
                {
                    enableVideoSyncOverlap = false;
                }

                ret = 0;
            }
            else
            {
                // Maps the host's refusal code (IRIS.ACK_AUTH_*) to an ErrorCode value by number:
                // 1→AUTH_REJECTED(7), 2, 11 (max joiners) and 14 (max clients)→AUTH_BUSY(8),
                // 9→USER_CANCEL(33), 10→USER_TIMEOUT(34), 12→AUTH_WRONG_OSC(36),
                // 13→AUTH_WRONG_PSC(37). Any other nonzero code is a refusal too and gives
                // AUTH_REJECTED(7). The numbers depend on the enum order, so reordering ErrorCode
                // changes this mapping.
                switch (msg.accept)
                {
                    case 1:
                        ret = 7;
                        break;
                    case 10:
                        ret = 34;
                        break;
                    case 12:
                        ret = 36;
                        break;
                    case 13:
                        ret = 37;
                        break;
                    case 2:
                    case 11:
                    case 14:
                        ret = 8;
                        break;
                    case 9:
                        ret = 33;
                        break;
                    default:
                        ret = 7;
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Runs at the start of every ParseAuthAck; being virtual, a subclass override runs in its
        /// place.
        /// </summary>
        protected virtual void ResetStatus()
        {
            serverVersion = 0;
            videoWidth = 0;
            videoHeight = 0;
            serverType = 0;
            enableAVSync = false;
            enableCommandChannel = false;
            enableDataChannel = false;
            enableVideoSyncOverlap = false;
            

            smoothMode = false;
            extDisplay = false;
            m_SupportWin8Gesture = false;

            App app = App.GetAppInstance();

            Settings.SettingItem item = app.RootSettingItem;

            // Only the exact string "False" turns adaptive bandwidth off; any other value turns it
            // on. A missing setting leaves the current value.
            Settings.SettingItem adaptiveBandwidthItem = item.Find("AdaptiveBandwidth");
            if (adaptiveBandwidthItem != null)
            {
                if (adaptiveBandwidthItem.Value as String == "False")
                {
                    m_bAdaptiveBandwidth = false;
                }
                else
                {
                    m_bAdaptiveBandwidth = true;
                }
            }

        }

        /// <summary>
        /// Writes one message on the shared socket as a TLV frame: the 4-byte header with the
        /// channel tag and the payload length, then the first nSize bytes of btBuffer. Returns the
        /// number of bytes written, header included, or -1 when the frame did not go out whole.
        /// </summary>
        protected async System.Threading.Tasks.Task<int> SingleStreamSend(byte[] btBuffer, int nSize, TLVTAG type, SingleStreamConnectionData data)
        {
            // A null buffer or connection returns -1 without writing anything.
            if (data == null || btBuffer == null)
            {
                return -1;
            }
            // Header and payload are built into one array so they go out in a single write.
            byte[] frame = SingleStreamFrame(btBuffer, nSize, type);
            uint nWritten = await data.SocketWrite(frame, frame.Length);
            if (nWritten != frame.Length)
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, String.Format("SingleStreamSend({0}): {1} of {2} bytes written", type, nWritten, frame.Length));
                return -1;
            }
            return (int)nWritten;
        }

        /// <summary>
        /// Builds TLVHeader.SIZE header bytes followed by the first nSize bytes of btBuffer. The
        /// header's len field is 16 bits, so it holds nSize only up to 65535. Example: a 4-byte
        /// video token makes a frame of TLVHeader.SIZE + 4 bytes.
        /// </summary>
        internal static byte[] SingleStreamFrame(byte[] btBuffer, int nSize, TLVTAG type)
        {
            TLVHeader hdr = new TLVHeader();
            hdr.tag = (byte)type;
            hdr.len = (ushort)nSize;
            byte[] frame = new byte[TLVHeader.SIZE + nSize];
            // hdr.Read serializes the header into the start of the frame.
            hdr.Read(frame, 0, TLVHeader.SIZE);
            Array.Copy(btBuffer, 0, frame, TLVHeader.SIZE, nSize);
            return frame;
        }

        /// <summary>
        /// Reads the next TLV frame from the shared socket: its tag and payload, or null once the
        /// connection is closed. The bytes count toward the socket's statistics.
        /// </summary>
        protected static async System.Threading.Tasks.Task<Tuple<TLVTAG, byte[]>> SingleStreamRead(SingleStreamConnectionData data)
        {
            // The DataReader is created once per connection and kept on data, so bytes it has
            // already buffered carry over to the next read.
            if (data.dataReader == null)
            {
                data.dataReader = new DataReader(data.socket.InputStream);
            }
            // With InputStreamOptions.None, LoadAsync waits for the full count or the end of the
            // stream, so a short result below means the connection closed mid-frame.
            data.dataReader.InputStreamOptions = InputStreamOptions.None;

            TLVHeader hdr = await TLVHeader.StreamRead(data.dataReader);
            if (hdr == null)
            {
                return null;
            }
            // A zero-length payload gives an empty array and skips the load.
            byte[] payload = new byte[hdr.len];
            if (hdr.len > 0)
            {
                if (await data.dataReader.LoadAsync(hdr.len) != hdr.len)
                {
                    return null;
                }
                data.dataReader.ReadBytes(payload);
            }
            // Only payload bytes are counted, not the header.
            data.AddBytes(hdr.len);
            return Tuple.Create((TLVTAG)hdr.tag, payload);
        }

        /// <summary>
        /// Counts a video payload toward the frame being received. A frame starts with a 4-byte
        /// length and ends when that many bytes (and the timestamp with AV sync) have arrived; true
        /// for the payload that ends it, once the socket's statistics count the frame.
        /// </summary>
        protected bool VideoFrameReceived(SingleStreamConnectionData data, byte[] payload)
        {
            // A 4-byte payload that arrives with no frame in progress is the length prefix. The
            // expected total adds those 4 bytes, plus 4 more with AV sync. Example: prefix 1000
            // with AV sync gives 1008, and payloads of 4, 500 and 504 return false, false, true.
            if (payload.Length == 4 && VideoBufferCurrentLentgh == 0)
            {
                VideoFrameLength = BitConverter.ToUInt32(payload, 0) + 4 + (EnableAVSync ? 4u : 0u);
            }
            VideoBufferCurrentLentgh += payload.Length;
            if (VideoBufferCurrentLentgh < VideoFrameLength)
            {
                return false;
            }
            // Resetting lets the next 4-byte payload start a new frame; bytes beyond the expected
            // total are not carried into it.
            VideoBufferCurrentLentgh = 0;
            data.AddFrames();
            data.UpdateFrameReceiveTime();
            return true;
        }

        /// <summary>
        /// Sends one 4-byte token on the TLV_VIDEO1 channel of the connection found by address,
        /// port and key. If the command data, its StreamerInfo or the connection is missing, it
        /// reports 1 (CONNECTION_DATA) through the UI-thread handler.
        /// </summary>
        protected async void SendVideoToken(NetworkingCmdItem item, bool bIsInitial)
        {
            int num;
            IPPortParam<string> commandData = item.CommandData as IPPortParam<string>;
            if (commandData != null)
            {
                StreamerInfo objData = commandData.objData as StreamerInfo;
                if (objData != null)
                {
                    ulong streamId = this.GenConnectDataKey(commandData.address, commandData.nPort, objData.key);
                    CommonConnectionData obj2 = null;
                    this.m_nVideoFrameCount++;
                    if (this.m_nVideoFrameCount == 20)
                    {
                        this.m_eventChangeSharpSmoothMode.Set();
                    }
                    if (this.RetrieveConnectionDataDirectly(streamId, out obj2))
                    {
                        uint token;
                        byte[] buffer;
                        SingleStreamConnectionData data = obj2 as SingleStreamConnectionData;
                        token = 0;
                        // Each check waits at most 1 ms and consumes the signal. A pending mode
                        // change wins over a display change, which wins over the initial and
                        // regular tokens; a display change that loses stays signaled for a later
                        // call.
                        if (this.m_eventChangeSharpSmoothMode.WaitOne(1))
                        {
                            if (this.smoothMode)
                            {
                                token = 0x12345612;
                            }
                            else
                            {
                                token = 0x12345611;
                            }
                        }
                        else if (this.m_eventChangeDisplay.WaitOne(1))
                        {
                            token = 0x12345622;
                        }
                        else if (bIsInitial)
                        {
                            token = 0x12345601;
                        }
                        else
                        {
                            token = 0x12345600;
                        }
                        buffer = BitConverter.GetBytes(token);
                        this.SingleStreamSend(buffer, buffer.Length, TLVTAG.TLV_VIDEO1, data);
                        num = 0;
                        this.LogVideo(LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("Video token sent, ip:port={0}:{1}, token={2:x}", commandData.address, commandData.nPort, token));
                    }
                    else
                    {
                        num = 1;
                        App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("write video token failed, ip:port={0}:{1},", commandData.address, commandData.nPort));
                    }
                }
                else
                {
                    num = 1;
                }
            }
            else
            {
                num = 1;
            }
            if (num != 0)
            {
                // The failure report carries a CommonConnectionData with no connection object.
                this.InvokeUIThreadHandler(new CommonConnectionData(item, null), num);
            }
        }

        /// <summary>
        /// Video logging happens only when DVMTEST was among the SPID options.
        /// </summary>
        protected void LogVideo(LogManager.LogLevel level, String strMsg)
        {
            if (EnableDebugVideo)
            {
                App.logManager.Log(this, level, strMsg);
            }
        }

        /// <summary>
        /// Parses the header first to choose the message type, then parses the full buffer again
        /// into the type-specific message.
        /// </summary>
        protected void RemoteDesktopCommandHandler(SingleStreamConnectionData data, byte[] buf)
        {
            CommandMsg cmdMsg = null;
            CommandMsgHdr cmdMsghdr = new CommandMsgHdr();
            cmdMsghdr.Write(buf, 0, buf.Length);
            switch ((IRIS.CommandMsgType)(cmdMsghdr.msgType))
            {
                // Every ping adds to the ping statistics, whatever its bandwidth.
                case IRIS.CommandMsgType.CMD_DESKTOP_TYPE_PING:
                    {
                        data.BenchmarkStatistics.AddPing();
                        LogManager.LogLevel level = LogManager.LogLevel.LOG_LEVEL_DEBUG;
                        if (EnableDebugVideo)
                        {
                            level = LogManager.LogLevel.LOG_LEVEL_NORMAL;
                        }
                        CommandMsgPing cmdMsgPing = new CommandMsgPing();
                        cmdMsgPing.Write(buf, 0, buf.Length);
                        // A bandwidth of 0 is ignored; a value below 300 goes to the handler as 22
                        // (S2C_POOR_NETWORK). Example: 250 is reported, while 0 and 300 are not.
                        if (cmdMsgPing.bandwidth != 0 && cmdMsgPing.bandwidth < LOW_BANDWIDTH_THRESHOLD)
                        {
                            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Low bandwidth={0},fps={1},latency={2},size={3},time={4}",
                                cmdMsgPing.bandwidth, cmdMsgPing.fps, cmdMsgPing.latency, cmdMsgPing.size, cmdMsgPing.time));
                            InvokeHandler(data, TLVTAG.TLV_CMD_S2C, 22, cmdMsgPing);
                        }
                    }
                    break;
                case IRIS.CommandMsgType.CMD_DESKTOP_TYPE_STREAMER_REQUEST:
                    cmdMsg = new CommandMsg();
                    cmdMsg.Write(buf, 0, buf.Length);
                    // wparam 1 marks gesture support. wparam 0 marks smooth login and passes the
                    // message on as 21 (S2C_COMMAND_RECEIVED). Other values change nothing.
                    if (cmdMsg.wparam == 1)
                    {
                        SupportWin8Gesture = true;
                        App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("{0} Win8 gesture.", SupportWin8Gesture ? "Support" : "Not support"));
                    }
                    else if (cmdMsg.wparam == 0)
                    {
                        SmoothLogin = true;
                        InvokeHandler(data, TLVTAG.TLV_CMD_S2C, 21, cmdMsg);
                    }
                    break;
                case IRIS.CommandMsgType.CMD_DESKTOP_TYPE_CLIENT_INFO:
                    {
                        LogManager.LogLevel level = LogManager.LogLevel.LOG_LEVEL_NORMAL;
                        cmdMsg = new CommandMsg();
                        cmdMsg.Write(buf, 0, buf.Length);
                        byte[] bytes = null;
                        // The reply reuses the received message with its plugin, type and wparam
                        // and puts the requested value into res as UTF-8 text.
                        switch (cmdMsg.wparam)
                        {
                            case (uint)IrisCore.c2sClientInfo.irisCC2Suuid:
                                App.logManager.Log(this, level, string.Format("Reply client info(UDID): {0}", SystemInfo.UUID));
                                bytes = Encoding.UTF8.GetBytes(SystemInfo.UUID);
                                break;
                            case (uint)IrisCore.c2sClientInfo.irisCC2SVersion:
                                App.logManager.Log(this, level, string.Format("Reply client info(APPVERSION): {0}", SystemInfo.m_strVersion));
                                bytes = Encoding.UTF8.GetBytes(SystemInfo.m_strVersion);
                                break;
                            case (uint)IrisCore.c2sClientInfo.irisCC2SDevid:
                                // The device ID is the Metro_WIN8 platform value written as
                                // decimal text.
                                App.logManager.Log(this, level, string.Format("Reply client info(DEVICEID): {0}", (uint)MetroPlatform.ePlatform.Metro_WIN8));
                                bytes = Encoding.UTF8.GetBytes(((uint)MetroPlatform.ePlatform.Metro_WIN8).ToString());
                                break;

                            // Both account requests answer with the ID part of SPID, not
                            // OriginalSPID, so the options after "@@@" are not sent. Nothing is
                            // sent while SPID is null or empty.
                            case (uint)IrisCore.c2sClientInfo.irisCC2Suseraccount2:
                            case (uint)IrisCore.c2sClientInfo.irisCC2Suseraccount:
                                if (!string.IsNullOrEmpty(SPID))
                                {
                                    App.logManager.Log(this, level, string.Format("Reply client info ({1})(USERACCOUNT): {0}", SPID, cmdMsg.wparam));
                                    bytes = Encoding.UTF8.GetBytes(SPID);
                                }
                                break;

                            default:
                                break;
                        }
                        if (bytes != null)
                        {
                            // Text longer than res is cut to fit; shorter text leaves the rest of
                            // res as parsed from the request.
                            Array.Copy(bytes, cmdMsg.res, bytes.Length > cmdMsg.res.Length ? cmdMsg.res.Length : bytes.Length);

                            StreamerInfo info = data.ippParam.objData as StreamerInfo;
                            // The reply is sent only when the connection carries a StreamerInfo,
                            // and its key addresses the stream.
                            if (info != null)
                                SendCommandChannelMessage(cmdMsg, data.ippParam.address, data.ippParam.nPort, null, info.key);
                        }
                    }
                    break;
                case IRIS.CommandMsgType.CMD_DESKTOP_TYPE_PLUGIN_HOTSWAP:
                    cmdMsg = new CommandMsg();
                    cmdMsg.Write(buf, 0, buf.Length);
                    // Only lparam 1 with wparam 0, 1 or 2 is forwarded; the early return skips the
                    // unhandled-command warning.
                    if (cmdMsg.lparam == 1)
                    {
                        if (cmdMsg.wparam == 0 ||
                             cmdMsg.wparam == 1 ||
                            cmdMsg.wparam == 2)
                        {
                            InvokeHandler(data, TLVTAG.TLV_CMD_S2C, 21, cmdMsg);
                            return;
                        }
                    }
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("S2C command plugin={1},type={0},wparam={2},lparam={3} has not been handled", cmdMsg.msgType, cmdMsg.pluginId, cmdMsg.wparam, cmdMsg.lparam));
                    break;
                default:
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("S2C command plugin={1},type={0} not been handled", cmdMsghdr.msgType, cmdMsghdr.pluginId));
                    break;
            }
        }

        /// <summary>
        /// An S2C command goes to the handler of its plugin: the remote desktop (ping, host
        /// request, client info, hot swap) or the annotation.
        /// </summary>
        protected void ReadCommand(SingleStreamConnectionData ssData, byte[] payload)
        {
            CommandMsgHdr cmdHdr = new CommandMsgHdr();
            cmdHdr.Write(payload, 0, payload.Length);
            // Messages from any plugin other than 0 and 16 are dropped without a log.
            if (cmdHdr.pluginId == 0)
            {
                RemoteDesktopCommandHandler(ssData, payload);
            }
            else if (cmdHdr.pluginId == 16)
            {
                AnnotationCommandHandler(ssData, payload);
            }
        }

        protected void AnnotationCommandHandler(SingleStreamConnectionData data, byte[] buf)
        {
            CommandMsg cmdMsg = null;
            CommandMsgHdr cmdMsghdr = new CommandMsgHdr();
            cmdMsghdr.Write(buf, 0, buf.Length);
            // Only the enable message type is forwarded, as 21; every other type is logged as
            // unhandled.
            if (cmdMsghdr.msgType == (int)IRIS.CommandMsgType.CMD_DESKTOP_TYPE_ANO_ENDABLE)
            {
                cmdMsg = new CommandMsg();
                cmdMsg.Write(buf, 0, buf.Length);
                InvokeHandler(data, TLVTAG.TLV_CMD_S2C, 21, cmdMsg);
            }
            else
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("S2C command plugin={1},type={0} has not been handled", cmdMsghdr.msgType, cmdMsghdr.pluginId));
            }
        }

        /// <summary>
        /// Drains the S2C data queue and rebuilds packets that may span several chunks. A packet's
        /// first chunk is parsed into m_peekPacket to learn its length, and chunks collect in
        /// m_buffer until that length is reached. The buffer is then parsed into a new DataPacket
        /// and handed to ReadData, and a partial packet stays in the fields for the next call.
        /// </summary>
        protected async void ProcessDataStream(NetworkingCmdItem item, object objData)
        {
            SingleStreamConnectionData data = objData as SingleStreamConnectionData;
            if (data == null)
            {
                return;
            }
            ConcurrentQueue<byte[]> dataBuffer = data.GetStreamBuffer(TLVTAG.TLV_DATA_S2C);
            if ((dataBuffer == null) || (dataBuffer.Count == 0))
            {
                return;
            }
            byte[] peekA = null;
            IPPortParam<string> ippParam = item.CommandData as IPPortParam<string>;
            while (dataBuffer.TryDequeue(out peekA))
            {
                // A chunk that would overflow the 1460-byte buffer is discarded along with the
                // partial packet, and the offset is reset. Example: offset 1400 plus a 100-byte
                // chunk is dropped.
                if ((this.m_offset + peekA.Length) > this.m_buffer.Length)
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Data msg exceeds buffer size {0}, dropped, offset {1}, chunk {2}", this.m_buffer.Length, this.m_offset, peekA.Length));
                    this.m_offset = 0;
                    continue;
                }
                if (this.m_offset == 0)
                {
                    this.m_peekPacket.Write(peekA, 0, peekA.Length);
                }
                Array.Copy(peekA, 0, this.m_buffer, this.m_offset, peekA.Length);
                this.m_offset += peekA.Length;
                // Example: a packet of length 1000 arriving as 600 and 400 bytes is parsed after
                // the second chunk.
                if (this.m_offset < this.m_peekPacket.length)
                {
                    continue;
                }
                DataPacket peekpkt = new DataPacket();
                peekpkt.Write(this.m_buffer, 0, m_peekPacket.length);
                this.m_offset = 0;
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Read data msg plugid {2}({3}/{4}),length {5}\n\ttrans {6}, fmt {7}, timestamp {8:x}, from {0}:{1}", new object[] { (ippParam == null) ? "x.x.x.x" : ippParam.address, (ippParam == null) ? 0 : ippParam.nPort, peekpkt.pluginId, peekpkt.indexpkt, peekpkt.totalpkt, peekpkt.length, peekpkt.trans, peekpkt.fmt, peekpkt.timestamp }));
                // A parsed length of 0 is skipped, so ReadData never sees an empty packet.
                if (peekpkt.length == 0)
                {
                    continue;
                }
                // Awaiting each packet keeps them in order, since ReadData writes the file in
                // sequence.
                await this.ReadData(peekpkt, data);
            }
        }

        /// <summary>
        /// Handles every format except 129. Packet 1 opens a file record, packet 2 creates the file
        /// and writes its first content, and later packets append. The last packet (index equal to
        /// total) triggers an acknowledgment and the handler, and the result is always 0.
        /// </summary>
        async Task<int> ReadData(DataPacket packet, SingleStreamConnectionData data)
        {
            bool bChange = false;
            int nChanged = 0;
            if (packet.fmt != 129)
            {
                if (packet.indexpkt == 1)
                {
                    // m_dataFileInfo takes the out value whatever the result; only a result of 0
                    // is logged.
                    if (packet.UnpackFileInfo(out m_dataFileInfo) == 0)
                    {
                        App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("FileInfo: {0}, size {1} ", m_dataFileInfo.name, m_dataFileInfo.size));
                    }
                }
                else if (packet.indexpkt <= packet.totalpkt && m_dataFileInfo != null)
                {
                    // Content packets are used only while a file record exists and the index is
                    // within the total.
                    if (packet.indexpkt == 2)
                    {
                        // Packet 2 starts with a 64-byte transfer header, so the content is
                        // packet.length minus 24 and minus those 64 bytes, copied from data offset
                        // 64. Example: length 1000 gives 912 content bytes. A negative length or
                        // data that is too short skips the write.
                        int length = packet.length - 24 - 64;

                        if (packet.data != null && length >= 0 && packet.data.Length - 64 >= length)
                        {
                            m_dataFileInfo.fileTransferHdr.Write(packet.data, 0, 64);
                            byte[] buf = new byte[length];

                            Array.Copy(packet.data, 64, buf, 0, buf.Length);

                            // wparam 255 or 253 in the transfer header keeps the file in memory
                            // instead of storage.
                            if (m_dataFileInfo.fileTransferHdr.wparam == 255 || m_dataFileInfo.fileTransferHdr.wparam == 253)
                            {
                                m_dataFileInfo.FileType = FileInfo.StorageType.stInMemory;
                            }

                            // Example: at 12:34:56.789 the suffix is ".3456789".
                            m_dataFileInfo.name += DateTime.Now.ToString(".mmssfff");
                            m_dataFileInfo.CreateFile("data");
                            int skip = m_dataFileInfo.ExtractExtraInfo(buf);

                            await m_dataFileInfo.WriteContent(buf, skip);
                        }
                    }
                    else
                    {
                        if (packet.indexpkt <= packet.totalpkt)
                        {
                            // Later packets carry content only: packet.length minus 24 bytes,
                            // appended when that is positive and fits in data.
                            int length = packet.length - 24;

                            if (length > 0 && packet.data != null && length <= packet.data.Length)
                            {
                                byte[] buf = new byte[length];

                                Array.Copy(packet.data, 0, buf, 0, buf.Length);
                                await m_dataFileInfo.AppendContent(buf);
                            }
                        }
                    }

                    // Completion is decided by the packet index alone.
                    if (packet.indexpkt == packet.totalpkt)
                    {
                        bChange = true;
                    }
                }

                if (bChange)
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Data Channel: '{0}' ready. {1} bytes.", m_dataFileInfo.name, m_dataFileInfo.size));

                    // The acknowledgment reuses the received packet object and overwrites its
                    // fields: format 128, trans 65535, and a single packet of length 24 with no
                    // content.
                    DataPacket outPacket = packet;
                    outPacket.fmt = 128;
                    outPacket.trans = 65535;
                    outPacket.length = 24;
                    outPacket.totalpkt = 1;
                    outPacket.indexpkt = 1;
                    // The checksum is computed last, after every other field has changed.
                    outPacket.checksum = outPacket.CheckSum();

                    int writeResult = await SendDataPacket(data, outPacket);

                    // Reports the finished file with 0 (CONNECT_ERROR_NONE), after the
                    // acknowledgment has been sent.
                    InvokeHandler(data, TLVTAG.TLV_DATA_S2C, 0, m_dataFileInfo);
                }
            }

            return nChanged;
        }

        /// <summary>
        /// Serializes the packet into a fresh 1460-byte buffer and sends all of it as TLV_DATA_C2S,
        /// whatever the packet's own length. Returns the SingleStreamSend result (frame bytes or
        /// -1), or 0 when either argument is null.
        /// </summary>
        protected async Task<int> SendDataPacket(SingleStreamConnectionData ssData, DataPacket packet)
        {
            int result = 0;

            if (ssData != null && packet != null)
            {
                byte[] buffer = new byte[1460];

                packet.Read(buffer, 0, buffer.Length);
                result = await SingleStreamSend(buffer, buffer.Length, TLVTAG.TLV_DATA_C2S, ssData);

                LogManager.LogLevel level = LogManager.LogLevel.LOG_LEVEL_NORMAL;
                App.logManager.Log(this, level,
                    string.Format("Write data msg plugid {2}({3}/{4}),length {5}\n\ttrans {6}, fmt {7}, timestamp {8:x}, to {0}:{1}",
                    ssData.ippParam.address, ssData.ippParam.nPort,
                    packet.pluginId, packet.indexpkt, packet.totalpkt, packet.length,
                    packet.trans, packet.fmt, packet.timestamp));
            }

            return result;
        }
    };
}
