/*
 * Implements a command-queue client that talks to a backend web API and to stream relays. Each
 * public request method fills in a default address and port, packs the target into an IPPortParam
 * and queues a CommunicatingCommandType with AddCommand. Initialize must run first, because it
 * attaches the connector delegate that carries out each command type. When a command finishes,
 * UICallback picks the payload for that type and hands it to the caller's completedHandler.
 * Streamer, feature and notification lists live in fields and are handed out by reference through
 * the getters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Windows.Networking;
using Windows.Networking.Sockets;
using Windows.Networking.Connectivity;
using Windows.System.Threading;


using MetroHelpers;
using IrisClientMetro.ServerData;
using IrisAudioWinRT;

namespace IrisClientMetro
{
    public partial class ST2ConnectManager : ConnectManager
    {
        private const string AAP30_SKU = "zwU3pIZsfiwclC5MJDbl";
        private const string AAP365_SKU = "h7i82eUlKYCpmRjyRfph";

        /// <summary>
        /// Public read, private write, so only this class changes the status kept in
        /// m_nBackendVerifyStatus.
        /// </summary>
        public uint BackendVerifyStatus
        {
            get { return m_nBackendVerifyStatus; }
            private set { m_nBackendVerifyStatus = value; }
        }

        /// <summary>
        /// The placeholders are {0} email, {1} password, {2} device id and {3} the auth_i value.
        /// Fill them in string.Format order.
        /// </summary>
        protected string BackendUserVerifyRequestFormat { get { return APIBaseUrl + "/user/verify?email={0}&password={1}&os=3&dev_uuid={2}&auto_login=0&auth_m=E1&auth_i={3}&capability=1"; } }
        /// <summary>
        /// Starts with '&amp;' so it can be appended straight onto a formatted verify URL. {0} is
        /// the security code and {1} the trust flag.
        /// </summary>
        protected string BackendUserVerify2SVRequestFormat { get { return "&security_code={0}&security_method=1&security_trust={1}"; } }
        protected string BackendInitSRCDevoceRequestFormat { get { return APIBaseUrl + "/client"; } }
        /// <summary>
        /// Built again on each read, so it picks up the current SystemInfo.UUID each time and needs
        /// no placeholders.
        /// </summary>
        protected string BackendGetServerListRequestFormat { get { string strUrl = string.Format("{0}/servers?dev_uuid={1}&share_mode=1&simple_mode=0", APIBaseUrl, SystemInfo.UUID); return strUrl; } }
        protected string BackendRemoteWakeUPRequestFormat { get { return $"{APIBaseUrl}/remotewake"; } }
        protected string BackendGetTeamsListRequestFormat { get { return $"{APIBaseUrl}/teams"; } }
        protected string BackendGetFeatureListRequestFormat { get { return $"{APIBaseUrl}/features"; } }
        /// <summary>
        /// The backend formats are paths under APIBaseUrl with no host. The {0} in the relay and
        /// service paths is filled with an identifier when the request is made.
        /// </summary>
        protected string BackendGetRelayInfoRequestFormat { get { return APIBaseUrl + "/relay/srs/{0}"; } }
        protected string BackendGetServiceInfoRequestFormat { get { return APIBaseUrl + "/service/{0}"; } }
        /// <summary>
        /// Same path as BackendGetServiceInfoRequestFormat with category=4 added to the query.
        /// </summary>
        protected string BackendGeSRSServiceTokenRequestFormat { get { return APIBaseUrl + "/service/{0}?category=4"; } }

        /// <summary>
        /// These relay requests are raw HTTP/1.0 request lines ending in "\r\n\r\n". That blank
        /// line ends the header block, so both must be written as-is to the socket.
        /// </summary>
        protected string RelayFirstConnectionRequestFormat { get { return "GET /api/src_connect.json?src_key={0} HTTP/1.0\r\n\r\n"; } }
        protected string RelayProbeRequestFormat { get { return "GET /api/src_probe.json?src_key_id={0} HTTP/1.0\r\n\r\n"; } }
        protected string BackendUserCreateRequestFormat { get { return APIBaseUrl + "/user"; } }
        protected string BackendResetPasswordRequestFormat { get { return APIBaseUrl + "/user/resetpw/{0}"; } }

        /// <summary>
        /// Produces e.g. "SRC/&lt;version&gt; selrono2 win8 STB"; the package version read into
        /// strVersion is not used in the result.
        /// </summary>
        protected string UserAgentVersion
        {
            get
            {
                string user_agent = "";
                string strVersion = Windows.ApplicationModel.Package.Current.Id.Version.ToString();

                user_agent = String.Format("SRC/{0} selrono2 ", SystemInfo.m_strVersion);

                if (SystemInfo.m_strOSPlatform.Contains("RT"))
                {
                    user_agent += "winRT ";
                }
                else
                {
                    user_agent += "win8 ";
                }


                if (App.IsSupportModeP)
                {
                    user_agent += "STP";
                }
                else
                {
                    user_agent += "STB";
                }

                return user_agent;
            }
        }
        protected string RelayHeartBeat { get { return "HeartBeat"; } }
        /// <summary>
        /// Each relay handshake token ends in '\0', so the terminator is part of the bytes sent and
        /// must be kept when these strings are encoded or compared.
        /// </summary>
        protected string RelaySRCReadyRequestFormat { get { return "SRC:Ready\0"; } }
        protected string RelaySRCAckdyRequestFormat { get { return "SRC:Ackdy\0"; } }
        /// <summary>
        /// Unlike the neighbouring tokens, this is a public mutable field, so other code can
        /// replace the value it carries.
        /// </summary>
        public string RelaySRCSupportSSLTunnelRequestFormate = "CST:Ready\0";
        protected string RelaySSTReadyRequestFormat { get { return "SST:Ready\0"; } }

        /// <summary>
        /// Status line text in HTTP/1.0 form with a lowercase "ok".
        /// </summary>
        protected string Http200Ok { get { return "HTTP/1.0 200 ok"; } }

        /// <summary>
        /// The verbatim string turns each doubled quote into one, so the URL ends with oem="" (two
        /// literal quote characters). There are seven placeholders, {0} sku through {6} info.
        /// </summary>
        protected string PurchaseFormat { get { return APIBaseUrl + @"/purchase?sku={0}&price={1}&currency={2}&timestamp={3}&transaction={4}&receipt={5}&info={6}&oem=""""";} }

        /// <summary>
        /// Lowercases SPID, joins it to SPIDPW with a colon, and Base64-encodes the UTF-8 bytes.
        /// For example, SPID "ABC" and password "pw" give "abc:pw", which encodes to "YWJjOnB3".
        /// The lowercasing makes the result ignore the case of the account name.
        /// </summary>
        protected string HashAuthData
        {
            get
            {
                byte[] authData = Encoding.UTF8.GetBytes(string.Format("{0}:{1}",SPID.ToLower(),SPIDPW));
                return System.Convert.ToBase64String(authData);
            }
        }

        //Api Version 3
        const string APIBaseUrl = "/api/fulong/v3";

        /// <summary>
        /// Created signaled, so the first WaitOne passes at once. Being an AutoResetEvent, each
        /// successful wait resets it until the next Set.
        /// </summary>
        AutoResetEvent m_eventSSReceiveIdle = new AutoResetEvent(true);

        public const int MAX_BUFFER_SIZE = 2048;

        public const string LocalHostIP = "127.0.0.1";
        public const int IPCPort = 16783;
        bool m_bSSReceiveIdle = true;
        List<StreamerInfo> m_streamerList = new List<StreamerInfo>();
        List<TagInfo> m_tagList = new List<TagInfo>();
        List<FeatureInfo> m_featureList = new List<FeatureInfo>();
        List<NotificationContent> m_NotificationContent = new List<NotificationContent>();

        /// <summary>
        /// Starts at 5 but is overwritten in Initialize with the real count of m_DomainStrList, so
        /// it always matches the list after setup.
        /// </summary>
        int RELAY_DOMAIN_COUNT = 5;
        private bool m_bUseSSL = false;
        private uint m_nBackendVerifyStatus = 0x9de6;
        private uint m_nFirstFrameStreamerTS = 0;
        private uint m_nFirstAudioStreamerTS = 0;
        private const int MAX_ACK_CYCLE = 50;
        private const int MIN_ACK_CYCLE = 3;
        /// <summary>
        /// The ack cycle starts at its upper bound, MAX_ACK_CYCLE (50), and MIN_ACK_CYCLE (3) marks
        /// the lower bound of the range.
        /// </summary>
        private int m_nAckCycle = MAX_ACK_CYCLE;
        private int m_nCurrentCycle = 0;

        private List<String> m_DomainStrList = null;
        private ThreadPoolTimer m_tptAckTimer = null;
        private ThreadPoolTimer m_tptPingTimer = null;
        private ulong m_nAckCount = 0;

        private int nCount = 0;

        uint m_nAudioPacketBytesLeft = 0;
        public ST2ConnectManager()
        {
        }

        /// <summary>
        /// Must run once before any command is queued, because AddCommand work is carried out
        /// through the connectors table filled here. The calls use +=, so a second call would
        /// attach every handler a second time and each command would run twice.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Probe goes to get_ticket_cert_from_backend, not to StandardConnector. The streamer
            // or tag list it produces comes back through UICallback's cctProbe case.
            connectors[(int)CommunicatingCommandType.cctProbe] += get_ticket_cert_from_backend;
            // Auth, the Open* channel types and cctOpenVideo/cctOpenAudio all share
            // StandardConnector. The Close* types share CloseChannelConnector, so the command type
            // alone tells those connectors what to do.
            connectors[(int)CommunicatingCommandType.cctAuth] += StandardConnector;
            connectors[(int)CommunicatingCommandType.cctOpenReadCommand] += StandardConnector;
            connectors[(int)CommunicatingCommandType.cctSendControl] += SendControlConnector;
            connectors[(int)CommunicatingCommandType.cctCloseControl] += CloseChannelConnector;
            connectors[(int)CommunicatingCommandType.cctOpenReadData] += StandardConnector;
            connectors[(int)CommunicatingCommandType.cctCloseReadData] += CloseChannelConnector;
            connectors[(int)CommunicatingCommandType.cctOpenWriteData] += StandardConnector;
            connectors[(int)CommunicatingCommandType.cctCloseWriteData] += CloseChannelConnector;
            connectors[(int)CommunicatingCommandType.cctOpenWriteCommand] += StandardConnector;
            connectors[(int)CommunicatingCommandType.cctCloseReadCommand] += CloseChannelConnector;
            connectors[(int)CommunicatingCommandType.cctOpenControl] += StandardConnector;
            connectors[(int)CommunicatingCommandType.cctSendWriteCommand] += SendCommandWriteConnector;
            connectors[(int)CommunicatingCommandType.cctCloseWriteCommand] += CloseChannelConnector;
            connectors[(int)CommunicatingCommandType.cctOpenVideo] += StandardConnector;
            connectors[(int)CommunicatingCommandType.cctCloseVideo] += CloseChannelConnector;
            connectors[(int)CommunicatingCommandType.cctRequireVideoFrame] += SocketWriteVideoConnector;
            connectors[(int)CommunicatingCommandType.cctOpenAudio] += StandardConnector;
            connectors[(int)CommunicatingCommandType.cctSendWriteData] += SendDataWriteConnector;
            connectors[(int)CommunicatingCommandType.cctCloseAudio] += CloseChannelConnector;
            connectors[(int)CommunicatingCommandType.cctGetRelayInfo] += ST2RequestRelaySrcAPI;
            connectors[(int)CommunicatingCommandType.cctGetServiceInfo] += ST2RequestService_AS_API;
            connectors[(int)CommunicatingCommandType.cctGetSRSServiceToken] += ST2RequestService_RS_API;
            connectors[(int)CommunicatingCommandType.cctVerifySPID] += VerifyAccountConnector;
            connectors[(int)CommunicatingCommandType.cctResetPassword] += ResetPassword;
            connectors[(int)CommunicatingCommandType.cctCreateAccount] += CreateUser;
            // cctGetFeatureList is run by BackendLogin. CheckAnyWhereAccess and
            // CheckProductivityPack both queue this type, so both end up in BackendLogin.
            connectors[(int)CommunicatingCommandType.cctGetFeatureList] += BackendLogin;
            connectors[(int)CommunicatingCommandType.cctPurchase] += Purchase;
            connectors[(int)CommunicatingCommandType.cctRemoteWakeUP] += ST2RequestRemoteWakeUPAPI;
            connectors[(int)CommunicatingCommandType.cctGetTeamList] += ST2RequestGetTeamsAPI;

            // Builds the relay domain list in a fixed order. RELAY_DOMAIN_COUNT is then set from
            // its size, so adding or removing an entry here changes the count automatically.
            m_DomainStrList = new List<string>();
            m_DomainStrList.Add("us-west-1.compute.amazonaws.com");
            m_DomainStrList.Add("compute-1.amazonaws.com");
            m_DomainStrList.Add("ap-northeast-1.compute.amazonaws.com");
            m_DomainStrList.Add("eu-west-1.compute.amazonaws.com");
            m_DomainStrList.Add("cnrelay.example");
            RELAY_DOMAIN_COUNT = m_DomainStrList.Count;
        }

        /// <summary>
        /// Returns the live list, not a copy. Changes made by the caller or by this class show up
        /// on both sides.
        /// </summary>
        public List<StreamerInfo> getServerListInfo()
        {
            return m_streamerList;
        }

        public List<FeatureInfo> getFeatureListInfo()
        {
            return m_featureList;
        }

        public List<NotificationContent> getNotificationContent()
        {
            return m_NotificationContent;
        }


        /// <summary>
        /// Clears the list in place, so any reference obtained earlier from getNotificationContent
        /// is emptied too.
        /// </summary>
        public void resetNotificationContent()
        {
            m_NotificationContent.Clear();
        }


        /// <summary>
        /// Routes a finished command to its completedHandler and chooses what to pass as the result
        /// object for each command type.
        /// </summary>
        protected override void UICallback(CommonConnectionData data, int nErrCode)
        {
            // A missing data object or a caller that supplied no handler ends the callback
            // silently. Every branch below can therefore assume the handler exists.
            if ((data == null) || (data.cmdItem.completedHandler == null))
            {
                return;
            }

            // The cast gives null when data is not a SingleStreamConnectionData. Only the cctProbe
            // case depends on this.
            SingleStreamConnectionData connData = data as SingleStreamConnectionData;

            switch ((CommunicatingCommandType)(int)data.cmdItem.CommandType)
            {
                case CommunicatingCommandType.cctProbe:
                    {
                        // Without single-stream data, a probe reports only failures. A zero error
                        // code with no connection data produces no callback at all.
                        if (connData == null)
                        {
                            if (nErrCode != 0)
                            {
                                data.cmdItem.completedHandler(data.cmdItem, null, nErrCode);
                            }
                            break;
                        }

                        // irisMsg may hold either list type. A tag list is passed when present;
                        // otherwise the streamer cast is passed, which is null if irisMsg is
                        // neither type.
                        List<StreamerInfo> streamers = connData.irisMsg as List<StreamerInfo>;
                        List<TagInfo> taglist = connData.irisMsg as List<TagInfo>;

                        if (taglist != null)
                        {
                            data.cmdItem.completedHandler(connData.cmdItem, taglist, nErrCode);
                        }
                        else
                        {
                            data.cmdItem.completedHandler(connData.cmdItem, streamers, nErrCode);
                        }
                    }
                    break;
                // All three branches make the same call, so every auth outcome, including codes 24
                // and 403, reaches the handler with the original command data and the error code.
                case CommunicatingCommandType.cctAuth:
                    {
                        if (nErrCode == 24 || nErrCode == 403)
                        {
                            data.cmdItem.completedHandler(data.cmdItem, data.cmdItem.CommandData, nErrCode);
                        }
                        else if (nErrCode == 0)
                        {
                            data.cmdItem.completedHandler(data.cmdItem, data.cmdItem.CommandData, nErrCode);
                        }
                        else
                        {
                            data.cmdItem.completedHandler(data.cmdItem, data.cmdItem.CommandData, nErrCode);
                        }
                    }
                    break;
                case CommunicatingCommandType.cctOpenControl:
                case CommunicatingCommandType.cctCloseControl:
                case CommunicatingCommandType.cctCloseReadCommand:
                case CommunicatingCommandType.cctOpenWriteCommand:
                case CommunicatingCommandType.cctCloseWriteCommand:
                case CommunicatingCommandType.cctCloseReadData:
                case CommunicatingCommandType.cctOpenWriteData:
                case CommunicatingCommandType.cctSendWriteData:
                case CommunicatingCommandType.cctCloseWriteData:
                    data.cmdItem.completedHandler(data.cmdItem, data.cmdItem.CommandData, nErrCode);
                    break;
                case CommunicatingCommandType.cctOpenReadData:
                    data.cmdItem.completedHandler(data.cmdItem, data.cmdItem.CommandData, nErrCode);
                    break;
                case CommunicatingCommandType.cctOpenReadCommand:
                    data.cmdItem.completedHandler(data.cmdItem, data.irisMsg, nErrCode);
                    break;
                case CommunicatingCommandType.cctOpenVideo:
                    {
                        // For error code 19 the handler receives objTag. For any other code,
                        // success included, it receives irisMsg.
                        if (nErrCode == 19)
                        {
                            data.cmdItem.completedHandler(data.cmdItem, data.objTag, nErrCode);
                        }
                        else
                        {
                            data.cmdItem.completedHandler(data.cmdItem, data.irisMsg, nErrCode);
                        }
                    }
                    break;
                case CommunicatingCommandType.cctCloseVideo:
                    {
                        data.cmdItem.completedHandler(data.cmdItem, data.irisMsg, nErrCode);
                    }
                    break;
                case CommunicatingCommandType.cctCreateAccount:
                case CommunicatingCommandType.cctResetPassword:
                case CommunicatingCommandType.cctPurchase:
                    data.cmdItem.completedHandler(data.cmdItem, data.cmdItem.CommandData, nErrCode);
                    break;
                // These two types pass the whole connection data object rather than one of its
                // fields, so their handlers read whatever the connector left on it.
                case CommunicatingCommandType.cctGetFeatureList:
                case CommunicatingCommandType.cctGetTeamList:
                    data.cmdItem.completedHandler(data.cmdItem, data, nErrCode);
                    break;
                case CommunicatingCommandType.cctOpenAudio:
                    data.cmdItem.completedHandler(data.cmdItem, data.irisMsg, nErrCode);
                    break;
                case CommunicatingCommandType.cctVerifySPID:
                    data.cmdItem.completedHandler(data.cmdItem, data.irisMsg, nErrCode);
                    break;
                case CommunicatingCommandType.cctSendWriteCommand:
                    data.cmdItem.completedHandler(data.cmdItem, data.cmdItem.CommandData, nErrCode);
                    break;
                case CommunicatingCommandType.cctGetRelayInfo:
                    data.cmdItem.completedHandler(data.cmdItem, data.irisMsg, nErrCode);
                    break;
                case CommunicatingCommandType.cctGetServiceInfo:
                    data.cmdItem.completedHandler(data.cmdItem, data.irisMsg, nErrCode);
                    break;
                case CommunicatingCommandType.cctGetSRSServiceToken:
                    data.cmdItem.completedHandler(data.cmdItem, data.irisMsg, nErrCode);
                    break;
                case CommunicatingCommandType.cctVideoData:
                    data.cmdItem.completedHandler(data.cmdItem, data.objTag, nErrCode);
                    break;
                case CommunicatingCommandType.cctCmdData:
                    data.cmdItem.completedHandler(data.cmdItem, data.irisMsg, nErrCode);
                    break;
                case CommunicatingCommandType.cctReadData:
                    data.cmdItem.completedHandler(data.cmdItem, data.cmdItem.CommandData, nErrCode);
                    break;
                case CommunicatingCommandType.cctRemoteWakeUP:
                    if (data.cmdItem.completedHandler != null)
                    {
                        data.cmdItem.completedHandler(data.cmdItem, data.irisMsg, nErrCode);
                    }
                    break;
                // Command types without a case, such as cctSendControl and cctRequireVideoFrame,
                // get no completion callback from this method.
                default:
                    break;
            }
        }

        /// <summary>
        /// A null or empty address falls back to BackendServerAddress and port 0 falls back to
        /// BackendServerPort. objParam travels to the connector in pParam.objData.
        /// </summary>
        public void ResetPassword(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            string strBackendIP="";
            if (string.IsNullOrEmpty(strAddress))
            {
                strBackendIP = BackendServerAddress;
            }
            else
            {
                strBackendIP = strAddress;
            }

            if (nPort == 0)
            {
                nPort = BackendServerPort;
            }

            IPPortParam<string> pParam = new IPPortParam<string>(strBackendIP, nPort);
            pParam.objData = objParam;

            AddCommand(CommunicatingCommandType.cctResetPassword, handler, pParam, CommandPriority.Normal);
        }

        /// <summary>
        /// Same defaulting as ResetPassword; queues cctCreateAccount, which Initialize wires to
        /// CreateUser.
        /// </summary>
        public void AccountCreate(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            string strBackendIP = "";
            if (string.IsNullOrEmpty(strAddress))
            {
                strBackendIP = BackendServerAddress;
            }
            else
            {
                strBackendIP = strAddress;
            }

            if (nPort == 0)
            {
                nPort = BackendServerPort;
            }

            IPPortParam<string> pParam = new IPPortParam<string>(strBackendIP, nPort);
            pParam.objData = objParam;

            AddCommand(CommunicatingCommandType.cctCreateAccount, handler, pParam, CommandPriority.Normal);
        }

        /// <summary>
        /// Starts from the given address and replaces it only when it is null or empty. The result
        /// matches the if/else form in ResetPassword.
        /// </summary>
        public void Purchase(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            string strBackendIP = strAddress;
            if (string.IsNullOrEmpty(strAddress))
            {
                strBackendIP = BackendServerAddress;
            }

            if (nPort == 0)
            {
                nPort = BackendServerPort;
            }

            IPPortParam<string> pParam = new IPPortParam<string>(strBackendIP, nPort);
            pParam.objData = objParam;

            AddCommand(CommunicatingCommandType.cctPurchase, handler, pParam, CommandPriority.Normal);
        }

        /// <summary>
        /// Uses the backend address and port, not the relay port. The result list is delivered
        /// through UICallback's cctProbe case.
        /// </summary>
        public override void ProbeStreamer(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            string strBackendIP = "";
            if (string.IsNullOrEmpty(strAddress))
            {
                strBackendIP = BackendServerAddress;
            }
            else
            {
                strBackendIP = strAddress;
            }

            if (nPort == 0)
            {
                nPort = BackendServerPort;
            }

            IPPortParam<string> pParam = new IPPortParam<string>(strBackendIP, nPort);
            pParam.objData = objParam;

            AddCommand(CommunicatingCommandType.cctProbe, handler, pParam, CommandPriority.Normal);
        }

        /// <summary>
        /// Always targets the configured backend address and port, with no override. The UUID
        /// string rides in objData for the connector to read.
        /// </summary>
        public void RemoteWakeUP(string StrUUID, CommunicatingCompletedHandler handler = null)
        {
            IPPortParam<string> pParam = new IPPortParam<string>(BackendServerAddress, BackendServerPort);
            pParam.objData = StrUUID;
            AddCommand(CommunicatingCommandType.cctRemoteWakeUP, handler, pParam, CommandPriority.Normal);
        }

        /// <summary>
        /// Queues the same command type as CheckProductivityPack, so the same connector runs for
        /// both; any difference between them has to come through objParam.
        /// </summary>
        public void CheckAnyWhereAccess(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            string strBackendIP = strAddress;
            if (string.IsNullOrEmpty(strAddress))
            {
                strBackendIP = BackendServerAddress;
            }

            if (nPort == 0)
            {
                nPort = BackendServerPort;
            }

            IPPortParam<string> pParam = new IPPortParam<string>(strBackendIP, nPort);
            pParam.objData = objParam;

            AddCommand(CommunicatingCommandType.cctGetFeatureList, handler, pParam, CommandPriority.Normal);
        }

        public void CheckProductivityPack(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            string strBackendIP = strAddress;
            if (string.IsNullOrEmpty(strAddress))
            {
                strBackendIP = BackendServerAddress;
            }

            if (nPort == 0)
            {
                nPort = BackendServerPort;
            }

            IPPortParam<string> pParam = new IPPortParam<string>(strBackendIP, nPort);
            pParam.objData = objParam;

            AddCommand(CommunicatingCommandType.cctGetFeatureList, handler, pParam, CommandPriority.Normal);
        }
        /// <summary>
        /// Same defaulting as the other backend requests; queues cctGetTeamList, which Initialize
        /// wires to ST2RequestGetTeamsAPI.
        /// </summary>
        public void CheckTeamInfo(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            string strBackendIP = strAddress;
            if (string.IsNullOrEmpty(strAddress))
            {
                strBackendIP = BackendServerAddress;
            }

            if (nPort == 0)
            {
                nPort = BackendServerPort;
            }

            IPPortParam<string> pParam = new IPPortParam<string>(strBackendIP, nPort);
            pParam.objData = objParam;

            AddCommand(CommunicatingCommandType.cctGetTeamList, handler, pParam, CommandPriority.Normal);
        }

        public void GetRelayInfo(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            string strBackendIP = strAddress;
            if (string.IsNullOrEmpty(strAddress))
            {
                strBackendIP = BackendServerAddress;
            }

            if (nPort == 0)
            {
                nPort = BackendServerPort;
            }

            // objParam goes in through the three-argument constructor here rather than by setting
            // objData after construction.
            IPPortParam<string> pParam = new IPPortParam<string>(strBackendIP, nPort, objParam);

            AddCommand(CommunicatingCommandType.cctGetRelayInfo, handler, pParam, CommandPriority.Normal);
        }

        public void GetServiceInfo(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            string strBackendIP = strAddress;
            if (string.IsNullOrEmpty(strAddress))
            {
                strBackendIP = BackendServerAddress;
            }

            if (nPort == 0)
            {
                nPort = BackendServerPort;
            }

            IPPortParam<string> pParam = new IPPortParam<string>(strBackendIP, nPort, objParam);

            AddCommand(CommunicatingCommandType.cctGetServiceInfo, handler, pParam, CommandPriority.Normal);
        }

        /// <summary>
        /// Queues cctGetSRSServiceToken, which Initialize wires to ST2RequestService_RS_API.
        /// </summary>
        public void GetSRSServiceToken(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            string strBackendIP = strAddress;
            if (string.IsNullOrEmpty(strAddress))
            {
                strBackendIP = BackendServerAddress;
            }

            if (nPort == 0)
            {
                nPort = BackendServerPort;
            }

            IPPortParam<string> pParam = new IPPortParam<string>(strBackendIP, nPort, objParam);

            AddCommand(CommunicatingCommandType.cctGetSRSServiceToken, handler, pParam, CommandPriority.Normal);
        }

        /// <summary>
        /// Unlike the backend requests, the default port is SINGLE_STREAM_PORT, while an empty
        /// address still falls back to BackendServerAddress. The target, resolution index and
        /// security data travel together in a new StreamerInfo.
        /// </summary>
        public override void LoginStreamer(StreamerSecurityCode ssc, string strAddress, int nPort = 0, int nResIdx = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            if (string.IsNullOrEmpty(strAddress))
            {
                strAddress = BackendServerAddress;
            }

            if (nPort == 0)
            {
                nPort = SINGLE_STREAM_PORT;
            }

            StreamerInfo streamerInfo = new StreamerInfo();
            streamerInfo.relayAddress = strAddress;
            // The port is stored as a string on StreamerInfo, so 0 has already been replaced by
            // SINGLE_STREAM_PORT before this conversion.
            streamerInfo.relayPort = nPort.ToString();
            streamerInfo.resolutionIndex = nResIdx;
            // Copies the security code, and whatever objParam contributes, onto streamerInfo
            // before it is queued. Later changes to ssc are therefore not needed for this command.
            CopySecurityCodeAndShare(streamerInfo, ssc, objParam);

            IPPortParam<string> pParam = new IPPortParam<string>(strAddress, nPort, streamerInfo);
            AddCommand(CommunicatingCommandType.cctAuth, handler, pParam, CommandPriority.Normal);
        }

        /// <summary>
        /// Carries no payload, so the connector for cctVerifySPID has only the address and port in
        /// pParam.
        /// </summary>
        public void VerifyAccount(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null)
        {
            if (string.IsNullOrEmpty(strAddress))
            {
                strAddress = BackendServerAddress;
            }

            if (nPort == 0)
            {
                nPort = BackendServerPort;
            }

            IPPortParam<string> pParam = new IPPortParam<string>(strAddress, nPort, null);
            AddCommand(CommunicatingCommandType.cctVerifySPID, handler, pParam, CommandPriority.Normal);
        }

        /// <summary>
        /// Channel requests default only the port. The address is used exactly as given, even when
        /// it is null or empty.
        /// </summary>
        public override void OpenControlConnection(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            if (nPort == 0)
            {
                nPort = SINGLE_STREAM_PORT;
            }

            StreamerInfo streamerInfo = new StreamerInfo();
            if (objParam != null)
            {
                // The 'as' cast gives null for a non-string objParam, so only a string becomes the
                // key.
                streamerInfo.key = objParam as string;
            }

            streamerInfo.relayAddress = strAddress;
            streamerInfo.relayPort = nPort.ToString();

            IPPortParam<string> pParam = new IPPortParam<string>(strAddress, nPort, streamerInfo);
            AddCommand(CommunicatingCommandType.cctOpenControl, handler, pParam, CommandPriority.Normal);
        }

        /// <summary>
        /// The control message travels on streamerInfo.ctrlMsg. This is the only request here
        /// queued at CommandPriority.High.
        /// </summary>
        public override void SendControlMsg(ControlMsg msg, string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            if (nPort == 0)
            {
                nPort = SINGLE_STREAM_PORT;
            }

            StreamerInfo streamerInfo = new StreamerInfo();
            if (objParam != null)
            {
                streamerInfo.key = objParam as string;
            }

            streamerInfo.relayAddress = strAddress;
            streamerInfo.relayPort = nPort.ToString();
            streamerInfo.ctrlMsg = msg;

            IPPortParam<string> pParam = new IPPortParam<string>(strAddress, nPort, streamerInfo);
            AddCommand(CommunicatingCommandType.cctSendControl, handler, pParam, CommandPriority.High);
        }

        public override void CloseControlConnection(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            if (nPort == 0)
            {
                nPort = SINGLE_STREAM_PORT;
            }

            StreamerInfo streamerInfo = new StreamerInfo();
            if (objParam != null)
            {
                streamerInfo.key = objParam as string;
            }

            streamerInfo.relayAddress = strAddress;
            streamerInfo.relayPort = nPort.ToString();

            IPPortParam<string> pParam = new IPPortParam<string>(strAddress, nPort, streamerInfo);
            AddCommand(CommunicatingCommandType.cctCloseControl, handler, pParam, CommandPriority.Normal);
        }

        public override void StartVideoStream(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            if (nPort == 0)
            {
                nPort = SINGLE_STREAM_PORT;
            }

            StreamerInfo streamerInfo = new StreamerInfo();
            if (objParam != null)
            {
                streamerInfo.key = objParam as string;
            }

            streamerInfo.relayAddress = strAddress;
            streamerInfo.relayPort = nPort.ToString();

            // The frame count is reset when the open is queued, not when the stream actually
            // opens, so frames counted from any earlier stream are dropped at this point.
            m_nVideoFrameCount = 0;

            IPPortParam<string> pParam = new IPPortParam<string>(strAddress, nPort, streamerInfo);
            AddCommand(CommunicatingCommandType.cctOpenVideo, handler, pParam, CommandPriority.Normal);
        }

        /// <summary>
        /// Builds the same StreamerInfo shape as StartVideoStream but leaves the frame count alone.
        /// The result comes back through UICallback's cctCloseVideo case with irisMsg.
        /// </summary>
        public override void StopVideoStream(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            if (nPort == 0)
            {
                nPort = SINGLE_STREAM_PORT;
            }

            StreamerInfo streamerInfo = new StreamerInfo();
            if (objParam != null)
            {
                streamerInfo.key = objParam as string;
            }

            streamerInfo.relayAddress = strAddress;
            streamerInfo.relayPort = nPort.ToString();

            IPPortParam<string> pParam = new IPPortParam<string>(strAddress, nPort, streamerInfo);
            AddCommand(CommunicatingCommandType.cctCloseVideo, handler, pParam, CommandPriority.Normal);
        }
    }
}
