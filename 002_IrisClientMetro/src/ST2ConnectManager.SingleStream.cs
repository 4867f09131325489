using System;

namespace IrisClientMetro
{
    public partial class ST2ConnectManager : ConnectManager
    {
        /// <summary>
        /// Reads one TLV frame from the shared socket and hands its payload to the channel its tag
        /// names: video, audio and S2C data through their stream queues once opened, S2C commands
        /// by plugin. Blocks until a frame arrives; a failed read stops the receive loop.
        /// </summary>
        private void SingleStreamReceive(SingleStreamConnectionData data)
        {
            try
            {
                Tuple<TLVTAG, byte[]> frame = SingleStreamRead(data).Result;
                if (frame == null)
                {
                    throw new Exception("connection closed");
                }
                TLVTAG tag = frame.Item1;
                byte[] payload = frame.Item2;
                switch (tag)
                {
                    case TLVTAG.TLV_VIDEO1:
                    case TLVTAG.TLV_VIDEO2:
                        if (data.IsStreamOpened(TLVTAG.TLV_VIDEO1))
                        {
                            data.GetStreamBuffer(TLVTAG.TLV_VIDEO1).Enqueue(payload);
                            if (VideoFrameReceived(data, payload))
                            {
                                ProcessVideoStream(data);
                            }
                        }
                        break;
                    case TLVTAG.TLV_AUDIO:
                        if (data.IsStreamOpened(TLVTAG.TLV_AUDIO))
                        {
                            data.GetStreamBuffer(TLVTAG.TLV_AUDIO).Enqueue(payload);
                            DefaultAudioHandler(data.cmdItem, data, 0);
                        }
                        break;
                    case TLVTAG.TLV_CMD_S2C:
                        ReadCommand(data, payload);
                        break;
                    case TLVTAG.TLV_DATA_S2C:
                        // A file has no reader before the read-data channel opens; its result
                        // would otherwise go to the sign-in handler.
                        if (data.IsStreamOpened(TLVTAG.TLV_DATA_S2C))
                        {
                            data.GetStreamBuffer(TLVTAG.TLV_DATA_S2C).Enqueue(payload);
                            ProcessDataStream(data.cmdItem, data);
                        }
                        break;
                    default:
                        App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("SingleStreamReceive: tag {0}, {1} bytes not handled", tag, payload.Length));
                        break;
                }
            }
            catch (Exception ex)
            {
                // A read that fails while the loop is still wanted means the connection was lost;
                // a close that stopped the loop first is not reported.
                if (!m_bSSReceiveIdle)
                {
                    App.logManager.LogException(this, LogManager.LogLevel.LOG_LEVEL_WARNING, "SingleStreamReceive: connection lost", ex);
                    StopSingleStreamReceive(data);
                    InvokeVideoConnectionLostHandler(data);
                }
            }
        }
    }
}
