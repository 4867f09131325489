using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace IrisClientMetro
{
    /// <summary>
    /// Shown over the remote page while connecting. It asks for what the computer requires
    /// (its security code, or the OS user and password when force_auth has the 0x10 bit), logs
    /// in through App.LogingStreamer with the StreamerSecurityCode built from it, and shows why
    /// an attempt failed; Connect tries again, Cancel goes back to the list.
    /// </summary>
    public sealed partial class PageConnecting : Page
    {
        // force_auth bit that asks for the OS account (the 0x11 auth message, see SocketWriteAuthToRelay)
        private const long OS_ACCOUNT_AUTH = 0x10;

        private readonly long m_nForceAuth;
        private bool m_bAskCode;
        private readonly bool m_bAskOSAccount;
        private StreamerSecurityCode m_SecurityCode;

        /// <summary>
        /// Set while the computer signs in to its OS by itself.
        /// </summary>
        public bool SmoothLogin { get; set; }

        /// <summary>
        /// Login attempts made again for this connection; the remote page clears it once the
        /// session is up.
        /// </summary>
        public int RetryTimes { get; set; }

        public PageConnecting(string name, long forceAuth, string spidpw)
        {
            this.InitializeComponent();
            // A popup lays its child out at the child's own size: the page covers the window so
            // its content sits in the middle.
            Width = Window.Current.Bounds.Width;
            Height = Window.Current.Bounds.Height;
            TextServerName.Text = name;
            m_nForceAuth = forceAuth;
            m_bAskCode = (forceAuth & ((long)PAIRING_FLAG.SMK_KEY | (long)PAIRING_FLAG.OTP_KEY | (long)PAIRING_FLAG.RSAPUB_KEY)) != 0;
            m_bAskOSAccount = (forceAuth & OS_ACCOUNT_AUTH) != 0;

            if (m_bAskCode || m_bAskOSAccount)
            {
                TextStatus.Text = "This computer asks you to sign in.";
                ShowInput();
            }
            else
            {
                ShowProgress();
            }
        }

        /// <summary>
        /// Logs in to the computer being connected to, with what was typed (if anything).
        /// </summary>
        public void FlowStart()
        {
            ShowProgress();
            App.GetAppInstance().LogingStreamer(null, m_SecurityCode);
        }

        public void ShowErrorResult(int nErrCode)
        {
            string strMsg;
            switch (nErrCode)
            {
                case (int)SR_ERROR.SrErr_Incorrect_Password:
                    strMsg = "The security code or the sign-in details are not correct.";
                    // a computer that refuses the stored password asks for its security code
                    m_bAskCode = m_bAskCode || !m_bAskOSAccount;
                    break;
                case (int)SR_ERROR.SrErr_Incompatible_Version:
                    strMsg = "The software on this computer is not compatible with this app.";
                    break;
                case (int)SR_ERROR.SrErr_Streamer_Is_Busy:
                    strMsg = "The computer is busy with another connection.";
                    break;
                case (int)SR_ERROR.SrErr_Relay_Has_Not_Connected:
                case (int)SR_ERROR.SrErr_Server_Offline:
                    strMsg = "The computer is not online.";
                    break;
                case (int)SR_ERROR.SrErr_Service_Auth_Failed:
                    strMsg = "The service could not sign you in.";
                    break;
                case (int)SR_ERROR.SrErr_Communication_Timeout:
                    strMsg = "The connection timed out.";
                    break;
                case (int)SR_ERROR.SrErr_Communication_Disconnect:
                    strMsg = "The connection was lost.";
                    break;
                // the connect managers' own codes
                case (int)ConnectManager.ErrorCode.CONNECT_ERROR_CONNECTION_NOT_OPEN:
                    strMsg = "The computer could not be reached, or the connection to it was lost.";
                    break;
                case (int)ConnectManager.ErrorCode.CONNECT_ERROR_SOCKET_READ:
                    strMsg = "The computer did not answer.";
                    break;
                case (int)ConnectManager.ErrorCode.CONNECT_ERROR_USER_CANCEL:
                    strMsg = "The connection was declined on the computer.";
                    break;
                case (int)ConnectManager.ErrorCode.CONNECT_ERROR_USER_TIMEOUT:
                    strMsg = "The connection was not accepted on the computer in time.";
                    break;
                case (int)ConnectManager.ErrorCode.CONNECT_ERROR_AUTH_WRONG_OSC:
                    strMsg = "The user name or password for the computer is not correct.";
                    break;
                case (int)ConnectManager.ErrorCode.CONNECT_ERROR_AUTH_WRONG_PSC:
                    strMsg = "The personal code is not correct.";
                    break;
                default:
                    strMsg = string.Format("Could not connect (error {0}).", nErrCode);
                    break;
            }
            TextStatus.Text = strMsg;
            ShowInput();
        }

        private void ShowProgress()
        {
            TextStatus.Text = SmoothLogin ? "Signing in to the computer..." : "Connecting...";
            RingConnecting.IsActive = true;
            PanelSecurityCode.Visibility = PanelOSAccount.Visibility = BtnConnect.Visibility = Visibility.Collapsed;
        }

        private void ShowInput()
        {
            RingConnecting.IsActive = false;
            PanelSecurityCode.Visibility = m_bAskCode ? Visibility.Visible : Visibility.Collapsed;
            PanelOSAccount.Visibility = m_bAskOSAccount ? Visibility.Visible : Visibility.Collapsed;
            BtnConnect.Visibility = Visibility.Visible;
        }

        private void BtnConnect_Click(object sender, RoutedEventArgs e)
        {
            if (m_bAskOSAccount)
            {
                m_SecurityCode = new StreamerSecurityCode(TextDomain.Text, TextUserName.Text, PwdOSPassword.Password, PwdPersonalCode.Password);
                if (m_bAskCode)
                    m_SecurityCode.pwdHash = IRISUtil.ComputeHash(PwdSecurityCode.Password);
            }
            else if (m_bAskCode)
            {
                m_SecurityCode = new StreamerSecurityCode(PwdSecurityCode.Password);
            }
            if (m_SecurityCode != null)
                m_SecurityCode.force_auth = (int)m_nForceAuth;
            RetryTimes = 0;
            FlowStart();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            App.GetAppInstance().CancelConnecting();
        }
    }
}
