using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Net.NetworkInformation;
using Windows.Security.Cryptography;
using Windows.Security.Cryptography.Core;
using Windows.System.Threading;
using Windows.Storage;
using Windows.Media.Core;
using Windows.Graphics.Display;
using Windows.Media;

namespace IrisClientMetro
{
    public partial class ST2ConnectManager : ConnectManager
    {
        private void InvokeVideoConnectionLostHandler(SingleStreamConnectionData data)
        {
            NetworkingCmdItem cmdItem = new NetworkingCmdItem(0, null, null);
            // With no handler table, no connection-lost notification is raised. Error code 16 is
            // the same value used for a channel that has not been opened.
            if (data.ComplatedHandlers != null)
            {
                cmdItem.completedHandler = data.ComplatedHandlers[data.TLVTagToIndex(TLVTAG.TLV_VIDEO1)];
                InvokeUIThreadHandler(new SingleStreamConnectionData(cmdItem, null, null), 16);
            }
        }

        /// <summary>
        /// Builds a fresh connection data object for the UI thread. It takes the tag's own handler
        /// when that stream is open, and otherwise falls back to the command's handler.
        /// </summary>
        protected override void InvokeHandler(SingleStreamConnectionData ssData, TLVTAG tag, int nErrCode, object objData)
        {
            SingleStreamConnectionData data = new SingleStreamConnectionData(new NetworkingCmdItem(), null, null);
            int index = ssData.TLVTagToIndex(tag);
            if (ssData.IsStreamOpened(tag))
            {
                data.cmdItem.completedHandler = ssData.ComplatedHandlers[index];
            }
            else
            {
                data.cmdItem.completedHandler = ssData.cmdItem.completedHandler;
            }

            switch (tag)
            {
                case TLVTAG.TLV_VIDEO1:
                case TLVTAG.TLV_VIDEO2:
                    data.cmdItem.CommandType = (uint)CommunicatingCommandType.cctVideoData;
                    data.objTag = objData;
                    break;
                case TLVTAG.TLV_CMD_S2C:
                    data.cmdItem.CommandType = (uint)CommunicatingCommandType.cctCmdData;
                    data.irisMsg = objData;
                    break;
                case TLVTAG.TLV_DATA_S2C:
                    data.cmdItem.CommandType = (uint)CommunicatingCommandType.cctReadData;
                    data.cmdItem.CommandData = objData;
                    break;
                default:
                    // Tag 0 passes on the command that owns the connection (the auth result).
                    // Any other unknown tag reaches the UI with no command type set.
                    if (tag == 0)
                    {
                        data.cmdItem.CommandType = ssData.cmdItem.CommandType;
                        data.cmdItem.CommandData = ssData.ippParam;
                    }
                    break;
            }

            InvokeUIThreadHandler(data, nErrCode);
        }

#if LEFT_OUT
        /// <summary>
        /// Queries the streamer version over the ping server, then does a reverse lookup on the
        /// reported IPv4 address and falls back to the IPv6 address. It returns null if the ping
        /// server is missing or nothing resolves.
        /// </summary>
        private async Task<string> GetDomainName(string strIP)
        {
            string strResult = null;
            Task<NetworkServerPacket> snmpTask = null;
            Task<string> ipv4Task = null;
            Task<string> ipv6Task = null;
            // Every path, including a caught exception, leaves the loop after a single attempt.
            while (true)
            {
                try
                {
                    Task<int> pingTask = null;
                    // The ping server reference is read under the lock, so it is not swapped
                    // between the two queries.
                    lock (this)
                    {
                        if (this.pingNetworkServer != null)
                        {
                            pingTask = this.pingNetworkServer.QueryAsync(NetworkServerOpcode.REMOTE_DISPLAY_STREAMER_GET_VER);
                            snmpTask = this.pingNetworkServer.GetResponseAsync(NetworkServerOpcode.REMOTE_DISPLAY_STREAMER_GET_VER, DEFAULT_TIMEOUT_MS, strIP, (int)SNMP.SNMP_PORT);
                        }
                    }
                    if (pingTask == null || snmpTask == null)
                    {
                        break;
                    }
                    await pingTask;
                    await snmpTask;

                    if (snmpTask.IsCompleted)
                    {
                        StreamerInfo info = null;
                        NetworkServerPacket packet = snmpTask.Result;
                        if (packet != null)
                        {
                            info = packet.Data as StreamerInfo;
                        }
                        if (info != null)
                        {
                            ipv4Task = DNSUtility.GetHostByAddress(info.strIPv4);
                            ipv6Task = DNSUtility.GetHostByAddress(info.strIPv6);
                            await ipv4Task;
                            await ipv6Task;
                            if (ipv4Task.IsCompleted && !string.IsNullOrEmpty(ipv4Task.Result))
                            {
                                strResult = ipv4Task.Result;
                            }
                            else if (ipv6Task.IsCompleted && !string.IsNullOrEmpty(ipv6Task.Result))
                            {
                                strResult = ipv6Task.Result;
                            }
                        }
                        else
                        {
                            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Query DNS info failed, ip={0}", strIP));
                        }
                    }
                    break;
                }
                catch (Exception e)
                {
                    EnterOrLeaveGetDomainNamePingScope(strIP, false);
                    string strMsg = string.Format("Get DNS name failed, HResult:{0:x8}, {1}.snmpTask={2},ipv4Task={3},ipv6Task={4}",
                        e.HResult, e.Message, snmpTask, ipv4Task, ipv6Task);
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, strMsg);
                    // An unreachable host is rethrown to the caller.
                    // Other errors end the query with a null result.
                    if (e.HResult == (int)SocketError.HostUnreachable)
                    {
                        throw e;
                    }
                    break;
                }
            }
            return strResult;
        }
#endif

