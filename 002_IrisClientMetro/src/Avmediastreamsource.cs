/*
 * Feeds H.264 video frames that arrive from the network into a Windows MediaStreamSource that a
 * XAML MediaElement plays. Callers push each frame through PushVideoData, which strips an 8-byte
 * prefix and parks the payload in a queue capped at ten frames, blocking the pusher while the
 * queue is full. The source's SampleRequested handler spins until a frame is queued and stamps it
 * with the time elapsed since the source started. SetVideoFormat builds the source, SetMediaPlayer
 * supplies the element, and Play attaches the two once both exist. Shutdown signals an event that
 * releases both waiting loops.
 */
using System;
using Windows.Storage.Streams;
using Windows.Media.Core;
using System.Threading;
using Windows.Media.MediaProperties;


using Windows.Media;


using Windows.UI.Xaml.Controls;

using System.Collections.Concurrent;
using Windows.UI.Xaml;
using Windows.UI.Notifications;

namespace IrisClientMetro
{
    public class AVMediaStreamSource
    {
        public delegate void DisconnectAndReconnectHandle(int nErrCode);
        private AVMediaStreamSource.DisconnectAndReconnectHandle m_ReconnectHandler;

        /// <summary>
        /// Upper bound on queued video frames before PushVideoData blocks. SampleRequested also
        /// reuses it as a 10 ms lead added to each sample's timestamp.
        /// </summary>
        private const int MAX_VQUEUE_SIZE = 10;
        private const int MAX_AQUEUE_SIZE = 3;
        private bool m_pause = false;

        private bool m_isDisposed;
        private ConcurrentQueue<VideoSample> m_VideoSampleQueue;
        private int m_FrameWidth;
        private int m_FrameHeight;
        /// <summary>
        /// Manual-reset, so once Shutdown sets it, every later WaitOne returns true at once and
        /// both the push loop and the sample loop stop waiting. Nothing here resets it.
        /// </summary>
        private ManualResetEvent m_EventShutdown;
        private int m_outstandingGetVideoSampleCount;
        private Windows.Foundation.IAsyncAction m_ThreadVideoSendSample;
        private Windows.Foundation.IAsyncAction m_ThreadAudioSendSample;
        private int m_FrameSize;
        private bool m_bAudioFormatSet;
        private long m_AudioStartTS;
        /// <summary>
        /// Raw timestamp of the first pushed frame, used as the zero point for later frames. Zero
        /// means it has not been captured yet.
        /// </summary>
        private uint m_VideoStartTS;
        private bool m_bFirstVideoFrameRendered;
        private bool m_bFirstAudioFrameRendered;
        private VideoEncodingProperties m_VideoProps;
        private AudioEncodingProperties m_AudioProps;
        private MediaElement m_MediaPlayer;
        private MediaElement m_AudioMediaPlayer;
        private MediaStreamSource m_MSS;
        private MediaStreamSource m_AudioMSS;
        private ConnectManager m_ConnectMgr;
        private uint m_nRequestIFrameCount;
        /// <summary>
        /// Wall-clock moment the source started. SampleRequested derives each sample's timestamp
        /// from the time elapsed since this moment.
        /// </summary>
        private DateTime m_StartTime;


        public void Pause()
        {
            m_pause = true;
        }

        /// <summary>
        /// Rebuilds playback by stopping the element, dropping the current source and creating a
        /// fresh one from the stored video properties; Play then attaches it once its timer sees
        /// both in place. If the old source later raises Closed, MSS_Closed finds it no longer
        /// matches m_MSS and leaves the new one alone.
        /// </summary>
        public void Resume()
        {
            m_pause = false;
            m_MediaPlayer.Stop();

            m_MSS = null;
            CreateMediaSource();
            Play();
        }

        /// <summary>
        /// Serializes PushVideoData against Shutdown. The pusher holds this lock for the whole time
        /// it waits on a full queue.
        /// </summary>
        private object m_LockObj = new Object();

        public class VideoSample
        {
            public IBuffer buffer;
            public UInt32 hnsPresentationTime;
            public UInt64 hnsSampleDuration;

            public VideoSample(IBuffer _buffer, UInt32 _hnsPresentationTime, UInt64 _hnsSampleDuration)
            {
                buffer = _buffer;
                hnsPresentationTime = _hnsPresentationTime;
                hnsSampleDuration = _hnsSampleDuration;
            }
        }

        public class AudioSample
        {
            public IBuffer buffer;
            public UInt64 hnsPresentationTime;
            public UInt64 hnsSampleDuration;

