using System;
using System.Threading.Tasks;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Networking.Sockets;
using Windows.Storage.Streams;
using Windows.Networking;
using Windows.Foundation;
using Windows.Security.Cryptography.Core;
using Windows.Security.Cryptography;
using Windows.UI.Core;
using Windows.System.Threading;
using Windows.UI.Xaml;
using Windows.Web.Http;
using Windows.Web.Http.Headers;
using MetroHelpers;
using Windows.System;
using Windows.Security.Authentication.Web;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace IrisClientMetro
{
    public partial class ST2ConnectManager : ConnectManager
    {
        public override void StartAudioStream(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            if (nPort == 0) nPort = SINGLE_STREAM_PORT;
            StreamerInfo objData = new StreamerInfo();
            if (objParam != null) objData.key = objParam as string;
            objData.relayAddress = strAddress;
            objData.relayPort = nPort.ToString();
            IPPortParam<string> ippdata = new IPPortParam<string>(strAddress, nPort, objData);
            AddCommand(CommunicatingCommandType.cctOpenAudio, handler, ippdata);
        }
        public override void StopAudioStream(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            if (nPort == 0) nPort = SINGLE_STREAM_PORT;
            StreamerInfo objData = new StreamerInfo();
            if (objParam != null) objData.key = objParam as string;
            objData.relayAddress = strAddress;
            objData.relayPort = nPort.ToString();
            IPPortParam<string> ippdata = new IPPortParam<string>(strAddress, nPort, objData);
            AddCommand(CommunicatingCommandType.cctCloseAudio, handler, ippdata);
        }
        public override void OpenReadCommandConnection(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            if (nPort == 0) nPort = SINGLE_STREAM_PORT;
            StreamerInfo objData = new StreamerInfo();
            if (objParam != null) objData.key = objParam as string;
            objData.relayAddress = strAddress;
            objData.relayPort = nPort.ToString();
            IPPortParam<string> ippdata = new IPPortParam<string>(strAddress, nPort, objData);
            AddCommand(CommunicatingCommandType.cctOpenReadCommand, handler, ippdata);
        }
        public override void CloseReadCommandConnection(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            if (nPort == 0) nPort = SINGLE_STREAM_PORT;
            StreamerInfo objData = new StreamerInfo();
            if (objParam != null) objData.key = objParam as string;
            objData.relayAddress = strAddress;
            objData.relayPort = nPort.ToString();
            IPPortParam<string> ippdata = new IPPortParam<string>(strAddress, nPort, objData);
            AddCommand(CommunicatingCommandType.cctCloseReadCommand, handler, ippdata);
        }
        public override void OpenWriteCommandConnection(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            if (nPort == 0) nPort = SINGLE_STREAM_PORT;
            StreamerInfo objData = new StreamerInfo();
            if (objParam != null) objData.key = objParam as string;
            objData.relayAddress = strAddress;
            objData.relayPort = nPort.ToString();
            IPPortParam<string> ippdata = new IPPortParam<string>(strAddress, nPort, objData);
            AddCommand(CommunicatingCommandType.cctOpenWriteCommand, handler, ippdata);
        }
        public override void CloseWriteCommandConnection(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            if (nPort == 0) nPort = SINGLE_STREAM_PORT;
            StreamerInfo objData = new StreamerInfo();
            if (objParam != null) objData.key = objParam as string;
            objData.relayAddress = strAddress;
            objData.relayPort = nPort.ToString();
            IPPortParam<string> ippdata = new IPPortParam<string>(strAddress, nPort, objData);
            AddCommand(CommunicatingCommandType.cctCloseWriteCommand, handler, ippdata);
        }
        public override void Dump()
        {
            const LogManager.LogLevel level = LogManager.LogLevel.LOG_LEVEL_DEBUG;
            KeyValuePair<UInt64, CommonConnectionData>[] arrayData = this.dictionaryConnectionData.ToArray();
            App.logManager.Log(this, level, string.Format("Current connection count in {0}={1}",
                this.ToString().Substring(this.ToString().IndexOf('.') + 1), arrayData.Length));
            for (int idx = 0; idx < arrayData.Length; idx++)
            {
                var connectionData = arrayData[idx].Value as SingleStreamConnectionData;
                if (null == connectionData)
                {
                    App.logManager.Log(this, level, string.Format("key={0}, value=null", arrayData[idx].Key));
                    continue;
                }

                IPPortParam<string> ippParam = connectionData.cmdItem.CommandData as IPPortParam<string>;
                StreamerInfo info = ippParam.objData as StreamerInfo;
                App.logManager.Log(this, level, string.Format("key={0},command={5},IP:Port={1}:{2},key={3},uuid={4}", arrayData[idx].Key, ippParam.address, ippParam.nPort, info.key, info.uuid, ((CommunicatingCommandType)connectionData.cmdItem.CommandType).ToString()));
            }
        }
#region ABW & Ping

#endregion

#region Query frames routine
        public void RequireVideoFrame(string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            if (nPort == 0) nPort = SINGLE_STREAM_PORT;
            StreamerInfo objData = new StreamerInfo();
            if (objParam != null) objData.key = objParam as string;
            objData.relayAddress = strAddress;
            objData.relayPort = nPort.ToString();
            IPPortParam<string> ippdata = new IPPortParam<string>(strAddress, nPort, objData);
            AddCommand(CommunicatingCommandType.cctRequireVideoFrame, handler, ippdata, CommandPriority.High);
        }
#endregion

        protected override void SendCommandChannelMessage(CommandMsg msg, string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
        {
            if (nPort == 0)
                nPort = SINGLE_STREAM_PORT;

            StreamerInfo objData = new StreamerInfo();
            if (objParam != null)
                objData.key = objParam as string;
            objData.relayAddress = strAddress;
            objData.relayPort = nPort.ToString();
            objData.cmdMsg = msg;

            IPPortParam<string> ippdata = new IPPortParam<string>(strAddress, nPort, objData);
            AddCommand(CommunicatingCommandType.cctSendWriteCommand, handler, ippdata);
        }

#if LEFT_OUT
        private async Task<int> SingleStreamSend(byte[] btBuffer, int nSize, TLVTAG type, SingleStreamConnectionData data)
        {
            IOutputStream stream = null;
            StreamSocket sockerHeader = null;
            HttpsConnectionManager m_http_mgr = new HttpsConnectionManager();
            string response = null;
            int nErr = 0;
            int nSendSize = 0;

            try
            {
                if (data == null)
                    return -1;

                if (btBuffer == null || btBuffer.Length == 0)
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, "Nothing to send, ignored");
                    return 0;
                }

                // 32bit hex encoding the size of following data
                TLVHeader hdr = new TLVHeader(type, unchecked((UInt32)nSize));

                switch (type)
                {
                    // socket stream
                    case TLVTAG.TLV_VIDEO1:
                    case TLVTAG.TLV_VIDEO2:
                    case TLVTAG.TLV_AUDIO:
                    case TLVTAG.TLV_DATA_C2S:
                    case TLVTAG.TLV_CMD_C2S:
                        nSize += hdr.ToBytes().Length;
                        stream = data.objSocket.OutputStream;
                        break;

                    // http stream
                    case TLVTAG.TLV_DATA_S2C:
                    case TLVTAG.TLV_CMD_S2C:
                        sockerHeader = await m_http_mgr.DoHttpPost(ST2ConnectManager.INVOKE_AUTHORITY_PATH_CREATE,
                            data.ippParam.address, data.ippParam.nPort, new Chunk(hdr.ToBytes()), response);
                        stream = sockerHeader.OutputStream;
                        break;
                    default:
                        App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_ERROR, string.Format("SingleStreamSend: Unknow type={0}", type));
                        return -1;
                }
                DataWriter writer = new DataWriter(stream);
                writer.WriteBytes(data.objWriteHeader.ReadBytes());
                writer.WriteBytes(data.objWriteBuffer.ReadBytes());
                nSendSize = (int)await writer.StoreAsync();
                if (type == TLVTAG.TLV_DATA_S2C || type == TLVTAG.TLV_CMD_S2C)
                    await writer.FlushAsync();
                if (nSendSize != nSize)
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_ERROR, string.Format("SingleStreamSend: DataWirter.StoreAsync return value, expected: {0} actual: {1}", nSize, nSendSize));
                data.objWriteBuffer.DetachStream();

                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, this.ToString() + " message out: " + type.ToString());
            }
            catch (Exception ex)
            {
                SocketErrorStatus status = SocketError.GetStatus(ex.HResult);
                nErr = (int)status;
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_ERROR, string.Format("SingleStreamSend error, value={0}, reason:{1}", nErr, status.ToString()));
            }
            return nErr;
        }