        /// <summary>
        /// A port of 0 selects SINGLE_STREAM_PORT. objParam is used as the channel key only when it
        /// is a string; otherwise the key is null.
        /// </summary>
        public override void OpenReadDataConnection(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            if (nPort == 0)
            {
                nPort = ST2ConnectManager.SINGLE_STREAM_PORT;
            }
            StreamerInfo info = new StreamerInfo();
            if (objParam != null)
            {
                info.key = objParam as string;
            }
            info.relayAddress = strAddress;
            info.relayPort = nPort.ToString();

            var param = new IPPortParam<string>(strAddress, nPort, info);
            AddCommand(CommunicatingCommandType.cctOpenReadData, handler, param);
        }

        public override void CloseReadDataConnection(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            if (nPort == 0)
            {
                nPort = ST2ConnectManager.SINGLE_STREAM_PORT;
            }
            StreamerInfo info = new StreamerInfo();
            if (objParam != null)
            {
                info.key = objParam as string;
            }
            info.relayAddress = strAddress;
            info.relayPort = nPort.ToString();

            var param = new IPPortParam<string>(strAddress, nPort, info);
            AddCommand(CommunicatingCommandType.cctCloseReadData, handler, param);
        }

        public override void OpenWriteDataConnection(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            if (nPort == 0)
            {
                nPort = ST2ConnectManager.SINGLE_STREAM_PORT;
            }
            StreamerInfo info = new StreamerInfo();
            if (objParam != null)
            {
                info.key = objParam as string;
            }
            info.relayAddress = strAddress;
            info.relayPort = nPort.ToString();

            var param = new IPPortParam<string>(strAddress, nPort, info);
            AddCommand(CommunicatingCommandType.cctOpenWriteData, handler, param);
        }

        public override void CloseWriteDataConnection(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            if (nPort == 0)
            {
                nPort = ST2ConnectManager.SINGLE_STREAM_PORT;
            }
            StreamerInfo info = new StreamerInfo();
            if (objParam != null)
            {
                info.key = objParam as string;
            }
            info.relayAddress = strAddress;
            info.relayPort = nPort.ToString();

            var param = new IPPortParam<string>(strAddress, nPort, info);
            AddCommand(CommunicatingCommandType.cctCloseWriteData, handler, param);
        }

        public override void SendDataChannelMessage(FileInfo info, string strIP, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            SendDataChannelMessage(info, true, strIP, nPort, handler, objParam);
        }