            public AudioSample(IBuffer _buffer, UInt64 _hnsPresentationTime, UInt64 _hnsSampleDuration)
            {
                buffer = _buffer;
                hnsPresentationTime = _hnsPresentationTime;
                hnsSampleDuration = _hnsSampleDuration;
            }
        }

        private int m_Channels = 2;

        /// <summary>
        /// Only prepares the queue and the shutdown event. No media source exists until
        /// SetVideoFormat runs.
        /// </summary>
        public AVMediaStreamSource(ConnectManager connMgr)
        {
            m_ConnectMgr = connMgr;
            m_EventShutdown = new ManualResetEvent(false);
            m_VideoSampleQueue = new ConcurrentQueue<VideoSample>();

            m_outstandingGetVideoSampleCount = 0;
        }

        public void Dispose()
        {
            // Cleanup
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Shutdown()
        {
            // Set before taking the lock, so a SampleRequested handler spinning on the empty queue,
            // and a pusher holding the lock on a full one, exit promptly.
            m_EventShutdown.Set();
            lock (m_LockObj)
            {
                if (m_outstandingGetVideoSampleCount > 0)
                {
                    m_outstandingGetVideoSampleCount = 0;
                }
            }
        }

        protected void Dispose(bool disposing)
        {
            if (!m_isDisposed)
            {
                m_isDisposed = true;
            }
        }

        public void SetReconnectHandler(AVMediaStreamSource.DisconnectAndReconnectHandle handler)
        {
            m_ReconnectHandler = handler;
        }

        public void SetVideoFormat(int nWidth, int nHeight)
        {
            // Always describes Baseline-profile H.264 at the given size, with a nominal bit rate
            // of 5000.
            m_VideoProps = Windows.Media.MediaProperties.VideoEncodingProperties.CreateH264();

            m_FrameWidth = nWidth;
            m_FrameHeight = nHeight;

            m_VideoProps.Height = (UInt32)m_FrameHeight;
            m_VideoProps.Width = (UInt32)m_FrameWidth;
            m_VideoProps.Subtype = "H264";
            m_VideoProps.ProfileId = H264ProfileIds.Baseline;
            m_VideoProps.Bitrate = 5000;

            // A source is created only on the first call. A later call updates m_VideoProps, but
            // the existing source keeps the descriptor it was built with until Resume rebuilds it.
            if (m_VideoProps != null && m_MSS == null)
            {
                CreateMediaSource();
            }


            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("m_VideoProps width = {0}, height = {1}", nWidth, nHeight));
        }

        public bool SetAudioFormat(AudioFormat format)
        {
            bool bRet = true;
            int SampleRate = format.bitspersample;

            return bRet;
        }

        public async void PushVideoData(byte[] btData, UInt32 hnsPresenationTime, UInt64 hnsSampleDuration)
        {
            byte[] btTemp = null;

            lock (m_LockObj)
            {
                IBuffer buffer;
                using (DataWriter dw = new DataWriter())
                {
                    // The first 8 bytes of each frame are dropped, so btData must hold at least 8
                    // bytes; a 1008-byte frame becomes a 1000-byte buffer.
                    btTemp = new byte[btData.Length - 8];
                    Array.Copy(btData, 8, btTemp, 0, btTemp.Length);

                    dw.WriteBytes(btTemp);
                    buffer = dw.DetachBuffer();
                }

                // Captures the first frame's time as the zero point: a first frame at 90000 and a
                // next at 93000 give rebased times 0 and 3000. A first frame stamped 0 leaves the
                // field at 0, so the next frame becomes the base.
                if (m_VideoStartTS == 0)
                    m_VideoStartTS = hnsPresenationTime;

                uint rebasedPTS = hnsPresenationTime - m_VideoStartTS;

                // Blocks the pushing thread until the player has drained the queue below 10
                // frames, so the queue stays bounded, or until Shutdown, which waits for this lock.
                while (m_VideoSampleQueue.Count >= MAX_VQUEUE_SIZE && !m_EventShutdown.WaitOne(0))
                {
                    IRISUtil.Sleep(5);
                }

                m_VideoSampleQueue.Enqueue(new VideoSample(buffer, rebasedPTS, hnsSampleDuration));
                btData = null;
            }
        }

        public void PushAudioData(NetworkingCmdItem item, object objData, int nErrCode)
        {
            
        }

