/*
 * Holds one queued networking command: its type code, an arbitrary payload, when to run it and an
 * optional completion callback.
 */
using System;
using Windows.Storage;
using Windows.Storage.FileProperties;
using Windows.Storage.Streams;


namespace IrisClientMetro
{
    public class NetworkingCmdItem
    {
        uint cmdType;
        object cmdData;
        DateTime timeExecute;
        public CommunicatingCompletedHandler completedHandler;

        public uint CommandType
        {
            get { return cmdType; }
            set { cmdType = value; }
        }

        public object CommandData
        {
            get { return cmdData; }
            set { cmdData = value; }
        }

        public DateTime Time2Execute
        {
            get { return timeExecute; }
            set { timeExecute = value; }
        }

        public NetworkingCmdItem()
        {
            // UInt32.MaxValue marks an unset command; cmdData stays null and timeExecute keeps
            // DateTime's default.
            cmdType = UInt32.MaxValue;
            completedHandler = null;
        }

        public NetworkingCmdItem(uint cmd, CommunicatingCompletedHandler h = null, Object data = null)
        {
            cmdType = cmd;
            completedHandler = h;
            cmdData = data;
            // Stamped with the local current time at construction; callers can change it through
            // Time2Execute.
            timeExecute = DateTime.Now;
        }
    }
}
