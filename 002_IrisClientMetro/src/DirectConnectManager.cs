/*
 * Drives a direct LAN connection through the base class's command queue: the public calls only
 * turn their arguments into queued commands, and Initialize binds each command type to one of
 * three connectors that the queue runs. Sign-in data is an IPPortParam holding a numeric IPv4
 * address, while every channel command carries an IPPortParam<string> whose StreamerInfo key,
 * together with address and port, names one shared socket in the base class's connection table.
 * StandardConnector opens that socket for the first channel and starts ReceiveChannels on it;
 * later opens only set their channel's mark on it, and CloseConnector releases it once the last
 * mark is cleared. Results reach the caller's handler through InvokeUIThreadHandler and
 * UICallback, either straight from a connector or from the read loop through ReportChannel.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Windows.Networking;
using Windows.Networking.Sockets;
using Windows.System.Threading;

namespace IrisClientMetro
{
    /// <summary>
    /// Connection to a host reached directly on the LAN. Probe and sign-in go through IPPortParam
    /// (numeric IPv4 address) and the derived class's SocketWriteProbe/SocketWriteAuth; the
    /// sign-in socket is closed once answered. The channels of the session are opened by address
    /// and port (the remote page gives audio the control port + 1): one socket per address, port
    /// and key carries them as TLV frames tagged by channel, with the payloads the relay path
    /// reads and writes on its one socket.
    /// </summary>
    public abstract class DirectConnectManager : ConnectManager
    {
        /// <summary>
        /// Size of the single scratch buffer that SendConnector allocates for each command; control
        /// messages, commands and file packets are each read into it before they are framed.
        /// </summary>
        protected const int MAX_BUFFER_SIZE = 2048;
        /// <summary>
        /// Used whenever a caller passes port 0, both for sign-in in LoginStreamer and for channels
        /// in AddChannelCommand.
        /// </summary>
        protected const int DEFAULT_PORT = 6783;

        protected abstract void SocketWriteProbe(ConnectionData data);

        protected abstract void SocketWriteAuth(ConnectionData data);

        public override void Initialize()
        {
            base.Initialize();

            // Each command type is bound with += to one connector of this class: probe, sign-in
            // and the seven opens to StandardConnector, the three sends to SendConnector, and the
            // seven closes to CloseConnector.
            connectors[(int)CommunicatingCommandType.cctProbe] += StandardConnector;
            connectors[(int)CommunicatingCommandType.cctAuth] += StandardConnector;
            connectors[(int)CommunicatingCommandType.cctOpenControl] += StandardConnector;
            connectors[(int)CommunicatingCommandType.cctOpenVideo] += StandardConnector;
            connectors[(int)CommunicatingCommandType.cctOpenAudio] += StandardConnector;
            connectors[(int)CommunicatingCommandType.cctOpenReadCommand] += StandardConnector;
            connectors[(int)CommunicatingCommandType.cctOpenWriteCommand] += StandardConnector;
            connectors[(int)CommunicatingCommandType.cctOpenReadData] += StandardConnector;
            connectors[(int)CommunicatingCommandType.cctOpenWriteData] += StandardConnector;
            connectors[(int)CommunicatingCommandType.cctSendControl] += SendConnector;
            connectors[(int)CommunicatingCommandType.cctSendWriteCommand] += SendConnector;
            connectors[(int)CommunicatingCommandType.cctSendWriteData] += SendConnector;
            connectors[(int)CommunicatingCommandType.cctCloseControl] += CloseConnector;
            connectors[(int)CommunicatingCommandType.cctCloseVideo] += CloseConnector;
            connectors[(int)CommunicatingCommandType.cctCloseAudio] += CloseConnector;
            connectors[(int)CommunicatingCommandType.cctCloseReadCommand] += CloseConnector;
            connectors[(int)CommunicatingCommandType.cctCloseWriteCommand] += CloseConnector;
            connectors[(int)CommunicatingCommandType.cctCloseReadData] += CloseConnector;
            connectors[(int)CommunicatingCommandType.cctCloseWriteData] += CloseConnector;
        }

        /// <summary>
        /// The security code and the server's share data ride in a StreamerInfo; the resolution
        /// index goes into the IPPortParam, where SocketWriteAuth reads it.
        /// </summary>
        public override async void LoginStreamer(StreamerSecurityCode ssc, string strAddress, int nPort = 0, int nResIdx = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            // The literal address is tried first, and only when it is not a dotted IPv4 string is
            // it resolved as a domain name and the result parsed, so either form ends as a numeric
            // address in addr.
            long addr = 0;
            if (!IRISUtil.IPv4StringToLong(strAddress, out addr) && !IRISUtil.IPv4StringToLong(await IRISUtil.DomainNameConvertToIP(strAddress), out addr))
            {
                // An unresolvable name is reported at once as IERR_FAIL and never queued.
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Address {0} cannot be recognized.", strAddress));
                // The handler's item is built around strAddress, so UICallback, finding no
                // message, hands the caller that same address string along with the error.
                InvokeUIThreadHandler(new ConnectionData(new NetworkingCmdItem((uint)CommunicatingCommandType.cctAuth, handler, strAddress), null, null), (int)LibErrorCode.IERR_FAIL);
                return;
            }
            StreamerInfo info = new StreamerInfo();
            CopySecurityCodeAndShare(info, ssc, objParam);
            // Port 0 becomes DEFAULT_PORT; the queued IPPortParam is what StandardConnector later
            // recognises as sign-in data.
            AddCommand(CommunicatingCommandType.cctAuth, handler, new IPPortParam(addr, nPort == 0 ? DEFAULT_PORT : nPort, info, nResIdx));
        }

        public override void OpenControlConnection(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            // Opening and closing a channel differ only in the command type; the tag that
            // ChannelTag derives from that type picks which mark on the shared socket is set or
            // cleared.
            AddChannelCommand(CommunicatingCommandType.cctOpenControl, strAddress, nPort, handler, objParam);
        }

        public override void SendControlMsg(ControlMsg msg, string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            StreamerInfo info = new StreamerInfo();
            info.ctrlMsg = msg;
            // Control messages are queued at High priority, as file sends are, while commands go
            // at Normal.
            AddChannelCommand(CommunicatingCommandType.cctSendControl, strAddress, nPort, handler, objParam, CommandPriority.High, info);
        }

        public override void CloseControlConnection(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            AddChannelCommand(CommunicatingCommandType.cctCloseControl, strAddress, nPort, handler, objParam);
        }

        public override void StartVideoStream(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            AddChannelCommand(CommunicatingCommandType.cctOpenVideo, strAddress, nPort, handler, objParam);
        }

        public override void StopVideoStream(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            AddChannelCommand(CommunicatingCommandType.cctCloseVideo, strAddress, nPort, handler, objParam);
        }

        public override void StartAudioStream(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            AddChannelCommand(CommunicatingCommandType.cctOpenAudio, strAddress, nPort, handler, objParam);
        }

        public override void StopAudioStream(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            AddChannelCommand(CommunicatingCommandType.cctCloseAudio, strAddress, nPort, handler, objParam);
        }

        public override void OpenReadCommandConnection(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            AddChannelCommand(CommunicatingCommandType.cctOpenReadCommand, strAddress, nPort, handler, objParam);
        }

        public override void CloseReadCommandConnection(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            AddChannelCommand(CommunicatingCommandType.cctCloseReadCommand, strAddress, nPort, handler, objParam);
        }

        public override void OpenWriteCommandConnection(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            AddChannelCommand(CommunicatingCommandType.cctOpenWriteCommand, strAddress, nPort, handler, objParam);
        }

        public override void CloseWriteCommandConnection(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            AddChannelCommand(CommunicatingCommandType.cctCloseWriteCommand, strAddress, nPort, handler, objParam);
        }

        public override void OpenReadDataConnection(string strIP, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            AddChannelCommand(CommunicatingCommandType.cctOpenReadData, strIP, nPort, handler, objParam);
        }

        public override void CloseReadDataConnection(string strIP, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            AddChannelCommand(CommunicatingCommandType.cctCloseReadData, strIP, nPort, handler, objParam);
        }

        public override void OpenWriteDataConnection(string strIP, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            AddChannelCommand(CommunicatingCommandType.cctOpenWriteData, strIP, nPort, handler, objParam);
        }

        public override void CloseWriteDataConnection(string strIP, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            AddChannelCommand(CommunicatingCommandType.cctCloseWriteData, strIP, nPort, handler, objParam);
        }

        public override void SendDataChannelMessage(FileInfo info, string strIP, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            // The file is prepared for packing before it is queued, so SendConnector can pull
            // packets with PackNext as soon as it takes the command.
            info.StartPackingDataPackets();
            StreamerInfo data = new StreamerInfo();
            data.fileInfo = info;
            AddChannelCommand(CommunicatingCommandType.cctSendWriteData, strIP, nPort, handler, objParam, CommandPriority.High, data);
        }

        protected override void SendCommandChannelMessage(CommandMsg msg, string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            StreamerInfo info = new StreamerInfo();
            info.cmdMsg = msg;
            AddChannelCommand(CommunicatingCommandType.cctSendWriteCommand, strAddress, nPort, handler, objParam, CommandPriority.Normal, info);
        }

        /// <summary>
        /// Accepts sign-in and probe data (IPPortParam) and channel data (IPPortParam&lt;string&gt;).
        /// </summary>
        protected int CmdDataCheck(NetworkingCmdItem item)
        {
            // Returns 0 when the data is usable, -1 when there is none and -2 when it is of
            // another type; StandardConnector only tests for a negative result.
            int nErr = 0;
            if (item.CommandData == null)
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, "No IP & port data to connect.");
                nErr = -1;
            }
            else if (!(item.CommandData is IPPortParam) && !(item.CommandData is IPPortParam<string>))
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, "Data within the command can not be converted to IP & port data.");
                nErr = -2;
            }
            return nErr;
        }

        /// <summary>
        /// Sign-in connects and writes the auth message, and the derived class reads the answer.
        /// A channel open connects the channel socket for its address, port and key when there is
        /// none yet, then marks the channel open on it.
        /// </summary>
        protected override async void StandardConnector(NetworkingCmdItem item)
        {
            if (CmdDataCheck(item) < 0)
            {
                // Both failures are reported under one error code; for channel data the cast to
                // IPPortParam yields null, so the ConnectionData carries no address data.
                InvokeUIThreadHandler(new ConnectionData(item, item.CommandData as IPPortParam, null), (int)ErrorCode.CONNECT_ERROR_CONNECTION_DATA);
                return;
            }
            IPPortParam ippParam = item.CommandData as IPPortParam;
            // Any IPPortParam is treated as sign-in or probe data; everything else that passed the
            // check is handled as channel data.
            if (ippParam != null)
            {
                StreamSocket socket = await ConnectAsync(IRISUtil.IPv4LongToString(ippParam.nAddress), ippParam.nPort);
                if (socket == null)
                {
                    InvokeUIThreadHandler(new ConnectionData(item, ippParam, null), (int)ErrorCode.CONNECT_ERROR_CONNECTION_NOT_OPEN);
                    return;
                }
                ConnectionData data = new ConnectionData(item, ippParam, socket);
                // The sign-in connection is filed under the decimal form of the numeric address,
                // the port and the command type, so a probe and a sign-in to one host get separate
                // entries; the result of the add is not used.
                TryAddConnection(data, ippParam.nAddress.ToString(), ippParam.nPort, item.CommandType);
                SocketWriteAuth(data);
                // This path returns without calling InvokeUIThreadHandler; reaching the caller's
                // handler is left to what follows SocketWriteAuth.
                return;
            }

            IPPortParam<string> channel = (IPPortParam<string>)item.CommandData;
            string strKey = ChannelKey(channel);
            int nErr = 0;
            // An existing socket for the same address, port and key is reused, so only the first
            // channel opened on it pays for a connect.
            SingleStreamConnectionData ssData = FindChannelSocket(channel);
            if (ssData == null)
            {
                StreamSocket socket = await ConnectAsync(channel.address, channel.nPort);
                if (socket == null)
                {
                    nErr = (int)ErrorCode.CONNECT_ERROR_CONNECTION_NOT_OPEN;
                }
                else
                {
                    ssData = new SingleStreamConnectionData(item, channel, socket);
                    if (!TryAddConnection(ssData, channel.address, channel.nPort, strKey))
                    {
                        // When the table refuses the entry, the new socket is disposed and the
                        // open fails with CONNECT_ERROR_CONNECTION_DATA rather than leaving a
                        // socket nobody can find.
                        ssData.Dispose();
                        ssData = null;
                        nErr = (int)ErrorCode.CONNECT_ERROR_CONNECTION_DATA;
                    }
                    else
                    {
                        // ReceiveChannels is async void and not awaited: it returns at its first
                        // pending read, and its loop then runs alongside the rest of this method.
                        ReceiveChannels(ssData);
                    }
                }
            }
            if (ssData != null)
            {
                // Each open registers its own handler and sets its channel's mark;
                // ReceiveChannels, ReportChannel, CloseConnector and the ping timer all read that
                // mark later.
                ssData.RegisterCompletedHandler(item);
                ssData.MaskStream(SingleStreamConnectionData.ChannelTag(item.CommandType));
                switch ((CommunicatingCommandType)item.CommandType)
                {
                    case CommunicatingCommandType.cctOpenVideo:
                        // The first video token asks the host to start sending frames.
                        m_nVideoFrameCount = 0;
                        VideoBufferCurrentLentgh = 0;
                        SendVideoToken(item, true);
                        break;
                    case CommunicatingCommandType.cctOpenAudio:
                        // Reopening audio restarts the player, but PlayAudio's format and header
                        // state, kept on the socket in irisMsg, is not reset here.
                        m_Audio.Restart();
                        break;
                    case CommunicatingCommandType.cctOpenWriteCommand:
                        // As on the relay, the host is asked for 30 frames a second.
                        SendSetFPSCommandChannelMessage(30, channel.address, channel.nPort, null, strKey);
                        // The ping timer starts with the write-command channel and stops by itself
                        // once that channel or its socket is gone.
                        StartPing(ssData);
                        break;
                }
            }
            // Reached on success too, with nErr 0; for channel data no message is attached, so the
            // handler receives the queued IPPortParam<string>.
            InvokeUIThreadHandler(new ConnectionData(item, item.CommandData as IPPortParam, null), nErr);
        }

        /// <summary>
        /// Writes a control message, a command or the packets of a file on the channel socket.
        /// </summary>
        async void SendConnector(NetworkingCmdItem item)
        {
            // Starts as CONNECT_ERROR_CONNECTION_DATA, which is what a missing StreamerInfo
            // reports; each later branch overwrites it.
            int nErr = (int)ErrorCode.CONNECT_ERROR_CONNECTION_DATA;
            IPPortParam<string> channel = item.CommandData as IPPortParam<string>;
            StreamerInfo info = channel == null ? null : channel.objData as StreamerInfo;
            SingleStreamConnectionData ssData = channel == null ? null : FindChannelSocket(channel);
            byte[] buffer = new byte[MAX_BUFFER_SIZE];
            if (info == null)
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, "Streamer information is null");
            }
            else if (ssData == null)
            {
                nErr = (int)ErrorCode.CONNECT_ERROR_CONNECTION_NOT_OPEN;
            }
            else if (info.ctrlMsg != null)
            {
                // A control message is read as 12 bytes into the buffer and sent with the
                // TLV_CONTROL tag; any send result that is not positive counts as a write failure.
                nErr = await SingleStreamSend(buffer, info.ctrlMsg.Read(buffer, 0, 12), TLVTAG.TLV_CONTROL, ssData) > 0 ? 0 : (int)ErrorCode.CONNECT_ERROR_SOCKET_WRITE;
            }
            else if (info.cmdMsg != null)
            {
                // A command is read whole, by its Length, and sent tagged TLV_CMD_C2S, with the
                // same positive-result test.
                nErr = await SingleStreamSend(buffer, info.cmdMsg.Read(buffer, 0, (int)info.cmdMsg.Length), TLVTAG.TLV_CMD_C2S, ssData) > 0 ? 0 : (int)ErrorCode.CONNECT_ERROR_SOCKET_WRITE;
            }
            else if (info.fileInfo != null)
            {
                // File packets are packed and sent one by one through the same buffer; here only a
                // negative send result counts as a failure, and the loop stops at the first
                // failure or once a packet's indexpkt reaches its totalpkt.
                nErr = 0;
                DataPacket packet = null;
                do
                {
                    packet = await info.fileInfo.PackNext();
                    packet.Read(buffer, 0, (int)packet.Length);
                    if (await SingleStreamSend(buffer, (int)packet.Length, TLVTAG.TLV_DATA_C2S, ssData) < 0)
                    {
                        nErr = (int)ErrorCode.CONNECT_ERROR_SOCKET_WRITE;
                    }
                }
                while (nErr == 0 && packet.indexpkt < packet.totalpkt);
            }
            ConnectionData result = new ConnectionData(item, item.CommandData as IPPortParam, null);
            // A sent file goes back to the handler itself, as the remote page takes it on a direct session.
            result.irisMsg = info == null ? null : info.fileInfo;
            // For control messages and commands irisMsg is null, so UICallback hands the handler
            // the queued IPPortParam<string> instead.
            InvokeUIThreadHandler(result, nErr);
        }

        /// <summary>
        /// Marks the channel closed; the socket is released with the last channel on it.
        /// </summary>
        void CloseConnector(NetworkingCmdItem item)
        {
            // Closing a channel whose socket is not found reports
            // CONNECT_ERROR_CONNECTION_NOT_OPEN and touches nothing else.
            int nErr = (int)ErrorCode.CONNECT_ERROR_CONNECTION_NOT_OPEN;
            IPPortParam<string> channel = item.CommandData as IPPortParam<string>;
            SingleStreamConnectionData ssData = channel == null ? null : FindChannelSocket(channel);
            if (ssData != null)
            {
                nErr = 0;
                if (item.CommandType == (uint)CommunicatingCommandType.cctCloseAudio)
                {
                    // Only an audio close stops the player, and it does so before the mark is
                    // cleared.
                    m_Audio.Stop();
                }
                // A result of 0 from UnmaskStream is taken as no channel left on the socket; only
                // then is the entry released, under the same address, port and key it was added
                // with.
                if (ssData.UnmaskStream(SingleStreamConnectionData.ChannelTag(item.CommandType)) == 0)
                {
                    ReleaseConnectionDataDirectly(GenConnectDataKey(channel.address, channel.nPort, ChannelKey(channel)), ssData);
                }
            }
            InvokeUIThreadHandler(new ConnectionData(item, item.CommandData as IPPortParam, null), nErr);
        }

        /// <summary>
        /// Reads TLV frames from a channel socket until it closes: S2C commands and data go through
        /// the relay path's handlers, audio to the player, whole video frames to the media
        /// source, each answered with the next video token. When the socket is lost while still
        /// registered, the open channels are told so and it is released.
        /// </summary>
        async void ReceiveChannels(SingleStreamConnectionData ssData)
        {
            // Video payloads collect here until VideoFrameReceived reports a complete frame; the
            // stream is emptied, not replaced, after each frame.
            MemoryStream frame = new MemoryStream();
            // The socket's statistics start counting when reading starts; the periodic ping sends
            // them.
            ssData.BenchmarkStatistics.Start();
            try
            {
                Tuple<TLVTAG, byte[]> tlv;
                // A null result from SingleStreamRead ends the loop just as a thrown read does,
                // and both fall through to the cleanup below.
                while ((tlv = await SingleStreamRead(ssData)) != null)
                {
                    TLVTAG tag = tlv.Item1;
                    byte[] payload = tlv.Item2;
                    // A payload whose channel is not marked open falls through every branch and is
                    // dropped without notice.
                    if (tag == TLVTAG.TLV_CMD_S2C && ssData.IsStreamOpened(tag))
                    {
                        ReadCommand(ssData, payload);
                    }
                    else if (tag == TLVTAG.TLV_AUDIO && ssData.IsStreamOpened(tag))
                    {
                        PlayAudio(ssData, payload);
                    }
                    else if (tag == TLVTAG.TLV_DATA_S2C && ssData.IsStreamOpened(tag))
                    {
                        // Server data is queued on the channel's stream buffer before
                        // ProcessDataStream works through it.
                        ssData.GetStreamBuffer(tag).Enqueue(payload);
                        ProcessDataStream(ssData.cmdItem, ssData);
                    }
                    else if ((tag == TLVTAG.TLV_VIDEO1 || tag == TLVTAG.TLV_VIDEO2) && ssData.IsStreamOpened(TLVTAG.TLV_VIDEO1))
                    {
                        // Both video tags are accepted while the TLV_VIDEO1 mark is set, and their
                        // payloads join one frame.
                        frame.Write(payload, 0, payload.Length);
                        if (VideoFrameReceived(ssData, payload))
                        {
                            byte[] pkt = frame.ToArray();
                            frame.SetLength(0);
                            if (m_MediaSource != null)
                            {
                                // With AV sync on, bytes 4 to 7 of the assembled frame, read in
                                // the machine's byte order, give the timestamp; otherwise 0 is
                                // passed.
                                m_MediaSource.PushVideoData(pkt, EnableAVSync ? BitConverter.ToUInt32(pkt, 4) : 0u, 0UL);
                            }
                            // The next token is sent for every whole frame, whether or not a media
                            // source took it.
                            SendVideoToken(ssData.cmdItem, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.logManager.LogException(this, LogManager.LogLevel.LOG_LEVEL_WARNING, "Channel socket read failed", ex);
            }
            // The key is rebuilt from the socket's own channel data, the same way
            // AddChannelCommand and FindChannelSocket build it.
            ulong nKey = GenConnectDataKey(ssData.ippParam.address, ssData.ippParam.nPort, ChannelKey(ssData.ippParam));
            CommonConnectionData registered = null;
            // Only the instance still filed under the key is reported and released, so a socket
            // that is no longer filed there ends without any reports.
            if (RetrieveConnectionDataDirectly(nKey, out registered) && registered == ssData)
            {
                // The loss goes to the video handler when video is open, and otherwise to the
                // control handler when control is open; the other channels on the socket get no
                // report.
                if (!ReportChannel(ssData, TLVTAG.TLV_VIDEO1, CommunicatingCommandType.cctOpenVideo, null, (int)ErrorCode.CONNECT_ERROR_CONNECTION_NOT_OPEN))
                {
                    ReportChannel(ssData, TLVTAG.TLV_CONTROL, CommunicatingCommandType.cctOpenControl, null, (int)ErrorCode.CONNECT_ERROR_CONNECTION_NOT_OPEN);
                }
                ReleaseConnectionDataDirectly(nKey, ssData);
            }
        }

        /// <summary>
        /// The audio channel carries the 8-byte format block first, then each frame as an 8-byte
        /// header (size, timestamp) followed by its payload.
        /// </summary>
        void PlayAudio(SingleStreamConnectionData ssData, byte[] payload)
        {
            // Audio state lives in the socket's irisMsg: null until the format block arrives, then
            // an AudioParamWrapper whose package size tells a header (size 0) from a payload (size
            // non-zero).
            AudioParamWrapper audio = ssData.irisMsg as AudioParamWrapper;
            if (audio == null)
            {
                // Without a media source, or when the first payload is not 8 bytes, the payload is
                // dropped and the state stays null, so the next 8-byte payload is again taken as
                // the format.
                if (payload.Length == 8 && m_MediaSource != null)
                {
                    audio = new AudioParamWrapper();
                    audio.format.Write(payload, 0, payload.Length);
                    m_MediaSource.SetAudioFormat(audio.format);
                    ssData.irisMsg = audio;
                }
            }
            else if (audio.package.size == 0 && payload.Length == 8)
            {
                // For example, a header announcing 320 bytes lets the next payload play only if it
                // is exactly 320 bytes long.
                audio.package.size = BitConverter.ToUInt32(payload, 0);
                audio.package.timestamp = BitConverter.ToUInt32(payload, 4);
            }
            else
            {
                // A payload of another size than its header announced is dropped.
                if (payload.Length == audio.package.size)
                {
                    audio.package.data = payload;
                    m_Audio.OnStream(ssData.cmdItem, audio, 0);
                }
                // Played or dropped, the package is cleared, so the payload after this one is read
                // as a header.
                audio.package.size = 0;
                audio.package.timestamp = 0;
                audio.package.data = null;
            }
        }

        /// <summary>
        /// Once the write-command channel is open a ping with the socket's statistics goes out
        /// every second; the timer ends with the channel or the socket.
        /// </summary>
        void StartPing(SingleStreamConnectionData ssData)
        {
            // The timer fires on the thread pool every second, apart from the read loop.
            ThreadPoolTimer.CreatePeriodicTimer(timer =>
            {
                // The timer stops when the socket filed under the channel's key is no longer this
                // instance, or when the TLV_CMD_C2S mark has been cleared.
                if (FindChannelSocket(ssData.ippParam) != ssData || !ssData.IsStreamOpened(TLVTAG.TLV_CMD_C2S))
                {
                    timer.Cancel();
                    return;
                }
                SendABWPingCommandChannelMessage(ssData);
            }, TimeSpan.FromSeconds(1));
        }

        /// <summary>
        /// A command or file read by the shared handlers goes to the handler of its channel.
        /// </summary>
        protected override void InvokeHandler(SingleStreamConnectionData ssData, TLVTAG tag, int nErrCode, object objData)
        {
            // TLV_DATA_S2C results are reported as cctReadData and every other tag as cctCmdData,
            // each to the handler registered for that tag.
            ReportChannel(ssData, tag, tag == TLVTAG.TLV_DATA_S2C ? CommunicatingCommandType.cctReadData : CommunicatingCommandType.cctCmdData, objData, nErrCode);
        }

        /// <summary>
        /// Hands objData to the handler that opened the channel; false when it is not open.
        /// </summary>
        bool ReportChannel(SingleStreamConnectionData ssData, TLVTAG tag, CommunicatingCommandType type, object objData, int nErr)
        {
            // ComplatedHandlers is indexed by TLVTagToIndex of the tag; a missing array, a cleared
            // mark or an empty slot all yield false.
            CommunicatingCompletedHandler[] handlers = ssData.ComplatedHandlers;
            if (handlers == null || !ssData.IsStreamOpened(tag) || handlers[ssData.TLVTagToIndex(tag)] == null)
            {
                return false;
            }
            // The report gets a new command item holding the channel's handler and its
            // IPPortParam<string>, so when objData is null the handler receives that channel data
            // instead.
            ConnectionData data = new ConnectionData(new NetworkingCmdItem((uint)type, handlers[ssData.TLVTagToIndex(tag)], ssData.ippParam), null, null);
            data.irisMsg = objData;
            InvokeUIThreadHandler(data, nErr);
            return true;
        }

        /// <summary>
        /// Hands the result to the handler with the message read back (the auth or probe answer,
        /// a received command), or the command data when there is none. Every result is handed
        /// over as a ConnectionData, the only kind ST2DirectConnectManager.UICallback passes on.
        /// </summary>
        protected override void UICallback(CommonConnectionData data, int nErrCode)
        {
            if (data == null || data.cmdItem == null || data.cmdItem.completedHandler == null)
            {
                return;
            }
            // irisMsg wins when it is set; otherwise the command's own data is passed, such as the
            // address string of a failed name lookup or a channel's IPPortParam<string>.
            data.cmdItem.completedHandler(data.cmdItem, data.irisMsg != null ? data.irisMsg : data.cmdItem.CommandData, nErrCode);
        }

        /// <summary>
        /// A message to send comes in info, filled before the command is queued: the worker may take
        /// the command at once.
        /// </summary>
        void AddChannelCommand(CommunicatingCommandType type, string strAddress, int nPort, CommunicatingCompletedHandler handler, object objParam, CommandPriority priority = CommandPriority.Normal, StreamerInfo info = null)
        {
            // Port 0 means DEFAULT_PORT, so a channel opened with 0 and one opened with 6783 name
            // the same socket.
            if (nPort == 0) nPort = DEFAULT_PORT;
            info = info ?? new StreamerInfo();
            // The key comes from objParam only when that is a string; any other objParam, or none,
            // gives a null key, and all such channels to one address and port share one socket.
            info.key = objParam as string;
            info.relayAddress = strAddress;
            info.relayPort = nPort.ToString();
            AddCommand(type, handler, new IPPortParam<string>(strAddress, nPort, info), priority);
        }

        SingleStreamConnectionData FindChannelSocket(IPPortParam<string> channel)
        {
            CommonConnectionData data = null;
            // The lookup's result is ignored: data stays null when nothing is filed, and an entry
            // of another kind also gives null through the cast.
            RetrieveConnectionDataDirectly(GenConnectDataKey(channel.address, channel.nPort, ChannelKey(channel)), out data);
            return data as SingleStreamConnectionData;
        }

        static string ChannelKey(IPPortParam<string> channel)
        {
            StreamerInfo info = channel.objData as StreamerInfo;
            // A null key is still a key: it is what channels opened without a string objParam are
            // filed under.
            return info == null ? null : info.key;
        }

        /// <summary>
        /// Connects a plain socket, giving up after SOCKET_CONNECT_TIMEOUT; null when it fails.
        /// </summary>
        async Task<StreamSocket> ConnectAsync(string strAddress, int nPort)
        {
            StreamSocket socket = new StreamSocket();
            // Keep-alive is on and NoDelay turns off Nagle's coalescing, so small writes such as
            // control messages and video tokens are sent without waiting.
            socket.Control.KeepAlive = true;
            socket.Control.NoDelay = true;
            CancellationTokenSource cts = new CancellationTokenSource();
            // The timeout cancels the connect through the token; the cancellation surfaces as an
            // exception and ends in the same catch as a refused connect.
            cts.CancelAfter(SOCKET_CONNECT_TIMEOUT);
            try
            {
                await socket.ConnectAsync(new HostName(strAddress), nPort.ToString(), SocketProtectionLevel.PlainSocket).AsTask(cts.Token);
                return socket;
            }
            catch (Exception ex)
            {
                App.logManager.LogException(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Connect to {0}:{1} failed", strAddress, nPort), ex);
                // A failed socket is disposed here, so callers only need to test for null.
                socket.Dispose();
                return null;
            }
        }
    }
}
