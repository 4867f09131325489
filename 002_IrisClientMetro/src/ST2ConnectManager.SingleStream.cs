using System;

namespace IrisClientMetro
{
    public partial class ST2ConnectManager : ConnectManager
    {
        /// <summary>
        /// Whole video frames in the video queue that are not yet handed to the media source; they
        /// wait there until the video channel is open. Only the receive loop touches it.
        /// </summary>
        int m_nVideoFramesQueued = 0;

        /// <summary>
        /// Reads one TLV frame from the shared socket and keeps its payload in the queue of the
        /// channel its tag names, whatever that channel's state. Each open channel then hands on
        /// what it holds: whole video frames, audio, S2C commands by plugin and S2C data, so a
        /// frame that came before its channel opened is handled once it opens. Blocks until a
        /// frame arrives; a failed read stops the receive loop.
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
                        data.GetStreamBuffer(TLVTAG.TLV_VIDEO1).Enqueue(payload);
                        if (VideoFrameReceived(data, payload))
                        {
                            m_nVideoFramesQueued++;
                        }
                        break;
                    case TLVTAG.TLV_AUDIO:
                    case TLVTAG.TLV_CMD_S2C:
                    case TLVTAG.TLV_DATA_S2C:
                        data.GetStreamBuffer(tag).Enqueue(payload);
                        break;
                    default:
                        App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("SingleStreamReceive: tag {0}, {1} bytes not handled", tag, payload.Length));
                        break;
                }
                for (; m_nVideoFramesQueued > 0 && data.IsStreamOpened(TLVTAG.TLV_VIDEO1); m_nVideoFramesQueued--)
                {
                    ProcessVideoStream(data);
                }
                if (data.IsStreamOpened(TLVTAG.TLV_AUDIO))
                {
                    DefaultAudioHandler(data.cmdItem, data, 0);
                }
                byte[] command;
                while (data.IsStreamOpened(TLVTAG.TLV_CMD_S2C) && data.GetStreamBuffer(TLVTAG.TLV_CMD_S2C).TryDequeue(out command))
                {
                    ReadCommand(data, command);
                }
                if (data.IsStreamOpened(TLVTAG.TLV_DATA_S2C))
                {
                    ProcessDataStream(data.cmdItem, data);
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
