/*
 * Holds the connection details of one remote session: connection type, ports, password, a stage
 * and a SessionMadeTimes counter. Address, PortCommand, StreamerKey and StreamerOS copy each value
 * they are given into the embedded AnnotationInfo, so that object stays in step without separate
 * updates.
 */
using IrisClientMetro.Annotation;
using Windows.UI;

namespace IrisClientMetro
{
    public sealed class RemoteSessionData
    {
        public DrawInfo AnnotationInfo = new DrawInfo();
        public CONNECT_TYPE ConnectType;
        public int PortCtrl;
        public int PortAudio;
        public int PortVideo;
        public int PortData;
        public string Password { get; set; }

        /// <summary>
        /// Assigning m_strAddress directly would skip the copy into AnnotationInfo; the same holds
        /// for the next three properties.
        /// </summary>
        public string Address { get { return m_strAddress; } set { m_strAddress = value; AnnotationInfo.address = m_strAddress; } }
        public int PortCommand { get { return m_nPortCommand; } set { m_nPortCommand = value; AnnotationInfo.portCommand = m_nPortCommand; } }
        public string StreamerKey { get { return m_strStreamerKey; } set { m_strStreamerKey = value; AnnotationInfo.streamerKey = m_strStreamerKey; } }
        public string StreamerOS { get { return m_strStreamerOS; } set { m_strStreamerOS = value; AnnotationInfo.streamerOS = m_strStreamerOS; } }

        private string m_strAddress = "";
        private int m_nPortCommand;
        private string m_strStreamerKey = "";
        private string m_strStreamerOS = "";
        public int SessionMadeTimes { get { return m_nSessionMadeTimes; } set { m_nSessionMadeTimes = value; } }
        private int m_nSessionMadeTimes;
        public RemoteSessionStage SessionStage { get { return m_SessionStage; } set { m_SessionStage = value; } }
        private RemoteSessionStage m_SessionStage;

        /// <summary>
        /// Only the counter, stage and password change: the stage goes back to rssAuth, while
        /// ports, address, key, OS and the AnnotationInfo copies are kept.
        /// </summary>
        public void Reset()
        {
            SessionMadeTimes = 0;
            SessionStage = RemoteSessionStage.rssAuth;
            Password = "";
        }
    }
}
