/*
 * Runs the sign-in side of a flip-view page, whose buttons move between the login, forgot-password
 * and create-account panels and whose login button hands the typed email and password to the relay
 * connection manager. That manager's verify call reports back through LoginHandler, which either
 * opens the install-streamer grid, navigates to PageServerList, or shows an error or the two-step
 * panel. Every panel change follows the same order: LeavePage on the old index, set m_CurIndex,
 * await TransitionFlipView, then EnterPage. The LastSPID, LastPW, StayLoggedIn and
 * ShownInstallStreamer items in the app's root setting tree are edited in place and persisted with
 * SaveSettingFile.
 */
using System;
using Windows.UI.Xaml;
using System.Threading.Tasks;
using Windows.UI.Xaml.Controls;
using Windows.UI;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using IrisClientMetro.Common;
using IrisClientMetro.Settings;


namespace IrisClientMetro
{
    public sealed partial class PageLogin : LayoutAwarePage
    {
        #region login page controls

        /// <summary>
        /// When the email box is empty, this restores the gray placeholder text and blanks the
        /// saved account id and password. Both are cleared only if both setting items exist, but
        /// the settings file is saved either way. Page scrolling is re-enabled whether or not the
        /// box was empty.
        /// </summary>
        private async void LoginToggleClick(object sender, RoutedEventArgs e)
        {
            if (TxtBoxLoginEmail.Text.Length == 0)
            {
                TxtBoxLoginEmail.Text = "example@example.com";
                TxtBoxLoginEmail.Foreground = new SolidColorBrush(Colors.Gray);

                App _app = App.GetAppInstance();
                SettingItem rootItem = _app.RootSettingItem;
                SettingItem settingItemSPID = rootItem.Find("LastSPID");
                SettingItem settingItemPW = rootItem.Find("LastPW");
                if(settingItemSPID != null && settingItemPW != null)
                {
                    settingItemSPID.Value = "";
                    settingItemPW.Value = "";
                }
                await _app.SaveSettingFile(_app.RootSettingItem);
            }

            m_bDisablePageScroll = false;
        }

        private async void LoginClick(object sender, RoutedEventArgs e)
        {
            // The SPID and SPIDPW assignments go through GetConnectManager directly, so they
            // happen even when the cast yields null; only the verify call needs the
            // ST2ConnectManager type. Unlike BtnLogin_Click, this path leaves notification
            // content, the two-step fields and the control states untouched.
            ST2ConnectManager cm = App.GetConnectManager(CONNECT_TYPE.ctRelay) as ST2ConnectManager;
            App.GetConnectManager(CONNECT_TYPE.ctRelay).SPID = TxtBoxLoginEmail.Text.Trim();
            App.GetConnectManager(CONNECT_TYPE.ctRelay).SPIDPW = PasswordBoxLoginPassword.Password;
            if (cm != null)
            {
                cm.VerifyAccount("", 0, new CommunicatingCompletedHandler(LoginHandler));
            }
 
        }

        private async void BtnLogin_Click(object sender, RoutedEventArgs e)
        {
            // The network check only runs when m_connectManager exists; a null manager skips it
            // and the request goes ahead.
            if ((m_connectManager != null) &&
                (!m_connectManager.networkBroker.IsNetworkAvailable))
            {
                this.TextBlockLoginMsg.Text = App.GetAppInstance().AppResLoader.GetString("CREATE_ACCOUNT_019");
                this.ImageLoginError.Visibility = Visibility.Visible;
                return;
            }

            var connectMgr = App.GetConnectManager(CONNECT_TYPE.ctRelay) as ST2ConnectManager;
            connectMgr.resetNotificationContent();
            App.GetConnectManager(CONNECT_TYPE.ctRelay).SPID = this.TxtBoxLoginEmail.Text.Trim();
            App.GetConnectManager(CONNECT_TYPE.ctRelay).SPIDPW = this.PasswordBoxLoginPassword.Password;

            // Each new sign-in starts with no two-step code and with trust off, so a code typed
            // for an earlier attempt is not resent.
            App.GetConnectManager(CONNECT_TYPE.ctRelay).CODE2SV = "";
            App.GetConnectManager(CONNECT_TYPE.ctRelay).Enable2SVTrust = false;

            // The stay-logged-in choice is written before the request goes out: when checked, the
            // password is stored encrypted; otherwise only the email is kept.
            if (this.CheckBoxStayLogin.IsChecked == true)
            {
                this.SetStayLoggedInStatus(true);
            }
            else
            {
                this.SetStayLoggedInStatus(false);
            }

            if (connectMgr != null)
            {
                this.ProgressRingLogin.Visibility = Visibility.Visible;
                this.ProgressRingLogin.IsActive = true;
                // Controls are locked against a second submit. LoginHandler unlocks the boxes
                // again, whatever the result.
                this.BtnLogin.IsEnabled = false;
                this.TxtBoxLoginEmail.IsEnabled = false;
                this.PasswordBoxLoginPassword.IsEnabled = false;
                // The empty string and 0 are passed as given; the outcome arrives in LoginHandler
                // as an error code plus an optional BEVerifyResult.
                connectMgr.VerifyAccount("", 0, new CommunicatingCompletedHandler(this.LoginHandler));
            }
        }

