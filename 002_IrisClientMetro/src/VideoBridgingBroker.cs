/*
 * Serves queued byte frames to a single local client over TCP port IPCPort. The constructor starts
 * listening; the first connection becomes the shared connection and starts a thread-pool loop, and
 * any further connection is closed while one is active. PushData enqueues frames, and the loop
 * takes each one, waits for the client to send a header-sized block and then writes the frame
 * back. Reset and Dispose cancel the loop and drop the connection; Reset also drains the queue and
 * keeps the listener, so a later client can take over.
 */
using Windows.Foundation;
using Windows.System.Threading;
using Windows.Graphics.Imaging;
using Windows.Networking.Sockets;
using Windows.Networking.Connectivity;
using Windows.Networking;
using Windows.Storage.Streams;
using IrisAudioWinRT;


using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IrisClientMetro
{
    public class VideoBridgingBroker : IDisposable
    {
        private StreamSocketListener m_MFSocketListener = new StreamSocketListener();
        private const int MAX_RETRY_TIMES = 3;
        public const int IPCPort = 16783;
        /// <summary>
        /// Frames from PushData wait here until MFProcess sends them in arrival order.
        /// </summary>
        private ConcurrentQueue<byte[]> m_queueBuffer = new ConcurrentQueue<byte[]>();

       
        /// <summary>
        /// Handle of the running send loop; null means no loop is running, and the connection
        /// handler starts one only then.
        /// </summary>
        private IAsyncAction m_MFThread = null;
        private CommonConnectionData m_connData = null;
        /// <summary>
        /// Holds the frame most recently taken for sending; cleared by Reset and Dispose.
        /// </summary>
        private byte[] m_btBuffer;

        public VideoBridgingBroker()
            : base()
        {
            // A client is accepted only while m_connData is null, so that field doubles as the
            // single-client flag; a reader and a writer are attached to the socket before the loop
            // can use them.
            m_MFSocketListener.ConnectionReceived +=
        (StreamSocketListener listener, StreamSocketListenerConnectionReceivedEventArgs args) =>
                {
                    // Process a connection received event
                    if (m_connData == null)
                    {
                        m_connData = new CommonConnectionData(null, args.Socket);
                        m_connData.dataReader = new Windows.Storage.Streams.DataReader(args.Socket.InputStream);
                        m_connData.dataReader.InputStreamOptions = Windows.Storage.Streams.InputStreamOptions.None;
                        m_connData.dataWriter = new Windows.Storage.Streams.DataWriter(args.Socket.OutputStream);
                        if (m_MFThread == null)
                            m_MFThread = Windows.System.Threading.ThreadPool.RunAsync(MFProcess);
                        App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("A client connected({0}:{1}).", args.Socket.Information.RemoteAddress.DisplayName, args.Socket.Information.RemotePort));
                    }
                    else
                    {
                        App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Another client has connected. Refuse this one({0}:{1}).", args.Socket.Information.RemoteAddress, args.Socket.Information.RemotePort));
                        args.Socket.Dispose();
                    }
                };
            // Binding starts without being awaited, so the constructor returns before the listener
            // is bound.
            m_MFSocketListener.BindServiceNameAsync(Convert.ToString(IPCPort));
        }

        private void MFProcess(IAsyncAction action)
        {
            byte[] btData = null;
            byte[] btTL = new byte[TLVHeader.SIZE];
            do
            {
                // Logs a warning whenever a backlog of more than 5 frames builds up.
                if (m_queueBuffer.Count > 5)
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("{0} frames are in the queue", m_queueBuffer.Count));
                }
                if (m_queueBuffer.TryDequeue(out btData))
                {
                    m_btBuffer = btData;
                    // Pauses 5 ms before each frame.
                    IRISUtil.Sleep(5);
                    try
                    {
                        // Blocks until the client sends TLVHeader.SIZE bytes, whose content is not
                        // examined, so each frame waits for one such block from the client.
                        Task<uint> ret = m_connData.SocketRead(btTL, TLVHeader.SIZE);
                        ret.Wait();
                        int nLen = btData.Length;
                        // The write isn't awaited; only its completion is logged, with the frame
                        // length captured beforehand.
                        ret = m_connData.SocketWrite(btData, btData.Length);
                        ret.AsAsyncAction().Completed += new AsyncActionCompletedHandler(
                            (IAsyncAction asyncAction, AsyncStatus asyncStatus) =>
                            {
                                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("1 frame({0}) has been sent to MF", nLen));
                            });
                    }
                    catch (Exception e)
                    {
                        // Errors from Wait arrive here wrapped and are logged, and the loop keeps
                        // running.
                        App.logManager.LogException(this, LogManager.LogLevel.LOG_LEVEL_WARNING, "Lost MF connection", e);
                    }
                }
            }
            while (action.Status != AsyncStatus.Canceled);

        }


        public void Dispose()
        {
            if (m_MFThread != null)
            {
                // Cancel only asks the loop to stop; it exits at its next status check.
                m_MFThread.Cancel();
                m_MFThread.Close();
            }
            m_MFThread = null;
            m_MFSocketListener.Dispose();
            m_MFSocketListener = null;
            if (m_connData != null)
                m_connData.Dispose();
            m_connData = null;
            m_btBuffer = null;
        }

        /// <summary>
        /// Null frames are ignored, and so are frames while no helper is connected.
        /// </summary>
        public async void PushData(byte[] btData)
        {
            if (btData != null && m_connData != null)
                m_queueBuffer.Enqueue(btData);
            
        }
        public void Reset()
        {
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Reset MF connection"));
            
            if (m_MFThread != null)
            {
                m_MFThread.Cancel();
                m_MFThread = null;
            }
            if (m_connData != null)
            {
                m_connData.Dispose();
                m_connData = null;
            }
            // Discards every remaining frame so the next client starts with an empty queue;
            // m_btBuffer serves only as the out target.
            while(!m_queueBuffer.IsEmpty)
                m_queueBuffer.TryDequeue(out m_btBuffer);
            m_btBuffer = null;
        }

        
    }
}
