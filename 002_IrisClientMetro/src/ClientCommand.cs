/*
 * File manager action, transfer-stage and server reply codes; actions and replies count up from
 * zero and reserve 0xFFFE for cancel and 0xFFFF for undefined.
 */
using Windows.Networking;
using Windows.Networking.Sockets;
using Windows.Storage.Streams;

namespace IrisClientMetro
{
    public enum FILEMGR_CLIENT_ACT
    {
        CURSORMODE = 0,
        OPEN,
        DELETE,
        MOVETO,
        RENAME,
        COPY,
        DOWNLOAD,
        UPLOAD,
        CANCEL = 0xFFFE,
        UNDEFINED = 0xFFFF,
    }

    public enum FILE_TRANSFER
    {
        /// <summary>
        /// Transfer stages run from START as 0 to CANCEL as 6 in declaration order.
        /// </summary>
        START = 0,
        SENDING,
        FINISH,
        PROCESSING,
        DONE,
        STOP,
        CANCEL,
    }

    public enum FILEMGR_SERVER
    {
		QUERY_ACK = 0,
		ACT_ACK,
		NOTIFY_DEVICECHG,
        CANCEL_ACK = 0xFFFE,
        ACT_UNDEFINED = 0xFFFF,
    }

}
