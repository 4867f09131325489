using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Windows.Storage.Streams;
using Windows.System.Threading;
using Windows.UI.Core;
using IrisAudioWinRT;
using libceltWinRT;
using MetroHelpers;

namespace IrisClientMetro
{
    public class SingleStreamConnectionData : CommonConnectionData
    {
        /// <summary>
        /// One handler slot per channel, indexed the same way as the receive queues through
        /// TLVTagToIndex; slots stay null until RegisterCompletedHandler fills them.
        /// </summary>
        CommunicatingCompletedHandler[] m_cchCompletedHandler;  // send callback
        /// <summary>
        /// Bit n is set while the channel whose TLVTagToIndex result is n is open; for example, an
        /// open audio channel (index 5) sets 0x20.
        /// </summary>
        uint m_nChannelMask;    // Opened channels
        /// <summary>
        /// Try-lock flag for the mask. MaskStream and UnmaskStream swap in 1, go on only when the
        /// old value was 0, and then swap 0 back.
        /// </summary>
        int m_nAccess;      // lock 0=unlock 1=lock

        public IPPortParam<string> ippParam;
        /// <summary>
        /// Inbound payloads, one thread-safe queue per channel index. All queues are created in the
        /// constructor, so GetStreamBuffer returns a real queue for every mapped tag.
        /// </summary>
        ConcurrentQueue<byte[]>[] m_queueStreamBuffer;  // received package queue

        /// <summary>
        /// Completion handlers, one per stream channel
        /// </summary>
        public CommunicatingCompletedHandler[] ComplatedHandlers
        {
            get { return m_cchCompletedHandler; }
        }

        /// <summary>
        /// Opened channels
        /// </summary>
        public uint StreamMask
        {
            get { return m_nChannelMask; }
        }

        /// <summary>
        /// Initialize instance variables with connection parameter and netwrok stream.
        /// </summary>
        /// <param name="item">Connection parameters for request</param>
        /// <param name="param">Connection instance for requesting</param>
        public SingleStreamConnectionData(NetworkingCmdItem item, IPPortParam<string> param, Windows.Networking.Sockets.StreamSocket s)
            : base(item, s)
        {
            ippParam = param;
            // Sizing by the number of TLVTAG members gives a slot for each index TLVTagToIndex can
            // produce, 0 through 9, because the enum has at least those ten members.
            int sCount = Enum.GetValues(typeof(TLVTAG)).Length;
            m_queueStreamBuffer = new ConcurrentQueue<byte[]>[sCount];

            for (int i = 0; i < sCount; ++i)
            {
                m_queueStreamBuffer[i] = new ConcurrentQueue<byte[]>();
            }

            m_cchCompletedHandler = new CommunicatingCompletedHandler[sCount];
        }

        /// <summary>
        /// Convenience overload that passes a null socket to the base constructor.
        /// </summary>
        public SingleStreamConnectionData(NetworkingCmdItem item, IPPortParam<string> param)
            : this(item, param, null)
        {
        }

        /// <summary>
        /// Keeps the handler of an open command in the slot of the channel it opens, so data
        /// arriving on that channel reaches the caller that opened it.
        /// </summary>
        public void RegisterCompletedHandler(NetworkingCmdItem item)
        {
            // A command that is neither an open nor a close maps to TLV_NONE and lands in slot 0.
            // cctOpenAudio, for example, maps to TLV_AUDIO, which is index 5, and replaces
            // whatever handler slot 5 held.
            m_cchCompletedHandler[TLVTagToIndex(ChannelTag(item.CommandType))] = item.completedHandler;
        }