#endif

        private void OnRequestVidoeAck(ThreadPoolTimer timer, StreamerInfo streamerInfo, SingleStreamConnectionData data)
        {
            if (timer == m_tptAckTimer)
            {
                if (++m_nCurrentCycle >= m_nAckCycle)
                {
                    int nFramesDelta = CompareAckCount(data.BenchmarkStatistics.fpsTotal);
                    if (nFramesDelta <= -((int)data.BenchmarkStatistics.fpsAvg / 2))
                    {
                        App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("Video lag... {0} frames less than ack.fps={1}", -nFramesDelta, data.BenchmarkStatistics.fpsAvg));
                        IncreaseAckCycle();
                    }
                    else
                    {
                        DecreaseAckCycle();
                    }
                    m_nCurrentCycle = 0;
                    RequireVideoFrame(streamerInfo.relayAddress, Convert.ToInt32(streamerInfo.relayPort, 10), null, streamerInfo.key);

                    IncreaseAckCount();
                }
            }
        }
        private void ResetAckCount()
        {
            m_nAckCount = 0;
        }
        private int CompareAckCount(UInt64 nFrameCount)
        {
            return (int)(nFrameCount - m_nAckCount);
        }
        private void IncreaseAckCount()
        {
            m_nAckCount++;
        }
        private void IncreaseAckCycle()
        {
            if (m_nAckCycle < MAX_ACK_CYCLE) m_nAckCycle++;
        }
        private void DecreaseAckCycle()
        {
            if (m_nAckCycle > 3) m_nAckCycle--;
        }
