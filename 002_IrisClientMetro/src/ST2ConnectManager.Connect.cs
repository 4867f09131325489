/*
 * Opens, tracks and serves single-stream socket connections identified by address, port and
 * streamer key, and runs the backend verification commands. StandardConnector either tags a
 * channel on a stored connection or, for commands that may create one, builds a StreamSocket,
 * connects it under a timeout and passes success to ConnectCompletedHandler.
 * ConnectCompletedHandler then authenticates through the relay, sends a probe, or starts the
 * receive loop after the control channel opens. The receive loop shares m_bSSReceiveIdle between
 * DoSingleStreamReceive and SSReceiveStart, and it owns the ping timer and the video ack timer
 * while it runs. Results go to InvokeUIThreadHandler as integer statuses: 0 for success, 1 and 16
 * for failures, and backend codes where 20200 means success.
 */
using Windows.Foundation;
using Windows.Networking;
using Windows.Networking.Connectivity;
using Windows.Networking.Sockets;
using Windows.Storage;
using Windows.UI.Core;
using Windows.UI.Xaml.Controls;
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading;
using System.Threading.Tasks;
using Windows.System.Threading;

namespace IrisClientMetro
{
    public partial class ST2ConnectManager : ConnectManager
    {
        /// <summary>
        /// Queues the receive loop without blocking the caller. The method has no await, so its
        /// body runs synchronously up to the RunAsync call.
        /// </summary>
        private async void DoSingleStreamReceive(SingleStreamConnectionData data)
        {
            IRISUtil.Sleep(100);

            // m_bSSReceiveIdle is false while SSReceiveStart runs. A request that arrives during
            // that time is logged and dropped, so no second loop starts on the same fields.
            if (m_bSSReceiveIdle == false)
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, "Single stream receive process has been running...");
                return;
            }
            // The loop runs in a thread-pool work item at high priority, and the action returned
            // by RunAsync is not awaited. Exceptions thrown inside SSReceiveStart therefore never
            // reach this method.
            WorkItemHandler receiveTask = new WorkItemHandler(
                delegate (IAsyncAction action)
                {
                    SSReceiveStart(data);
                });
            Windows.System.Threading.ThreadPool.RunAsync(receiveTask, WorkItemPriority.High);
        }

        private async void SSReceiveStart(SingleStreamConnectionData data)
        {
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, "Single stream receive process thread started...");
            // Clearing the flag marks the loop as busy for DoSingleStreamReceive and also arms the
            // do-while condition below. The loop body therefore runs at least once.
            m_bSSReceiveIdle = false; // started
            m_nVideoFramesQueued = 0;
            if (m_Audio != null)
            {
                m_Audio.Restart(); // clear audio buffer and statistics first
            }
            // Statistics and the keep-alive ping run for as long as the loop does.
            data.BenchmarkStatistics.Start();
            // The periodic timer fires every second on a pool thread and calls
            // SendABWPingCommandChannelMessage with the same data, separately from the receive
            // calls.
            m_tptPingTimer = ThreadPoolTimer.CreatePeriodicTimer(t => SendABWPingCommandChannelMessage(data), TimeSpan.FromSeconds(1));
            do
            {
                // The loop ends only when m_bSSReceiveIdle turns true. This method sets it true
                // only after the loop, so SingleStreamReceive or other code in the class must set
                // it to stop the loop.
                SingleStreamReceive(data);
            }
            while (!m_bSSReceiveIdle);

            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, "Single stream receive process thread is terminating...");
            // Teardown runs in order: ping timer, statistics, ack timer, bridging broker. No ping
            // or ack callback fires after the stream stops. StandardConnector creates the ack
            // timer when video opens, and it is dropped here with the loop.
            if (m_tptPingTimer != null)
                m_tptPingTimer.Cancel();
            m_tptPingTimer = null;

            data.BenchmarkStatistics.Stop();

            if (m_tptAckTimer != null)
            {
                m_tptAckTimer.Cancel();
                m_tptAckTimer = null;
            }
            m_videoBridgingBroker.Reset();

            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, "End of single stream receive process thread...");

            // The flag returns to idle only after all teardown has finished. A new
            // DoSingleStreamReceive therefore cannot start a loop while timers and the broker are
            // still being reset.
            m_bSSReceiveIdle = true;
        }

        /// <summary>
        /// Handles one networking command and reports it through InvokeUIThreadHandler. status
        /// starts as 1 (failure). pass records whether the command has already been reported on its
        /// own path. When pass is still false at the end, a single fallback report with a
        /// socketless SingleStreamConnectionData is sent.
        /// </summary>
        protected override async void StandardConnector(NetworkingCmdItem item)
        {
            int status = 1;
            bool pass = false;  // early release for create a connection fail.
            // A negative CmdDataCheck result means the command data is unusable. The command is
            // reported at once with status 1, and nothing else runs.
            if (CmdDataCheck(item) < 0)
            {
                InvokeUIThreadHandler(
                    new SingleStreamConnectionData(
                        item,
                        item.CommandData as IPPortParam<string>,
                        null
                    ),
                    status
                );
                return;
            }

            var ippParam = item.CommandData as IPPortParam<string>;

            StreamerInfo streamerInfo = ippParam.objData as StreamerInfo;
            // When objData is not a StreamerInfo, the key is empty. Connections to the same
            // address and port without a streamer then share one identity.
            string strKey = streamerInfo == null? "": streamerInfo.key;
            ulong hashkey = 0;

            SingleStreamConnectionData connection = null;
            CommonConnectionData data = null;

            // A connection to this address, port and key already exists. Every command tags a
            // channel on the existing connection and does not create a socket.
            if (ContainsConnection(ippParam.address, ippParam.nPort, strKey))
            {
                {
                    pass = true;

                    // we need to mask and handshake first, especially streamer.
                    TLVTAG tag = TLVTAG.TLV_NONE;
                    // The hash key is built from the same address, port and key triple that
                    // ContainsConnection checked. If retrieval fails, connection stays null: only
                    // the tag is chosen, MaskStream is skipped, and the command is still reported
                    // with status 0.
                    hashkey = GenConnectDataKey(ippParam.address, ippParam.nPort, strKey);
                    if (RetrieveConnectionDataDirectly(hashkey, out data))
                    {
                        connection = data as SingleStreamConnectionData;
                    }
                    // Maps the command to the TLV tag of its channel. The close commands keep
                    // TLV_NONE and register no handler.
                    switch ((CommunicatingCommandType)item.CommandType)
                    {
                        case CommunicatingCommandType.cctOpenControl:
                            tag = TLVTAG.TLV_CONTROL;
                            break;
                        case CommunicatingCommandType.cctOpenVideo:
                            tag = TLVTAG.TLV_VIDEO1;
                            if (connection != null)
                            {
                                connection.RegisterCompletedHandler(item);
                                // Opening video registers the handler, sends the video token and
                                // resets the ack count. It then replaces any earlier ack timer
                                // with a 10 ms periodic one, so only one OnRequestVidoeAck timer
                                // is active.
                                SendVideoToken(item, true);
                                ResetAckCount();
                                if (m_tptAckTimer != null) m_tptAckTimer.Cancel();
                                m_tptAckTimer = ThreadPoolTimer.CreatePeriodicTimer(t => OnRequestVidoeAck(t, streamerInfo, connection), TimeSpan.FromMilliseconds(10));
                            }
                            break;
                        case CommunicatingCommandType.cctOpenAudio:
                            tag = TLVTAG.TLV_AUDIO;
                            if (connection != null)
                            {
                                connection.RegisterCompletedHandler(item);
                            }
                            break;
                        case CommunicatingCommandType.cctOpenReadCommand:
                            tag = TLVTAG.TLV_CMD_S2C;
                            if (connection != null)
                            {
                                connection.RegisterCompletedHandler(item);
                            }
                            break;
                        case CommunicatingCommandType.cctOpenWriteCommand:
                            tag = TLVTAG.TLV_CMD_C2S;
                            if (connection != null)
                            {
                                connection.RegisterCompletedHandler(item);
                            }
                            // Opening the client-to-server command channel also sends a set-FPS
                            // message with the value 30, addressed by the same address, port and
                            // key.
                            SendSetFPSCommandChannelMessage(30, ippParam.address, ippParam.nPort, null, strKey);
                            break;
                        case CommunicatingCommandType.cctOpenReadData:
                            tag = TLVTAG.TLV_DATA_S2C;
                            if (connection != null)
                            {
                                connection.RegisterCompletedHandler(item);
                            }
                            break;
                        case CommunicatingCommandType.cctOpenWriteData:
                            tag = TLVTAG.TLV_DATA_C2S;
                            if (connection != null)
                            {
                                connection.RegisterCompletedHandler(item);
                            }
                            break;
                        case CommunicatingCommandType.cctCloseVideo:
                            break;
                        case CommunicatingCommandType.cctCloseAudio:
                            break;
                        case CommunicatingCommandType.cctCloseReadCommand:
                            break;
                        case CommunicatingCommandType.cctCloseReadData:
                            break;
                    }

                    if (connection != null)
                    {
                        connection.MaskStream(tag);
                    }

                    // pass is already true on this path, so this status-0 report is the only one
                    // the command gets.
                    status = 0;
                    InvokeUIThreadHandler(
                        new CommonConnectionData(
                            item,
                            null
                            ),
                        status
                        );
                }
            }
            else
            {
                // No stored connection exists. The open-channel commands cannot create one: they
                // fail with status 16 and leave pass false, so the final block reports them. Every
                // other command creates a new socket.
                CommunicatingCommandType ct = (CommunicatingCommandType)item.CommandType;
                switch (ct)
                {
                    case CommunicatingCommandType.cctOpenControl:
                    case CommunicatingCommandType.cctOpenVideo:
                    case CommunicatingCommandType.cctOpenAudio:
                    case CommunicatingCommandType.cctOpenReadCommand:
                    case CommunicatingCommandType.cctOpenWriteCommand:
                    case CommunicatingCommandType.cctOpenReadData:
                    case CommunicatingCommandType.cctOpenWriteData:
                        status = 16;
                        App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING,
                            string.Format("Command {0}, connection not opened.{1}:{2}",
                                ((CommunicatingCommandType)item.CommandType).ToString(), ippParam.address, ippParam.nPort));
                        break;
                    default:
                        pass = true;
                        string fqdns = "";
                        string ports = "";
                        bool ssl = false;

                        // cctRelay connects to the relay address and port from streamerInfo over
                        // TLS 1.2. Every other command uses the command's own address and decimal
                        // port over a plain socket. For example, nPort 8080 becomes "8080".
                        if (item.CommandType == (uint)CommunicatingCommandType.cctRelay)
                        {
                            fqdns = streamerInfo.relayAddress;
                            ports = streamerInfo.relayPort;
                            ssl = true;
                        }
                        else
                        {
                            fqdns = ippParam.address;
                            ports = Convert.ToString(ippParam.nPort, 10); // normal connection
                        }

                        StreamSocket ss = new StreamSocket();
                        // KeepAlive and NoDelay are set before ConnectAsync, because
                        // StreamSocketControl options must be set before the socket connects.
                        ss.Control.KeepAlive = true;
                        ss.Control.NoDelay = true;

                        // The address is resolved through GetRelayFQDN before the HostName is
                        // built. The log line below shows the resolved name next to the original
                        // address.
                        string fqdn = await GetRelayFQDN(fqdns);
                        string aFQDN = fqdn;

                        // ConnectAsync starts the operation when it is called. The connection is
                        // registered below while the connect is already in flight, and the outcome
                        // is awaited later through AsTask.
                        IAsyncAction asyncAction;
                        if (ssl)
                        {
                            asyncAction = ss.ConnectAsync(new HostName(aFQDN), ports,
                                SocketProtectionLevel.Tls12);
                        }
                        else
                        {
                            asyncAction = ss.ConnectAsync(new HostName(aFQDN), ports,
                                SocketProtectionLevel.PlainSocket);
                        }

                        // The connection is registered under the unresolved address and the parsed
                        // port, for example "443" becomes 443, plus the key. If registration
                        // fails, the socket data is released with key 0 and status 1 is left for
                        // the final report.
                        connection = new SingleStreamConnectionData(item, ippParam, ss);

                        if (item.CommandType != (uint)CommunicatingCommandType.cctOpenVideo && !TryAddConnection(connection, fqdns, Convert.ToInt64(ports, 10), strKey))
                        {
                            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, "Add connection data failed");
                            status = 1;
                            pass = false; // delay to release
                            ReleaseConnectionDataDirectly(0, connection);
                            break;
                        }

                        App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL,
                                string.Format("start connecting... IP={0}:{1} FQDN={2} SSL={3}", ippParam.address, ippParam.nPort, aFQDN, ssl));

                        // When the token fires after SOCKET_CONNECT_TIMEOUT, AsTask cancels the
                        // connect operation, and the await below throws TaskCanceledException.
                        CancellationTokenSource CancelConnectingToken = new CancellationTokenSource();
                        CancelConnectingToken.CancelAfter(SOCKET_CONNECT_TIMEOUT);  // let Task count 15 seconds before promise reject.

                        Task task = asyncAction.AsTask(CancelConnectingToken.Token);   // GO!

                        // Connect exceptions are logged and swallowed here, and the outcome is
                        // decided afterwards from task.Status. For an AggregateException, each
                        // inner exception is logged with its index and an eight-digit lowercase
                        // hex HResult; for example, -1 prints as ffffffff.
                        try
                        {
                            await task;
                        }
                        catch (TaskCanceledException e)
                        {
                            App.logManager.LogException(this, LogManager.LogLevel.LOG_LEVEL_WARNING,
                                String.Format(
                                    "TIMEOUT: Connect to {0}:{1}, command {2}, timeout({3} milli-seconds) Msg={4}",
                                    ippParam.address, ippParam.nPort, item.CommandType, SOCKET_CONNECT_TIMEOUT, e.Message), e);
                        }
                        catch (Exception e)
                        {
                            AggregateException ae = e as AggregateException;
                            if (ae != null)
                            {
                                for (int i = 0; i < ae.InnerExceptions.Count; i++)
                                {
                                    Exception ie = ae.InnerExceptions[i];
                                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING,
                                        String.Format(
                                            "EXCEPTION: Connect to {4}:{5}, command {6}, InnerExceptions{3}:type={0}, HResult:{1:x8}, {2}",
                                            ie.GetType().ToString(), ie.HResult, ie.Message, i, ippParam.address, ippParam.nPort, item.CommandType)
                                    );
                                }
                            } else
                            {
                                App.logManager.LogException(this, LogManager.LogLevel.LOG_LEVEL_WARNING,
                                        String.Format(
                                            "EXCEPTION: Connect to {0}:{1}, command {2}, failed. Msg={3}",
                                            ippParam.address, ippParam.nPort, item.CommandType, e.Message), e);
                            }
                        }

                        // Only RanToCompletion counts as connected, so the handler is always given
                        // AsyncStatus.Completed. A canceled or faulted task is reported with
                        // status 16 and its stored entry is released. pass stays true, so no
                        // second report follows.
                        if (task.Status == TaskStatus.RanToCompletion)
                        {
                            ConnectCompletedHandler(asyncAction, AsyncStatus.Completed, connection, item);

                        }
                        else
                        {
                            // release the connection buffer.
                            InvokeUIThreadHandler(
                                new ConnectionData(
                                    item,
                                    (item.CommandData as IPPortParam),
                                    null
                                ),
                                16  // Can't make connection
                                );
                            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING,
                                string.Format("Release {0}:{1}. streamer key={2}", ippParam.address, ippParam.nPort, strKey));
                             hashkey = GenConnectDataKey(ippParam.address, ippParam.nPort, strKey);
                            ReleaseConnectionDataDirectly(hashkey, connection);
                        }

                        break;
                }
            }

            // Reached with pass false only after an open-channel command found no connection
            // (status 16) or registration failed (status 1).
            if (!pass)
            {
                InvokeUIThreadHandler(
                    new SingleStreamConnectionData(
                        item,
                        item.CommandData as IPPortParam<string>,
                        null
                    ),
                    status
                );
            }
        }

        /// <summary>
        /// Gets the address and port for logging from the connection data, or from the command when
        /// the data is not a SingleStreamConnectionData. A Completed status gives nResult 0 and any
        /// other status gives 26. On success it dispatches by command type and makes no UI report
        /// itself; on failure it releases the stored connection and reports nResult.
        /// </summary>
        private async void ConnectCompletedHandler(IAsyncAction asyncInfo, AsyncStatus status, CommonConnectionData data, NetworkingCmdItem item)
        {
            int nResult = 0;
            SingleStreamConnectionData ssData = data as SingleStreamConnectionData;
            string strFQDN = "";
            long nPort = 0;

            if (ssData == null)
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING,
                    string.Format("Cannot convert SingleStreamConnectionData...")
                    );
                nResult = 1;

                IPPortParam<string> ippParam = data.cmdItem.CommandData as IPPortParam<string>;
                if (ippParam != null) {
                    strFQDN = ippParam.address;
                    nPort = ippParam.nPort;
                }
            }
            else
            {
                strFQDN = ssData.ippParam.address;
                nPort = ssData.ippParam.nPort;
            }

            if (status == AsyncStatus.Completed)
            {
                nResult = 0; // OK
            } else
            {
                nResult = 26; // IPaxStatus.InternetUnavailable.
            }
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL,
                String.Format("Command {3}, connect status {0}, to IP:Port({1}:{2})", status.ToString(), strFQDN, nPort, ((CommunicatingCommandType)item.CommandType).ToString()));

            // streamerInfo is null when objData is not a StreamerInfo. The cctAuth branch then
            // does nothing, and the failure path uses an empty key.
            StreamerInfo streamerInfo = ssData.ippParam.objData as StreamerInfo;

            if (nResult == 0)
            {
                switch ((CommunicatingCommandType)item.CommandType)
                {
                    case CommunicatingCommandType.cctAuth:
                        if (streamerInfo != null)
                        {
                            // Asks the relay to connect to the source with the streamer key and
                            // relay endpoint. A result of 0 clears the first audio and frame
                            // timestamps and logs the start of a relay session.
                            nResult = await RequestConnectToSRCThroughRelayAsync(streamerInfo.key, streamerInfo.relayAddress, streamerInfo.relayPort);
                            if (nResult == 0)
                            {
                                m_nFirstAudioStreamerTS = 0;
                                m_nFirstFrameStreamerTS = 0;
                                data.LogBeginSession(CONNECT_TYPE.ctRelay);
                            }
                        }
                        break;
                    case CommunicatingCommandType.cctOpenControl:
                        // The receive loop starts only once the control channel has connected.
                        // DoSingleStreamReceive keeps a second open from starting another loop.
                        DoSingleStreamReceive(ssData);
                        break;
                    case CommunicatingCommandType.cctProbe:
                        await SendRequestToRelayProbeAsync(ssData, true);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // The key is rebuilt from the address and port chosen above, and null is passed in
                // place of the connection object.
                ulong hashkey = GenConnectDataKey(strFQDN, nPort, streamerInfo == null? "" : streamerInfo.key);
                ReleaseConnectionDataDirectly(hashkey, null);
                InvokeUIThreadHandler(data, nResult);
            }
        }

        /// <summary>
        /// A command whose StreamerInfo has a non-empty uuid is handled entirely by
        /// VerifyAccountConnector. Any other command awaits GetFeatureList instead. On status 20200
        /// it initialises the source device and requests the server list; any other status is
        /// logged and reported as the result code itself. BackendVerifyStatus is shared with
        /// VerifyAccountConnector.
        /// </summary>
        private async void get_ticket_cert_from_backend(NetworkingCmdItem item)
        {
            IPPortParam<string> ippParam = item.CommandData as IPPortParam<string>;
            StreamerInfo streamerInfo = ippParam == null ? null : ippParam.objData as StreamerInfo;

            if (ippParam != null && streamerInfo != null  && !string.IsNullOrEmpty(streamerInfo.uuid))
            {
                VerifyAccountConnector(item);
                return;
            }

            BEVerifyResult result = await GetFeatureList(item);

            BackendVerifyStatus = result.StatusCode;
            if (BackendVerifyStatus == 20200)
            {
                InitSRCDevice(item);
                ST2RequestGetServersAPI(item);
            }
            else
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING,
                    String.Format("Verify SPID failed Err:{0}", BackendVerifyStatus)
                );
                InvokeUIThreadHandler(
                    new CommonConnectionData(
                        item,
                        null
                    ),
                    (int)BackendVerifyStatus
                );
            }
        }


        /// <summary>
        /// Verifies the account against the backend, stores the status and auth token in shared
        /// fields, and reports the status with the result attached as irisMsg. Any exception is
        /// reported as status 16.
        /// </summary>
        private async void VerifyAccountConnector(NetworkingCmdItem item)
        {
            BEVerifyResult result = null;

            try
            {
                // The URL is plain string concatenation of the two values with nothing inserted
                // between them, so any separator must already be part of one of them.
                Uri ClickEntryURL = new Uri(BackendServerAddress + BackendServerPort);

                // The proxy lookup only logs a warning when a direct connection is possible and
                // proxy URIs are also configured. It does not change how the request is sent.
                ProxyConfiguration availableProxy = await Windows.Networking.Connectivity.NetworkInformation.GetProxyConfigurationAsync(ClickEntryURL);
                if (availableProxy != null)
                {
                    if (availableProxy.CanConnectDirectly == true &&
                        availableProxy.ProxyUris.Count > 0)
                    {
                        App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, "WPAD issue, can connect directly w/ proxy enabled");

                    }
                }

                Task<BEVerifyResult> task = VerifyAccount(item);
                // Wait(100) returns after at most 100 ms without throwing, but Result then blocks
                // until VerifyAccount finishes. A failed task surfaces here as an
                // AggregateException, which the catch below handles.
                task.Wait(100);
                result = task.Result;
                BackendVerifyStatus = task.Result.StatusCode;
                // A 20200 status stores the returned auth token. Any other status clears
                // AUTHTOKEN, so a token from an earlier login does not remain.
                if (BackendVerifyStatus == 20200)
                {
                    AUTHTOKEN = task.Result.AuthToken;
                }
                else
                {
                    AUTHTOKEN = "";
                }
            }
            catch (Exception e)
            {
                // result is still null here when the failure happened before VerifyAccount
                // returned. irisMsg may then be null in the status-16 report.
                App.logManager.LogException(this, LogManager.LogLevel.LOG_LEVEL_WARNING, "Login backend error: ", e);
                var commonConnData = new CommonConnectionData(item, null);
                if (commonConnData != null)
                    commonConnData.irisMsg = result;
                InvokeUIThreadHandler(commonConnData, 16);
                return;
            }

            var commonConnection = new CommonConnectionData(item, null);
            if (commonConnection != null)
                commonConnection.irisMsg = result;

            // Non-success backend statuses also arrive here and are passed straight through as the
            // report status.
            InvokeUIThreadHandler(commonConnection, (int)BackendVerifyStatus);
        }
    }
}
