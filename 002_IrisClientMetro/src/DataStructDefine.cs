/*
 * Holds connection and setup records and a keyboard control manager that turns local key presses
 * and typed text into control messages. A connection record pairs a socket with its address and
 * port and a fixed read buffer. The setup structs bundle connection, coordinate and UI element
 * data for the managers. KeyboardControlManager has two input paths: CoreWindow key events, which
 * send special keys and Ctrl chords as key events, and text box changes, which send typed
 * characters as IME string units. Both paths share the text buffer flag, the virtual keyboard flag
 * and m_bControlPressed, and every message leaves through SendMsg.
 */
using System;

namespace IrisClientMetro
{
    #region Customized network connection data struct
    /// <summary>
    /// Adds the endpoint parameters and a per-connection read buffer to the base connection record.
    /// </summary>
    public class ConnectionData : CommonConnectionData
    {
        /// <summary>
        /// Each connection allocates a buffer of this many bytes in its constructor.
        /// </summary>
        public const int MAX_BUFFER_SIZE = 2048;

        public IPPortParam ippParam;
        public byte[] bufferRead;
        public uint nMsgRead;

        public ConnectionData(NetworkingCmdItem item, IPPortParam param,
            Windows.Networking.Sockets.StreamSocket s)
            :base(item, s)
        {
            ippParam = param;
            bufferRead = new byte[MAX_BUFFER_SIZE];
            nMsgRead = 0;
        }