        /// <summary>
        /// The channel an open or close command acts on; TLV_NONE for any other command.
        /// </summary>
        public static TLVTAG ChannelTag(uint nCommandType)
        {
            // Open and close of the same channel map to the same tag, so the close path finds the
            // slot and mask bit that the open path used.
            switch ((CommunicatingCommandType)nCommandType)
            {
                case CommunicatingCommandType.cctOpenControl:
                case CommunicatingCommandType.cctCloseControl: return TLVTAG.TLV_CONTROL;
                case CommunicatingCommandType.cctOpenVideo:
                case CommunicatingCommandType.cctCloseVideo: return TLVTAG.TLV_VIDEO1;
                case CommunicatingCommandType.cctOpenAudio:
                case CommunicatingCommandType.cctCloseAudio: return TLVTAG.TLV_AUDIO;
                case CommunicatingCommandType.cctOpenReadCommand:
                case CommunicatingCommandType.cctCloseReadCommand: return TLVTAG.TLV_CMD_S2C;
                case CommunicatingCommandType.cctOpenWriteCommand:
                case CommunicatingCommandType.cctCloseWriteCommand: return TLVTAG.TLV_CMD_C2S;
                case CommunicatingCommandType.cctOpenReadData:
                case CommunicatingCommandType.cctCloseReadData: return TLVTAG.TLV_DATA_S2C;
                case CommunicatingCommandType.cctOpenWriteData:
                case CommunicatingCommandType.cctCloseWriteData: return TLVTAG.TLV_DATA_C2S;
            }
            return TLVTAG.TLV_NONE;
        }

        public override void Dispose()
        {
            base.Dispose();
            // The handler array is dropped after the base cleanup, and ComplatedHandlers returns
            // null from then on.
            m_cchCompletedHandler = null;
        }

        /// <summary>
        /// Stream channel covert to index
        /// </summary>
        /// <param name="tag">Stream channel</param>
        /// <returns>Index value. -1 stands for wrong tag</returns>
        public int TLVTagToIndex(TLVTAG tag)
        {
            // Stays -1 for any tag not listed below, which GetStreamBuffer, MaskStream,
            // UnmaskStream and IsStreamOpened treat as no channel.
            int index = -1;

            switch (tag)
            {
                case TLVTAG.TLV_NONE:
                    {
                        index = 0;
                    }
                    break;
                case TLVTAG.TLV_IRISMSG:
                    {
                        index = 1;
                    }
                    break;
                case TLVTAG.TLV_CONTROL:
                    {
                        index = 2;
                    }
                    break;
                case TLVTAG.TLV_VIDEO1:
                    {
                        index = 3;
                    }
                    break;
                case TLVTAG.TLV_VIDEO2:
                    {
                        index = 4;
                    }
                    break;
                case TLVTAG.TLV_AUDIO:
                    {
                        index = 5;
                    }
                    break;
                case TLVTAG.TLV_CMD_C2S:
                    {
                        index = 6;
                    }
                    break;
                case TLVTAG.TLV_CMD_S2C:
                    {
                        index = 7;
                    }
                    break;
                case TLVTAG.TLV_DATA_C2S:
                    {
                        index = 8;
                    }
                    break;
                case TLVTAG.TLV_DATA_S2C:
                    {
                        index = 9;
                    }
                    break;
                default: break;
            }

            return index;
        }

        /// <summary>
        /// Read data cache
        /// </summary>
        /// <param name="tag">Stream channel</param>
        /// <returns>Payload cache</returns>
        public ConcurrentQueue<byte[]> GetStreamBuffer(TLVTAG tag)
        {
            int index = TLVTagToIndex(tag);

            // An unmapped tag yields null rather than a queue, so callers must check the result
            // before they enqueue or dequeue.
            if (index < 0)
            {
                return null;
            }

            return m_queueStreamBuffer[index];
        }

        /// <summary>
        /// Set channel to "opened"
        /// </summary>
        /// <param name="tag">Stream channel</param>
        /// <returns>m_nChannelMask</returns>
        public uint MaskStream(TLVTAG tag)
        {
            // If another thread holds the flag, the bit is not set and the mask is returned
            // unchanged.
            if (Interlocked.Exchange(ref m_nAccess, 1) == 0)
            {
                int index = TLVTagToIndex(tag);

                if (index >= 0)
                {
                    // Example: a mask of 0x08 (video 1 open) with tag TLV_AUDIO becomes 0x08 |
                    // 0x20 = 0x28.
                    m_nChannelMask |= (1U << index);
                }

                Interlocked.Exchange(ref m_nAccess, 0);
            }

            return m_nChannelMask;
        }

        /// <summary>
        /// Set channel to "closed"
        /// </summary>
        /// <param name="tag">Stream channel</param>
        /// <returns>m_nChannelMask</returns>
        public uint UnmaskStream(TLVTAG tag)
        {
            // Same try-lock as MaskStream; when the flag is held elsewhere, the mask is left as it
            // was.
            if (Interlocked.Exchange(ref m_nAccess, 1) == 0)
            {
                int index = TLVTagToIndex(tag);

                if (index >= 0)
                {
                    // Example: a mask of 0x28 with tag TLV_AUDIO becomes 0x28 & ~0x20 = 0x08, so
                    // video 1 stays open.
                    m_nChannelMask &= ~(1U << index);
                }

                Interlocked.Exchange(ref m_nAccess, 0);
            }

            return m_nChannelMask;
        }