#if LEFT_OUT
        private async Task<UInt32> SingleStreamReceive(SingleStreamConnectionData data)
        {
            IInputStream stream = null;
            StreamSocket streamSocket = null;
            UInt32 nRecvSize = 0;
            try
            {
                if (data == null)
                    return nRecvSize;

                uint cBytesRead = 0;
                IBuffer btBufferHeader = null;
                IBuffer btBufferContent = null;
                uint nSize = 0;
                UInt32 nReadSize = TLVHeader.GetHeaderSize();

                switch (data.tlv)
                {
                    case TLVTAG.TLV_AUDIO:
                        {
                            m_nAudioPacketBytesLeft = 0;

                            m_Head2.Attach(data.objReadHeader as RingQueueBlockAdapter, 0, TLVHeader.GetHeaderSize());
                            m_Buffer2.Attach(data.objReadBuffer as RingQueueBlockAdapter, 0);
                            while (!m_bSSReceiveIdle)
                            {
                                btBufferHeader = await data.objReader.ReadAsync(m_Head2, nReadSize, InputStreamOptions.None);
                                cBytesRead = btBufferHeader.Length;
                                if (cBytesRead != 0)
                                {
                                    if (cBytesRead != TLVHeader.GetHeaderSize())
                                        throw new Exception(string.Format("SingleStreamReceive({0}): actual read={1}, expecting={2}",
                                                    data.tlv, cBytesRead, TLVHeader.GetHeaderSize()));
                                    TLVHeader hdr = new TLVHeader(btBufferHeader);

                                    switch ((TLVTAG)hdr.tag)
                                    {
                                        case TLVTAG.TLV_AUDIO:
                                            m_Buffer2.Reset((uint)hdr.length - data.objReadBuffer.GetOffset(), 0);
                                            btBufferContent = await data.objReader.ReadAsync(m_Buffer2, hdr.length - data.objReadBuffer.GetOffset(), InputStreamOptions.None);
                                            nRecvSize = btBufferContent.Length;
                                            if (nRecvSize != hdr.length - data.objReadBuffer.GetOffset())
                                                throw new Exception(string.Format("SingleStreamReceive({0}): actual read={1}, expecting={2}", data.tlv, nRecvSize, hdr.length - data.objReadBuffer.GetOffset()));
                                            else
                                            {
                                                if (ProcessAudioPacket(hdr, btBufferContent.ToArray()))
                                                    nSize = (uint)TLVHeader.GetHeaderSize() + m_nAudioPacketBytesLeft;
                                                else nSize = 0;
                                            }
                                            break;
                                        default:
                                            throw new Exception(string.Format("SingleStreamReceive({0}): unsupport tag={1}", data.tlv, hdr.tag));
                                    }
                                }
                                else
                                {
                                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_ERROR, string.Format("SingleStreamReceive({0}): actual read={1}. Stopping receive...", data.tlv, cBytesRead));
                                    StopSingleStreamReceive(data);
                                }

                                data.objReadHeader.Detach();
                                data.objReadBuffer.Detach();

                                data.objReadHeader.Reset();
                                data.objReadBuffer.ResetOffset();
                                if (nSize > 0)
                                {
                                    return nSize;
                                }
                                else
                                {
                                    continue;
                                }
                            }
                        }
                        break;

                    default:
                        App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_ERROR, string.Format(" SingleStreamReceive: Unknow type={0}", data.tlv));
                        StopSingleStreamReceive(data);
                        break;
                }
            }
            catch (Exception ex)
            {
                SocketErrorStatus status = SocketError.GetStatus(ex.HResult);
                int nErr = (int)status;
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_ERROR, string.Format("Tag({0}) SingleStreamReceive error, value={1}, reason:{2}", data.tlv, nErr, status.ToString()));
            }
            // 错误处理
            ProcessCompletedHandler(unchecked((int)data.tlv), data, 1);
            return 0;
        }

        private bool ProcessAudioPacket(TLVHeader hdr, byte[] btBuffer, int nOffset = 0)
        {
            bool bResult = false;
            // Only process audio
            if (hdr.tag == 36)
            {
                if (m_nAudioPacketBytesLeft == 0 && btBuffer.Length - nOffset >= 8)
                {
                    m_nAudioPacketBytesLeft = BitConverter.ToUInt32(btBuffer, nOffset);
                    m_nAudioPacketBytesLeft -= (uint)(btBuffer.Length - nOffset - 8);
                }
                else if (m_nAudioPacketBytesLeft >= btBuffer.Length - nOffset)
                {
                    m_nAudioPacketBytesLeft -= (uint)(btBuffer.Length - nOffset);
                    if (m_nAudioPacketBytesLeft == 0)
                        bResult = true;
                }
                else
                {
                    int cCopyed = (int)m_nAudioPacketBytesLeft;
                    m_nAudioPacketBytesLeft = 0;
                    bResult = true;
                    ProcessAudioPacket(hdr, btBuffer, nOffset + cCopyed);
                }
            }
            return bResult;
        }

        private async void StartSingleStreamReceive(SingleStreamConnectionData data)
        {
            try
            {
                // The ThreadPoolTimer delegate handler is not invoked on the UI thread.
                IAsyncAction action = ThreadPool.RunAsync(workitem =>
                {
                    while (!m_bSSReceiveIdle)
                    {
                        Task<UInt32> task = SingleStreamReceive(data);
                        // Run an async task awaiter
                        UInt32 nRecvSize = task.Result;

                        if (nRecvSize > 0)
                        {
                            byte[] b = new byte[nRecvSize];
                            // This call could change the thread, i.e.: should run this on a UI thread.
                            data.objReadBuffer.ReadBytes(b);
                            ProcessCompletedHandler(unchecked((int)data.tlv), data, 0);
                        }
                        else
                        {
                            break;
                        }
                    }
                });
                RunSingleStreamReceiveProcess(action, data);
            }
            catch(Exception ex)
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_ERROR, string.Format("Tag({0}) StartSingleStreamReceive error, reason:{1}", data.tlv, ex.StackTrace));
                StopSingleStreamReceive(this.getStreamData(data.tlv));
            }

            return;
        }