        /// <summary>
        /// bRestart resets the file's packet packing before the send is queued. The send is queued
        /// at high priority, ahead of normal commands.
        /// </summary>
        void SendDataChannelMessage(FileInfo info, bool bRestart, string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            if (nPort == 0)
            {
                nPort = ST2ConnectManager.SINGLE_STREAM_PORT;
            }
            StreamerInfo sinfo = new StreamerInfo();
            if (objParam != null)
            {
                sinfo.key = objParam as string;
            }
            sinfo.relayAddress = strAddress;
            sinfo.relayPort = nPort.ToString();
            sinfo.fileInfo = info;
            var param = new IPPortParam<string>(sinfo.relayAddress, nPort, sinfo);
            if (bRestart)
            {
                info.StartPackingDataPackets();
            }
            AddCommand(CommunicatingCommandType.cctSendWriteData, handler, param, CommandPriority.High);
        }

#if LEFT_OUT
        async void DefaultDataHandler(NetworkingCmdItem item, object objData, int nErr)
        {
            if (item != null)
            {
                IPPortParam<string> param = item.CommandData as IPPortParam<string>;
                StreamerInfo info = param.objData as StreamerInfo;
                SingleStreamConnectionData data = new SingleStreamConnectionData(item, IPPortParam<string>.CopyParam(param), null);

                if (objData != null)
                {
                    uint nSizeProccssed = 0;
                    DataPacket pkt = objData as DataPacket;
                    if (pkt != null)
                    {
                        // ProcessData runs only when the wait returns 0, yet the lock is released
                        // in every case, so a non-zero result must still count as holding it.
                        int nProcessRet = await WriteLock.WaitAsync();
                        if (nProcessRet == 0)
                            nSizeProccssed = (uint)await ProcessData(pkt, item, data);
                        WriteLock.Release();
                        data.BytesProcessed = nSizeProccssed;
                    }
                }
            }
        }