        /// <summary>
        /// Check whether channel is "opened"
        /// </summary>
        /// <param name="tag">Stream channel</param>
        /// <returns>true if the channel is opened</returns>
        public bool IsStreamOpened(TLVTAG tag)
        {
            int index = TLVTagToIndex(tag);

            // The index check runs first, so an unmapped tag returns false without a shift by -1.
            return index >= 0 && (m_nChannelMask & (1U << index)) != 0;
        }
    }

    /// <summary>
    /// Implements basic behaviors of normal Single Stream connection.
    /// </summary>
    public partial class ST2ConnectManager : ConnectManager
    {
        /// <summary>
        /// Sends one packet of a file transfer on the data channel. While packets remain, it queues
        /// the next one through SendDataChannelMessage, so the transfer moves forward one packet
        /// per call. Success reaches the UI thread only after the last packet; any error is
        /// reported with status 1.
        /// </summary>
        async void PacketDistribute(SingleStreamConnectionData data, NetworkingCmdItem item)
        {
            int nErr = 0;
            IPPortParam<string> param = item.CommandData as IPPortParam<string>;
            StreamerInfo streamer = param.objData as StreamerInfo;

            if (streamer == null)
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, "Streamer information is null");

                // nErr holds the failure status; a nonzero value is reported once, at the end.
                nErr = 1;
            }
            else if (streamer.fileInfo == null)
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, "Data message is null");

                nErr = 1;
            }
            else
            {
                int length = 0;
                DataPacket packet = null;

                // Only transfer header type 253 is handled; any other value is logged and reported
                // as an error, and nothing is sent.
                switch (streamer.fileInfo.fileTransferHdr.wparam)
                {
                    case 253:
                        {
                            // PackNext produces the next chunk, and its indexpkt and totalpkt show
                            // how far the transfer has come.
                            packet = await streamer.fileInfo.PackNext();
                            length = (int)packet.Length;

                            // While this packet is not the final one, another data-channel message
                            // with the same address, port, handler and key is queued to carry the
                            // next packet.
                            if (packet.indexpkt < packet.totalpkt)
                            {
                                SendDataChannelMessage(streamer.fileInfo, false, param.address, param.nPort, item.completedHandler, streamer.key);
                            }
                        }
                        break;
                    default:
                        {
                            nErr = 1;

                            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING,
                                string.Format("Unknown data type {0}, {1}:{2}",
                                streamer.fileInfo.fileTransferHdr.wparam,
                                data.ippParam.address, data.ippParam.nPort));
                        }
                        break;
                }

                if (packet != null)
                {
                    // A complete send counts as 4 bytes plus the packet length, so a 1000-byte
                    // packet needs a result of 1004.
                    int result = await SendDataPacket(data, packet);

                    // A complete send of the final packet logs the file name and signals
                    // completion with status 0. A complete send of an earlier packet reports
                    // nothing, because the queued message carries the transfer on.
                    if (result == (4 + packet.Length) && packet.indexpkt == packet.totalpkt)
                    {
                        App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL,
                            string.Format("{0} has been sent to streamer key {3}, IP:Port({1}:{2})",
                            streamer.fileInfo == null ? "some file " : streamer.fileInfo.name,
                            data.ippParam.address, data.ippParam.nPort, streamer.key));

                        // A new connection data wraps the command item, with no parameters and no
                        // socket, for the UI-thread notification.
                        InvokeUIThreadHandler(new SingleStreamConnectionData(item, null, null), 0);
                    }
                    else if (result != (4 + packet.Length))
                    {
                        // A short or failed send marks the transfer as failed, whether or not this
                        // was the last packet.
                        nErr = 1;
                    }
                }
            }

            if (nErr != 0)
            {
                // Failures are reported with the command item held by the connection data, not the
                // item passed in.
                InvokeUIThreadHandler(new CommonConnectionData(data.cmdItem, null), nErr);
            }
        }
    }
}