#endif
        private void StopSingleStreamReceive(SingleStreamConnectionData data)
        {
            m_bSSReceiveIdle = true;
            if (m_tptPingTimer != null)
                m_tptPingTimer.Cancel();
        }
#if LEFT_OUT
        private async void RunSingleStreamReceiveProcess(IAsyncAction action, SingleStreamConnectionData data)
        {
            try
            {
                if (m_tptAckTimer != null)
                {
                    m_tptAckTimer.Cancel();
                }
                await action;
            }
            catch (Exception ex)
            {
                m_bSSReceiveIdle = true;
                if ((TLVTAG)data.tlv == TLVTAG.TLV_DATA_S2C || (TLVTAG)data.tlv == TLVTAG.TLV_CMD_S2C)
                    App.httpConnMgr.CloseAllSockets();
                if (ex.Message == "A task was canceled.")
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Tag({0}) the action thread is stopped", data.tlv.ToString()));
                else
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_ERROR, string.Format("Tag({0}) the action thread is stopped, reason:{1}", data.tlv.ToString(), ex.Message));
                int nErr = 1;
                SocketErrorStatus status = SocketError.GetStatus(ex.HResult);
                if (status == SocketErrorStatus.ConnectionResetByPeer)
                    nErr = 0;
                if (data.isRemovedByDisconnect)
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, "Connection reset by peer, show 'device dose not exist'," +
							" because device be removed and relogin the session impossiblely. nErr: ConnectionResetByPeer");
				else ProcessCompletedHandler(unchecked((int)data.tlv), data, nErr);
            }
        }
        private void ProcessCompletedHandler(int nTag, SingleStreamConnectionData data, int nErr, bool bVideoReady = false)
        {
            CommonConnectionData rData = new CommonConnectionData(new NetworkingCmdItem(), null);

            int idx = data.TLVTagToIndex(unchecked((TLVTAG)nTag));
            switch (unchecked((TLVTAG)nTag))
            {
                case TLVTAG.TLV_VIDEO1:
                case TLVTAG.TLV_VIDEO2:
                {
                    // only process video when it's rendered/ready ( bVideoReady=true )
                    if (!bVideoReady)
                        break;
                    rData.cmdItem.CommandType = unchecked((UInt32)CommunicatingCommandType.cctVideo);
                    if (data.IsStreamOpened(unchecked((TLVTAG)nTag)))
                        rData.cmdItem.completedHandler = data.ComplatedHandlers[idx];
                    if(nErr != 0)
                    {
                        InvokeUIThreadHandler(rData, nErr);
                    }
                    else
                        DefaultVideoHandler(rData.cmdItem, data, nErr);
                    break;
                }

                case TLVTAG.TLV_AUDIO:
                {
                    rData.cmdItem.CommandType = unchecked((UInt32)CommunicatingCommandType.cctAudio);
                    if (data.IsStreamOpened(unchecked((TLVTAG)nTag)))
                        rData.cmdItem.completedHandler = data.ComplatedHandlers[idx];
                    if(nErr != 0)
                    {
                        InvokeUIThreadHandler(rData, nErr);
                    }
                    else
                        DefaultAudioHandler(rData.cmdItem, data, nErr);
                    break;
                }

                case TLVTAG.TLV_CMD_S2C:
                {
                    rData.cmdItem.CommandType = unchecked((UInt32)CommunicatingCommandType.cctReadCommand);
                    rData.cmdItem.completedHandler = data.ComplatedHandlers[idx];

                    ConcurrentQueue<byte[]> queueBuffer = data.GetStreamBuffer(TLVTAG.TLV_CMD_S2C);
                    while (queueBuffer.Count > 0)
                    {
                        byte[] btBuffer = null;
                        if (queueBuffer.TryDequeue(out btBuffer))
                        {
                            CommandMsgHdr hdr = new CommandMsgHdr();
                            hdr.Write(btBuffer, 0, btBuffer.Length);

                            switch (hdr.pluginId)
                            {
                                case 0:
                                    RemoteDesktopCommandHandler(data, btBuffer);
                                    break;
                                case 16:
                                    AnnotationCommandHandler(data, btBuffer);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    break;
                }
                case TLVTAG.TLV_DATA_S2C:
                {
                    rData.cmdItem.CommandType = unchecked((UInt32)CommunicatingCommandType.cctData);
                    rData.cmdItem.completedHandler = data.ComplatedHandlers[idx];
                    rData.cmdItem.CommandData = new IPPortParam<string>(data.ippParam.address, data.ippParam.nPort, data.ippParam.objData);
                    DefaultDataHandler(rData.cmdItem, data, nErr);
                    break;
                }
                default:
                    break;
            }
        }

        protected override async void StandardConnector(NetworkingCmdItem item)
        {
            try
            {
                int nResult = 0;
                CommonConnectionData rData = null;

                int nCheckResult = CmdDataCheck(item);
                if (nCheckResult != 0)
                    return;

                IPPortParam<string> ippdata = (IPPortParam<string>)item.CommandData;
                StreamerInfo objData = ippdata.objData as StreamerInfo;
                TLVTAG tlv = TLVTAG.TLV_UNKNOW;
                switch (item.CommandType)
                {
                    case (UInt32)CommunicatingCommandType.cctOpenAudio:
                        tlv = TLVTAG.TLV_AUDIO;
                        if (objData != null) objData.timeTicksAudio = DateTime.Now.Ticks;
                        break;
                    default:
                        std.assert(false);
                        break;
                }
                SingleStreamConnectionData data = getStreamData(tlv);
                if (null == data)
                {
                    data = new SingleStreamConnectionData();
                    data.tlv = tlv;
                    data.ippParam = ippdata;

                }
                    if (objData != null)
                    {
                        data.BenchmarkStatistics = objData.benchData;
                        data.BenchmarkStatistics.Reset();
                    }

                    // Set http connection to Keep-Alive stream socket
                    StreamSocket sockerSend = await App.httpConnMgr.DoHttpPost(ST2ConnectManager.INVOKE_AUTHORITY_PATH_CREATE,
                        ippdata.address, ippdata.nPort, null,
                        null, true);

                    updateStreamData(tlv, data);

                    // Real-time audio channel
                    data.objSocket = new StreamSocket();
                    data.objSocket.Control.KeepAlive = true;
                    HostName hostName = new HostName(ippdata.address);
                    await data.objSocket.ConnectAsync(hostName, ippdata.nPort.ToString());

                    nResult = 0;

                rData = new CommonConnectionData(item, data.objSocket);
                data.fCreatedTime = DateTime.Now;
                if (null != item.completedHandler)
                    item.completedHandler(this, unchecked((int)item.CommandType), nResult, rData);
                SendABWPingCommandChannelMessage(data);

                StartSingleStreamReceive(data);
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("{0}: StartSingleStreamReceive({1}:{2})",
                                this.ToString(), ippdata.address, ippdata.nPort));
            }
            catch(NullReferenceException ex)
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Connect to server failed, reason:{0} nErr: ConnectFailed", ex.Message + ": " + ex.StackTrace));
            }
            catch (Exception ex)
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Connect to server failed, reason:{0} nErr: ConnectFailed", ex.Message + ": " + ex.StackTrace));
                if (null != item.completedHandler)
                    item.completedHandler(this, unchecked((int)item.CommandType), (int)AsyncStatus.Error, new CommonConnectionData(item, null));
            }
        }
