/*
 * Builds and sends this connect manager's outgoing traffic on its single-stream connections: the
 * authentication packet to the relay, command and control messages, and requests to close
 * individual sub-streams. It also turns queued audio buffers into timed packets for the audio
 * player and fetches a backend status document over HTTP. Each entry point finds its
 * SingleStreamConnectionData through the key from GenConnectDataKey(address, port, streamer key).
 * Each reports one result code through InvokeUIThreadHandler: 0 success, 1 bad parameters, 0x10
 * connection not found, 0x1a failed asynchronous write. A completed write of the authentication
 * packet hands off to SocketReadAuth.
 */
namespace IrisClientMetro
{
    using static IrisClientMetro.IRIS;
    using libceltWinRT;
    using MetroHelpers;
    using System;
    using System.Collections.Concurrent;
    using System.Globalization;
    using System.Text;
    using Windows.Foundation;
    using Windows.Networking;
    using Windows.Networking.Sockets;
    using Windows.Storage.Streams;

    public partial class ST2ConnectManager : ConnectManager
    {
        /// <summary>
        /// Fills a LITE_OSC_AUTH record from the streamer info, serializes it into a 2048-byte
        /// buffer and writes it as a TLV_IRISMSG frame whose message type is o.type. objData may be
        /// null, in which case the type-13 form is sent with defaults.
        /// </summary>
        private void SocketWriteAuthToRelay(SingleStreamConnectionData data)
        {
            StreamerInfo objData = data.ippParam.objData as StreamerInfo;
            byte[] array = null;
            byte[] pwdHashBuf = null;
            byte[] array3 = null;
            if (objData != null)
            {
                // The streamer's password hash is the third input to both hash variants below; it
                // stays null when there is no streamer info.
                array = objData.pwdHash;
            }
            LITE_OSC_AUTH o = new LITE_OSC_AUTH();
            // Bit 0x10 of force_auth selects message type 0x11, which carries domain, account and
            // password strings. Array.Copy copies each full UTF-8 length, so every string must fit
            // its destination field or the copy throws.
            if ((objData != null) && (objData.force_auth & 0x10) != 0)
            {
                o.type = 0x11;
                array3 = Encoding.UTF8.GetBytes(objData.osc_domain);
                Array.Copy(array3, o.osDomain, array3.Length);
                array3 = Encoding.UTF8.GetBytes(objData.osc_user);
                Array.Copy(array3, o.osAcct, array3.Length);
                Array.Copy(Encoding.UTF8.GetBytes(objData.osc_pwd), o.osPwd, Encoding.UTF8.GetByteCount(objData.osc_pwd));
                if (!string.IsNullOrEmpty(objData.osc_personalCode))
                {
                    // The personal code is sent only as a hash, truncated to the size of the
                    // personalCode field when the hash is longer.
                    pwdHashBuf = IRISUtil.ComputeHash(Encoding.UTF8.GetBytes(objData.osc_personalCode));
                    if (pwdHashBuf != null)
                    {
                        Array.Copy(pwdHashBuf, o.personalCode, Math.Min(o.personalCode.Length, pwdHashBuf.Length));
                    }
                }
            }
            else
            {
                o.type = 13; o.v2 = true;
            }
            // Share mode hashes with the share token and key; otherwise the lower-cased SPID and
            // SPIDPW are used. pwdHashBuf is reused here, overwriting any personal-code hash,
            // which has already been copied out.
            if ((objData != null) && objData.share)
            {
                pwdHashBuf = IRISUtil.AuthenticationShareHash(objData.s_token, objData.s_key, array);
            }
            else
            {
                pwdHashBuf = IRISUtil.AuthenticationHash(SPID.ToLower(), SPIDPW, array);
            }
            if (pwdHashBuf != null)
            {
                // A null hash leaves sha1_auth as the record initialized it; a longer hash is cut
                // to the field length.
                Array.Copy(pwdHashBuf, o.sha1_auth, Math.Min(o.sha1_auth.Length, pwdHashBuf.Length));
            }
            // Screen size is cast to ushort, so a value above 65535 would wrap.
            o.req_video_res.w = (ushort) App.ScreenResX;
            o.req_video_res.h = (ushort) App.ScreenResY;
            if (objData != null)
            {
                o.using_srv_res = (byte) objData.resolutionIndex;
            }
            else
            {
                o.using_srv_res = 0;
            }
            // option is set only for resolution index 0, which is also the value used when there
            // is no streamer info.
            if (o.using_srv_res == 0)
            {
                o.option = 1;
            }
            o.cli_feat_must = 0;
            o.cli_feat_opt = 0x200336;
            o.dev_id = 10;
            o.signature = 0x243e7a5b;
            // At most 0x20 (32) bytes of the UTF-8 device name are copied into the name field.
            byte[] nameBytes = Encoding.UTF8.GetBytes(networkBroker.DeviceName);
            int count = (nameBytes.Length > 0x20)? 0x20 : nameBytes.Length;
            Array.Copy(nameBytes, o.name, count);
            // The record must serialize to at most 0x800 (2048) bytes, because o.Read writes
            // o.Length bytes into this buffer.
            byte[] sendbuf = new byte[0x800];
            o.Read(sendbuf, 0, (int) o.Length);
            DataWriter write = data.dataWriter;
            // The callback captures data so that WriteCompletedHandler knows which connection the
            // finished write belongs to.
            TLVHeader.StreamWrite(data.dataWriter, sendbuf, (int) o.Length, TLVTAG.TLV_IRISMSG, (MSG_TYPE) o.type, delegate (IAsyncOperation<uint> asyncInfo, AsyncStatus status)
            {
                this.WriteCompletedHandler(asyncInfo, data);
            });
        }