        /// <summary>
        /// The base disposal runs first, then the buffer reference is dropped, so any use of
        /// bufferRead after Dispose throws a NullReferenceException.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            bufferRead = null;
        }
    }

    /// <summary>
    /// Mutable endpoint record: the address is kept as a long and the port as an int; objData and
    /// nResIdx default to null and 0.
    /// </summary>
    public class IPPortParam
    {
        public long nAddress;
        public int nPort;
        public object objData;
        public int nResIdx;

        public IPPortParam(long nDefaultAddress, int nDefaultPort, object objDefaultData = null, int ResIdx = 0)
        {
            nAddress = nDefaultAddress;
            nPort = nDefaultPort;
            objData = objDefaultData;
            nResIdx = ResIdx;
        }
    }
    #endregion

    #region Control related data struct
    // control manager init info
    public struct RemoteStreamerInfo
    {
        /// <summary>
        /// As a struct, copies share this ConnectManager reference while the strings and enums are
        /// copied by value.
        /// </summary>
        public ConnectManager connectMgr;
        public String serverIP;
        /// <summary>
        /// The port is stored as text and is not parsed or checked here.
        /// </summary>
        public String serverPort;
        public DEV_TYPE serverType;
        public CONNECT_TYPE connectType;
        public String streamerKey;

        /// <summary>
        /// If the last two arguments are omitted, the connection type is ctDirect and the streamer
        /// key is null.
        /// </summary>
        public RemoteStreamerInfo(ConnectManager manager, String ip, String port, DEV_TYPE deviceType,
            CONNECT_TYPE type = CONNECT_TYPE.ctDirect, String strStreamerKey = null)
        {
            connectMgr = manager;
            serverIP = ip;
            serverType = deviceType;
            connectType = type;
            streamerKey = strStreamerKey;
            serverPort = port;
        }
    }

    public struct SysCoorInfo
    {
        public Windows.Foundation.Size desktopSize;
        public Windows.Foundation.Size viewSize;
        /// <summary>
        /// Origin of the view, given in desktop coordinates, used together with the two sizes
        /// above.
        /// </summary>
        public Windows.Foundation.Point oriPosInDesktopCoor;

        public SysCoorInfo(Windows.Foundation.Size dSize, Windows.Foundation.Size vSize, Windows.Foundation.Point oriPos)
        {
            desktopSize = dSize;
            viewSize = vSize;
            oriPosInDesktopCoor = oriPos;
        }
    }

    /// <summary>
    /// Copying this struct copies the embedded connection and coordinate structs, but the three UI
    /// element fields still refer to the same controls.
    /// </summary>
    public struct PointerMgrInitInfo
    {
        public RemoteStreamerInfo connectInfo;
        public SysCoorInfo coorInfo;
        public Windows.UI.Xaml.UIElement touchArea;
        public Windows.UI.Xaml.Controls.Image m_TrackPadCursor;
        public Windows.UI.Xaml.Controls.Grid m_MainGridRender;

        public PointerMgrInitInfo(RemoteStreamerInfo info, SysCoorInfo info2, Windows.UI.Xaml.UIElement touch, 
                                    Windows.UI.Xaml.Controls.Image TrackPadCursor, Windows.UI.Xaml.Controls.Grid MainGridRender)
        {
            connectInfo = info;
            coorInfo = info2;
            touchArea = touch;
            m_TrackPadCursor = TrackPadCursor;
            m_MainGridRender = MainGridRender;
        }
    }

    /// <summary>
    /// inputTB receives typing, TextBoxBuffer mirrors it when buffering is on, and showKbEle and
    /// touchArea are hidden while the input pane is shown.
    /// </summary>
    public struct KeyboardMgrInitInfo
    {
        public RemoteStreamerInfo connectInfo;
        public NoSoundTextBox inputTB;
        public NoSoundTextBox TextBoxBuffer;
        public Windows.UI.Xaml.UIElement showKbEle;
        public Windows.UI.Xaml.UIElement touchArea;

        /// <summary>
        /// The buffer text box is the third parameter, but it is assigned last.
        /// </summary>
        public KeyboardMgrInitInfo(RemoteStreamerInfo info, NoSoundTextBox input, NoSoundTextBox TBBuffer, Windows.UI.Xaml.UIElement showKb, Windows.UI.Xaml.UIElement touch)
        {
            connectInfo = info;
            inputTB = input;
            showKbEle = showKb;
            touchArea = touch;
            TextBoxBuffer = TBBuffer;
        }
    }

    public struct KeyInfo
    {
        /// <summary>
        /// The key code is a Windows VirtualKey cast to UInt16, which SendKeyEvent maps through
        /// Keymap.
        /// </summary>
        public UInt32 type; // CTRLMSG_TYPE_KEYUP/CTRLMSG_TYPE_KEYDOWN
        public UInt16 code;
        public KeyInfo(UInt32 initType, UInt16 initCode)
        {
            type = initType;
            code = initCode;
        }
    }
    #endregion

    #region control manager
    public partial class KeyboardControlManager : System.IDisposable
    {
        /// <summary>
        /// When true, text changes are copied into TextBoxBuffer instead of being sent, and
        /// Backspace edits that buffer. It can be set through TextBufferEnabled or SetEnableBuffer.
        /// </summary>
        private bool m_bIsTextBufEnabled;
        /// <summary>
        /// Only set from outside. While it is false, text box changes are discarded and every key
        /// except Tab is sent straight from CoreWin_KeyDown.
        /// </summary>
        private bool m_bIsVirtualKBVisible;

        public bool TextBufferEnabled
        {
            get { return m_bIsTextBufEnabled; }
            set { m_bIsTextBufEnabled = value; }
        }

        public bool VirtualKeyboardVisible
        {
            get { return m_bIsVirtualKBVisible; }
            set { m_bIsVirtualKBVisible = value;}
        }

        private KeyboardMgrInitInfo initInfo;
        private CtrlMsgSender msgSender;

        /// <summary>
        /// Optional callbacks, called after Keyboard_Showing and Keyboard_Hiding have updated
        /// visibility.
        /// </summary>
        public Windows.Foundation.TypedEventHandler<Windows.UI.ViewManagement.InputPane, Windows.UI.ViewManagement.InputPaneVisibilityEventArgs> keyboardShowingEventHandler;
        public Windows.Foundation.TypedEventHandler<Windows.UI.ViewManagement.InputPane, Windows.UI.ViewManagement.InputPaneVisibilityEventArgs> keyboardHidingEventHandler;

        /// <summary>
        /// Uses the two-argument constructor only when a sender is supplied. Every server type
        /// leads to the same result.
        /// </summary>
        public static KeyboardControlManager createControlManager(KeyboardMgrInitInfo info, CtrlMsgSender sender=null)
        {
            switch (info.connectInfo.serverType)
            {
                case DEV_TYPE.DEV_TYPE_MAC:
                    break;
                case DEV_TYPE.DEV_TYPE_LINUX:
                    break;
                case DEV_TYPE.DEV_TYPE_WINDOWS:
                    break;
                default:
                    break;
            }

            if (sender != null)
            {
                return new KeyboardControlManager(info, sender);
            }
            else
            {
                return new KeyboardControlManager(info);
            }
        }

        public void SetEnableBuffer(bool bIsEnableTextBuf)
        {
            m_bIsTextBufEnabled = bIsEnableTextBuf;
        }

        /// <summary>
        /// Builds a Win32-style lParam: repeat count 1 in the low 16 bits and the scan code above
        /// it. A key-up also sets bits 30 and 31. For scan code 0x1E, a key-down gives 0x001E0001
        /// and a key-up gives 0xC01E0001.
        /// </summary>
        public void SendKeyEvent(KeyInfo keyInfo)
        {
            ControlMsg controlMsg = new ControlMsg();
            controlMsg.type = keyInfo.type;
            controlMsg.wparam = Keymap.GetVKey(keyInfo.code);
            Int32 scanCode = Keymap.GetScancode(keyInfo.code);
            Int32 l_param = (scanCode << 16) + 0x0001;
            if (keyInfo.type == ControlMessage.CTRLMSG_TYPE_KEYUP)
                controlMsg.lparam = (UInt32)(l_param | unchecked((Int32)(0xC0000000)));
            else
                controlMsg.lparam = (UInt32)l_param;
            SendMsg(controlMsg);
        }

        /// <summary>
        /// Set from a Ctrl key-down until Ctrl is released, or until 100 ms after a chord. While it
        /// is set, text changes are cleared before they are encoded.
        /// </summary>
        private bool m_bControlPressed = false;
        private void InputTB_Loaded(object sender, Windows.UI.Xaml.RoutedEventArgs e)
        { }

        private void InputTB_TextChanged(object sender, Windows.UI.Xaml.Controls.TextChangedEventArgs e)
        {
            if (VirtualKeyboardVisible)
            {
                if (m_bIsTextBufEnabled)
                {
                    // Buffered mode only mirrors the text. Nothing is sent and inputTB is not
                    // cleared.
                    initInfo.TextBoxBuffer.Text = initInfo.inputTB.Text;
                }
                else
                {
                    if (m_bControlPressed)
                    {
                        // The chord key was already sent as key events by CoreWin_KeyDown.
                        // Clearing it here keeps its character from also being sent as text. Empty
                        // text yields no bytes, so the loop below sends nothing.
                        initInfo.inputTB.Text = "";
                    }

                    byte[] keyBytes = null;
                    // UTF-16 little-endian, so each char becomes two bytes.
                    keyBytes = System.Text.Encoding.Unicode.GetBytes(initInfo.inputTB.Text);

                    // Each pass overwrites only the first CHAR_UNIT_SIZE bytes. The rest stay zero
                    // from allocation, so ToUInt32 reads one unit zero-extended.
                    byte[] charBytes = new byte[4];
                    if (keyBytes != null && keyBytes.Length >= KeyMessage.CHAR_UNIT_SIZE)
                    {
                        // Integer division drops any trailing partial unit. Each full unit becomes
                        // its own IMESTRING message, in text order.
                        for (int i = 0; i < (keyBytes.Length / KeyMessage.CHAR_UNIT_SIZE); i++)
                        {
                            Array.Copy(keyBytes, i * KeyMessage.CHAR_UNIT_SIZE, charBytes, 0, KeyMessage.CHAR_UNIT_SIZE);

                            ControlMsg controlMsg = new ControlMsg();

                            controlMsg.type = ControlMessage.CTRLMSG_TYPE_IMESTRING;
                            controlMsg.lparam = BitConverter.ToUInt32(charBytes, 0);

                            SendMsg(controlMsg);
                        }
                    }
                    // Clearing after sending means the next change holds only newly typed
                    // characters.
                    initInfo.inputTB.Text = "";
                }
            }
            else
            {
                // Without the virtual keyboard, typed text is thrown away. Physical keys reach the
                // remote through the CoreWindow handlers instead.
                initInfo.inputTB.Text = "";
            }
        }

        private void InputTB_KeyDown(object sender, Windows.UI.Xaml.Input.KeyRoutedEventArgs args)
        { 
        }

        private void InputTB_KeyUp(object sender, Windows.UI.Xaml.Input.KeyRoutedEventArgs args)
        {
        }

        private void Keyboard_Showing(Windows.UI.ViewManagement.InputPane sender, Windows.UI.ViewManagement.InputPaneVisibilityEventArgs args)
        {
            // Focus moves to the input box so typing on the input pane raises InputTB_TextChanged.
            initInfo.inputTB.Focus(Windows.UI.Xaml.FocusState.Programmatic);

            initInfo.showKbEle.Visibility = Windows.UI.Xaml.Visibility.Collapsed;

            initInfo.touchArea.Visibility = Windows.UI.Xaml.Visibility.Collapsed;

            if (keyboardShowingEventHandler != null)
            {
                keyboardShowingEventHandler(sender, args);
            }
        }

        private void Keyboard_Hiding(Windows.UI.ViewManagement.InputPane sender, Windows.UI.ViewManagement.InputPaneVisibilityEventArgs args)
        {
            // In the Snapped view state the show-keyboard element stays collapsed. In any other
            // state it is made visible again. The touch area is restored in both cases.
            Windows.UI.ViewManagement.ApplicationViewState curState = Windows.UI.ViewManagement.ApplicationView.Value;
            switch (curState)
            {
                case Windows.UI.ViewManagement.ApplicationViewState.Snapped:
                    {
                        initInfo.showKbEle.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                        break;
                    }
                default:
                    {
                        initInfo.showKbEle.Visibility = Windows.UI.Xaml.Visibility.Visible;
                        break;
                    }
            }

            initInfo.touchArea.Visibility = Windows.UI.Xaml.Visibility.Visible;

            if (keyboardHidingEventHandler!=null)
            {
                keyboardHidingEventHandler(sender, args);
            }
        }

        private void CoreWin_KeyDown(Windows.UI.Core.CoreWindow sender, Windows.UI.Core.KeyEventArgs args)
        {
            // In text modes (buffering or virtual keyboard), only Ctrl, Ctrl chords, Backspace,
            // Enter, F1 to F12 and PageUp to Help are sent here. Other keys are left to
            // InputTB_TextChanged.
            if (m_bIsTextBufEnabled || VirtualKeyboardVisible)
            {
                if (args.VirtualKey == Windows.System.VirtualKey.Control)
                {
                    SendKeyEvent(new KeyInfo(ControlMessage.CTRLMSG_TYPE_KEYDOWN, (UInt16)args.VirtualKey));
                    // Only the remote key-down is sent now. The matching Ctrl key-up comes from
                    // the chord path or from CoreWin_KeyUp.
                    m_bControlPressed = true;
                    return;
                }

                if (m_bControlPressed)
                {
                    // Sends a full press and release of the key, then releases the remote Ctrl.
                    SendKeyEvent(new KeyInfo(ControlMessage.CTRLMSG_TYPE_KEYDOWN, (UInt16)args.VirtualKey));
                    SendKeyEvent(new KeyInfo(ControlMessage.CTRLMSG_TYPE_KEYUP, (UInt16)args.VirtualKey));
                    // The remote Ctrl is released right after the chord, before the local Ctrl key
                    // is released.
                    SendKeyEvent(new KeyInfo(ControlMessage.CTRLMSG_TYPE_KEYUP, (UInt16)Windows.System.VirtualKey.Control));
                    initInfo.inputTB.Text = "";

                    // Each chord makes its own timer, which stops itself after one tick. The flag
                    // stays set for 100 ms, so any text change raised by the chord is cleared
                    // rather than sent.
                    Windows.UI.Xaml.DispatcherTimer delayTimer = new Windows.UI.Xaml.DispatcherTimer();
                    delayTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
                    delayTimer.Tick += (argA, argB) =>
                    {
                        m_bControlPressed = false;
                        delayTimer.Stop();
                    };

                    delayTimer.Start();

                    return;
                }
                else if (m_bIsTextBufEnabled && args.VirtualKey == Windows.System.VirtualKey.Back)
                {
                    // While the local buffer has text, Backspace removes its last character and
                    // nothing is sent.
                    if (initInfo.TextBoxBuffer.Text != "")
                    {
                        try{
                            initInfo.TextBoxBuffer.Text = initInfo.TextBoxBuffer.Text.Substring(0, initInfo.TextBoxBuffer.Text.Length - 1);
                        }
                        catch(Exception ex)
                        {
                            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("CoreWin_KeyDown: Handle Back event error -- {0}",ex.Message));
                        }
                        return;
                    }
                    else
                    {
                        // With an empty buffer, Backspace goes to the remote. The key-up comes
                        // from CoreWin_KeyUp, which skips Backspace only when the buffer is not
                        // empty.
                        SendKeyEvent(new KeyInfo(ControlMessage.CTRLMSG_TYPE_KEYDOWN, (UInt16)args.VirtualKey));
                    }
                    return;
                }
                else if (args.VirtualKey == Windows.System.VirtualKey.Enter
                          || args.VirtualKey == Windows.System.VirtualKey.Back
                          || (args.VirtualKey >= Windows.System.VirtualKey.F1 && args.VirtualKey <= Windows.System.VirtualKey.F12)
                          || (args.VirtualKey >= Windows.System.VirtualKey.PageUp && args.VirtualKey <= Windows.System.VirtualKey.Help))
                {
                    SendKeyEvent(new KeyInfo(ControlMessage.CTRLMSG_TYPE_KEYDOWN, (UInt16)args.VirtualKey));
                    return;
                }
            }
            else
            {
                // The Tab key-down is held back here. CoreWin_KeyUp sends both the down and the up
                // for Tab on release.
                if (args.VirtualKey == Windows.System.VirtualKey.Tab)
                    return;
                SendKeyEvent(new KeyInfo(ControlMessage.CTRLMSG_TYPE_KEYDOWN, (UInt16)args.VirtualKey));
            }
        }

        private void CoreWin_KeyUp(Windows.UI.Core.CoreWindow sender, Windows.UI.Core.KeyEventArgs args)
        {
            if (m_bIsTextBufEnabled || VirtualKeyboardVisible)
            {
                if (args.VirtualKey == Windows.System.VirtualKey.Control)
                {
                    // A Ctrl key-up is sent only while the flag is set. Once the timer clears the
                    // flag after a chord, releasing Ctrl sends nothing, since the chord path
                    // already sent the Ctrl key-up.
                    if (m_bControlPressed)
                    {
                        SendKeyEvent(new KeyInfo(ControlMessage.CTRLMSG_TYPE_KEYUP, (UInt16)args.VirtualKey));
                        m_bControlPressed = false;
                    }
                    return;
                }

                // This matches CoreWin_KeyDown: a Backspace that edited the local buffer sends no
                // key-up.
                if (m_bIsTextBufEnabled && initInfo.TextBoxBuffer.Text != "" && args.VirtualKey == Windows.System.VirtualKey.Back)
                {
                    return;
                }
                
                // Keys in this list get their key-up sent in text modes, to pair with the key-down
                // sent by CoreWin_KeyDown.
                if (args.VirtualKey == Windows.System.VirtualKey.Enter
                    || args.VirtualKey == Windows.System.VirtualKey.Back
                    || (args.VirtualKey >= Windows.System.VirtualKey.F1 && args.VirtualKey <= Windows.System.VirtualKey.F12)
                    || (args.VirtualKey >= Windows.System.VirtualKey.PageUp && args.VirtualKey <= Windows.System.VirtualKey.Help))
                {
                    SendKeyEvent(new KeyInfo(ControlMessage.CTRLMSG_TYPE_KEYUP, (UInt16)args.VirtualKey));
                    return;
                }
                else
                {
                    if (args.VirtualKey == Windows.System.VirtualKey.Tab)
                    {
                        // In text modes Tab is sent as a full press and release when the key is
                        // released.
                        SendKeyEvent(new KeyInfo(ControlMessage.CTRLMSG_TYPE_KEYDOWN, (UInt16)args.VirtualKey));
                        SendKeyEvent(new KeyInfo(ControlMessage.CTRLMSG_TYPE_KEYUP, (UInt16)args.VirtualKey));
                        return;
                    }
                }
            }
            else
            {
                if (args.VirtualKey == Windows.System.VirtualKey.Tab)
                {
                    // Outside text modes, the Tab key-down held back in CoreWin_KeyDown is sent
                    // here just before its key-up. Every other key sends only its key-up.
                    SendKeyEvent(new KeyInfo(ControlMessage.CTRLMSG_TYPE_KEYDOWN, (UInt16)args.VirtualKey));
                }
                SendKeyEvent(new KeyInfo(ControlMessage.CTRLMSG_TYPE_KEYUP, (UInt16)args.VirtualKey));
            }
        }

        public void SendCtrlAltDelEvent()
        {
            // Sent as one message type rather than three key events, with wparam 0 and lparam 1.
            ControlMsg controlMsg = new ControlMsg();
            controlMsg.type = ControlMessage.CTRLMSG_TYPE_CTRLALTDEL;
            controlMsg.wparam = 0;
            controlMsg.lparam = 1;

            SendMsg(controlMsg);
        }

        /// <summary>
        /// Every message built in this class goes out through msgSender.
        /// </summary>
        private void SendMsg(ControlMsg msg)
        {
            msgSender.SendMsg(msg);
        }
    }
    #endregion
}