        private void BtnQuickLogin_Click(object sender, RoutedEventArgs e)
        {
            // Signs in with the account just created, then leaves the popup for the login panel,
            // where the result shows.
            LoginClick(sender, e);
            // LoginClick is async void and returns before verification completes, so the popup is
            // removed while the result is still pending.
            RemovePopup();
        }

        private void BtnGo_Click(object sender, RoutedEventArgs e)
        {
            // Go and Skip share one path out of the install-streamer grid.
            InstallStreamerSkipClick(sender, e);
        }

        /// <summary>
        /// Undoes what LoginHandler set when it showed the grid, hiding it, allowing snapped view
        /// again and restoring the main scroll viewer, then navigates to PageServerList.
        /// </summary>
        private async void InstallStreamerSkipClick(object sender, RoutedEventArgs e)
        {
            GridInstallStreamer.Visibility = Visibility.Collapsed;
            m_bDisallowSnapview = false;
            ScrollViewerMain.Visibility = Visibility.Visible;
            App _app = App.GetAppInstance();
            if (_app != null)
            {
                _app.Goto(typeof(PageServerList));
            }
        }

        /// <summary>
        /// Moves from the account-created popup back to the login panel and returns the
        /// create-account form to its starting look: gray placeholder emails, empty passwords with
        /// the password boxes hidden behind their text overlays, and no message or error icon.
        /// </summary>
        private async void RemovePopup()
        {
            GridPopupAccountCreated.Visibility = Visibility.Collapsed;
            ScrollViewerMain.Visibility = Visibility.Visible;
            // This copy must come before the create email box is reset to its placeholder a few
            // lines below, or the new address would be lost.
            TxtBoxLoginEmail.Text = TxtBoxCreateEmail.Text;
            PasswordBoxLoginPassword.Password = "";

            TxtBoxCreateEmail.Text = "example@example.com";
            TxtBoxCreateConfirmEmail.Text = "example@example.com";
            TxtBoxCreateEmail.Foreground = new SolidColorBrush(Colors.Gray);
            TxtBoxCreateConfirmEmail.Foreground = new SolidColorBrush(Colors.Gray);
            PasswordBoxCreatePassword.Password = "";
            PasswordBoxCreateConfirmPassword.Password = "";
            PasswordBoxCreatePassword.Visibility = Visibility.Collapsed;
            PasswordBoxCreateConfirmPassword.Visibility = Visibility.Collapsed;
            TextPasswordBoxCreateConfirmPassword.Visibility = Visibility.Visible;
            TextPasswordBoxCreatePassword.Visibility = Visibility.Visible;
            TextBlockCreateAccountMsg.Text = "";
            ImageCreateAccountError.Visibility = Visibility.Collapsed;
            LeavePage(m_CurIndex);
            m_CurIndex = PAGE_IDX_LOGIN;
            await TransitionFlipView(MyFlipView, TimeSpan.FromSeconds(0.5), m_CurIndex, DIRECTION_INDEX);
            EnterPage(m_CurIndex);
            m_bDisallowSnapview = false;
        }

        private void BtnContinue_Click(object sender, RoutedEventArgs e)
        {
            RemovePopup();
        }

