/*
 * Passes keyboard input on to the control-message sender from three sources: text changes in the
 * hidden input box, the input pane showing or hiding, and key presses on the current window. The
 * constructor subscribes one handler to each event, and Dispose removes each of those
 * subscriptions again.
 */
using System;
using Windows.UI.ViewManagement;
using Windows.UI.Xaml;

namespace IrisClientMetro
{
    /// <summary>
    /// Hooks the keyboard sources: the hidden input box (on-screen keyboard text), the input pane
    /// (showing/hiding) and the window's hardware keys; Dispose unhooks them again.
    /// </summary>
    public partial class KeyboardControlManager
    {
        private InputPane m_inputPane;
        private Windows.UI.Core.CoreWindow m_coreWindow;

        /// <summary>
        /// Builds its own CtrlMsgSender from info.connectInfo. The two-argument form accepts a
        /// sender that already exists.
        /// </summary>
        public KeyboardControlManager(KeyboardMgrInitInfo info)
            : this(info, new CtrlMsgSender(info.connectInfo))
        {
        }

        public KeyboardControlManager(KeyboardMgrInitInfo info, CtrlMsgSender sender)
        {
            initInfo = info;
            msgSender = sender;

            initInfo.inputTB.TextChanged += InputTB_TextChanged;

            m_inputPane = InputPane.GetForCurrentView();
            m_inputPane.Showing += Keyboard_Showing;
            m_inputPane.Hiding += Keyboard_Hiding;

            m_coreWindow = Window.Current.CoreWindow;
            m_coreWindow.KeyDown += CoreWin_KeyDown;
            m_coreWindow.KeyUp += CoreWin_KeyUp;
        }

        /// <summary>
        /// Setting the pane and window to null makes a second call skip them. The input-box handler
        /// is removed again on every call, which is harmless for a .NET event.
        /// </summary>
        public void Dispose()
        {
            initInfo.inputTB.TextChanged -= InputTB_TextChanged;
            if (m_inputPane != null)
            {
                m_inputPane.Showing -= Keyboard_Showing;
                m_inputPane.Hiding -= Keyboard_Hiding;
                m_inputPane = null;
            }
            if (m_coreWindow != null)
            {
                m_coreWindow.KeyDown -= CoreWin_KeyDown;
                m_coreWindow.KeyUp -= CoreWin_KeyUp;
                m_coreWindow = null;
            }
        }
    }
}
