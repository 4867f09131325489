using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Text;
using System.Threading.Tasks;
using Windows.ApplicationModel;
using Windows.Foundation;
using Windows.Networking.Connectivity;
using Windows.ApplicationModel.Store;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.System;
using Windows.UI;
using Windows.UI.Text;
using Windows.UI.ViewManagement;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Media.Imaging;

namespace IrisClientMetro
{
    public sealed partial class PageLogin : IrisClientMetro.Common.LayoutAwarePage
    {
        /// <summary>
        /// Prepares a panel that is sliding into view. It enables that panel's controls, restores
        /// placeholders and the swapped password boxes, and recomputes button state. LeavePage
        /// disables the same controls, so these two methods must be kept in pairs. Panel 1 is the
        /// landing panel with the slide buttons.
        /// </summary>
        void EnterPage(int PageIdx)
        {
            if(IsSnapped)
                ImageOOBEBG.ImageSource = new BitmapImage(new Uri(BaseUri, "/Images/Snapped_OOBEbg.png"));
            if(PageIdx == 1)
            {
                BtnSlideToPageCreateAccount.IsEnabled = true;
                BtnSlideToPageLogin.IsEnabled = true;
                BtnSlideToPageLogin.Focus(FocusState.Pointer);
                if(IsSnapped)
                    ImageOOBEBG.ImageSource = new BitmapImage(new Uri(BaseUri, "/Images/Snapped_OOBEbg_Green.png"));
            }
            else if(PageIdx == PAGE_IDX_CREATE_ACCOUNT)
            {
                TxtBoxCreateEmail.IsEnabled = true;
                TxtBoxCreateConfirmEmail.IsEnabled = true;
                PasswordBoxCreatePassword.IsEnabled = true;
                PasswordBoxCreateConfirmPassword.IsEnabled = true;
                BtnCreateAccount.IsEnabled = true;
                TextPasswordBoxCreatePassword.IsEnabled = true;
                TextPasswordBoxCreateConfirmPassword.IsEnabled = true;
                // A plain TextBox stands in as the hint while a PasswordBox is empty. Only one of
                // the pair is visible at a time, chosen from whether a password has been typed.
                if(String.IsNullOrEmpty(PasswordBoxCreatePassword.Password))
                {
                    TextPasswordBoxCreatePassword.Visibility = Visibility.Visible;
                    PasswordBoxCreatePassword.Visibility = Visibility.Collapsed;
                }
                else
                {
                    TextPasswordBoxCreatePassword.Visibility = Visibility.Collapsed;
                    PasswordBoxCreatePassword.Visibility = Visibility.Visible;
                }
                if (String.IsNullOrEmpty(PasswordBoxCreateConfirmPassword.Password))
                {
                    TextPasswordBoxCreateConfirmPassword.Visibility = Visibility.Visible;
                    PasswordBoxCreateConfirmPassword.Visibility = Visibility.Collapsed;
                }
                else
                {
                    TextPasswordBoxCreateConfirmPassword.Visibility = Visibility.Collapsed;
                    PasswordBoxCreateConfirmPassword.Visibility = Visibility.Visible;
                }
                SetBtnCreateAccountState();
            }
            else if(PageIdx == PAGE_IDX_LOGIN)
            {
                TxtBoxLoginEmail.IsEnabled = true;
                PasswordBoxLoginPassword.IsEnabled = true;
                TxtPasswordBoxLoginPassword.IsEnabled = true;
                if (String.IsNullOrEmpty(TxtBoxLoginEmail.Text) || TxtBoxLoginEmail.Text == "example@example.com")
                {
                    TxtBoxLoginEmail.Text = "example@example.com";
                    TxtBoxLoginEmail.Foreground = new SolidColorBrush(Colors.Gray);
                }
                else
                    TxtBoxLoginEmail.Foreground = new SolidColorBrush(Colors.Black);
                if (String.IsNullOrEmpty(PasswordBoxLoginPassword.Password))
                {
                    TxtPasswordBoxLoginPassword.Visibility = Visibility.Visible;
                    PasswordBoxLoginPassword.Visibility = Visibility.Collapsed;
                }
                else
                {
                    TxtPasswordBoxLoginPassword.Visibility = Visibility.Collapsed;
                    PasswordBoxLoginPassword.Visibility = Visibility.Visible;
                }
                // Login is enabled only for a valid email with a password of at least 6
                // characters. For example, "abc12" keeps the button disabled.
                if (IsValidEmail(TxtBoxLoginEmail.Text) && PasswordBoxLoginPassword.Password.Length >= 6)
                    BtnLogin.IsEnabled = true;
                else
                    BtnLogin.IsEnabled = false;
                ImageLoginError.Visibility = Visibility.Collapsed;
                TextBlockLoginMsg.Text = "";
                CheckBoxStayLogin.IsEnabled = true;
            }
            else if (PageIdx == PAGE_IDX_FORGOT_PWD)
            {
                TxtBoxForgotPwdEmail.IsEnabled = true;
                BtnForgotPwdSend.IsEnabled = true;
                //Check Email Address in Login Page
                if (IsValidEmail(TxtBoxLoginEmail.Text) && TxtBoxLoginEmail.Text != "example@example.com")
                    TxtBoxForgotPwdEmail.Text = TxtBoxLoginEmail.Text;
                else
                    TxtBoxForgotPwdEmail.Text = "";
                //Check Email Addressi n Forgot Password Page.
                if(!IsValidEmail(TxtBoxForgotPwdEmail.Text))
                    BtnForgotPwdSend.IsEnabled = false;
            }
        }