        private void MSS_Starting(MediaStreamSource sender, MediaStreamSourceStartingEventArgs args)
        {
            // Playback always begins at position zero, and the m_StartTime recorded below is the
            // base for every timestamp SampleRequested produces.
            var request = args.Request;
            var deferral = request.GetDeferral();

            request.SetActualStartPosition(TimeSpan.FromMilliseconds ( 0 ));

            deferral.Complete();

            m_StartTime = DateTime.Now;
        }

        private void MSS_Closed(MediaStreamSource sender, MediaStreamSourceClosedEventArgs args)
        {
            // Unhooks all three handlers so the closed source no longer calls into this object.
            // The field is then cleared only if it still refers to this source, so a source
            // already replaced by Resume cannot clear its successor.
            sender.SampleRequested -= MSS_SampleRequested;
            sender.Starting -= MSS_Starting;
            sender.Closed -= MSS_Closed;
            if (sender == m_MSS)
            {
                m_MSS = null;
            }
            else if (sender == m_AudioMSS)
            {
                m_AudioMSS = null;
            }
        }

        private async void MSS_SampleRequested(MediaStreamSource sender, MediaStreamSourceSampleRequestedEventArgs args)
        {
            var request = args.Request;

            VideoStreamDescriptor videoStreamDescriptor = null;
            AudioStreamDescriptor audioStreamDescriptor = null;

            // Only video requests are served. An audio request falls through without taking a
            // deferral or setting a sample.
            if (request.StreamDescriptor != null)
            {
                videoStreamDescriptor = request.StreamDescriptor as VideoStreamDescriptor;
                if (videoStreamDescriptor == null)
                {
                    audioStreamDescriptor = request.StreamDescriptor as AudioStreamDescriptor;
                }
            }


            if (videoStreamDescriptor != null)
            {
                VideoSample sample = null;

                // The deferral keeps the request open while the loop below polls once per
                // millisecond until a frame arrives or Shutdown is signalled.
                var deferral = request.GetDeferral();

                while (m_VideoSampleQueue.Count == 0 && !m_EventShutdown.WaitOne(1)); //run the sync loop

                // A null sample ends the stream. That happens after shutdown or when the queue is
                // empty. If m_VideoProps is null, a dequeued frame is consumed and discarded.
                if (m_VideoSampleQueue.TryDequeue(out sample) && m_VideoProps != null)
                {
                    // The timestamp comes from wall-clock time since Starting plus 10 ms, not from
                    // the rebased PTS stored with the frame; a request 2.5 s after start is
                    // stamped 2.51 s.
                    if (!m_EventShutdown.WaitOne(1))
                        request.Sample = MediaStreamSample.CreateFromBuffer(sample.buffer, DateTime.Now - m_StartTime + TimeSpan.FromMilliseconds(MAX_VQUEUE_SIZE));
                    else
                        request.Sample = null;

                }
                else
                {
                    request.Sample = null;
                }
                deferral.Complete();
            }

        }


        private void CreateMediaSource()
        {
            // Builds a single-stream source from m_VideoProps, so SetVideoFormat must have run
            // first.
            VideoStreamDescriptor videoStreamDescriptor = new VideoStreamDescriptor(m_VideoProps);

            m_MSS = new MediaStreamSource(videoStreamDescriptor);

            if (m_MSS != null)
            {
                // populate initial details about video/audio streams
                m_MSS.CanSeek = false;
                // Gives the non-seekable live source a 72-hour duration, which is 259200 seconds.
                m_MSS.Duration = TimeSpan.FromSeconds(72 * 60 * 60);

                // register callbacks
                m_MSS.Starting += MSS_Starting;
                m_MSS.SampleRequested += MSS_SampleRequested;

                m_MSS.Closed += MSS_Closed;
            }
        }


        public void Play()
        {
            // Polls on the UI thread every 100 ms until both the element and the source exist,
            // then attaches the source, starts playback and stops the timer. This lets Play be
            // called before SetMediaPlayer or SetVideoFormat. Each call starts its own timer.
            DispatcherTimer timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(100);

            timer.Tick += (argsA, argsB) =>
            {
                if (m_MediaPlayer != null && m_MSS != null)
                {
                    m_MediaPlayer.SetMediaStreamSource(m_MSS);
                    m_MediaPlayer.Play();
                    
                    timer.Stop();
                }
            };
            timer.Start();
        }

        public void SetMediaPlayer(MediaElement VideoMediaPlayer, MediaElement AudioMediaPlayer)
        {
            // Only the video element is kept, and Play waits until it has been set.
            m_MediaPlayer = VideoMediaPlayer;
        }
    }
}