        /// <summary>
        /// Completion callback for VerifyAccount. Only 20200 takes the success path; every other
        /// code is handled as a failure.
        /// </summary>
        private async void LoginHandler(NetworkingCmdItem item, object objData, int nErrCode)
        {
            BEVerifyResult result = objData as BEVerifyResult;

            if (nErrCode == 20200) // Login Success
            {
                TextBlockLoginMsg.Text = "Login Success!";
                ImageLoginError.Visibility = Visibility.Collapsed;
                App _app = App.GetAppInstance();
                SettingItem rootItem = _app.RootSettingItem;
                SettingItem settingItemShonwStreamer = rootItem.Find("ShownInstallStreamer");
                string strShonwStreamer = "True";
                if(settingItemShonwStreamer != null)
                {
                    strShonwStreamer = settingItemShonwStreamer.Value as string;
                }

                if (_app != null)
                {
                    // The grid opens when the setting exists and m_NewSPID matches the email in
                    // the box, or when the stored value is anything but "True". Example: stored
                    // "False" leads to the grid, the value becomes "True" and is saved, so the
                    // next login goes straight to the server list. With the setting missing, the
                    // default "True" sends the user straight to the server list.
                    if( (settingItemShonwStreamer != null && m_NewSPID == TxtBoxLoginEmail.Text) || strShonwStreamer != "True") {
                        Windows.UI.ViewManagement.ApplicationView.TryUnsnap();
                        GridInstallStreamer.Visibility = Visibility.Visible;
                        ScrollViewerMain.Visibility = Visibility.Collapsed;
                        m_bDisallowSnapview = true;
                        m_NewSPID = "";
                        settingItemShonwStreamer.Value = "True";
                        await _app.SaveSettingFile(_app.RootSettingItem);
                    }
                    else {
                        _app.Goto(typeof(PageServerList));
                    }

                }
            }
            else // Login Fail
            {
                // On failure, the typed password is discarded and its text overlay is shown in
                // place of the password box.
                PasswordBoxLoginPassword.Password = "";
                PasswordBoxLoginPassword.Visibility = Visibility.Collapsed;
                TxtPasswordBoxLoginPassword.Visibility = Visibility.Visible;
                TextBlockLoginMsg.Text = "";
                // A server-supplied message takes precedence; the cases below only fill the text
                // while it is still empty.
                if ((result != null) && (!String.IsNullOrEmpty(result.Error)))
                {
                    TextBlockLoginMsg.Text = result.Error;
                }
                switch (nErrCode)
                {
                    case 40401:
                        if (String.IsNullOrEmpty(TextBlockLoginMsg.Text))
                        {
                            TextBlockLoginMsg.Text = "Two-step verification is enabled on your Selrono Account, but your app does not support it. Please update your app to the latest version and try again.";
                        }
                        break;
                    // These three codes share the incorrect email-or-password text.
                    case 20201:
                    case 41401:
                    case 41403:
                        if (string.IsNullOrEmpty(TextBlockLoginMsg.Text))
                        {
                            TextBlockLoginMsg.Text = "The email address or password you entered is incorrect. Please try again.";
                        }
                        break;
                    case 41404:
                        if (String.IsNullOrEmpty(TextBlockLoginMsg.Text))
                        {
                            TextBlockLoginMsg.Text = "It looks like you don't have a Selrono account. Please create a new one.";
                        }
                        break;
                    // For 40402 the BEMESSAGE_L008 resource replaces any server message whenever
                    // App.IsSupportModeP is false.
                    case 40402:
                        if (!App.IsSupportModeP)
                        {
                            TextBlockLoginMsg.Text = App.GetResString("BEMESSAGE_L008");
                        }

                        break;
                    // Any unlisted code falls back to the localized unreachable-server text.
                    default:
                        if (String.IsNullOrEmpty(TextBlockLoginMsg.Text))
                        {
                            TextBlockLoginMsg.Text = App.GetAppInstance().AppResLoader.GetString("TextUnableReachServer");
                        }
                        break;
                }
                ImageLoginError.Visibility = Visibility.Visible;
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, String.Format("Login error! Status code= {0}", nErrCode.ToString()));

                // 41405 opens the two-step panel with an empty code box, the server's error text
                // and trust unchecked, and puts keyboard focus in the code box. The saved password
                // is kept only on this branch; every other failure blanks LastPW and saves the
                // file.
                if (nErrCode == 41405)
                {
                    Grid2StepVerification.Visibility = Visibility.Visible;
                    Txt2SVCode.Text = "";
                    Txt2SVErrMsg.Text = result.Error;
                    Check2SVTrust.IsChecked = false;
                    App.GetConnectManager(CONNECT_TYPE.ctRelay).CODE2SV = "";
                    App.GetConnectManager(CONNECT_TYPE.ctRelay).Enable2SVTrust = false;

                    Txt2SVCode.Focus(FocusState.Keyboard);
                }
                else
                {
                    App _app = App.GetAppInstance();
                    SettingItem rootItem = _app.RootSettingItem;
                    SettingItem settingItemPW = rootItem.Find("LastPW");
                    if (settingItemPW != null)
                    {
                        settingItemPW.Value = "";
                    }
                    await _app.SaveSettingFile(_app.RootSettingItem);
                }
            }

            // Runs after both branches, including after the awaited saves.
            TxtBoxLoginEmail.IsEnabled = true;
            PasswordBoxLoginPassword.IsEnabled = true;
            ProgressRingLogin.IsActive = false;
        }