        async Task<int> ProcessData(DataPacket packet, NetworkingCmdItem item, SingleStreamConnectionData data)
        {
            uint nSize = 0;
            // The header buffer holds the TLV bytes followed by two extra bytes: the tag, then a
            // function id that is always 0. A 4-byte TLV therefore yields a 6-byte header.
            byte[] head = new byte[packet.tlv.Length + 2];
            packet.tlv.Read(head, 0, (int)packet.tlv.Length);
            head[packet.tlv.Length] = packet.tlv.tag;//tag
            head[packet.tlv.Length + 1] = 0;//funcid

            nSize = await data.SocketWrite(head, head.Length);
            // If the header write reports zero bytes, the payload is skipped and 0 is returned, so
            // nothing from this packet counts as processed.
            if (nSize == 0)
            {
                return 0;
            }
            uint nPayloadSize = (uint)(packet.sizeTotal - packet.sizeProccssed);
            if (packet.buf != null)
            {
                // The command id is sent as a prefix to the in-memory buffer in one write. The
                // stream path below makes separate writes instead.
                byte[] bufCmd = new byte[data.cmdItem.CommandID.Length + packet.buf.Length];
                Array.Copy(data.cmdItem.CommandID, bufCmd, data.cmdItem.CommandID.Length);
                Array.Copy(packet.buf, 0, bufCmd, data.cmdItem.CommandID.Length, packet.buf.Length);

                nSize += await data.SocketWrite(bufCmd, bufCmd.Length);
            }
            else if (packet.stream != null)
            {
                byte[] cmdid = data.cmdItem.CommandID;

                nSize += await data.SocketWrite(cmdid, cmdid.Length);
                nSize += await data.SocketWrite(packet.stream, packet.stream.Length);

                // The first chunk written was packet.stream. The rest of the payload is pulled in
                // slices of at most PAYLOAD_SIZE_THRESHOLD until nothing is left or GetRef returns
                // null.
                int nLeft = (int)(nPayloadSize - packet.stream.Length);
                while (nLeft > 0)
                {
                    uint nRef = 0;
                    byte[] buffer = packet.GetRef((uint)Math.Min(nLeft, DataPacket.PAYLOAD_SIZE_THRESHOLD), ref nRef);
                    if (buffer != null)
                    {
                        nLeft -= buffer.Length;
                        nSize += await data.SocketWrite(buffer, buffer.Length);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            // The return value excludes the header and command id bytes, so it counts payload
            // only. With no socket the count is doubled, so callers see a different figure on that
            // path.
            return (int)(nSize - head.Length - data.cmdItem.CommandID.Length) * (data.socket == null ? 2 : 1);
        }
#endif

        /// <summary>
        /// The result codes are 1 for bad parameters and 16 for a data channel that is not open.
        /// The completion handler is invoked here only on failure; on success SocketWriteDataWrite
        /// reports instead.
        /// </summary>
        void SendDataWriteConnector(NetworkingCmdItem item)
        {
            int nResult = CmdDataCheck(item);
            CommonConnectionData data = null;

            if (nResult < 0)
            {
                nResult = 1;
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Parameters are not correct."));
            }
            else
            {
                IPPortParam<string> param = item.CommandData as IPPortParam<string>;
                if (param == null)
                {
                    nResult = 1;
                }
                else
                {
                    StreamerInfo info = param.objData as StreamerInfo;
                    if (info == null)
                    {
                        nResult = 1;
                    }
                    else
                    {
                        // The connection is looked up by address, port and key, so the same key
                        // must be used as when the channel was opened.
                        ulong ulKey = GenConnectDataKey(param.address, param.nPort, info.key);
                        bool bGet = RetrieveConnectionDataDirectly(ulKey, out data);
                        SingleStreamConnectionData ssData = data as SingleStreamConnectionData;
                        if (bGet && ssData != null)
                        {
                            PacketDistribute(ssData, item);
                            nResult = 0;
                        }
                        else
                        {
                            nResult = 16;
                            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Data channel C2S has not been opened.{0}:{1} key {2}", param.address, param.nPort, info.key));
                        }
                    }
                }
            }

            if (nResult != 0)
            {
                InvokeUIThreadHandler(new CommonConnectionData(item), nResult);
            }
        }

#if LEFT_OUT
        async void SocketWriteDataWrite(SingleStreamConnectionData data, NetworkingCmdItem item)
        {
            IPPortParam<string> param = item.CommandData as IPPortParam<string>;
            int nErr = 0;
            #region Channel operation
            if (item.CommandType == (uint)CommunicatingCommandType.cctOpenWriteData)
            {
                data.CreateStream(TLVTAG.TLV_DATA_C2S);
                InvokeUIThreadHandler(data, 0);
            }
            else if (item.CommandType == (uint)CommunicatingCommandType.cctSendWriteData)
            {
                bool bInvoke = false;

                // Sends queued packets one after another until a packet needs the handler now or
                // an error occurs. If nothing is queued, success is reported at once.
                DataPacket packet = data.GetDataPacket(item.completedHandler);
                if (packet != null)
                {
                    while (packet != null)
                    {
                        uint nSizeProccssed = (uint)await SocketWriteDataWrite(data, packet);
                        nErr = CmdDataCheck(item);
                        packet.ProcessedData(nSizeProccssed, nErr);
                        data.BytesProcessed = nSizeProccssed;
                        bInvoke = NeedInvokeHandlerNow(item, packet, nSizeProccssed, nErr);
                        if (bInvoke || nErr != 0)
                        {
                            break;
                        }
                        // The packet-start flag is cleared after the first packet, so only the
                        // first one is marked as the start.
                        packet.CleanFlag(DataPacket.DataPacketFlagType.DATA_PACKET_FLAG_PACKET_START);
                        packet = data.GetDataPacket(item.completedHandler);
                    }
                    if (bInvoke || nErr != 0)
                    {
                        InvokeUIThreadHandler(data, nErr);
                    }
                }
                else
                {
                    InvokeUIThreadHandler(data, 0);
                }
            }
            else
            #endregion
            {
                // Any other command type, such as open-read or close, is delegated to the
                // connector list, and its result is reported as is.
                nErr = _connectorList.DoSocketCommand(item, data);
                InvokeUIThreadHandler(data, nErr);
            }
        }

        async Task<int> SocketWriteDataWrite(SingleStreamConnectionData ssData, DataPacket packet)
        {
            uint nSizeProccssed = (uint)await ProcessData(packet, ssData.cmdItem, ssData);
            return (int)nSizeProccssed;
        }
#endif

        private void ResetMediaSource()
        {
            // The old source is disposed before it is replaced, so only one media source holds the
            // stream at a time.
            if (ConnectManager.m_MediaSource != null)
            {
                ConnectManager.m_MediaSource.Dispose();
            }
            ConnectManager.m_MediaSource = new AVMediaStreamSource(this);
        }
    }
}
