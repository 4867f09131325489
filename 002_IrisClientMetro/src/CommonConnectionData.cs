using System;
using Windows.Networking.Sockets;
using Windows.Networking;
using Windows.Networking.Connectivity;
using System.Threading;
using IrisClientMetro;
using Windows.Storage.Streams;
#if IRIS_CLIENT
using Windows.System.Threading;
#endif
using Windows.UI.Xaml.Controls;
using System.Threading.Tasks;

namespace IrisClientMetro
{
    public class CommonConnectionData : IDisposable
    {
        public NetworkingCmdItem cmdItem;
        public StreamSocket socket;
        public Object irisMsg;
        public Object objTag;

        ///////////////////////////////////////////////////////////////////////
        /// INTERNAL DATA MEMBERS
        /// - DATA READER, DATA WRITER AND SYNCHRONIZE
        ///   THE READING AND WRITING BY USING AUTORESETEVENT
        ///////////////////////////////////////////////////////////////////////
        public DataReader dataReader = null;
        public DataWriter dataWriter = null;

        public bool isStopping = false;

        AutoResetEvent m_eventSocketAccess = new AutoResetEvent(true);
        AutoResetEvent m_eventSocketReading = new AutoResetEvent(true);

        SRBenchmarkStatistics m_srBenchmarkStatistics = new SRBenchmarkStatistics();

        string m_strLoggedName = "";
        bool m_bIsLogged = false;

        public CommonConnectionData()
        {

        }

        // A result with no socket, such as a backend request's.
        public CommonConnectionData(NetworkingCmdItem item)
            : this(item, null)
        {
        }

        public CommonConnectionData(NetworkingCmdItem item, StreamSocket s)
        {
            cmdItem = item;
            socket  = s;
            irisMsg = null;

            dataReader = null;
            dataWriter = null;
        }

        public virtual void Dispose()
        {
            if (socket != null)
            {
                socket.Dispose();
            }

            irisMsg = null;
            m_srBenchmarkStatistics.Dispose();

            LogEndSession();
        }

        ///////////////////////////////////////////////////////////////////////
        /// Async functions to read/write the data on socket.
        /// - in/out : The buffer for writing/reading on socket.
        /// - return : The size of data writed/readed.
        ///            return 0, if the socket is not ready.
        ///            return UInt32.MaxValue, if there is error on accessing socket.
        ///////////////////////////////////////////////////////////////////////
        public async Task<UInt32> SocketWrite(Byte[] buffer, int nBytesToWrite)
        {
            UInt32 ulResult = 0;

            if (m_eventSocketAccess.WaitOne())
            {
                // Init Writer. if Not ready.
                if (dataWriter == null && this.socket != null)
                {
                    dataWriter = new DataWriter(socket.OutputStream);
                }

                if (dataWriter != null)
                {
                    for (int i = 0; i < nBytesToWrite; i++)
                    {
                        dataWriter.WriteByte(buffer[i]);
                    }

                    try
                    {
                        ulResult = await dataWriter.StoreAsync();
                    }
                    catch (Exception)
                    {
                        ulResult = UInt32.MaxValue;
                    }
                }

                // Clean buffer,
                buffer = null;
                m_eventSocketAccess.Set();
            }

            return ulResult;
        }

        public async Task<UInt32> SocketRead(Byte[] buffer, int nBytesToRead)
        {
            UInt32 ulResult = 0;

            if (m_eventSocketReading.WaitOne())
            {
                // Init Reader. if Not ready.
                if (dataReader == null && this.socket != null)
                {
                    dataReader = new DataReader(socket.InputStream);
                }

                if (dataReader != null)
                {
                    dataReader.InputStreamOptions = InputStreamOptions.None;

                    try
                    {
                        DataReaderLoadOperation loadOperation = dataReader.LoadAsync((UInt32)nBytesToRead);
                                             ulResult = await loadOperation;

                        for (int i = 0; i < ulResult; i++)
                        {
                            buffer[i] = dataReader.ReadByte();
                        }
                    }
                    catch (Exception)
                    {
                        ulResult = UInt32.MaxValue;
                    }
                }

                m_eventSocketReading.Set();
            }

            return ulResult;
        }

        public SRBenchmarkStatistics BenchmarkStatistics
        {
            get { return m_srBenchmarkStatistics; }
        }

        public void AddFrames(UInt32 nFrame = 1)
        {
            for (int i = 0; i < nFrame; i++)
            {
                m_srBenchmarkStatistics.IncreaseFrame();
            }
        }

        public void AddBytes(UInt32 nBytes)
        {
            m_srBenchmarkStatistics.AddBytes(nBytes);
        }

        public void ResetFrameReceiveTime()
        {
            BenchmarkStatistics.ResetFrameReceiveTime();
        }

        public void UpdateFrameReceiveTime()
        {
            BenchmarkStatistics.UpdateFrameReceiveTime();
        }

        public void LogBeginSession(CONNECT_TYPE type)
        {
            switch (type)
            {
                case CONNECT_TYPE.ctRelay:
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Remote session(through relay) begin"));
                    m_strLoggedName = "REMOTE_SESSION_RELAY";
                    break;

                default:
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Remote session(LAN) begin"));
                    m_strLoggedName = "REMOTE_SESSION";
                    break;
            }

            Analytics.LogEvent(m_strLoggedName);
            m_bIsLogged = true;
        }

        public void LogEndSession()
        {
            if (m_bIsLogged)
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Remote session end"));
            }
        }
    }
}
