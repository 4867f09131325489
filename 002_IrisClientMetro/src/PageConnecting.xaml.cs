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

            // The OS account kept for this computer fills the sign-in boxes, so Connect sends it
            // as if typed; the computer's settings can clear it.
            App app = App.GetAppInstance();
            ServerData.ServerDataItem server = app.GetCurrentServerTarget();
            if (m_bAskOSAccount && server != null && app.UserSettingFile.GetOSCSaved(server.UUID))
            {
                TextDomain.Text = app.UserSettingFile.GetOSCDomain(server.UUID);
                TextUserName.Text = app.UserSettingFile.GetOSCUsername(server.UUID);
                PwdOSPassword.Password = app.UserSettingFile.GetOSCPassword(server.UUID);
            }

            if (m_bAskCode || m_bAskOSAccount)
            {
                TextStatus.Text = App.GetResString("CONNECTING_001");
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

        /// <summary>
        /// After a sign-in to the computer succeeds, keeps the OS account that was sent to it.
        /// </summary>
        public void SaveOSAccount()
        {
            App app = App.GetAppInstance();
            ServerData.ServerDataItem server = app.GetCurrentServerTarget();
            if (!m_bAskOSAccount || m_SecurityCode == null || server == null)
                return;
            app.UserSettingFile.SetOSCDomain(server.UUID, TextDomain.Text);
            app.UserSettingFile.SetOSCUsername(server.UUID, TextUserName.Text);
            app.UserSettingFile.SetOSCPassword(server.UUID, PwdOSPassword.Password);
            app.UserSettingFile.SetOSCSaved(server.UUID, true);
            app.UserSettingFile.SaveAsync(null, null);
        }

        public void ShowErrorResult(int nErrCode)
        {
            string strMsg;
            switch (nErrCode)
            {
                case (int)SR_ERROR.SrErr_Incorrect_Password:
                    strMsg = App.GetResString("CONNECTING_002");
                    // a computer that refuses the stored password asks for its security code
                    m_bAskCode = m_bAskCode || !m_bAskOSAccount;
                    break;
                case (int)SR_ERROR.SrErr_Incompatible_Version:
                    strMsg = App.GetResString("CONNECTING_003");
                    break;
                case (int)SR_ERROR.SrErr_Streamer_Is_Busy:
                    strMsg = App.GetResString("CONNECTING_004");
                    break;
                case (int)SR_ERROR.SrErr_Relay_Has_Not_Connected:
                case (int)SR_ERROR.SrErr_Server_Offline:
                    strMsg = App.GetResString("CONNECTING_005");
                    break;
                case (int)SR_ERROR.SrErr_Service_Auth_Failed:
                    strMsg = App.GetResString("CONNECTING_006");
                    break;
                case (int)SR_ERROR.SrErr_Communication_Timeout:
                    strMsg = App.GetResString("CONNECTING_007");
                    break;
                case (int)SR_ERROR.SrErr_Communication_Disconnect:
                    strMsg = App.GetResString("CONNECTING_008");
                    break;
                // the connect managers' own codes
                case (int)ConnectManager.ErrorCode.CONNECT_ERROR_CONNECTION_NOT_OPEN:
                    strMsg = App.GetResString("CONNECTING_009");
                    break;
                case (int)ConnectManager.ErrorCode.CONNECT_ERROR_SOCKET_READ:
                    strMsg = App.GetResString("CONNECTING_010");
                    break;
                case (int)ConnectManager.ErrorCode.CONNECT_ERROR_USER_CANCEL:
                    strMsg = App.GetResString("CONNECTING_011");
                    break;
                case (int)ConnectManager.ErrorCode.CONNECT_ERROR_USER_TIMEOUT:
                    strMsg = App.GetResString("CONNECTING_012");
                    break;
                case (int)ConnectManager.ErrorCode.CONNECT_ERROR_AUTH_WRONG_OSC:
                    strMsg = App.GetResString("CONNECTING_013");
                    break;
                case (int)ConnectManager.ErrorCode.CONNECT_ERROR_AUTH_WRONG_PSC:
                    strMsg = App.GetResString("CONNECTING_014");
                    break;
                default:
                    strMsg = string.Format(App.GetResString("CONNECTING_015"), nErrCode);
                    break;
            }
            TextStatus.Text = strMsg;
            ShowInput();
        }

        private void ShowProgress()
        {
            TextStatus.Text = SmoothLogin ? App.GetResString("CONNECTING_016") : App.GetResString("CONNECTING_017");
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
