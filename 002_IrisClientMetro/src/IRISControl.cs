using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml;
using Windows.Networking.Sockets;
using Windows.Networking;
using Windows.Storage.Streams;
using MetroHelpers;

namespace IrisClientMetro
{
    public class IRISControl
    {
        public const uint CONTROL_MSG_KEYDOWN = 1;
        public const uint CONTROL_MSG_KEYUP = 2;
        public const uint CONTROL_MSG_LBUTTONDBLCLK = 4;
        public const uint CONTROL_MSG_LBUTTONDOWN = 5;
        public const uint CONTROL_MSG_LBUTTONUP = 6;
        public const uint CONTROL_MSG_RBUTTONDBLCLK = 7;
        public const uint CONTROL_MSG_RBUTTONDOWN = 8;
        public const uint CONTROL_MSG_RBUTTONUP = 9;
        public const uint CONTROL_MSG_MOUSEMOVE = 10;
        public const uint CONTROL_MSG_WHEELMOVE = 11;
        public const uint CONTROL_MSG_LBUTTONCLK = 12;
        public const uint CONTROL_MSG_RBUTTONCLK = 13;
        public const uint CONTROL_MSG_MBUTTONDOWN = 14;
        public const uint CONTROL_MSG_MBUTTONUP = 15;
        public const uint CONTROL_MSG_GESTURE_BEGAN = 16;
        public const uint CONTROL_MSG_GESTURE_END = 17;

        /// <summary>
        /// These reuse the codes 16 and 17 of the gesture begin and end messages, so a receiver
        /// cannot tell the two pairs apart by type alone.
        /// </summary>
        public const uint CONTROL_MSG_MULTITOUCHDOWN = 16;
        public const uint CONTROL_MSG_MULTITOUCHUP = 17;

        public const uint CONTROL_MSG_PINCH = 32;


        /// <summary>
        /// Relative mouse moves use codes above 0x80, apart from the absolute move code 10.
        /// </summary>
        public const uint CONTROL_MSG_MOUSEMOVEREL = 0x8A;
        public const uint CONTROL_MSG_MOUSEMOVERELEX = 0x8B;

        public const uint CONTROL_MSG_MOUSESENSITIVITY = 0x1000;
        /// <summary>
        /// High bits lie far above the small message codes, so these can be ORed onto a type
        /// without clashing.
        /// </summary>
        public const uint CONTROL_MSG_HIDINPUT = 0x40000000;
        public const uint CONTROL_MSG_HEARTBEAT = 0x80000000;
        public const uint CONTROL_MSG_USER1 = 0x0040;
        public const uint CONTROL_MSG_USER2 = 0x0041;
        public const uint CONTROL_MSG_SPECIAL_KEY = 0x0042;
        public const uint CONTROL_MSG_FPS_UP = 0x50;
        public const uint CONTROL_MSG_FPS_DOWN = 0x51;
        public const uint CONTROL_MSG_QUIT = 0x0100;
        public const uint CONTROL_MSG_CONNECT = 0x0101;
        public const uint CONTROL_MSG_DISCONNECT = 0x0102;

        /// <summary>
        /// These masks sit in bits 16 and 17, above every small message code, so they can share one
        /// word with a code.
        /// </summary>
        public const uint QUALITY_MASK_USE_SEND_MESSAGE = 0x00010000;
        public const uint QUALITY_MASK_DM_MODE = 0x00020000;
    }

    /// <summary>
    /// Control message types of the keyboard path; the values are IRISControl's codes (the text
    /// buffer sends its characters with 64 as well).
    /// </summary>
    public static class ControlMessage
    {
        public const uint CTRLMSG_TYPE_KEYDOWN = IRISControl.CONTROL_MSG_KEYDOWN;
        public const uint CTRLMSG_TYPE_KEYUP = IRISControl.CONTROL_MSG_KEYUP;
        public const uint CTRLMSG_TYPE_IMESTRING = IRISControl.CONTROL_MSG_USER1;
        public const uint CTRLMSG_TYPE_CTRLALTDEL = IRISControl.CONTROL_MSG_SPECIAL_KEY;
    }

    public static class KeyMessage
    {
        // One UTF-16 code unit.
        public const int CHAR_UNIT_SIZE = 2;
    }

    /// <summary>
    /// Pointer messages emitted by PointerEventHandler and sent on by IRISInputEventHandler; the
    /// values are IRISControl's codes. A touch contact is sent as MULTITOUCHDOWN both when it
    /// lands and while it moves (there is no multitouch move code), so MSG_POINTER_MOVE shares
    /// that value: PointerEventHandler reports moves with it, and the simulated edge swipes of
    /// IRISInputEventHandler send only moves and an up. The trackpad cursor moves as a mouse move.
    /// </summary>
    public static class IRISPointerConstants
    {
        public const uint MSG_LB_DOWN = IRISControl.CONTROL_MSG_LBUTTONDOWN;
        public const uint MSG_LB_UP = IRISControl.CONTROL_MSG_LBUTTONUP;
        public const uint MSG_LB_MOVE = IRISControl.CONTROL_MSG_MOUSEMOVE;
        public const uint MSG_RB_DOWN = IRISControl.CONTROL_MSG_RBUTTONDOWN;
        public const uint MSG_RB_UP = IRISControl.CONTROL_MSG_RBUTTONUP;
        public const uint MSG_MB_DOWN = IRISControl.CONTROL_MSG_MBUTTONDOWN;
        public const uint MSG_MB_UP = IRISControl.CONTROL_MSG_MBUTTONUP;
        public const uint MSG_MV_MOVE = IRISControl.CONTROL_MSG_MOUSEMOVE;
        public const uint MSG_MV_MOUSEWHEEL = IRISControl.CONTROL_MSG_WHEELMOVE;
        public const uint MSG_POINTER_DOWN = IRISControl.CONTROL_MSG_MULTITOUCHDOWN;
        public const uint MSG_POINTER_MOVE = IRISControl.CONTROL_MSG_MULTITOUCHDOWN;
        public const uint MSG_POINTER_UP = IRISControl.CONTROL_MSG_MULTITOUCHUP;

        public static class HSTOUCH_EVENTTYPE
        {
            public const uint EVENT_TYPE_KEYDOWN = ControlMessage.CTRLMSG_TYPE_KEYDOWN;
            public const uint EVENT_TYPE_KEYUP = ControlMessage.CTRLMSG_TYPE_KEYUP;
        }
    }

    public static class KeyCodeConversion
    {
        // Windows virtual-key codes, as Keymap takes them.
        public static class VirtualKey
        {
            public const ushort c = 67;
            public const ushort z = 90;
            public const ushort LWIN = 91;
        }
    }
}
