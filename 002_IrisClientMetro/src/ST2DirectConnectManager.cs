/*
 * Probes and authenticates with a streamer over direct TCP connections, building on a
 * DirectConnectManager base class. ProbeStreamer turns a host name or IPv4 string into a numeric
 * address and queues a probe command. StandardConnector opens the socket for probes and hands any
 * other command to the base connector. A probe then runs connect, then SocketWriteProbe, then
 * WriteCompletedHandler, then SocketReadProbe. An auth command runs SocketWriteAuth, then
 * WriteCompletedHandler, then SocketReadAuth. Each read path reports its result code through
 * InvokeUIThreadHandler and then releases the connection data under the key made from address,
 * port and command type; UICallback turns probe results into an IPPortParam for the caller's
 * completion handler.
 */
using System;
using Windows.Storage.Streams;
using Windows.UI.Xaml;
using System.Threading.Tasks;

namespace IrisClientMetro
{
    /// <summary>
    /// Overrides the probe and auth steps of the base manager. Every step shares one ConnectionData
    /// per address, port and command, which carries the socket, the lazily created reader and
    /// writer, and the parsed reply.
    /// </summary>
    public class ST2DirectConnectManager : DirectConnectManager
#region [PUBLIC FUNCTIONS]
    {
        public ST2DirectConnectManager()
        {

        }

        /// <summary>
        /// Declared async void, so callers cannot await it: any domain name lookup finishes before
        /// the command is queued, and failures come back only through the handler.
        /// </summary>
        public override async void ProbeStreamer(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            // An empty address queues a probe with no IPPortParam at Normal priority; what such a
            // probe targets is left to the base command handling.
            if (string.IsNullOrEmpty(strAddress))
            {
                AddCommand(CommunicatingCommandType.cctProbe, handler, null, CommandPriority.Normal);
            }
            else
            {
                var address = "";
                long addr = 0;
                // A false return means the text is not a dotted IPv4 literal, so it is treated as
                // a domain name and resolved to an address string below.
                bool x = IRISUtil.IPv4StringToLong(strAddress, out addr);
                if (!x)
                {
                    address = await IRISUtil.DomainNameConvertToIP(strAddress);
                }
                else
                {
                    address = strAddress;
                }
                if (!string.IsNullOrEmpty(address))
                {
                    // Parses the resolved address string again so that addr holds the numeric form
                    // either way; for a literal this repeats the first parse.
                    IRISUtil.IPv4StringToLong(address, out addr);
                }
                else
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Address {0} cannot be recognized.", strAddress));
                    // The command data here is the original address string rather than an
                    // IPPortParam. UICallback's string branch therefore reports it back as the
                    // server name with address and port 0.
                    var item = new NetworkingCmdItem((uint)CommunicatingCommandType.cctProbe, handler, strAddress);
                    InvokeUIThreadHandler(new ConnectionData(item, null, null), (int)LibErrorCode.IERR_FAIL);
                    return;
                }

                // A port of 0 means none was given. Passing 0 or omitting nPort both connect to
                // DEFAULT_PORT.
                if (nPort == 0)
                {
                    nPort = DEFAULT_PORT;
                }
                var ippParam = new IPPortParam(addr, nPort, objParam);
                AddCommand(CommunicatingCommandType.cctProbe, handler, ippParam);
            }
        }
#endregion  //  [PUBLIC FUNCTIONS]