        /// <summary>
        /// Checks that the command carries an IPPortParam with StreamerInfo and that the connection
        /// already exists, then passes both to SocketWriteCommandWrite. That method posts its own
        /// result, so this method posts only failures; the UI gets exactly one callback either way.
        /// </summary>
        private void SendCommandWriteConnector(NetworkingCmdItem item)
        {
            int connRes = this.CmdDataCheck(item);
            CommonConnectionData retData = null;
            if (connRes < 0)
            {
                // Any negative CmdDataCheck result is reported as the generic failure code 1.
                connRes = 1;
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, $"Parameters are not correct.");
            }
            else
            {
                IPPortParam<string> objData = item.CommandData as IPPortParam<string>;
                if (objData == null)
                {
                    connRes = 1;
                }
                else
                {
                    StreamerInfo iPParam = objData.objData as StreamerInfo;
                    if (iPParam == null)
                    {
                        connRes = 1;
                    }
                    else
                    {
                        ulong dataKey = this.GenConnectDataKey(objData.address, objData.nPort, iPParam.key);
                        CommonConnectionData commData = null;
                        bool isKeyExist = this.RetrieveConnectionDataDirectly(dataKey, out commData);
                        SingleStreamConnectionData data = commData as SingleStreamConnectionData;
                        if ((isKeyExist && (data != null)) == true)
                        {
                            this.SocketWriteCommandWrite(item, data);
                            connRes = 0;
                        }
                        else
                        {
                            // 0x10 is reported when no entry exists for the key or the entry is
                            // not a SingleStreamConnectionData.
                            connRes = 0x10;
                            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, "Command channel C2S has not been opened.");
                        }
                    }
                }
            }
            if (connRes != 0)
            {
                base.InvokeUIThreadHandler(new CommonConnectionData(item, null), connRes);
            }
        }

        /// <summary>
        /// Serializes item's cmdMsg into a 2048-byte buffer, choosing the concrete message class by
        /// plugin id and message type, and sends it as a TLV_CMD_C2S frame. When data is not
        /// supplied, the connection is looked up by key. Every path ends with one UI callback
        /// carrying res.
        /// </summary>
        private void SocketWriteCommandWrite(NetworkingCmdItem item, CommonConnectionData data = null)
        {
            int res = 1;
            byte[] array = null;
            StreamerInfo iPParam = null;
            IPPortParam<string> objData = item.CommandData as IPPortParam<string>;
            if (objData != null)
            {
                iPParam = objData.objData as StreamerInfo;
            }
            if (iPParam == null)
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, "Streamer information is null");
                res = 1;
            }
            else if (iPParam.cmdMsg == null)
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, "Command message in IPPParam is null");
                res = 1;
            }
            else
            {
                int count = 0;
                bool isKnownType = true;
                array = new byte[0x800];
                // Plugin id 0 selects desktop command types and plugin id 0x10 uses the plain
                // CommandMsg layout. Any other plugin id matches no case, leaving count at 0 and
                // isKnownType true.
                switch (iPParam.cmdMsg.pluginId)
                {
                    case 0:
                        switch (((CommandMsgType) iPParam.cmdMsg.msgType))
                        {
                            case CommandMsgType.CMD_DESKTOP_TYPE_PING:
                            {
                                CommandMsgPing cmdMsg = iPParam.cmdMsg as CommandMsgPing;
                                // If cmdMsg is not the class this type expects, count stays 0.
                                if (cmdMsg != null)
                                {
                                    count = cmdMsg.Read(array, 0, (int) cmdMsg.Length);
                                }
                                break;
                            }
                            case CommandMsgType.CMD_DESKTOP_TYPE_SET_FPS:
                            case CommandMsgType.CMD_DESKTOP_TYPE_CLIENT_INFO:
                            case CommandMsgType.CMD_DESKTOP_TYPE_CLIENT_DISCONNECT:
                            case CommandMsgType.CMD_DESKTOP_TYPE_SEND_ICON_START:
                            case CommandMsgType.CMD_DESKTOP_TYPE_SEND_ICON_STOP:
                            case CommandMsgType.CMD_DESKTOP_TYPE_PLUGIN_HOTSWAP:
                            case CommandMsgType.CMD_DESKTOP_TYPE_CLIENT_REQUEST:
                            {
                                CommandMsg msg2 = iPParam.cmdMsg as CommandMsg;
                                if (msg2 != null)
                                {
                                    count = msg2.Read(array, 0, (int) msg2.Length);
                                }
                                break;
                            }
                            case CommandMsgType.CMD_DESKTOP_TYPE_CURSOR_BLENDING:
                            {
                                CommandBMMsg cmdBMMsg = iPParam.cmdMsg as CommandBMMsg;
                                if (cmdBMMsg != null)
                                {
                                    count = cmdBMMsg.Read(array, 0, (int) cmdBMMsg.Length);
                                }
                                break;
                            }
                            // An unknown desktop type clears isKnownType, so nothing is sent and 1
                            // is reported.
                            default:
                                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, $"Convert to command data failed. Command type={iPParam.cmdMsg.msgType}");
                                res = 1;
                                isKnownType = false;
                                break;
                        }
                        break;

                    case 0x10:
                    {
                        CommandMsg msg3 = iPParam.cmdMsg as CommandMsg;
                        if (msg3 != null)
                        {
                            count = msg3.Read(array, 0, (int) msg3.Length);
                        }
                        else
                        {
                            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, $"Convert to command data failed. Command plugin={iPParam.cmdMsg.pluginId},type={iPParam.cmdMsg.msgType}");
                        }
                        break;
                    }
                }
                if (isKnownType)
                {
                    bool isDataExist = false;
                    // A null data means the caller did not look the connection up, so it is
                    // fetched here by the same key scheme.
                    if (data == null)
                    {
                        ulong dataKey = this.GenConnectDataKey(objData.address, objData.nPort, iPParam.key);
                        isDataExist = this.RetrieveConnectionDataDirectly(dataKey, out data);
                    }
                    else
                    {
                        isDataExist = true;
                    }
                    if ((isDataExist && (data != null)) == true)
                    {
                        // A stored entry of another connection class cannot be sent on and is
                        // reported as failure 1.
                        SingleStreamConnectionData commData = data as SingleStreamConnectionData;
                        if (commData == null)
                        {
                            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, $"Convert to {typeof(SingleStreamConnectionData)} failed");
                            res = 1;
                        }
                        else
                        {
                            base.SingleStreamSend(array, count, TLVTAG.TLV_CMD_C2S, commData);
                            res = 0;
                            LogManager.LogLevel logLevel = LogManager.LogLevel.LOG_LEVEL_NORMAL;
                            // Messages with msgType 1 are logged at debug level rather than
                            // normal.
                            if (iPParam.cmdMsg.msgType == 1)
                            {
                                logLevel = LogManager.LogLevel.LOG_LEVEL_DEBUG;
                            }
                            App.logManager.Log(this, logLevel, $"write command plugin={iPParam.cmdMsg.pluginId},msgtype={iPParam.cmdMsg.msgType}, ip:port={objData.address}:{objData.nPort}");
                        }
                    }
                    else
                    {
                        App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, "Fail to get connection data");
                        res = 1;
                    }
                }
            }
            array = null;
            // res reaches the UI whether or not anything was sent; item is wrapped without
            // connection data.
            base.InvokeUIThreadHandler(new CommonConnectionData(item, null), res);
        }

        /// <summary>
        /// Runs when an asynchronous DataWriter store ends. If the status is anything other than
        /// Completed, code 0x1a goes to the UI and the connection entry for the streamer key is
        /// released. A completed cctAuth write starts reading the server's authentication reply; a
        /// completed write of any other command type needs no further step.
        /// </summary>
        private void WriteCompletedHandler(IAsyncOperation<uint> asyncInfo, SingleStreamConnectionData data)
        {
            int res = 0x1a;
            string address = data.ippParam.address;
            long nPort = data.ippParam.nPort;
            if (asyncInfo.Status == AsyncStatus.Completed)
            {
                res = 0;
            }
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, $"Command {((CommunicatingCommandType)((int) data.cmdItem.CommandType)).ToString()} write status {asyncInfo.Status.ToString()} to IP:Port({address}:{nPort}), async id={asyncInfo.Id}, hash={asyncInfo.GetHashCode()}");
            if (res != 0)
            {
                if (data != null)
                {
                    base.InvokeUIThreadHandler(data, res);
                }
                StreamerInfo iPParam = data.ippParam.objData as StreamerInfo;
                if (iPParam != null)
                {
                    ulong dataKey = this.GenConnectDataKey(address, nPort, iPParam.key);
                    // Releases by key alone; the entry object is passed as null.
                    this.ReleaseConnectionDataDirectly(dataKey, null);
                }
            }
            else if (((CommunicatingCommandType) ((int) data.cmdItem.CommandType)) == CommunicatingCommandType.cctAuth)
            {
                // Reading the reply only after the auth packet is fully written keeps request and
                // response in order on the stream.
                this.SocketReadAuth(data);
            }
        }

        /// <summary>
        /// Closes one sub-stream of an open connection, chosen by the command type. UnmaskStream
        /// clears that stream's tag and returns the mask of streams still open. Only when that mask
        /// reaches 0 is receiving stopped and the whole connection entry released. The result is
        /// always posted to the UI once at the end.
        /// </summary>
        private void CloseChannelConnector(NetworkingCmdItem item)
        {
            int num = this.CmdDataCheck(item);
            CommonConnectionData retData = null;
            if (num < 0)
            {
                num = 1;
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, $"Parameters are not correct.");
            }
            else
            {
                IPPortParam<string> objData = item.CommandData as IPPortParam<string>;
                if (objData == null)
                {
                    num = 1;
                }
                else
                {
                    StreamerInfo iPParam = objData.objData as StreamerInfo;
                    if (iPParam == null)
                    {
                        num = 1;
                    }
                    else
                    {
                        ulong dataKey = this.GenConnectDataKey(objData.address, objData.nPort, iPParam.key);
                        SingleStreamConnectionData data = null;
                        CommonConnectionData conData = null;
                        bool isKeyExist = this.RetrieveConnectionDataDirectly(dataKey, out conData);
                        data = conData as SingleStreamConnectionData;
                        if (isKeyExist && (data != null))
                        {
                            // Starting at 0xff means a command type with no case below never tears
                            // the connection down.
                            uint mask = 0xff;
                            CommunicatingCommandType type = (CommunicatingCommandType) ((int) item.CommandType);
                            switch (type)
                            {
                                case CommunicatingCommandType.cctCloseControl:
                                    mask = data.UnmaskStream(TLVTAG.TLV_CONTROL);
                                    break;

                                // Video uses two tags; the mask from the second call is the one
                                // checked below. The shared media source is also dropped.
                                case CommunicatingCommandType.cctCloseVideo:
                                    mask = data.UnmaskStream(TLVTAG.TLV_VIDEO1);
                                    mask = data.UnmaskStream(TLVTAG.TLV_VIDEO2);
                                    ConnectManager.m_MediaSource = null;
                                    break;

                                // Stopping the shared audio player keeps it from waiting on a
                                // stream that will send no more data.
                                case CommunicatingCommandType.cctCloseAudio:
                                    mask = data.UnmaskStream(TLVTAG.TLV_AUDIO);
                                    if (m_Audio != null)
                                    {
                                        m_Audio.Stop();
                                    }
                                    break;

                                case CommunicatingCommandType.cctCloseReadCommand:
                                    mask = data.UnmaskStream(TLVTAG.TLV_CMD_S2C);
                                    break;

                                case CommunicatingCommandType.cctCloseWriteCommand:
                                    mask = data.UnmaskStream(TLVTAG.TLV_CMD_C2S);
                                    break;

                                case CommunicatingCommandType.cctCloseReadData:
                                    mask = data.UnmaskStream(TLVTAG.TLV_DATA_S2C);
                                    break;

                                case CommunicatingCommandType.cctCloseWriteData:
                                    mask = data.UnmaskStream(TLVTAG.TLV_DATA_C2S);
                                    break;
                            }
                            // Example: if control and video are open and cctCloseControl arrives,
                            // the mask is still nonzero and only the control tag is cleared; a
                            // later cctCloseVideo brings it to 0 and frees the connection.
                            if (mask == 0)
                            {
                                this.StopSingleStreamReceive(data);
                                this.ReleaseConnectionDataDirectly(dataKey, data);
                            }
                            // Success is reported even when other streams keep the connection
                            // alive.
                            num = 0;
                            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, $"Command {((CommunicatingCommandType) ((int) item.CommandType)).ToString()}, Close connection to {objData.address}:{objData.nPort}, key={iPParam.key}");
                        }
                        else
                        {
                            // 0x10 is reported when the connection is not found, matching the
                            // other connectors.
                            num = 0x10;
                            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, $"No {((CommunicatingCommandType) ((int) item.CommandType)).ToString()} channel could be closed.");
                        }
                    }
                }
            }
            base.InvokeUIThreadHandler(new CommonConnectionData(item, null), num);
        }

        /// <summary>
        /// Same validation and lookup as SendCommandWriteConnector, but for the control channel. On
        /// success SocketWriteControl repeats the lookup itself and posts the result; failures are
        /// posted here.
        /// </summary>
        private void SendControlConnector(NetworkingCmdItem item)
        {
            int connRes = this.CmdDataCheck(item);
            CommonConnectionData retData = null;
            if (connRes < 0)
            {
                connRes = 1;
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, $"Parameters are not correct.");
            }
            else
            {
                IPPortParam<string> objData = item.CommandData as IPPortParam<string>;
                if (objData == null)
                {
                    connRes = 1;
                }
                else
                {
                    StreamerInfo iPParam = objData.objData as StreamerInfo;
                    if (iPParam == null)
                    {
                        connRes = 1;
                    }
                    else
                    {
                        ulong dataKey = this.GenConnectDataKey(objData.address, objData.nPort, iPParam.key);
                        CommonConnectionData commData = null;
                        bool isKeyExist = this.RetrieveConnectionDataDirectly(dataKey, out commData);
                        SingleStreamConnectionData data = commData as SingleStreamConnectionData;
                        if ((isKeyExist && (data != null)) == true)
                        {
                            this.SocketWriteControl(item);
                            connRes = 0;
                        }
                        else
                        {
                            connRes = 0x10;
                            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, "Control channel has not been opened.");
                        }
                    }
                }
            }
            if (connRes != 0)
            {
                base.InvokeUIThreadHandler(new CommonConnectionData(item, null), connRes);
            }
        }

        /// <summary>
        /// Serializes the streamer's control message and sends it as a TLV_CONTROL frame on the
        /// connection found by key, then posts the result to the UI.
        /// </summary>
        private void SocketWriteControl(NetworkingCmdItem item)
        {
            int res;
            IPPortParam<string> objData = item.CommandData as IPPortParam<string>;
            if (objData == null)
            {
                res = 1;
            }
            else
            {
                StreamerInfo iPParam = objData.objData as StreamerInfo;
                if (iPParam == null)
                {
                    res = 1;
                }
                else if (iPParam.ctrlMsg == null)
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, $"Incorrect parameter for control message, ip:port={objData.address}:{objData.nPort}");
                    res = 1;
                }
                else
                {
                    ulong dataKey = this.GenConnectDataKey(objData.address, objData.nPort, iPParam.key);
                    CommonConnectionData commData = null;
                    if (this.RetrieveConnectionDataDirectly(dataKey, out commData))
                    {
                        SingleStreamConnectionData data = commData as SingleStreamConnectionData;
                        byte[] array = new byte[0x800];
                        // A fixed 12 bytes is requested from the control message; the number
                        // actually written into the buffer is what gets sent.
                        int count = iPParam.ctrlMsg.Read(array, 0, 12);
                        base.SingleStreamSend(array, count, TLVTAG.TLV_CONTROL, data);
                        res = 0;
                        App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, $"write control, ip:port={objData.address}:{objData.nPort},");
                    }
                    else
                    {
                        res = 1;
                        App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, $"write control failed, ip:port={objData.address}:{objData.nPort},");
                    }
                }
            }
            base.InvokeUIThreadHandler(new CommonConnectionData(item, null), res);
        }

        /// <summary>
        /// Video writes are delegated entirely to SendVideoToken with its second argument false.
        /// </summary>
        private void SocketWriteVideoConnector(NetworkingCmdItem item)
        {
            this.SendVideoToken(item, false);
        }

        /// <summary>
        /// Drains the connection's TLV_AUDIO queue, which holds raw buffers in a fixed order. The
        /// first 8-byte buffer is the audio format: it is applied to the shared media source and
        /// stored as irisMsg. After that, buffers come in pairs of an 8-byte header (size,
        /// timestamp) and a payload of exactly that size. Each complete packet is handed to the
        /// audio player unless it is too far from the current video timestamp.
        /// </summary>
        private void DefaultAudioHandler(NetworkingCmdItem item, object objData, int nErrCode)
        {
            SingleStreamConnectionData celtStreamData = objData as SingleStreamConnectionData;
            if (celtStreamData == null)
            {
                return;
            }
            ConcurrentQueue<byte[]> m_AudioBuffer = celtStreamData.GetStreamBuffer(TLVTAG.TLV_AUDIO);
            if (m_AudioBuffer == null)
            {
                return;
            }
            // With an empty queue there is nothing to do; the method returns without touching
            // state.
            if (m_AudioBuffer.Count != 0)
            {
                AudioParamWrapper audioParam = celtStreamData.irisMsg as AudioParamWrapper;
                byte[] buf = null;
                if (audioParam == null)
                {
                    // A first buffer that is not 8 bytes is consumed and dropped; the format stays
                    // unset, so a later call tries the next buffer as the format.
                    if (m_AudioBuffer.TryDequeue(out buf) && (buf.Length == 8))
                    {
                        audioParam = new AudioParamWrapper();
                        if (buf.Length >= 8)
                        {
                            audioParam.format.Write(buf, 0, buf.Length);
                            ConnectManager.m_MediaSource.SetAudioFormat(audioParam.format);
                            celtStreamData.irisMsg = audioParam;
                        }
                    }
                    buf = null;
                }
                else if (m_AudioBuffer.Count >= 2)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        if (m_AudioBuffer.TryDequeue(out buf) == false)
                        {
                            return;
                        }
                        // A header that is not 8 bytes, or a payload whose length differs from the
                        // header's size, is consumed without being played.
                        if ((i == 0) && (buf.Length == 8))
                        {
                            // BitConverter reads in machine byte order: size from bytes 0–3,
                            // timestamp from bytes 4–7. For example, size 160 and timestamp 5000
                            // expect a 160-byte payload next.
                            audioParam.package.size = BitConverter.ToUInt32(buf, 0);
                            audioParam.package.timestamp = BitConverter.ToUInt32(buf, 4);
                            audioParam.package.data = null;
                            m_nAudioTS = audioParam.package.timestamp;
                            // The first nonzero audio timestamp becomes the base. If that base is
                            // 5000 and a later header says 5020, m_nAudioTS becomes 20. A first
                            // timestamp of 0 leaves the base unset until a nonzero one arrives.
                            if(m_nFirstAudioStreamerTS == 0)
                            {
                                m_nFirstAudioStreamerTS = m_nAudioTS;
                            }
                            m_nAudioTS -= m_nFirstAudioStreamerTS;
                        }
                        else if ((i == 1) && (buf.Length == audioParam.package.size))
                        {
                            audioParam.package.data = new byte[buf.Length];
                            Array.Copy(buf, 0, audioParam.package.data, 0, buf.Length);
                            buf = null;
                            if (m_Audio != null)
                            {
                                // The audio position is compared with the last video position.
                                // With video at 1000, audio at 400 gives 600 and plays, while
                                // audio at 100 gives 900 and is dropped.
                                int timeDiff = (int) (m_nVideoTS - m_nAudioTS);
                                if(timeDiff < 800 && timeDiff > -800)
                                {
                                    // The player receives irisMsg, which is the same audioParam
                                    // whose package was just filled.
                                    m_Audio.OnStream(celtStreamData.cmdItem, celtStreamData.irisMsg, nErrCode);
                                }
                                else
                                {
                                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG,
                                        $"!!DROP AUDIO -- Video Timestamp:{m_nVideoTS},  Audio Timestamp:{m_nAudioTS},  Diff(V-A) = {timeDiff} ");
                                }
                                
                                // The package is cleared after each played or dropped payload so
                                // that the next header starts fresh.
                                audioParam.package.size = 0;
                                audioParam.package.timestamp = 0;
                                audioParam.package.data = null;
                            }
                            continue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends a synchronous GET on port 80 and returns the response text from SendRequest. The
        /// path combines m_strBEStatusUrl with the current culture name, such as en-US, so the
        /// document requested depends on the device's culture. The client is disposed by the using
        /// block even if SendRequest throws.
        /// </summary>
        private string getBackendStatus()
        {
            string result = "";
            using (HttpWebClient webClient = new HttpWebClient())
            {
                string countryCode = CultureInfo.CurrentCulture.ToString();
                webClient.BaseAddress = $"{m_strBEStatusUrl}/be-status/selrono2/{countryCode}/be-status.xml";
                webClient.Command = $"";
                webClient.Port = 80;
                webClient.AddHeaders("User-Agent", UserAgentVersion);
                webClient.AddHeaders("Accept", "*/*");
                webClient.AddHeaders("AcceptLanguage", SystemInfo.Language);
                webClient.AddHeaders("ContentType", "application/xml");
                webClient.Method = "GET";
                result = webClient.SendRequest();
            }
            return result;
        }
    }
}