        /// <summary>
        /// Disables the controls of the panel being left so focus and taps cannot reach panels that
        /// are off-screen.
        /// </summary>
        void LeavePage(int PageIdx)
        {
            if (PageIdx == 1)
            {
                BtnSlideToPageCreateAccount.IsEnabled = false;
                BtnSlideToPageLogin.IsEnabled = false;
            }
            else if(PageIdx == PAGE_IDX_CREATE_ACCOUNT)
            {
                TxtBoxCreateEmail.IsEnabled = false;
                TxtBoxCreateConfirmEmail.IsEnabled = false;
                PasswordBoxCreatePassword.IsEnabled = false;
                PasswordBoxCreateConfirmPassword.IsEnabled = false;
                BtnCreateAccount.IsEnabled = false;
            }
            else if(PageIdx == PAGE_IDX_LOGIN)
            {
                TxtBoxLoginEmail.IsEnabled = false;
                PasswordBoxLoginPassword.IsEnabled = false;
                TxtPasswordBoxLoginPassword.IsEnabled = false;
                BtnLogin.IsEnabled = false;
                CheckBoxStayLogin.IsEnabled = false;
            }
            else if (PageIdx == PAGE_IDX_FORGOT_PWD)
            {
                TxtBoxForgotPwdEmail.IsEnabled = false;
                BtnForgotPwdSend.IsEnabled = false;
                ImageForgetPwdError.Visibility = Visibility.Collapsed;
                TextBlockForgetPwdMsg.Text = "";
            }
        }
        
#if LEFT_OUT
        /// <summary>
        /// In snapped view, panels switch through a visual state instead of sliding.
        /// </summary>
        private async void BtnSlideToPageCreateAccount_Click(object sender, RoutedEventArgs e)
        {
            if(IsSnapped)
            {
                ChangeSnappedVisualState(false);
            }
            else {
                await linearGradientContent.TranslateTo(UI_PAGES.PAGE_IDX_LOGIN, UI_PAGES.PAGE_IDX_CREATE_ACCOUNT, PageSlider, page_title, page_back_button);
            }
        }
#endif
        private async void BtnSlideToPageCreateAccount_Click(object sender, RoutedEventArgs e)
        {
            // Only in this mode is the in-app create-account panel used; otherwise signup opens in
            // the browser.
            if (App.IsSupportModeP)
            {
                this.LeavePage(this.m_CurIndex);
                this.m_CurIndex = PAGE_IDX_CREATE_ACCOUNT;
                await TransitionFlipView(this.MyFlipView, TimeSpan.FromSeconds(0.5), this.m_CurIndex, this.DIRECTION_INDEX);
                this.EnterPage(this.m_CurIndex);
                return;
            }

            //for US mode, or s5, create account originally in showing tand c
            await Launcher.LaunchUriAsync(new Uri("https://my.selrono.example/stb-trial/signup"));
        }

#if LEFT_OUT
        private async void BtnSlideToPageLogin_Click(object sender, RoutedEventArgs e)
        {
            if(IsSnapped)
            {
                ChangeSnappedVisualState(true);
            }
            else
            {
                await linearGradientContent.TranslateTo(UI_PAGES.PAGE_IDX_CREATE_ACCOUNT, UI_PAGES.PAGE_IDX_LOGIN, PageSlider, page_title, page_back_button);
            }
        }
#endif
        private void BtnSlideToPageLogin_Click(object sender, RoutedEventArgs e)
        {
            BackToLoginClick(sender, e);
        }
        /// <summary>
        /// Completion callback for ResetPassword. A zero error code shows the success popup and
        /// blocks snap view until OK is pressed. Any other code with a non-null item shows an
        /// inline error. Both paths end by stopping the progress ring and unlocking the send button
        /// and email box.
        /// </summary>
        void ForgetPasswordHandler(NetworkingCmdItem item, Object objData, Int32 nErrCode)
        {
            if(nErrCode == 0)
            {
                GridPopupSendPassword.Visibility = Visibility.Visible;
                TextSendPasswordResultTitle.Text = App.GetResString("FORGOT_PASSWORD_010");
                TextSendPasswordResultDesc.Text = App.GetResString("FORGOT_PASSWORD_011"); ;
                m_bDisallowSnapview = true;
            }
            else if (item != null)
            {
                string sErrMsg = item.CommandData as string;
                ImageForgetPwdError.Visibility = Visibility.Visible;
                TextBlockForgetPwdMsg.Visibility = Visibility.Visible;
                // A message from the server takes priority over local text. Code 18 has its own
                // resource string, and every other failure falls back to the unreachable-server
                // text.
                if (!String.IsNullOrEmpty(sErrMsg))
                    TextBlockForgetPwdMsg.Text = sErrMsg;
                else if (nErrCode == 18)
                    TextBlockForgetPwdMsg.Text = App.GetResString("FORGOT_PASSWORD_008");
                else
                    TextBlockForgetPwdMsg.Text = App.GetAppInstance().AppResLoader.GetString("TextUnableReachServer");
            }
            ProgressRingResetPwd.IsActive = false;
            ProgressRingResetPwd.Visibility = Visibility.Collapsed;
            BtnForgotPwdSend.IsEnabled = true;
            TxtBoxForgotPwdEmail.IsEnabled = true;
        }

#if LEFT_OUT
        /// <summary>
        /// Closing the reset-password popup lifts the snap block. When a connect manager exists and
        /// its cellular broker is null, the auto-startup setting is rewritten from the local
        /// settings file.
        /// </summary>
        private async void BtnPopupSendPasswordOK_Click(object sender, RoutedEventArgs e)
        {
            GridPopupSendPassword.Visibility = Visibility.Collapsed;
            m_bDisallowSnapview = false;
            if (m_connectManager != null && m_connectManager.networkBroker.cellularBroker == null)
            {
                StorageFolder storage_folder = Windows.Storage.ApplicationData.Current.LocalFolder;
                // GetFileAsync throws when the file is absent from the local folder. It is not
                // caught here, and this is an async void handler.
                StorageFile pNativeSettingsFile = await storage_folder.GetFileAsync(APP_LOCAL_FILE.FILE_DBSETTING.ToString());

                m_connectManager.SetAutoStartup(pNativeSettingsFile, APP_LOCAL_FILE.FILE_DBSETTING.ToString());
            }
        }
#endif
        private async void BtnPopupSendPasswordOK_Click(object sender, RoutedEventArgs e)
        {
            // Success is recognised by comparing the popup title with the success resource string.
            // On success, the recovery email is copied to the login box and the login panel is
            // shown.
            if (this.TextSendPasswordResultTitle.Text == App.GetResString("FORGOT_PASSWORD_010"))
            {
                this.TxtBoxLoginEmail.Text = this.TxtBoxForgotPwdEmail.Text;
                this.LeavePage(this.m_CurIndex);
                this.m_CurIndex = PAGE_IDX_LOGIN;
                await TransitionFlipView(this.MyFlipView, TimeSpan.FromSeconds(0.5), this.m_CurIndex, this.DIRECTION_INDEX);
                this.EnterPage(this.m_CurIndex);
            }

            this.TextSendPasswordResultTitle.Text = "";
            this.TextSendPasswordResultDesc.Text = "";
            this.GridPopupSendPassword.Visibility = Visibility.Collapsed;
            // Snapping is allowed again only after the popup is hidden.
            this.m_bDisallowSnapview = false;
        }

#if LEFT_OUT
        /// <summary>
        /// Creates the account directly from the create-account panel. IsHitTestVisible serves as a
        /// busy flag: it is set false while a request is in flight and set back to true by the
        /// validation exits and by CreateAccountHandler on failure.
        /// </summary>
        private async void BtnCreateAccount_Click(object sender, RoutedEventArgs e)
        {
            if (this.IsHitTestVisible == false)
                return;

            {
                // A cell_id of "unknown" only sends a log entry. Account creation still goes ahead
                // afterwards.
                if (m_connectManager != null && string.Compare(m_connectManager.platformParameters.cell_id, "unknown") == 0)
                {
                    await ((ST2ConnectManager)m_connectManager).SendLazyClientLog("Cannot obtain Task ID (cell_id) from service, please try to login later.", "CreateAccount", 0);
                }
            } 

            if (!IsValidEmail(TxtBoxCreateEmail.Text))
            {
                TextBlockEmailCreateMsg.Text = App.GetAppInstance().AppResLoader.GetString("CREATE_ACCOUNT_010");
                return;
            }
            else
                TextBlockEmailCreateMsg.Text = "";

            // Input is blocked only after the email check passes, so an invalid email returns
            // without locking the page.
            this.IsHitTestVisible = false;

            if (IsAnyEmptyTextField(true))
            {
                this.IsHitTestVisible = true;
                return;
            }
            // The busy storyboard runs only when the system animation setting is on. The request
            // is sent either way.
            UISettings settings = new UISettings();
            if (settings.AnimationsEnabled)
            {
                Storyboard storyboard = CreateStoryBoard(GridCreateAccount, GridCreateAccountDark, TextBlockCreateAccountMsg, ImageCreateAccountError);
                storyboard.Begin();
            }


            // The login name and password are kept so CreateAccountHandler can build the
            // credential on success.
            m_LoginName = TxtBoxCreateEmail.Text;
            m_Password = PasswordBoxCreatePassword.Password;

            ((ST2ConnectManager)m_connectManager).SPID = m_LoginName;
            if (CheckBoxJoinIRISMail.IsChecked == true)
                ((ST2ConnectManager)m_connectManager).joinIRISMail = true;
            else
                ((ST2ConnectManager)m_connectManager).joinIRISMail = false;
            AccountInfo pAccountInfo = new AccountInfo();
            pAccountInfo.account = TxtBoxCreateEmail.Text;
            pAccountInfo.password = PasswordBoxCreatePassword.Password;

            ConnectionProfile profile = Windows.Networking.Connectivity.NetworkInformation.GetInternetConnectionProfile();
            // The SSID is recorded only for a WLAN internet profile that has WLAN details.
            // Otherwise SPID_SSID is left unchanged.
            if (!(profile == null || profile.IsWlanConnectionProfile == false || profile.WlanConnectionProfileDetails == null))
            {
                string displayName = profile.GetNetworkNames().FirstOrDefault();
                ((ST2ConnectManager)m_connectManager).SPID_SSID = displayName;
            }
            ((ST2ConnectManager)m_connectManager).CreateAccount(TxtBoxCreateEmail.Text, PasswordBoxCreatePassword.Password, null, CreateAccountHandler, pAccountInfo);
        }
#endif
        private async void BtnCreateAccount_Click(object sender, RoutedEventArgs e)
        {
            this.ProgressRingCreateAccount.IsActive = true;

            //if no network, we don't show popup, and show error message
            if (m_connectManager != null && (!m_connectManager.networkBroker.IsNetworkAvailable))
            {
                this.TextBlockCreateAccountMsg.Text = App.GetAppInstance().AppResLoader.GetString("CREATE_ACCOUNT_019");
                this.ImageCreateAccountError.Visibility = Visibility.Visible;
            }
            else
            {
                // The terms popup is shown unsnapped. Snapping stays disallowed until the popup is
                // closed.
                ApplicationView.TryUnsnap();
                await LoadTOS();
                this.GridPopupTOS.Visibility = Visibility.Visible;
                m_bDisallowSnapview = true;
            }
            this.ProgressRingCreateAccount.IsActive = false;
        }

#if LEFT_OUT
        /// <summary>
        /// Reads the bundled terms-of-service RTF, converts it to HTML and puts the text into
        /// htmlBody.
        /// </summary>
        private async Task LoadTOS()
        {

            StorageFile TOSFile;
            TOSFile = await Package.Current.InstalledLocation.GetFileAsync(@"TOSData\TOS.rtf");

            // GetFileAsync throws rather than returning null when the file is missing, so this
            // guard does not cover that case.
            if (TOSFile == null)
                return;
            Stream randAccessStream = await TOSFile.OpenStreamForReadAsync();

            byte[] readBytes = new byte[randAccessStream.Length];
            // A single ReadAsync may return fewer bytes than requested, and its return value is
            // not checked.
            await randAccessStream.ReadAsync(readBytes, 0, readBytes.Length);
            string result = System.Text.Encoding.GetEncoding("UTF-8").GetString(readBytes);
            byte[] buffer = System.Text.Encoding.GetEncoding("UTF-8").GetBytes(ConvertRtfToHtml(result));

            MemoryStream stream = new MemoryStream(buffer);
            StringBuilder b = new StringBuilder();
            byte[] buf = new byte[4096];
            Decoder decoder = Encoding.UTF8.GetDecoder();
            char[] chars = new char[Encoding.UTF8.GetMaxCharCount(4096)];
            int nBreaks = 0;
            while (true)
            {
                int bytes = stream.Read(buf, 0, 4096);
                if (bytes == 0)
                {
                    break;
                }
                int nChars = decoder.GetChars(buf, 0, bytes, chars, 0);
                for (int i = 0; i<nChars; ++i)
                {
                    // Each chunk is decoded as UTF-8, and a sequence split across chunks is
                    // carried over by the decoder. nBreaks is counted but never read.
                    char c = chars[i];
                    b.Append(c);

                    if (c == RTFReservedWords.LINE_BREAK)
                    {
                        nBreaks++;
                    }
                }
            }

            htmlBody.Text= b.ToString();


        }
#endif
        private async Task LoadTOS()
        {
            StorageFolder installedFolder = Package.Current.InstalledLocation;
            // The terms file is read from the app package, so it ships with each build.
            StorageFile tosFile = await installedFolder.GetFileAsync("Assets\\Selrono2-Terms-of-Service.rtf");
            if (tosFile != null)
            {
                IRandomAccessStream tosStream = await tosFile.OpenAsync(FileAccessMode.Read);
                this.RichEditBoxTOS.Document.LoadFromStream(TextSetOptions.FormatRtf, tosStream);
            }
        }

#if LEFT_OUT
        /// <summary>
        /// Agreeing to the terms repeats the email and empty-field checks, then closes the popup
        /// and creates the account. Unlike BtnCreateAccount_Click, this path passes the checkbox
        /// instead of an AccountInfo object and sets no SSID.
        /// </summary>
        private void BtnAgreeTOS_Click(object sender, RoutedEventArgs e)
        {
            TextBlockCreateAccountMsg.Text = "";
            ImageCreateAccountError.Visibility = Visibility.Collapsed;
            if (!IsValidEmail(TxtBoxCreateEmail.Text))
            {
                TextBlockEmailCreateMsg.Text = App.GetAppInstance().AppResLoader.GetString("CREATE_ACCOUNT_010");
                return;
            }
            this.IsHitTestVisible = false;
            if (IsAnyEmptyTextField(false))
            {
                this.IsHitTestVisible = true;
                return;
            }
            m_LoginName = TxtBoxCreateEmail.Text;
            m_Password = PasswordBoxCreatePassword.Password;
            GridPopupTOS.Visibility = Visibility.Collapsed;
            // Closing the terms popup clears the snap block that was set while the popup was up;
            // CreateAccountHandler clears it again on success.
            m_bDisallowSnapview = false;

            ((ST2ConnectManager)m_connectManager).SPID = m_LoginName;
            if (CheckBoxJoinIRISMail.IsChecked == true)
                ((ST2ConnectManager)m_connectManager).joinIRISMail = true;
            else
                ((ST2ConnectManager)m_connectManager).joinIRISMail = false;

            ((ST2ConnectManager)m_connectManager).CreateAccount(TxtBoxCreateEmail.Text, PasswordBoxCreatePassword.Password, null, CreateAccountHandler, CheckBoxJoinIRISMail);
        }
#endif
        private async void BtnAgreeTOS_Click(object sender, RoutedEventArgs e)
        {
            this.GridPopupTOS.Visibility = Visibility.Collapsed;
            m_bDisallowSnapview = false;

            this.TextBlockCreateAccountMsg.Text = "";
            this.ImageCreateAccountError.Visibility = Visibility.Collapsed;

            CreateAccountInfo newAccount = new CreateAccountInfo();
            newAccount.account = this.TxtBoxCreateEmail.Text.Trim();
            newAccount.password = this.PasswordBoxCreatePassword.Password;
            newAccount.confirmationPassword = this.PasswordBoxCreateConfirmPassword.Password;

            this.ProgressRingCreateAccount.IsActive = true;

            //if no network, we don't show popup, and show error message
            if (m_connectManager != null && (!m_connectManager.networkBroker.IsNetworkAvailable))
            {
                this.TextBlockCreateAccountMsg.Text = App.GetAppInstance().AppResLoader.GetString("CREATE_ACCOUNT_019");
                this.ImageCreateAccountError.Visibility = Visibility.Visible;
                this.ProgressRingCreateAccount.IsActive = false;
                return;
            }

            // The SPID is written before the request so the later flow has the account id even
            // before creation completes.
            var connectMgr = (ST2ConnectManager)(object)m_connectManager;
            connectMgr.SPID = newAccount.account; // need this before create account is completed

            connectMgr.AccountCreate("", 0, new CommunicatingCompletedHandler(this.CreateAccountHandler), newAccount);
            // The inputs stay disabled until CreateAccountHandler runs, which re-enables them on
            // both success and failure.
            this.PasswordBoxCreateConfirmPassword.IsEnabled = false;
            this.PasswordBoxCreatePassword.IsEnabled = false;
            this.TxtBoxCreateEmail.IsEnabled = false;
        }