        #region [PRIVATE FUNCTIONS]
        /// <summary>
        /// Runs when a TLV write finishes. A completed write moves on to reading the reply for that
        /// command type. A failed write releases the connection data and reports
        /// IERR_NET_WRITE_SOCKET.
        /// </summary>
        private void WriteCompletedHandler(Windows.Foundation.IAsyncOperation<uint> asyncInfo, ConnectionData data)
        {
            int nErr = (int)LibErrorCode.IERR_OK;

            var int64Addr = data.ippParam.nAddress;
            var int64Port = data.ippParam.nPort;
            var str1 = "";
            LogManager.LogLevel logLevel = LogManager.LogLevel.LOG_LEVEL_DEBUG;
            if (asyncInfo.Status == Windows.Foundation.AsyncStatus.Completed)
            {
                logLevel = LogManager.LogLevel.LOG_LEVEL_DEBUG;
                str1 = "Succeed ";
                nErr = 0;
            }
            else
            {
                logLevel = LogManager.LogLevel.LOG_LEVEL_WARNING;
                str1 = "Fail ";
                nErr = (int)LibErrorCode.IERR_NET_WRITE_SOCKET;
            }
            // Format arguments are out of order on purpose: {3} is the "Succeed "/"Fail " prefix
            // that starts the message.
            App.logManager.Log(this, logLevel, string.Format("{3} to write to IP:Port({1}:{2}), command {4}, status {0}, ", asyncInfo.Status.ToString(), IRISUtil.IPv4LongToString(data.ippParam.nAddress), int64Port, str1, data.cmdItem.CommandType));

            if (nErr == (int)LibErrorCode.IERR_OK)
            {
                // Only probe and auth writes have a reply reader here. Any other command type is
                // logged and reported as IERR_FAIL.
                switch ((CommunicatingCommandType)data.cmdItem.CommandType)
                {
                    case CommunicatingCommandType.cctProbe:
                        SocketReadProbe(data);
                        break;
                    case CommunicatingCommandType.cctAuth:
                        SocketReadAuth(data);
                        break;
                    default:
                        App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("Unhandled command {0}.", data.cmdItem.CommandType.ToString()));
                        nErr = (int)LibErrorCode.IERR_FAIL;
                        break;
                }
            }
            else
            {
                var key = GenConnectDataKey(int64Addr, int64Port, data.cmdItem.CommandType);
                ReleaseConnectionDataDirectly(key, data);
            }
            // This reports failures only. On success the chosen reader reports the result itself
            // after parsing the reply.
            if (nErr != (int)LibErrorCode.IERR_OK)
            {
                if (data != null)
                {
                    InvokeUIThreadHandler(data, nErr);
                }
            }
        }

        /// <summary>
        /// Reads one TLV reply to a probe and checks that it came from the expected streamer. It
        /// always reports nErr and releases the connection data at the end, whether or not the read
        /// succeeded.
        /// </summary>
        private async void SocketReadProbe(ConnectionData data)
        {
            var nErr = (int)LibErrorCode.IERR_OK;

            // The reader is created once per ConnectionData and reused, so data already loaded on
            // the stream stays with this connection.
            if (data.dataReader == null)
            {
                data.dataReader = new DataReader(data.socket.InputStream);
            }

            TLVHeader tlvHeader = null;
            Task<TLVHeader> hr = null;
            try
            {
                int millisecond = 3000;
                hr = TLVHeader.StreamRead(data.dataReader);
                // Blocks for up to 3000 ms waiting for the header. If the task has not run to
                // completion by then, the read counts as a timeout. If the task faulted, Wait
                // throws and the catch below handles it.
                hr.Wait(millisecond);
                if (hr.Status != TaskStatus.RanToCompletion)
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("SocketReadProbe: Timeout({1} milli-seconds), {2}:{3}. Status={0}", hr.Status.ToString(), millisecond, IRISUtil.IPv4LongToString(data.ippParam.nAddress), data.ippParam.nPort));

                    nErr = (int)LibErrorCode.IERR_NET_READ_SOCKET;
                }
            }
            catch (Exception ex)
            {
                App.logManager.LogException(this, LogManager.LogLevel.LOG_LEVEL_WARNING, "SocketReadProbe: TLV header read error", ex);
                nErr = (int)LibErrorCode.IERR_NET_READ_SOCKET;
            }
            if (nErr == (int)LibErrorCode.IERR_OK)
            {
                tlvHeader = hr.Result;
                if (tlvHeader == null)
                {
                    nErr = (int)LibErrorCode.IERR_NET_READ_SOCKET;
                }
                else if (tlvHeader.tag < 32 || tlvHeader.tag >= 40)
                {
                    nErr = (int)LibErrorCode.IERR_NET_READ_SOCKET;
                }
            }
            if (nErr == (int)LibErrorCode.IERR_OK)
            {
                try
                {
                    // Loads exactly the body length announced in the header. A short load, such as
                    // 10 bytes when the header says 64, fails with IERR_NET_READ_SOCKET.
                    uint readLen = await data.dataReader.LoadAsync(tlvHeader.len);
                    if (readLen != tlvHeader.len)
                    {
                        nErr = (int)LibErrorCode.IERR_NET_READ_SOCKET;
                    }
                    else
                    {
                        byte[] byteArray = new byte[readLen];
                        data.dataReader.ReadBytes(byteArray);
                        var hdr = new HDR();
                        // Parses only the common header first, so the message type can be checked
                        // before the whole buffer is decoded as a probe ack.
                        hdr.Write(byteArray, 0, (int)readLen);
                        if (hdr.type == 12)
                        {
                            var st2ack = new LITE_PROBE_ACK();
                            st2ack.Write(byteArray, 0, (int)readLen);
                            // The ack is stored on the connection data so that UICallback can pull
                            // the server name from it later.
                            data.irisMsg = st2ack;
                            string strStreamerUID = null;
                            // The expected UID comes either from a StreamerInfo or from a plain
                            // string attached as objData. If neither is present, strStreamerUID is
                            // null and the comparison below throws, which the catch turns into
                            // IERR_NET_READ_SOCKET.
                            var streamerInfo = data.ippParam.objData as StreamerInfo;
                            if (streamerInfo != null)
                            {
                                strStreamerUID = streamerInfo.uuid;
                            }
                            else
                            {
                                strStreamerUID = data.ippParam.objData as string;
                            }
                            // The server UID bytes are rendered as hex and compared
                            // case-insensitively. Any difference yields
                            // IERR_NET_CONNECTION_MISMATCH, although the ack stays attached.
                            var strUUID = IRISUtil.ToHexString(st2ack.srv_uid);
                            if (strUUID.ToUpperInvariant() != strStreamerUID.ToUpperInvariant())
                            {
                                nErr = (int)LibErrorCode.IERR_NET_CONNECTION_MISMATCH;
                            }
                        }
                        else
                        {
                            nErr = (int)LibErrorCode.IERR_NET_READ_SOCKET;
                        }
                    }
                }
                catch (Exception ex)
                {
                    App.logManager.LogException(this, LogManager.LogLevel.LOG_LEVEL_WARNING, "Socket read probe failed.", ex);
                    nErr = (int)LibErrorCode.IERR_NET_READ_SOCKET;
                }
            }
            InvokeUIThreadHandler(data, nErr);

            {
                var key = GenConnectDataKey(data.ippParam.nAddress, data.ippParam.nPort, data.cmdItem.CommandType);
                ReleaseConnectionDataDirectly(key, data);
            }
        }
        /// <summary>
        /// Reads the auth reply in the same way as SocketReadProbe, but waits SOCKET_TIMEOUT for
        /// the header and logs body load failures separately. The final status is decided by
        /// ParseAuthAck.
        /// </summary>
        private async void SocketReadAuth(ConnectionData data)
        {
            var nErr = (int)LibErrorCode.IERR_OK;

            if (data.dataReader == null)
            {
                data.dataReader = new DataReader(data.socket.InputStream);
            }

            TLVHeader tlvHeader = null;
            Task<TLVHeader> hr = null;
            try
            {
                int millisecond = SOCKET_TIMEOUT;
                hr = TLVHeader.StreamRead(data.dataReader);
                hr.Wait(millisecond);
                if (hr.Status != TaskStatus.RanToCompletion)
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("SocketReadAuth: Timeout({3} milli-seconds). {0}:{1}, Status={2}", IRISUtil.IPv4LongToString(data.ippParam.nAddress), data.ippParam.nPort, hr.Status.ToString(), millisecond));

                    nErr = (int)LibErrorCode.IERR_NET_READ_SOCKET;
                }
            }
            catch (Exception ex)
            {
                // Wait wraps a faulted read in an exception, so the logged type and HResult may be
                // those of the wrapper rather than the socket error itself.
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("SocketReadAuth: TLV header read error, type={0}, HResult:{1:x8}, {2}", ex.GetType().ToString(), ex.HResult, ex.Message));
                nErr = (int)LibErrorCode.IERR_NET_READ_SOCKET;
            }
            if (nErr == (int)LibErrorCode.IERR_OK)
            {
                tlvHeader = hr.Result;
                if (tlvHeader == null)
                {
                    nErr = (int)LibErrorCode.IERR_NET_READ_SOCKET;
                }
                else if (tlvHeader.tag < 32 || tlvHeader.tag >= 40)
                {
                    nErr = (int)LibErrorCode.IERR_NET_READ_SOCKET;
                }
            }
            if (nErr == (int)LibErrorCode.IERR_OK)
            {
                uint readLen = 0;
                try
                {
                    readLen = await data.dataReader.LoadAsync(tlvHeader.len);
                }
                catch (Exception ex)
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("SocketReadAuth: body read error, type={0}, HResult:{1:x8}, {2}", ex.GetType().ToString(), ex.HResult, ex.Message));
                    nErr = (int)LibErrorCode.IERR_NET_READ_SOCKET;
                }
                // This one check covers both a thrown load and a short read. In either case the
                // body is not touched.
                if (nErr != (int)LibErrorCode.IERR_OK || readLen != tlvHeader.len)
                {
                    nErr = (int)LibErrorCode.IERR_NET_READ_SOCKET;
                }
                else
                {
                    byte[] byteArray = new byte[readLen];
                    data.dataReader.ReadBytes(byteArray);
                    var hdr = new HDR();
                    hdr.Write(byteArray, 0, (int)readLen);
                    if (hdr.type == 14)
                    {
                        // The media source is created through the core dispatcher and awaited
                        // before the ack is parsed, so it already exists when ParseAuthAck runs
                        // and when the result is reported.
                        await coreDispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, () =>
                        {
                            ConnectManager.m_MediaSource = new AVMediaStreamSource(this);
                        });
                        var lite_ack = new LITE_AUTH_ACK();
                        data.irisMsg = lite_ack;
                        lite_ack.Write(byteArray, 0, (int)readLen);
                        // The auth outcome comes from the ack contents, not only from the read, so
                        // a well-formed reply can still give a non-OK code.
                        nErr = ParseAuthAck(lite_ack);
                    }
                    else
                    {
                        nErr = (int)LibErrorCode.IERR_NET_READ_SOCKET;
                    }
                }
            }
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("SocketReadAuth: {0}:{1}, status={2}", 
                IRISUtil.IPv4LongToString(data.ippParam.nAddress), data.ippParam.nPort, nErr));
            InvokeUIThreadHandler(data, nErr);

            if (data != null)
            {
                var key = GenConnectDataKey(data.ippParam.nAddress, data.ippParam.nPort, data.cmdItem.CommandType);
                ReleaseConnectionDataDirectly(key, data);
            }
        }

        /// <summary>
        /// Handles the end of a connect attempt. Success sends the probe request; anything else
        /// reports nErr through InvokeUIThreadHandler.
        /// </summary>
        private void ProbeConnectCompletedHandler(Windows.Foundation.IAsyncAction asyncInfo, Windows.Foundation.AsyncStatus status, ConnectionData data)
        {
            int nErr = 26;
            var key = (ulong)0;

            var int64Addr = data.ippParam.nAddress;
            var int64Port = data.ippParam.nPort;

            if (status == Windows.Foundation.AsyncStatus.Completed)
            {
                nErr = (int)LibErrorCode.IERR_OK;
            }
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("connect status {0}, to IP:Port({1}:{2})", asyncInfo.Status.ToString(), IRISUtil.IPv4LongToString(int64Addr), int64Port));
            if (nErr == (int)LibErrorCode.IERR_OK)
            {
                // This handler serves only probe connections. Any other command that reaches it is
                // logged, without its three-character enum prefix, and its connection data is
                // released.
                if ((CommunicatingCommandType)data.cmdItem.CommandType == CommunicatingCommandType.cctProbe)
                {
                    SocketWriteProbe(data);
                }
                else
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("Expect Probe command but got {0}.", ((CommunicatingCommandType)data.cmdItem.CommandType).ToString().Substring(3)));
                    key = GenConnectDataKey(int64Addr, int64Port, data.cmdItem.CommandType);
                    ReleaseConnectionDataDirectly(key, null);
                }
            }
            else
            {
                InvokeUIThreadHandler(data, nErr);
                // On a failed connect, probe data is not released here; only other command types
                // have their entry removed.
                if (data.cmdItem.CommandType != (uint)CommunicatingCommandType.cctProbe)
                {
                    key = GenConnectDataKey(int64Addr, int64Port, data.cmdItem.CommandType);
                    ReleaseConnectionDataDirectly(key, null);
                }
            }
        }

        /// <summary>
        /// Only probes open their own socket here; every other command that passes CmdDataCheck
        /// goes to the base connector. When the check fails, nothing is started and IERR_FAIL is
        /// reported.
        /// </summary>
        protected override async void StandardConnector(NetworkingCmdItem item)
        {
            bool queuedWrite = false;
            if (CmdDataCheck(item) >= 0)
            {
                var ippParam = item.CommandData as IPPortParam;
                if (item.CommandType != (uint)CommunicatingCommandType.cctProbe)
                {
                    base.StandardConnector(item);
                    queuedWrite = true;
                }
                else
                {
                    queuedWrite = true;
                    var socket = new Windows.Networking.Sockets.StreamSocket();
                    // Keep-alive and no-delay are set before ConnectAsync, because they take
                    // effect on the connection being opened.
                    socket.Control.KeepAlive = true;
                    socket.Control.NoDelay = true;

                    Windows.Foundation.IAsyncAction connectAsyncInfo = socket.ConnectAsync(new Windows.Networking.HostName(IRISUtil.IPv4LongToString(ippParam.nAddress)), Convert.ToString(ippParam.nPort), Windows.Networking.Sockets.SocketProtectionLevel.PlainSocket);

                    var data = new ConnectionData(item, ippParam, socket);
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("start connecting to IP {1}:{2}, command {0}.", item.CommandType, IRISUtil.IPv4LongToString(ippParam.nAddress), ippParam.nPort));
                    
                    // The connect is turned into a Task that is cancelled after
                    // SOCKET_CONNECT_TIMEOUT. A slow connect therefore ends as
                    // TaskCanceledException instead of waiting without limit.
                    var cts = new System.Threading.CancellationTokenSource();
                    cts.CancelAfter(SOCKET_CONNECT_TIMEOUT);
                    var connectTask = connectAsyncInfo.AsTask(cts.Token);

                    try
                    {
                        await connectTask;
                    }
                    catch (System.Threading.Tasks.TaskCanceledException ex)
                    {
                        App.logManager.LogException(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Connect to {0}:{1}, command {2}, timeout({3} milli-seconds) Msg={4}", IRISUtil.IPv4LongToString(ippParam.nAddress), ippParam.nPort, item.CommandType, SOCKET_CONNECT_TIMEOUT, ex.Message), ex);
                    }
                    catch (Exception ex)
                    {
                        App.logManager.LogException(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Exception: Connect to {0}:{1}, command {2}. ExceptionMsg={3}", IRISUtil.IPv4LongToString(ippParam.nAddress), ippParam.nPort, item.CommandType, ex.Message), ex);
                    }
                    // The task status decides the outcome, not which exception was caught. Any
                    // state other than RanToCompletion is reported as IERR_NET_TIMEOUT, including
                    // failures that were not timeouts.
                    if (connectTask.Status == TaskStatus.RanToCompletion)
                    {
                        ProbeConnectCompletedHandler(connectAsyncInfo, Windows.Foundation.AsyncStatus.Completed, data);
                    }
                    else
                    {
                        App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Release {0}:{1}. command {2}", IRISUtil.IPv4LongToString(ippParam.nAddress), ippParam.nPort, item.CommandType));
                        // The timeout is reported on a fresh ConnectionData with no socket, not on
                        // the one built for the attempt.
                        InvokeUIThreadHandler(new ConnectionData(item, item.CommandData as IPPortParam, null), (int)LibErrorCode.IERR_NET_TIMEOUT);
                    }
                }
            }
            if (queuedWrite == false)
            {
                InvokeUIThreadHandler(new ConnectionData(item, item.CommandData as IPPortParam, null), (int)LibErrorCode.IERR_FAIL);
            }
        }

        /// <summary>
        /// Delivers a finished command to its completion handler. It returns quietly when there is
        /// no data, the data is not a ConnectionData, or there is no handler; non-probe commands go
        /// to the base callback.
        /// </summary>
        protected override void UICallback(CommonConnectionData connData, int nErrCode)
        {
            if (connData == null)
            {
                return;
            }
            var data = connData as ConnectionData;
            if (data == null)
            {
                return;
            }
            if (data.cmdItem.completedHandler == null)
            {
                return;
            }
            switch ((CommunicatingCommandType)data.cmdItem.CommandType)
            {
                case CommunicatingCommandType.cctProbe:
                    var servername = string.Empty;
                    if (data.cmdItem.CommandData is IPPortParam)
                    {
                        var probe_ack = data.irisMsg as LITE_PROBE_ACK;
                        if (probe_ack != null)
                        {
                            // The server name field is a fixed-size byte buffer. It is decoded as
                            // UTF-8 and trailing NULs are trimmed, so bytes "ABC" followed by
                            // zeros become "ABC".
                            servername = System.Text.Encoding.UTF8.GetString(probe_ack.servername, 0, probe_ack.servername.Length).TrimEnd('\0');
                        }
                        // The callback gets a new IPPortParam with the probed address and port and
                        // the server name in place of the original objData. The name is empty when
                        // no probe ack was parsed.
                        data.cmdItem.completedHandler(data.cmdItem, new IPPortParam(data.ippParam.nAddress, data.ippParam.nPort, servername), nErrCode);
                    }
                    else // data.cmdItem.CommandData is string
                    {
                        servername = data.cmdItem.CommandData as string;
                        data.cmdItem.completedHandler(data.cmdItem, new IPPortParam(0, 0, servername), nErrCode);
                    }
                    break;
                default:
                    base.UICallback(connData, nErrCode);
                    break;
            }
        }

        /// <summary>
        /// Builds the probe request, hashes the account identifier into it and starts an
        /// asynchronous TLV write. The write's completion goes to WriteCompletedHandler, which
        /// starts reading the reply.
        /// </summary>
        protected override void SocketWriteProbe(ConnectionData data)
        {
            int nErr = (int)LibErrorCode.IERR_OK;

            var hdr = new LITE_PROBE();

            hdr.type = 11;
            hdr.size = 4;
            hdr.version = 0;
            hdr.dev_id = 5;
            hdr.feat_flag = 0;
            hdr.signature = 608074331u;
            StreamerInfo objSInfo = null;
            var ippParam = data.cmdItem.CommandData as IPPortParam;
            if (ippParam != null)
            {
                objSInfo = ippParam.objData as StreamerInfo;
            }
            // A shared streamer with a share SPID hashes that SPID; otherwise the manager's own
            // SPID is hashed. Both are lower-cased first, so the hash does not depend on letter
            // case.
            var array = (objSInfo != null && objSInfo.share && objSInfo.s_spid != null) ? IRISUtil.ComputeHash(objSInfo.s_spid.ToLower()) : IRISUtil.ComputeHash(SPID.ToLower());
            if (array != null)
            {
                // Copies only as many bytes as both arrays hold, so a hash longer than
                // sha1_username is cut short and a shorter one leaves the rest as it was.
                for (int x = 0; x < hdr.sha1_username.Length && x < array.Length; x++)
                    hdr.sha1_username[x] = array[x];
            }

            byte[] byteArray = new byte[MAX_BUFFER_SIZE];
            // Read serializes the message into byteArray, and only hdr.Length bytes of the larger
            // buffer are then written.
            hdr.Read(byteArray, 0, (int)hdr.Length);

            if (data.dataWriter == null)
            {
                data.dataWriter = new DataWriter(data.socket.OutputStream);
            }
            // The lambda captures data, so the same ConnectionData, with its socket and writer,
            // carries on into the read step.
            TLVHeader.StreamWrite(data.dataWriter, byteArray, (int)hdr.Length, TLVTAG.TLV_IRISMSG, MSG_TYPE.MSG_TYPE_ST2_PROBE, (asyncInfo, status) => { WriteCompletedHandler(asyncInfo, data); });
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("Probing ip:port={0}:{1}", IRISUtil.IPv4LongToString(data.ippParam.nAddress), data.ippParam.nPort));
            // nErr is not changed after it is set above, so this block does not run as written.
            if (nErr != (int)LibErrorCode.IERR_OK)
            {
                InvokeUIThreadHandler(data, nErr);

                var key = GenConnectDataKey(data.ippParam.nAddress, data.ippParam.nPort, data.cmdItem.CommandType);
                ReleaseConnectionDataDirectly(key, data);
            }
        }

        /// <summary>
        /// Builds and sends the auth request. The message type, and the TLV type it is sent under,
        /// depend on whether the streamer sets bit 16 of force_auth.
        /// </summary>
        protected override void SocketWriteAuth(ConnectionData data)
        {
            var streamerInfo = data.ippParam.objData as StreamerInfo;
            byte[] hashAuth = null;
            byte[] hashPersonalCode = null;
            if (streamerInfo != null)
            {
                hashAuth = streamerInfo.pwdHash;
            }
            var lite_auth = new LITE_OSC_AUTH();

            // With that bit set, the OSC domain, account and password are copied as raw UTF-8
            // bytes, and a personal code, if present, is hashed before it is copied.
            if (streamerInfo != null && (streamerInfo.force_auth & 16) != 0)
            {
                lite_auth.type = 17;
                var _osDomain = System.Text.Encoding.UTF8.GetBytes(streamerInfo.osc_domain);
                Array.Copy(_osDomain, lite_auth.osDomain, _osDomain.Length);
                var _osUser = System.Text.Encoding.UTF8.GetBytes(streamerInfo.osc_user);
                Array.Copy(_osUser, lite_auth.osAcct, _osUser.Length);
                var _osPwd = System.Text.Encoding.UTF8.GetBytes(streamerInfo.osc_pwd);
                Array.Copy(_osPwd, lite_auth.osPwd, _osPwd.Length);
                if (!String.IsNullOrEmpty(streamerInfo.osc_personalCode))
                {
                    hashPersonalCode = IRISUtil.ComputeHash(System.Text.Encoding.UTF8.GetBytes(streamerInfo.osc_personalCode));
                    if (hashPersonalCode != null)
                    {
                        // The hash copy is capped at the shorter of the field and the hash, as in
                        // the sha1_auth copy below.
                        Array.Copy(hashPersonalCode, lite_auth.personalCode, Math.Min(lite_auth.personalCode.Length, hashPersonalCode.Length));
                    }
                }
            }
            else
            {
                lite_auth.type = 13;
                lite_auth.v2 = true;
            }
            // The stored password hash is not sent as is: it is passed into one of two hash
            // functions, the share token/key form for shared streamers or the SPID and SPIDPW form
            // otherwise, and the result goes into sha1_auth.
            if (streamerInfo != null && streamerInfo.share)
            {
                hashAuth = IRISUtil.AuthenticationShareHash(streamerInfo.s_token, streamerInfo.s_key, hashAuth);
            }
            else
            {
                hashAuth = IRISUtil.AuthenticationHash(SPID.ToLower(), SPIDPW, hashAuth);
            }
            if (hashAuth != null)
            {
                Array.Copy(hashAuth, lite_auth.sha1_auth, Math.Min(lite_auth.sha1_auth.Length, hashAuth.Length));
            }
            // Screen sizes are cast to ushort, so values above 65535 would wrap; typical
            // resolutions fit.
            lite_auth.req_video_res.w = (ushort)App.ScreenResX;
            lite_auth.req_video_res.h = (ushort)App.ScreenResY;
            lite_auth.using_srv_res = (byte)data.ippParam.nResIdx;
            // A resolution index of 0 sets bit 0x1 of option; other indexes leave option at its
            // default.
            if (lite_auth.using_srv_res == 0)
            {
                lite_auth.option = 0x1;
            }
            lite_auth.cli_feat_must = 0;
            lite_auth.cli_feat_opt = 2097974u;
            lite_auth.dev_id = 10;
            lite_auth.signature = 608074331u;
            // At most 31 bytes of the UTF-8 device name are copied, so the name stays
            // NUL-terminated.
            var _name = System.Text.Encoding.UTF8.GetBytes(networkBroker.DeviceName);
            var sz = _name.Length > 31 ? 31 : _name.Length;
            Array.Copy(_name, lite_auth.name, sz);

            byte[] byteArray = new byte[MAX_BUFFER_SIZE];
            lite_auth.Read(byteArray, 0, (int)lite_auth.Length);
            if (data.dataWriter == null)
            {
                data.dataWriter = new DataWriter(data.socket.OutputStream);
            }

            // The TLV message type is taken from lite_auth.type, so the type chosen above also
            // sets the type the message is sent under.
            TLVHeader.StreamWrite(data.dataWriter, byteArray, (int)lite_auth.Length, TLVTAG.TLV_IRISMSG, (MSG_TYPE)lite_auth.type, (asyncInfo, status) => { WriteCompletedHandler(asyncInfo, data); });
        }
#endregion  //  [PRIVATE FUNCTIONS]
    }
}
