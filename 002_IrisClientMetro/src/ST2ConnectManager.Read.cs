/*
 * Reads from the streamer connection: a sign-in reply, reassembled video frames, and a relay's
 * host name. SocketReadAuth reads one TLV header and body from the socket and checks that it is an
 * auth acknowledgment. It reports the result through InvokeHandler, then either hands the
 * connection on to DoSingleStreamReceive or disposes the shared static media source and releases
 * the connection. ProcessVideoStream drains a connection's video queue into one length-prefixed
 * frame and pushes it to the media source with a timestamp made relative to the first frame.
 * GetRelayFQDN turns a relay IP into a host name and keeps that name only if resolving it gives
 * back the same IP.
 */
namespace IrisClientMetro
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Windows.Networking;
    using Windows.Networking.Sockets;
    using Windows.Storage.Streams;
    using Windows.UI.Core;

    public partial class ST2ConnectManager : ConnectManager
    {
        /// <summary>
        /// Waits one second, then loads up to length bytes and decodes whatever arrived as a
        /// string. LoadAsync may return fewer bytes than asked, so the string covers only what was
        /// loaded. An empty reply is returned without logging.
        /// </summary>
        private async Task<string> ReadResponseAsync(DataReader read, int length)
        {
            await Task.Delay(1000);
            string response = "";
            uint loaded = await read.LoadAsync((uint)length);
            response = read.ReadString(loaded);
            if (!response.Equals(""))
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("response =  {0}", response));
            }
            return response;
        }

        private async void SocketReadAuth(SingleStreamConnectionData data)
        {
            int result = 0;
            // The reader is created once over the socket's input stream and kept on data, so later
            // reads on this connection share its buffered bytes.
            if (data.dataReader == null)
            {
                data.dataReader = new DataReader(data.socket.InputStream);
            }
            Task<TLVHeader> typelengthcheck = null;
            try
            {
                typelengthcheck = TLVHeader.StreamRead(data.dataReader);
                // Wait blocks this thread for up to 0x3a98 milliseconds. On timeout the task is
                // still WaitingForActivation, which becomes failure 0x18. A faulted read throws
                // from Wait and lands in the catch.
                typelengthcheck.Wait(0x3a98);
                if (typelengthcheck.Status == TaskStatus.WaitingForActivation)
                {
                    result = 0x18;
                }
            }
            catch (Exception exception)
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("SocketReadAuth: TLVHeader.StreamRead timeout, type={0}, HResult:{1:x8}, {2}", new object[] { exception.GetType().ToString(), exception.HResult, exception.Message }));
                result = 0x18;
            }
            if (result == 0)
            {
                TLVHeader header = typelengthcheck.Result;
                if (header == null)
                {
                    result = 0x18;
                }
                else if ((header.tag < 0x20) || (header.tag >= 40))
                {
                    result = 0x18;
                }
                else
                {
                    // The body length comes from the header. A short load means less data arrived
                    // than announced, and the sign-in fails.
                    uint length = await data.dataReader.LoadAsync(header.len);
                    if (length != header.len)
                    {
                        result = 0x18;
                    }
                    else
                    {
                        byte[] buffer = new byte[length];
                        data.dataReader.ReadBytes(buffer);
                        // HDR is filled from the body only to read its type. Type 14 is handled as
                        // the auth acknowledgment, and any other type fails.
                        HDR hdr = new HDR();
                        hdr.Write(buffer, 0, (int)length);
                        if (hdr.type == 14)
                        {
                            CoreDispatcher dispatcher = BaseConnectManager.coreDispatcher;
                            // ResetMediaSource runs on the UI dispatcher and is awaited, so the
                            // media source is reset before the acknowledgment is parsed and the
                            // result is reported.
                            await dispatcher.RunAsync(CoreDispatcherPriority.Normal, new DispatchedHandler(this.ResetMediaSource));
                            LITE_AUTH_ACK authAck = new LITE_AUTH_ACK();
                            // The parsed acknowledgment is stored on data, so it stays reachable
                            // after this method returns.
                            data.irisMsg = authAck;
                            authAck.Write(buffer, 0, (int)length);
                            result = this.ParseAuthAck(authAck);
                        }
                        else
                        {
                            result = 0x18;
                        }
                    }
                }
            }
            // The handler gets the result on both paths, before the connection is either continued
            // or torn down.
            this.InvokeHandler(data, TLVTAG.TLV_NONE, result, null);
            if (result == 0)
            {
                // Only a successful sign-in moves the connection on to DoSingleStreamReceive.
                this.DoSingleStreamReceive(data);
            }
            else
            {
                // The media source is a static field shared through ConnectManager. A failed
                // sign-in disposes it and clears the field, and ProcessVideoStream checks for null
                // before pushing.
                if (ConnectManager.m_MediaSource != null)
                {
                    ConnectManager.m_MediaSource.Dispose();
                    ConnectManager.m_MediaSource = null;
                }
                // A refused or unanswered sign-in ends this connection, so the next login opens a
                // new one instead of finding this one and taking it as signed in.
                StreamerInfo objData = data.ippParam.objData as StreamerInfo;
                if (objData != null)
                {
                    string address = data.ippParam.address;
                    long nPort = data.ippParam.nPort;
                    // The key is rebuilt from the same address, port and streamer key that
                    // identify the connection, so the matching entry is the one released.
                    ulong streamId = this.GenConnectDataKey(address, nPort, objData.key);
                    this.ReleaseConnectionDataDirectly(streamId, null);
                }
            }
        }

        private async void ProcessVideoStream(object objData)
        {
            // Anything other than a SingleStreamConnectionData, or a connection with no video
            // queue, is ignored.
            SingleStreamConnectionData data = objData as SingleStreamConnectionData;
            if (data != null)
            {
                ConcurrentQueue<byte[]> streamBuffer = data.GetStreamBuffer(TLVTAG.TLV_VIDEO1);
                if (streamBuffer != null)
                {
                    byte[] item = null;
                    byte[] pkt = null;
                    int offset = 0;
                    do
                    {
                        if (!streamBuffer.TryDequeue(out item))
                        {
                            break;
                        }
                        // A 4-byte item at offset 0 is the frame's length prefix. The frame size
                        // counts the prefix itself, plus 4 more bytes for the timestamp when
                        // EnableAVSync is set. For example, a prefix of 1000 gives 1004, or 1008
                        // with sync. The prefix is copied to the start of pkt.
                        if ((item.Length == 4) && (offset == 0))
                        {
                            this.VideoFrameLength = BitConverter.ToUInt32(item, 0) + 4;
                            if (this.EnableAVSync)
                            {
                                this.VideoFrameLength += 4;
                            }
                            pkt = new byte[this.VideoFrameLength];
                            Array.Copy(item, pkt, item.Length);
                        }
                        else if (pkt != null)
                        {
                            // An item that runs past the frame end is cut to fit. Its remaining
                            // bytes are dropped, not kept for the next frame.
                            if ((offset + item.Length) > this.VideoFrameLength)
                            {
                                Array.Copy(item, 0, pkt, offset, (int) this.VideoFrameLength - offset);
                            }
                            else
                            {
                                Array.Copy(item, 0, pkt, offset, item.Length);
                            }
                        }
                        // offset advances by the full item length even when the item was cut or no
                        // prefix has been seen yet. So items that come before a prefix are dropped
                        // but still count toward ending the loop.
                        offset += item.Length;
                        item = null;
                    }
                    while (offset < this.VideoFrameLength);
                    if (pkt != null)
                    {
                        if (this.EnableAVSync)
                        {
                            // With sync on, bytes 4 to 7 of the frame, right after the prefix,
                            // hold the streamer's timestamp.
                            byte[] timestamp = new byte[4];
                            Array.Copy(pkt, 4, timestamp, 0, 4);
                            this.m_nVideoTS = BitConverter.ToUInt32(timestamp, 0);
                            timestamp = null;
                        }
                        // The first timestamp seen is kept as a base and subtracted from every
                        // later one, so the media source gets times starting at 0. For example,
                        // with a base of 5000, a frame at 5040 is pushed as 40.
                        if (this.m_nFirstFrameStreamerTS == 0)
                        {
                            this.m_nFirstFrameStreamerTS = this.m_nVideoTS;
                        }
                        this.m_nVideoTS -= this.m_nFirstFrameStreamerTS;
                        // The packet goes to the bridging broker only while the media source is
                        // still open.
                        if (ConnectManager.m_MediaSource != null)
                        {
                            ConnectManager.m_MediaSource.PushVideoData(pkt, this.m_nVideoTS, 0UL);
                            m_videoBridgingBroker.PushData(pkt);
                        }
                        else
                        {
                            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Can not push video data to media source. It has been closed.", new object[0]));
                        }
                    }
                }
            }
        }

        private async Task<string> GetRelayFQDN(string strIP)
        {
            string domainName = "";
            string relayDomain = "";
            // An address already in host-name form is returned unchanged, with no lookup.
            if (IRISUtil.IsPatternFQDN(strIP))
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("Address {0} is already a FQDN.", strIP));
                return strIP;
            }
            App app = App.GetAppInstance();
            Settings.SettingItem rootSetting = app.RootSettingItem;
            Settings.SettingItem domainSetting = rootSetting.Find("DefaultRelayDomain");
            EndpointPair endpoint = null;
            if (domainSetting != null)
            {
                relayDomain = domainSetting.Value as string;
            }
            if (relayDomain != "")
            {
                if (relayDomain == "cnrelay.vendor.example")
                {
                    domainName = strIP.Replace('.', '-') + "." + relayDomain;
                }
                else
                {
                    domainName = "ec2-" + strIP.Replace('.', '-') + "." + relayDomain;
                }
                try
                {
                    // The name is resolved with service "0", and only the first endpoint pair is
                    // checked. If its remote host is not the original IP, the name is rejected. An
                    // empty result makes the indexing throw, which is caught and logged.
                    IReadOnlyList<EndpointPair> endpointPairs = await DatagramSocket.GetEndpointPairsAsync(new HostName(domainName), "0");
                    endpoint = endpointPairs[0];
                    if ((endpoint != null) && (endpoint.RemoteHostName.DisplayName != strIP))
                    {
                        App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("IP reverse lookup error: IP {0} is not {1} in fact.", strIP, domainName));
                        endpoint = null;
                    }
                }
                catch (Exception exception)
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("GetDomainName error, type={0}, HResult:{1:x8}, {2}", new object[] { exception.GetType().ToString(), exception.HResult, exception.Message }));
                }
            }
            // If the stored domain is unset or did not resolve back to the IP, the first
            // RELAY_DOMAIN_COUNT entries of m_DomainStrList are tried in order.
            if (endpoint == null)
            {
                for (int i = 0; i < this.RELAY_DOMAIN_COUNT; i++)
                {
                    if (this.m_DomainStrList[i] == "cnrelay.vendor.example")
                    {
                        domainName = strIP.Replace('.', '-') + "." + this.m_DomainStrList[i];
                    }
                    else
                    {
                        domainName = "ec2-" + strIP.Replace('.', '-') + "." + this.m_DomainStrList[i];
                    }
                    try
                    {
                        IReadOnlyList<EndpointPair> endpointPairs = await DatagramSocket.GetEndpointPairsAsync(new HostName(domainName), "0");
                        endpoint = endpointPairs[0];
                        if ((endpoint != null) && (endpoint.RemoteHostName.DisplayName != strIP))
                        {
                            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("IP reverse lookup error: IP {0} is not {1} in fact. Try the next.", strIP, domainName));
                            endpoint = null;
                            continue;
                        }
                        // The first domain that checks out is saved as the new DefaultRelayDomain,
                        // when that setting exists, so the next call tries it first.
                        if (domainSetting != null)
                        {
                            domainSetting.Value = this.m_DomainStrList[i];
                            await app.SaveSettingFile(app.RootSettingItem);
                        }
                        break;
                    }
                    catch (Exception exception)
                    {
                        App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("GetDomainName error, type={0}, HResult:{1:x8}, {2}", new object[] { exception.GetType().ToString(), exception.HResult, exception.Message }));
                    }
                }
            }
            // Success needs a remaining endpoint whose remote host matches the IP. Otherwise the
            // IP itself is returned in place of a host name.
            if ((endpoint != null) && (strIP == endpoint.RemoteHostName.DisplayName))
            {
                return domainName;
            }
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("FATAL GetDomainName error: Can't get the FQDN of relay, IP={0}", strIP));
            return strIP;
        }
    }
}