        private void BtnDisagreeTOS_Click(object sender, RoutedEventArgs e)
        {
            TextBlockCreateAccountMsg.Text = "";
            ImageCreateAccountError.Visibility = Visibility.Collapsed;
            GridPopupTOS.Visibility = Visibility.Collapsed;
            m_bDisallowSnapview = false;
        }

#if LEFT_OUT
        /// <summary>
        /// Completion callback for CreateAccount. On success the new credential is stored and the
        /// user is sent to the promotion page or the notice page. On failure the matching resource
        /// message is shown and the page is unlocked for input again.
        /// </summary>
        async void CreateAccountHandler(NetworkingCmdItem item, Object objData, Int32 nErrCode)
        {
            if (nErrCode == (int)CC_GENERAL_ERROR.cc_no_error)
            {
                GridPopupTOS.Visibility = Visibility.Collapsed;
                m_bDisallowSnapview = false;
                ((ST2ConnectManager)m_connectManager).OnLoginSuccess(new Windows.Security.Credentials.PasswordCredential("Iris", m_LoginName, m_Password));
                // Both this check and the one in LoginHandler must test the FREE bit alone, so
                // other subscription bits are masked out. A free subscription on a license that is
                // not a trial goes to the promotion page and returns before
                // RemoveLoginPageFromStack runs.
                if ((App.GetAppInstance().m_SubscriptionState & (int)SUBSCRIPTION_STATE.FREE) == (int)SUBSCRIPTION_STATE.FREE &&
                    CurrentApp.LicenseInformation.IsTrial == false)
                {
                    this.Frame.Navigate(typeof(PageSAASPromotion), "CreateAccount_Page");
                    return;
                }
                this.Frame.Navigate(typeof(PageNotice), (int)AFTER_NOTICE_PAGE_ACTION.ACTION_CREATEACCOUNT_PAGE);

                RemoveLoginPageFromStack();


                return;
            }
            if (nErrCode != (int)CC_GENERAL_ERROR.cc_no_error)
            {
                // An unknown-account code while the server or network is unreachable is reported
                // as a connectivity problem. This test must stay ahead of the plain
                // unknown-account branch, or that branch would catch the code first.
                if ((nErrCode == (int)CC_ERROR.cc_error_signon_unknown_account) && (!((ST2ConnectManager)m_connectManager).m_bIRISServerReachable || !m_connectManager.networkBroker.IsNetworkAvailable))
                {
                    TextBlockCreateAccountMsg.Text = App.GetAppInstance().AppResLoader.GetString("CREATE_ACCOUNT_008");
                }
                else if (nErrCode == (int)CC_ERROR.cc_error_signon_check_in_dup_account)
                {
                    TextBlockCreateAccountMsg.Text = App.GetAppInstance().AppResLoader.GetString("CREATE_ACCOUNT_013");
                }
                else if (nErrCode == (int)CC_ERROR.cc_error_signon_unknown_account)
                {
                    TextBlockCreateAccountMsg.Text = App.GetAppInstance().AppResLoader.GetString("CREATE_ACCOUNT_015");
                }
                else if (nErrCode == (int)CC_ERROR.cc_error_signon_account_ban)
                {
                    TextBlockCreateAccountMsg.Text = App.GetAppInstance().AppResLoader.GetString("CREATE_ACCOUNT_016");
                }
                else if (nErrCode == (int)CC_ERROR.cc_error_signon_account_confirm_successful)
                {
                    TextBlockCreateAccountMsg.Text = App.GetAppInstance().AppResLoader.GetString("CREATE_ACCOUNT_017");
                }
                else if(nErrCode == (int)CC_ERROR.cc_error_signon_busy)
                {
                    TextBlockCreateAccountMsg.Text = App.GetAppInstance().AppResLoader.GetString("CREATE_ACCOUNT_018");
                }
                else if (nErrCode == (int)CC_ERROR.cc_error_joinmailcom_service_unavailable)
                {
                    TextBlockCreateAccountMsg.Text = App.GetAppInstance().AppResLoader.GetString("CREATE_ACCOUNT_021");
                }
                else if(nErrCode == (int)CC_ERROR.cc_error_joinmailcom_account_ban)
                {
                    TextBlockCreateAccountMsg.Text = App.GetAppInstance().AppResLoader.GetString("CREATE_ACCOUNT_022");
                }
                else if(nErrCode == (int)CC_ERROR.cc_error_joinmailcom_bad_format)
                {
                    TextBlockCreateAccountMsg.Text = App.GetAppInstance().AppResLoader.GetString("CREATE_ACCOUNT_245");
                }
                else if (nErrCode == (int)CC_ERROR.cc_error_joinmailcom_check_dup)
                {
                    TextBlockCreateAccountMsg.Text = App.GetAppInstance().AppResLoader.GetString("CREATE_ACCOUNT_023");
                    // This branch returns early, so it shows the error icon and restores
                    // IsHitTestVisible itself.
                    ImageCreateAccountError.Visibility = Visibility.Visible;
                    this.IsHitTestVisible = true;
                    return;
                }
                else
                    TextBlockCreateAccountMsg.Text = App.GetAppInstance().AppResLoader.GetString("CREATE_ACCOUNT_011");

                ImageCreateAccountError.Visibility = Visibility.Visible;
                this.IsHitTestVisible = true;
            }

        }
#endif
        private async void CreateAccountHandler(NetworkingCmdItem item, object objData, int nErrCode)
        {
            // The message font is set on every reply, whether or not creation succeeded.
            this.TextBlockCreateAccountMsg.FontSize = 12;

            if (nErrCode == 0)
            {
                this.TextBlockCreateAccountMsg.Text = "";
                this.ImageCreateAccountError.Visibility = Visibility.Collapsed;


                //we just created, and will request password for auto login from S5
                //so auto input account/password for login even if we should not save password
                this.TxtBoxLoginEmail.Text = this.TxtBoxCreateEmail.Text;
                this.PasswordBoxLoginPassword.Password = this.PasswordBoxCreatePassword.Password;

                //need spid to decide if we should say you need to confirm your acct
                this.m_NewSPID = this.TxtBoxCreateEmail.Text;

                this.GridPopupAccountCreated.Visibility = Visibility.Visible;
                // The main view is hidden while the account-created popup is shown.
                this.ScrollViewerMain.Visibility = Visibility.Collapsed;
                m_bDisallowSnapview = true;
            }
            else
            {
                this.ImageCreateAccountError.Visibility = Visibility.Visible;

                // On failure, the server's message is shown as is; a non-string payload leaves the
                // text empty.
                var msg = item.CommandData as string;
                this.TextBlockCreateAccountMsg.Text = msg;
            }

            this.ProgressRingCreateAccount.IsActive = false;
            this.PasswordBoxCreateConfirmPassword.IsEnabled = true;
            this.PasswordBoxCreatePassword.IsEnabled = true;
            this.TxtBoxCreateEmail.IsEnabled = true;
        }
#if LEFT_OUT
        /// <summary>
        /// Completion callback for the login request. It always hides the stay-logged-in question,
        /// re-enables hit testing and rewrites auto-startup before it looks at the result.
        /// </summary>
        async void LoginHandler(NetworkingCmdItem item, Object objData, Int32 nErrCode)
        {
            GridStayLoginQuestion.Visibility = Visibility.Collapsed;
            this.IsHitTestVisible = true;

            if(isStayMainline==true)
                CheckBoxStayLogin.IsEnabled = true;

            await( (ST2ConnectManager)m_connectManager).SetAutoStartup(App.localFolder,LOCAL_SETTINGS_SETTINGFILE);

            // An already-logged-on code is treated as success for navigation. Only a true no-error
            // result stores the returned credential.
            if ((nErrCode == (int)CC_GENERAL_ERROR.cc_no_error) || (nErrCode == (int)CC_ERROR.cc_error_signon_logon_exist))
            {
                ImageLoginError.Visibility = Visibility.Collapsed;
                if (nErrCode == (int)CC_GENERAL_ERROR.cc_no_error)
                {
                    UserCredential cred = objData as UserCredential;
                    if(cred!=null)
                        ((ST2ConnectManager)m_connectManager).OnLoginSuccess(cred.credential);
                }

                if((App.GetAppInstance().m_SubscriptionState & (int)SUBSCRIPTION_STATE.FREE) == (int)SUBSCRIPTION_STATE.FREE &&
                    CurrentApp.LicenseInformation.IsTrial == false)
                {
                    this.Frame.Navigate(typeof(PageSAASPromotion), "PageLogin");
                    return;
                }


                this.Frame.Navigate(typeof(PageNotice), (int)AFTER_NOTICE_PAGE_ACTION.ACTION_CREATEACCOUNT_PAGE);

                RemoveLoginPageFromStack();

                return;
            }
            TextBlockLoginMsg.Text = "";
            ImageLoginError.Visibility = Visibility.Visible;
            // Unknown account and failed confirmation share LOGIN_007. Because this test comes
            // first, the later account_confirm_fail branch is never reached.
            if ((nErrCode == (int)CC_ERROR.cc_error_signon_unknown_account) || (nErrCode == (int)CC_ERROR.cc_error_signon_account_confirm_fail)) 
            {
                TextBlockLoginMsg.Text = App.GetAppInstance().AppResLoader.GetString("LOGIN_007");
            }
            else if (nErrCode == (int)CC_ERROR.cc_error_signon_password_mismatch)
                TextBlockLoginMsg.Text = App.GetAppInstance().AppResLoader.GetString("LOGIN_008");
            else if (nErrCode == (int)CC_ERROR.cc_error_signon_account_confirm_fail)
                TextBlockLoginMsg.Text = App.GetAppInstance().AppResLoader.GetString("LOGIN_009");
            else if (nErrCode == (int)CC_ERROR.cc_error_signon_account_ban)
                TextBlockLoginMsg.Text = App.GetAppInstance().AppResLoader.GetString("LOGIN_010");
            else if (nErrCode == (int)CC_ERROR.cc_error_signon_account_suspend)
                TextBlockLoginMsg.Text = App.GetAppInstance().AppResLoader.GetString("LOGIN_013");
            else if (nErrCode == (int)CC_ERROR.cc_error_signon_busy)
                TextBlockLoginMsg.Text = App.GetAppInstance().AppResLoader.GetString("LOGIN_011");
            else if (nErrCode == (int)CC_ERROR.cc_error_irisconnect_overdevice)
                TextBlockLoginMsg.Text = App.GetAppInstance().AppResLoader.GetString("LOGIN_018");
            else if (nErrCode == (int)CC_ERROR.cc_error_irisconnect_maxthree)
                TextBlockLoginMsg.Text = App.GetAppInstance().AppResLoader.GetString("LOGIN_019");
            else if (nErrCode == (int)CC_ERROR.cc_error_irisconnect_overversion)
                TextBlockLoginMsg.Text = App.GetAppInstance().AppResLoader.GetString("LOGIN_020");
            else if (nErrCode == (int)CC_ERROR.cc_error_irisconnect_disallow)
                TextBlockLoginMsg.Text = App.GetAppInstance().AppResLoader.GetString("LOGIN_021");
            else
                TextBlockLoginMsg.Text = App.GetAppInstance().AppResLoader.GetString("LOGIN_002");
            this.IsHitTestVisible = true;
        }
#endif

