/*
 * Browser action codes: the client enum has only UNDEFINED (0xFFFF), and on the server side READY
 * is 0.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.Networking.Sockets;
using Windows.Networking;
using IrisClientMetro.Common;

namespace IrisClientMetro
{
    public enum BROWSER_CLIENT_ACT
    {
        UNDEFINED = 0xFFFF,
    }
    public enum BROWSER_SRS_ACT
    {
		READY,
        UNDEFINED = 0xFFFF,
    }
}