        /// <summary>
        /// Writes nothing unless all three setting items are found, yet saves the file in every
        /// case. Flags are stored as the strings "True" and "False". When staying logged in, the
        /// password is AES-encrypted with a fixed key string, and a null result from AESCrypt is
        /// stored as an empty value. Otherwise the email is still remembered while the password is
        /// blanked.
        /// </summary>
        private async Task SetStayLoggedInStatus(bool bStayLoggedIn)
        {
            App _app = App.GetAppInstance();
            SettingItem rootItem = _app.RootSettingItem;
            SettingItem settingItemStayLoggedIn = rootItem.Find("StayLoggedIn");
            SettingItem settingItemLastSPID = rootItem.Find("LastSPID");
            SettingItem settingItemLastSPIDPW = rootItem.Find("LastPW");

            if (settingItemStayLoggedIn != null && settingItemLastSPID != null && settingItemLastSPIDPW != null)
            {
                if (bStayLoggedIn)
                {
                    string AESSPW = AESCrypt.AES_Encrypt(PasswordBoxLoginPassword.Password, "<aes-key>");
                    if (AESSPW != null)
                    {
                        settingItemLastSPIDPW.Value = AESSPW;
                    }
                    else
                    {
                        settingItemLastSPIDPW.Value = "";
                    }
                    settingItemStayLoggedIn.Value = "True";
                    settingItemLastSPID.Value = TxtBoxLoginEmail.Text;
                }
                else
                {
                    settingItemStayLoggedIn.Value = "False";
                    settingItemLastSPID.Value = TxtBoxLoginEmail.Text;
                    settingItemLastSPIDPW.Value = "";
                }
            }
            await _app.SaveSettingFile(_app.RootSettingItem);
        }

        private async void StayLoggedInUncheckedClick(object sender, RoutedEventArgs e)
        {
            // Unchecking the box wipes the stored password at once instead of waiting for the next
            // login.
            await SetStayLoggedInStatus(false);
        }

        /// <summary>
        /// Does nothing unless the login panel is current.
        /// </summary>
        private async void GotoForgotPasswordPage()
        {
            if (m_CurIndex == PAGE_IDX_LOGIN)
            {
                LeavePage(m_CurIndex);
                m_CurIndex = PAGE_IDX_FORGOT_PWD;
                await TransitionFlipView(MyFlipView, TimeSpan.FromSeconds(0.5), m_CurIndex, DIRECTION_INDEX);
                EnterPage(m_CurIndex);
            }
        }

        private void TextBlockForgotPwd_PointerReleased(object sender, Windows.UI.Xaml.Input.PointerRoutedEventArgs e)
        {
            GotoForgotPasswordPage();
        }

        private void BtnBackForgotPwd_Click(object sender, RoutedEventArgs e)
        {
            // The back button on the forgot-password panel reuses the general return-to-login
            // path.
            BackToLoginClick(sender, e);
        }

        private async void BtnBackLogin_Click(object sender, RoutedEventArgs e)
        {
            LeavePage(m_CurIndex);
            // Uses the literal index 1 instead of one of the PAGE_IDX constants, so it goes to
            // whichever panel sits at index 1.
            m_CurIndex = 1;
            await TransitionFlipView(MyFlipView, TimeSpan.FromSeconds(0.5), m_CurIndex, DIRECTION_INDEX);
            EnterPage(m_CurIndex);
        }
        #endregion

        #region create account page controls
        /// <summary>
        /// Create-account and sign-up buttons run the same transition to the create-account panel.
        /// </summary>
        private async void CreateAccountClick(object sender, RoutedEventArgs e)
        {
            LeavePage(m_CurIndex);
            m_CurIndex = PAGE_IDX_CREATE_ACCOUNT;
            await TransitionFlipView(MyFlipView, TimeSpan.FromSeconds(0.5), m_CurIndex, DIRECTION_INDEX);
            EnterPage(m_CurIndex);

        }

        private async void SignUpClick(object sender, RoutedEventArgs e)
        {
            LeavePage(m_CurIndex);
            m_CurIndex = PAGE_IDX_CREATE_ACCOUNT;
            await TransitionFlipView(MyFlipView, TimeSpan.FromSeconds(0.5), m_CurIndex, DIRECTION_INDEX);
            EnterPage(m_CurIndex);
        }

        private async void BackToLoginClick(object sender, RoutedEventArgs e)
        {

            // Returns to the login panel from whatever panel is current.
            LeavePage(m_CurIndex);
            m_CurIndex = PAGE_IDX_LOGIN;
            await TransitionFlipView(MyFlipView, TimeSpan.FromSeconds(0.5), m_CurIndex, DIRECTION_INDEX);
            EnterPage(m_CurIndex);
        }

        private void BtnBackCreateAccount_Click(object sender, RoutedEventArgs e)
        {
            // The create-account back button shares the same return path.
            BackToLoginClick(sender, e);
        }
        #endregion


    }
}