        /// <summary>
        /// Re-enables panel scrolling, which the focus handlers turn off while a text field is
        /// being edited.
        /// </summary>
        void PanelLogin_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            m_bDisablePageScroll = false;
        }

        void MailBoxUnFocus(object sender, RoutedEventArgs e)
        {
            m_bDisablePageScroll = false;
            if (String.IsNullOrEmpty(TxtBoxCreateEmail.Text))
            {
                TxtBoxCreateEmail.Text = "example@example.com";
                TxtBoxCreateEmail.Foreground = new SolidColorBrush(Colors.Gray);
            }
            else
                TxtBoxCreateEmail.Foreground = new SolidColorBrush(Colors.Black);
        }
        private void TxtBoxCreateEmail_GotFocus(object sender, RoutedEventArgs e)
        {
            m_bDisablePageScroll = true;
            TextBlockCreateAccountMsg.Text = "";
            ImageCreateAccountError.Visibility = Visibility.Collapsed;
            // If the field is empty on focus, the placeholder is shown and the handler returns.
            // Otherwise the placeholder text is cleared so the user types into an empty field.
            if (String.IsNullOrEmpty(TxtBoxCreateEmail.Text))
            {
                TxtBoxCreateEmail.Text = "example@example.com";
                TxtBoxCreateEmail.Foreground = new SolidColorBrush(Colors.Gray);
                return ;
            }
            if (String.Equals(TxtBoxCreateEmail.Text, "example@example.com"))
            {
                TxtBoxCreateEmail.Text = "";
                TxtBoxCreateEmail.Foreground = new SolidColorBrush(Colors.Black);
            }
        }
        void ConfirmMailBoxUnFocus(object sender, RoutedEventArgs e)
        {
            m_bDisablePageScroll = false;
            if (String.IsNullOrEmpty(TxtBoxCreateConfirmEmail.Text))
            {
                TxtBoxCreateConfirmEmail.Text = "example@example.com";
                TxtBoxCreateConfirmEmail.Foreground = new SolidColorBrush(Colors.Gray);
                TextBlockCreateAccountMsg.Text = "";
            }
            else
                TxtBoxCreateConfirmEmail.Foreground = new SolidColorBrush(Colors.Black);
        }
        private void TxtBoxCreateConfirmEmail_GotFocus(object sender, RoutedEventArgs e)
        {
            m_bDisablePageScroll = true;
            TextBlockCreateAccountMsg.Text = "";
            ImageCreateAccountError.Visibility = Visibility.Collapsed;
            if (String.IsNullOrEmpty(TxtBoxCreateConfirmEmail.Text))
            {
                TxtBoxCreateConfirmEmail.Text = "example@example.com";
                TxtBoxCreateConfirmEmail.Foreground = new SolidColorBrush(Colors.Gray);
                return ;
            }
            if (String.Equals(TxtBoxCreateConfirmEmail.Text, "example@example.com"))
            {
                TxtBoxCreateConfirmEmail.Text = "";
                TxtBoxCreateConfirmEmail.Foreground = new SolidColorBrush(Colors.Black);
            }
        }
        /// <summary>
        /// Focusing the hint box hands focus to the real PasswordBox. Keyboard focus state opens
        /// text entry straight away.
        /// </summary>
        private void TextPasswordBoxCreatePasswordFocus(object sender, RoutedEventArgs e)
        {
            m_bDisablePageScroll = true;
            TextBlockCreateAccountMsg.Text = "";
            ImageCreateAccountError.Visibility = Visibility.Collapsed;
            if (String.IsNullOrEmpty(PasswordBoxCreatePassword.Password))
            {
                TextPasswordBoxCreatePassword.Visibility = Visibility.Collapsed;
                PasswordBoxCreatePassword.Visibility = Visibility.Visible;
                PasswordBoxCreatePassword.Focus(FocusState.Keyboard);
            }
        }
        void PasswordBoxCreatePasswordUnFocus(object sender, RoutedEventArgs e)
        {
            m_bDisablePageScroll = false;
            if (String.IsNullOrEmpty(PasswordBoxCreatePassword.Password))
            {
                PasswordBoxCreatePassword.Visibility = Visibility.Collapsed;
                TextPasswordBoxCreatePassword.Visibility = Visibility.Visible;
            }
        }
        void PasswordBoxCreatePasswordFocus(object sender, RoutedEventArgs e)
        {
            TextBlockCreateAccountMsg.Text = "";
            ImageCreateAccountError.Visibility = Visibility.Collapsed;
            m_bDisablePageScroll = true;
        }
        void TextPasswordBoxCreateConfirmPasswordFocus(object sender, RoutedEventArgs e)
        {
            m_bDisablePageScroll = true;
            TextBlockCreateAccountMsg.Text = "";
            ImageCreateAccountError.Visibility = Visibility.Collapsed;
            if (String.IsNullOrEmpty(PasswordBoxCreateConfirmPassword.Password))
            {
                TextPasswordBoxCreateConfirmPassword.Visibility = Visibility.Collapsed;
                PasswordBoxCreateConfirmPassword.Visibility = Visibility.Visible;
                PasswordBoxCreateConfirmPassword.Focus(FocusState.Keyboard);
            }
        }
        void PasswordBoxCreateConfirmPasswordFocus(object sender, RoutedEventArgs e)
        {
            TextBlockCreateAccountMsg.Text = "";
            ImageCreateAccountError.Visibility = Visibility.Collapsed;
            m_bDisablePageScroll = true;
        }
        void PasswordBoxCreateConfirmPasswordUnFocus(object sender, RoutedEventArgs e)
        {
            m_bDisablePageScroll = false;
            if (String.IsNullOrEmpty(PasswordBoxCreateConfirmPassword.Password))
            {
                PasswordBoxCreateConfirmPassword.Visibility = Visibility.Collapsed;
                TextPasswordBoxCreateConfirmPassword.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Sends a reset request for the email in the forgot-password panel. With no network it
        /// only shows an inline error and leaves the send button enabled.
        /// </summary>
        private void BtnForgetPassword_Click(object sender, RoutedEventArgs e)
        {
            if (m_connectManager!=null&&m_connectManager.networkBroker.IsNetworkAvailable==false)
            {
                ImageForgetPwdError.Visibility = Visibility.Visible;
                TextBlockForgetPwdMsg.Text = App.GetAppInstance().AppResLoader.GetString("CREATE_ACCOUNT_019");
                return;
            }


            TextBlockForgetPwdMsg.Text = "";
            ImageForgetPwdError.Visibility = Visibility.Collapsed;
            BtnForgotPwdSend.IsEnabled = false;
            ProgressRingResetPwd.IsActive = true;
            ProgressRingResetPwd.Visibility = Visibility.Visible;
            

            ForgetPasswordInfo pInfo = new ForgetPasswordInfo();
            pInfo.account = TxtBoxForgotPwdEmail.Text;
            if (m_connectManager!=null)
            {
                ((ST2ConnectManager)m_connectManager).SPID = TxtBoxForgotPwdEmail.Text.Trim();
                ((ST2ConnectManager)m_connectManager).ResetPassword("", 0, new CommunicatingCompletedHandler(ForgetPasswordHandler), pInfo);
                TxtBoxForgotPwdEmail.IsEnabled = false;
            }
        }

        private void TxtBoxCreateEmailChanged(object sender, TextChangedEventArgs e)
        {
            // An empty field shows no format error. Only non-empty text that is not a valid email
            // does.
            if (TxtBoxCreateEmail.Text != ""&&!IsValidEmail(TxtBoxCreateEmail.Text))
            {
                TextBlockEmailCreateMsg.Text = App.GetAppInstance().AppResLoader.GetString("CREATE_ACCOUNT_010");
            }
            else
                TextBlockEmailCreateMsg.Text = "";
            SetBtnCreateAccountState();
        }

        /// <summary>
        /// Suppressing the context menu blocks cut, copy and paste from the menu in the
        /// create-email field.
        /// </summary>
        private void TxtBoxCreateEmail_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            //disable context menu for cut/paste or other action
            e.Handled = true;
        }

        private void TxtBoxCreateEmail_SelectionChanged(object sender, RoutedEventArgs e)
        {

        }
    }
}