#endif

        protected override void OnStopping()
        {
            base.OnStopping();
            // 停止AB与ping测试
            if (EnableAdaptiveBandwidth && m_tptPingTimer != null)
            {
                m_tptPingTimer.Cancel();
                m_tptPingTimer = null;
            }
            if (m_tptAckTimer != null)
            {
                m_tptAckTimer.Cancel();
                m_tptAckTimer = null;
            }
        }
        private int CmdDataCheck(NetworkingCmdItem item)
        {
            int nErr = 0;
            if (item.CommandData == null)
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, "No IP & port data to connect.");
                nErr = -1;
            }
            else
            {
                IPPortParam<string> ippdata = item.CommandData as IPPortParam<string>;
                if (ippdata == null)
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, "Data within the command can not be converted to IP & port data.");
                    nErr = -2;
                }
            }
            return nErr;
        }
#if LEFT_OUT
        private async void ConnectCompletedHandler(IAsyncAction asyncInfo, AsyncStatus status, CommonConnectionData data, NetworkingCmdItem item)
        {
            if (status == AsyncStatus.Completed)
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_VERBOSE, "ConnectCompletedHandler. commandType=" + item.CommandType.ToString());

                if (null != item.completedHandler)
                    item.completedHandler(this, unchecked((int)item.CommandType), (int)status, data);

                return;
            }

            switch (item.CommandType)
            {
                case (UInt32)CommunicatingCommandType.cctOpenAudio:
                    {
                        await Task.Factory.StartNew(() =>
                        {
                            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_VERBOSE, string.Format("Audio mode: Start receiving. Connecting to {0}", data.objSocket.Information.RemoteHostName.DisplayName));

                            SingleStreamConnectionData data2 = getStreamData(TLVTAG.TLV_AUDIO);
                            if (null != data2)
                            {
                                SendABWPingCommandChannelMessage(data2);
                            }

                            data.objSocket.Control.OutboundBufferSizeInBytes = (1 << 12);
                        });
                        break;
                    }
            }
        }
        /// <summary>
        /// 向 b/e 服务器发出命令
        /// </summary>
        /// <param name="item"></param>
        private async void ProbeStreamerConnector(NetworkingCmdItem item)
        {
            try
            {
                // streaming data connection
                IPPortParam<string> ippdata = item.CommandData as IPPortParam<string>;
                HttpResponseMessage httpResponse = await App.httpConnMgr.DoRequestWithHeaderAskWaitingQueue(ST2ConnectManager.DISPATCHERSERVICE_PORT, SingleSignOnGetTokenProcess);
                String response = await httpResponse.Content.ReadAsStringAsync();

                DispatchInfo query = (DispatchInfo)SimpleSaxon.baseObj.FromXmlString(response, typeof(DispatchInfo), null);
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("about to create a new session on '{0}:{1}'", query.RelaySrvrAddr, query.RelaySrvrPort));

                UInt32 nPort = (UInt32)Convert.ToInt32(query.BEServerPort, 10);
                string uuid = query.UUID;
                UInt32 nBEPort = (UInt32)Convert.ToInt32(query.RelaySrvrPort, 10);
                string transID = query.TransID;
                string version = query.Version;
                if (null != uuid && query.RelaySrvrAddr != null && (uuid.Length > 0 && nPort > 0 && nBEPort > 0))
                {
                    CommonConnectionData rData = new CommonConnectionData(item, null);

                    ReconnectInfo reconnectInfo = new ReconnectInfo(ippdata.address, (int)ippdata.nPort, (AuthenticationInfo)item.objParam, uuid, query.RelaySrvrAddr, (int)nBEPort);

                    HostName hostName = new HostName(query.RelaySrvrAddr);

                    StreamSocket socketSend = new StreamSocket();
                    socketSend.Control.KeepAlive = true;
                    await socketSend.ConnectAsync(hostName, nBEPort.ToString());

                    CommandProbeStreamer msg = new CommandProbeStreamer();
                    msg.pluginId = 0;
                    msg.msgType = CommandMsg.CMD_PROBE_STREAMER;
                    msg.wparam = unchecked((UInt32)((reconnectInfo.authInfo.keep_logged_in == "true") ? 1 : 0));
                    msg.lparam = 0;
                    msg.cbSize = (UInt32)reconnectInfo.authInfo.password.Length * sizeof(char);
                    msg.szClearTextPassword = reconnectInfo.clearTextPassword;

                    StreamerInfo objData = new StreamerInfo();
                    if ((AuthenticationInfo)item.objParam != null) objData.key = ((AuthenticationInfo)item.objParam).username;
                    objData.relayAddress = query.RelaySrvrAddr;
                    objData.relayPort = query.RelaySrvrPort;
                    objData.relayTransID = transID;
                    objData.relayVersion = version;
                    objData.assetUUID = uuid;
                    objData.cmdMsg = msg;

                    // detect AssetType
                    if (socketSend == null) throw new Exception("Unknown socket error");

                    bool bAndroidAssetServer = false;
                    DataWriter writerSend = new DataWriter(socketSend.OutputStream);

                    if (msg != null)
                    {
                        writerSend.WriteBytes(msg.ToBytes());
                        await writerSend.StoreAsync();
                    }
                    DataReader readerSend = new DataReader(socketSend.InputStream);

                    UInt32 sizeCMDStreamRead = await readerSend.LoadAsync(sizeof(UInt32));
                    if (sizeof(UInt32) == readerSend.UnconsumedBufferLength)
                    {
                        byte[] btsHeader = new byte[readerSend.UnconsumedBufferLength];
                        readerSend.ReadBytes(btsHeader);
                        using (BinaryReader reader = new BinaryReader(new MemoryStream(btsHeader)))
                        {
                            if ((CommandMsg.AssetType)reader.ReadUInt32() == CommandMsg.AssetType.ASSET_TYPE_ANDROID)
                                bAndroidAssetServer = true;
                        }
                    }
                    else throw new Exception("detect AssetType fail");

                    AuthenticationInfo authInfo = new AuthenticationInfo(reconnectInfo.authInfo);
                    authInfo.BEServerPort = nPort.ToString();
                    authInfo.RelaySrvrAddr = query.RelaySrvrAddr;
                    authInfo.RelaySrvrPort = query.RelaySrvrPort;
                    authInfo.TransID = transID;
                    authInfo.Version = version;
                    authInfo.password = reconnectInfo.clearTextPassword;

                    rData.cmdItem.CommandType = unchecked((UInt32)CommunicatingCommandType.cctOpen);
                    if (item.completedHandler != null)
                        item.completedHandler(this, unchecked((int)item.CommandType), 0, rData);

                    if (!bAndroidAssetServer)
                    {
                        // send logon action
                        SendConnectResponse(rData, authInfo);
                    }
                }
            }
            catch (System.NullReferenceException ex)
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, item.CommandType == (UInt32)CommunicatingCommandType.cctOpen ? "Server was busy" : "Connect to server failed, " + ex.Message + ": " + ex.StackTrace);
            }
            catch(Exception ex)
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, item.CommandType == (UInt32)CommunicatingCommandType.cctOpen ? "Server was busy" : "Connect to server failed, " + ex.Message + ": " + ex.StackTrace);
                if (item.completedHandler != null)
                    item.completedHandler(this, unchecked((int)item.CommandType), (int)AsyncStatus.Error, new CommonConnectionData(item, null));
            }
        }

        /// <summary>
        /// 登陆服务器并验证用户
        /// </summary>
        /// <param name="item"></param>
        private async void VerifyAccountConnector(NetworkingCmdItem item)
        {
            try
            {
                IPPortParam<string> ippdata = item.CommandData as IPPortParam<string>;
                QueryInfo query = ippdata.objData as QueryInfo;
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, "Fix Bug:EMM-204703, Update to " + ippdata.ToString());
                if (query.AuthenticationMethod.ToLower().Contains("zinc"))
                {
                    BEVerifyResult backendResult = await VerifyAccountByZINC();
                    if (null != item.completedHandler)
                    {
                        CommonConnectionData data = new CommonConnectionData(item, null);
                        item.completedHandler(this, unchecked((int)item.CommandType), backendResult.errCode, data);
                        if (AuthenticationResult.VALIDATE_RESULT_VALID == (AuthenticationResult)Enum.ToObject(typeof(AuthenticationResult), backendResult.errCode))
                            ProbeStreamerConnector(item);
                    }
                }
                else
                {
                    BEVerifyResult backendResult = await VerifyAccountByBackend(item);
                    if (null != item.completedHandler)
                    {
                        CommonConnectionData data = new CommonConnectionData(item, null);
                        if (backendResult.session_key != null)
                            App.sessionMgr.SessionKey = backendResult.session_key;
                        item.completedHandler(this, unchecked((int)item.CommandType), backendResult.errCode, data);
                        if (AuthenticationResult.VALIDATE_RESULT_VALID == (AuthenticationResult)Enum.ToObject(typeof(AuthenticationResult), backendResult.errCode))
                            ProbeStreamerConnector(item);
                    }
                }
            }
            catch (Exception ex)
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, "Login failed, extra info: " + ex.Message);
            }
        }
        private async Task<BEVerifyResult> VerifyAccountByBackend(NetworkingCmdItem item)
        {
            UInt16 listenPort = 7009;
            BEVerifyResult result = new BEVerifyResult();
            HttpResponseMessage httpResponse;

            IPPortParam<string> ippdata = item.CommandData as IPPortParam<string>;
            QueryInfo queryInfo = (QueryInfo)ippdata.objData;

            if (!string.IsNullOrEmpty(queryInfo.BackEndPort))
            {
                listenPort = (UInt16)(Convert.ToInt32(queryInfo.BackEndPort));
            }

            if (queryInfo.httpRequestCompleted != null) queryInfo.httpRequestCompleted();
            httpResponse = await App.httpConnMgr.DoRequestWithHeaderAskWaitingQueue(listenPort, SingleSignOnGetTokenProcess);
            Stream resStream = (await httpResponse.Content.ReadAsInputStreamAsync()).AsStreamForRead();
            SessionInfo session = (SessionInfo)SimpleSaxon.baseObj.FromXmlStream(resStream, typeof(SessionInfo), null);
            if (null != session)
            {
                result.errCode = (int)AuthenticationResult.VALIDATE_RESULT_VALID;
                if (session.LogonToken != null && session.LogonToken.value != null)
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_ERROR, "Logon token received");
                }
                if (session.Share_Identifier != null)
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_ERROR, session.Share_Identifier);
                }
                if (item != null) result.session_key = ((AuthenticationInfo)item.objParam).username;
            }
            return result;
        }
#endif
        private void AddHeadersAuthorization(HttpWebClient client)
        {
            if (string.IsNullOrEmpty(AUTHTOKEN))
            {
                client.AddHeaders("Authorization", SPID.ToLower() + ":" + SPIDPW);
                return;
            }
            client.AddHeaders("AuthorizationT1", SPID.ToLower() + ":" + AUTHTOKEN);
        }
    }
}
