/*
 * Drives the multi-page login flip view and the login and account-creation actions behind it.
 * Horizontal drags move the flip view through a composite transform, and on release the page
 * commits to the next or previous page when the drag passes 100 pixels, always calling LeavePage,
 * then updating m_CurIndex, then awaiting TransitionFlipView, then calling EnterPage. Button
 * handlers jump directly to the create-account or login page, show a terms popup loaded from a
 * packaged RTF file, and start account creation or login through the relay connect manager.
 * Completion handlers for those requests re-enable the inputs and either show the result popup,
 * call ProcessLogin or show an error. m_CurIndex, m_fAccumTransitionX and m_bDisallowSnapview are
 * shared across these handlers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using IrisClientMetro;
using Windows.ApplicationModel;
using Windows.Foundation;
using Windows.Media;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.UI.Core;
using Windows.UI.Text;
using Windows.UI.ViewManagement;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using Windows.System;

namespace IrisClientMetro
{
    /// <summary>
    /// A basic page that provides characteristics common to most applications.
    /// </summary>
    public sealed partial class PageLogin : IrisClientMetro.Common.LayoutAwarePage
    {
        /// <summary>
        /// Adds each drag delta to m_fAccumTransitionX and mirrors the total on the transform, so
        /// TranslateX holds the whole offset since the last release; for example deltas of -40 and
        /// -70 leave -110, which OnManipulationComplete treats as a forward swipe.
        /// </summary>
        private async void OnManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
        {
            if (this.m_bForceManipulationsToEnd)
            {
                // Ends the manipulation at once, so no offset is recorded while
                // m_bForceManipulationsToEnd is set.
                e.Complete();
                return;
            }

            if (this.m_bDisablePageScroll || this.IsSnapped) { e.Handled = true; return; }

            this.m_fAccumTransitionX += e.Delta.Translation.X;
            // The offset is applied before the boundary checks below, so a drag past the first or
            // last reachable page still moves the transform; those checks only skip the slide.
            this.m_CompositeTransform.TranslateX = (this.m_fAccumTransitionX);

            //we are at the left boundary
            if (this.m_CurIndex <= 1 && this.m_fAccumTransitionX > 0) { e.Handled = true; return; }

            //we are at the right boundary
            if (this.m_CurIndex >= this.PAGE_IDX_FORGOT_PWD && this.m_fAccumTransitionX < 0) { e.Handled = true; return; }

            // Slides by this event's delta only, not the accumulated total, over 0.05 seconds.
            await base.SlideFlipView(this.MyFlipView, TimeSpan.FromSeconds(0.05), e.Delta.Translation.X);

            e.Handled = true;
        }

        private async void OnManipulationComplete(object sender, ManipulationCompletedRoutedEventArgs e)
        {
            if (m_bDisablePageScroll || this.IsSnapped) return;

            // A release beyond 100 pixels either way changes page; for example -150 goes forward,
            // +120 goes back, and 60 animates back to the current page.
            if (this.m_CompositeTransform.TranslateX < -100)
            {
                // LeavePage runs before the index changes so it receives the page being left, and
                // EnterPage runs only after the transition has been awaited.
                this.LeavePage(this.m_CurIndex);
                // At the last page the index stays put, so the swipe just animates back to the
                // same page.
                if (this.m_CurIndex < (PAGE_COUNT - 1))
                    this.m_CurIndex++;
                await TransitionFlipView(this.MyFlipView, TimeSpan.FromSeconds(0.5), this.m_CurIndex, this.DIRECTION_INDEX);
                this.EnterPage(this.m_CurIndex);
            }
            else if (this.m_CompositeTransform.TranslateX > 100)
            {
                this.LeavePage(this.m_CurIndex);
                // Index 1 is the lowest page a backward swipe can reach; index 0 is never entered
                // this way.
                if (this.m_CurIndex > 1)
                    this.m_CurIndex--;
                await TransitionFlipView(this.MyFlipView, TimeSpan.FromSeconds(0.5), this.m_CurIndex, this.DIRECTION_INDEX);
                this.EnterPage(this.m_CurIndex);
            }
            else
            {
                await TransitionFlipView(this.MyFlipView, TimeSpan.FromSeconds(0.5), this.m_CurIndex, this.DIRECTION_INDEX);
            }

            e.Handled = true;
            // Clears the accumulated drag so the next gesture starts from zero offset.
            this.m_fAccumTransitionX = 0;
        }

        private async void OnHyperLinkBtnCreateAccountClicked(object sender, RoutedEventArgs e)
        {
            // In support mode the create-account page is shown inside the flip view; otherwise the
            // sign-up page opens in the default browser through Launcher.
            if (App.IsSupportModeP)
            {
                this.LeavePage(this.m_CurIndex);
                this.m_CurIndex = PAGE_IDX_CREATE_ACCOUNT;
                await base.TransitionFlipView(this.MyFlipView, TimeSpan.FromSeconds(0.5), this.m_CurIndex, this.DIRECTION_INDEX);
                this.EnterPage(this.m_CurIndex);
                return;
            }

            //for US mode, or s5, create account originally in showing tand c
            await Launcher.LaunchUriAsync(new Uri("https://my.selrono.example/stb-trial/signup"));
        }

        private async void OnHyperLinkBtnAccountCreateBackToLoginClicked(object sender, RoutedEventArgs e)
        {
            this.LeavePage(this.m_CurIndex);
            this.m_CurIndex = PAGE_IDX_LOGIN;
            await base.TransitionFlipView(this.MyFlipView, TimeSpan.FromSeconds(0.5), this.m_CurIndex, this.DIRECTION_INDEX);
            this.EnterPage(this.m_CurIndex);
        }

        private async void OnBtnOkPopupSendPasswordClicked(object sender, RoutedEventArgs e)
        {
            // Only when the result title shows the FORGOT_PASSWORD_010 resource text is the reset
            // email copied into the login box and the view flipped to the login page; in every
            // case the popup is then cleared, hidden and snap view allowed again.
            if (this.TextSendPasswordResultTitle.Text == App.GetResString("FORGOT_PASSWORD_010"))
            {
                this.TxtBoxLoginEmail.Text = this.TxtBoxForgotPwdEmail.Text;
                this.LeavePage(this.m_CurIndex);
                this.m_CurIndex = PAGE_IDX_LOGIN;
                await base.TransitionFlipView(this.MyFlipView, TimeSpan.FromSeconds(0.5), this.m_CurIndex, this.DIRECTION_INDEX);
                this.EnterPage(this.m_CurIndex);
            }

            this.TextSendPasswordResultTitle.Text = "";
            this.TextSendPasswordResultDesc.Text = "";
            this.GridPopupSendPassword.Visibility = Visibility.Collapsed;
            this.m_bDisallowSnapview = false;
        }

        private async void OnBtnTOSClicked(object sender, EventArgs e)
        {
            // The spinner stays active through both branches and is switched off at the end of the
            // method.
            this.ProgressRingCreateAccount.IsActive = true;

            //if no network, we don't show popup, and show error message
            if (m_connectManager != null && (!m_connectManager.networkBroker.IsNetworkAvailable))
            {
                this.TextBlockCreateAccountMsg.Text = App.GetAppInstance().AppResLoader.GetString("CREATE_ACCOUNT_019");
                this.ImageCreateAccountError.Visibility = Visibility.Visible;
            }
            else
            {
                // Unsnaps before the popup appears, and m_bDisallowSnapview is set afterwards so
                // the popup is not shown in snapped view; the cancel handler clears it again.
                ApplicationView.TryUnsnap();
                await LoadTOS();
                this.GridPopupTOS.Visibility = Visibility.Visible;
                m_bDisallowSnapview = true;
            }
            this.ProgressRingCreateAccount.IsActive = false;
        }

        /// <summary>
        /// Reads the terms-of-service RTF from the package install folder and loads it into
        /// RichEditBoxTOS as formatted text.
        /// </summary>
        private async Task LoadTOS()
        {
            StorageFolder installedFolder = Package.Current.InstalledLocation;
            StorageFile tosFile = await installedFolder.GetFileAsync("Assets\\Selrono2-Terms-of-Service.rtf");
            if (tosFile != null)
            {
                IRandomAccessStream tosStream = await tosFile.OpenAsync(FileAccessMode.Read);
                this.RichEditBoxTOS.Document.LoadFromStream(TextSetOptions.FormatRtf, tosStream);
            }
        }

        /// <summary>
        /// Closes the terms popup and then submits account creation with the trimmed email and both
        /// entered passwords.
        /// </summary>
        private async void OnBtnCancelPopupTOSClicked(object sender, EventArgs e)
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

            // The manager is cast through object to reach the ST2ConnectManager members SPID and
            // AccountCreate.
            var connectMgr = (ST2ConnectManager)(object)m_connectManager;
            connectMgr.SPID = newAccount.account; // need this before create account is completed

            // The request completes asynchronously; CreateAccountHandler is passed as the
            // completion callback together with newAccount, and the three inputs stay disabled
            // until that handler re-enables them.
            connectMgr.AccountCreate("", 0, new CommunicatingCompletedHandler(this.CreateAccountHandler), newAccount);
            this.PasswordBoxCreateConfirmPassword.IsEnabled = false;
            this.PasswordBoxCreatePassword.IsEnabled = false;
            this.TxtBoxCreateEmail.IsEnabled = false;
        }

        private async void CreateAccountHandler(NetworkingCmdItem item, object objData, int nErrCode)
        {
            this.TextBlockCreateAccountMsg.FontSize = 12;

            // An error code of 0 means success; any other code shows the error icon with the
            // message taken from the response's CommandData.
            if (nErrCode == 0)
            {
                this.TextBlockCreateAccountMsg.Text = "";
                this.ImageCreateAccountError.Visibility = Visibility.Collapsed;


                //we just created, and will request password for auto login from S5
                //so auto input account/password for login even if we should not save password
                this.TxtBoxLoginEmail.Text = this.TxtBoxCreateEmail.Text;
                // The login fields are prefilled here and the main scroll viewer is hidden behind
                // the account-created popup.
                this.PasswordBoxLoginPassword.Password = this.PasswordBoxCreatePassword.Password;

                //need spid to decide if we should say you need to confirm your acct
                this.m_NewSPID = this.TxtBoxCreateEmail.Text;

                this.GridPopupAccountCreated.Visibility = Visibility.Visible;
                this.ScrollViewerMain.Visibility = Visibility.Collapsed;
                m_bDisallowSnapview = true;
            }
            else
            {
                this.ImageCreateAccountError.Visibility = Visibility.Visible;

                var msg = item.CommandData as string;
                this.TextBlockCreateAccountMsg.Text = msg;
            }

            // Both outcomes stop the spinner and re-enable the create-account inputs that
            // OnBtnCancelPopupTOSClicked disabled.
            this.ProgressRingCreateAccount.IsActive = false;
            this.PasswordBoxCreateConfirmPassword.IsEnabled = true;
            this.PasswordBoxCreatePassword.IsEnabled = true;
            this.TxtBoxCreateEmail.IsEnabled = true;
        }

        private async void OnBtnLoginClicked(object sender, RoutedEventArgs e)
        {
            if ((m_connectManager != null) &&
                (!m_connectManager.networkBroker.IsNetworkAvailable))
            {
                // With no network the login stops here and no credentials are stored on the
                // manager.
                this.TextBlockLoginMsg.Text = App.GetAppInstance().AppResLoader.GetString("CREATE_ACCOUNT_019");
                this.ImageLoginError.Visibility = Visibility.Visible;
                return;
            }

            var connectMgr = App.GetConnectManager(CONNECT_TYPE.ctRelay) as ST2ConnectManager;
            connectMgr.resetNotificationContent();
            App.GetConnectManager(CONNECT_TYPE.ctRelay).SPID = this.TxtBoxLoginEmail.Text.Trim();
            App.GetConnectManager(CONNECT_TYPE.ctRelay).SPIDPW = this.PasswordBoxLoginPassword.Password;

            // Clears any earlier two-step code and trust flag so each login attempt begins without
            // them.
            App.GetConnectManager(CONNECT_TYPE.ctRelay).CODE2SV = "";
            App.GetConnectManager(CONNECT_TYPE.ctRelay).Enable2SVTrust = false;

            // IsChecked is a nullable bool, so an unchecked or indeterminate box both store false.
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
                // The button and fields stay disabled until LoginHandler runs, which prevents a
                // second submission while VerifyAccount is pending.
                this.ProgressRingLogin.Visibility = Visibility.Visible;
                this.ProgressRingLogin.IsActive = true;
                this.BtnLogin.IsEnabled = false;
                this.TxtBoxLoginEmail.IsEnabled = false;
                this.PasswordBoxLoginPassword.IsEnabled = false;
                connectMgr.VerifyAccount("", 0, new CommunicatingCompletedHandler(this.LoginHandler));
            }
        }

        private async void LoginHandler(NetworkingCmdItem item, object objData, int nErrCode)
        {
            const int interval = 20;

            // The controls are restored first, whatever the outcome of the request.
            ProgressRingLogin.IsActive = false;
            ProgressRingLogin.Visibility = Visibility.Collapsed;
            BtnLogin.IsEnabled = true;
            TxtBoxLoginEmail.IsEnabled = true;
            PasswordBoxLoginPassword.IsEnabled = true;

            if (nErrCode == 0)
            {
                //since we are going to device page ~ clear old content for List<Link>
                App.GetConnectManager(CONNECT_TYPE.ctRelay).resetNotificationContent();

                // A null result becomes -1, which matches no case below and so does nothing.
                int nResult = (objData != null) ? (int)objData : -1;
                switch (nResult)
                {
                    case CLOUDS_SERVICE_RESULT.CSR_TRUST:
                        {
                            // The trust request reuses the message, result and token from the
                            // verify response.
                            ResCloudsTrustSV rcTrust = new ResCloudsTrustSV();
                            var cmf = item.CommandData as RES_VERIFY_ACCOUNT;
                            rcTrust.message = cmf.message;
                            rcTrust.result = cmf.result;
                            rcTrust.token = cmf.token;

                            var timeRemain = cmf.time_remaining;
                            // Waits in 20 second steps while more than 5 seconds remain; for
                            // example 50 becomes 30, 10 and then -10, so it waits 60 seconds in
                            // total.
                            while (timeRemain > 5)
                            {
                                await Task.Delay(TimeSpan.FromSeconds(interval));
                                timeRemain -= interval;
                            }

                            var ipoll = 0;
                            var bLoggedIn = false;
                            // Runs at most six polls, with ipoll going from 0 to 5; each poll
                            // sends Clouds2SV, and the loop stops once a callback has set
                            // bLoggedIn.
                            while (ipoll <= 5 && !bLoggedIn)
                            {
                                ipoll++;
                                App.GetConnectManager(CONNECT_TYPE.ctRelay).Clouds2SV(rcTrust, PasswordBoxLoginPassword.Password, new CommunicatingCompletedHandler(delegate (NetworkingCmdItem item_tr, Object objData_tr, int nErrCode_tr)
                                {
                                    // The captured flag ensures only the first successful reply
                                    // calls ProcessLogin, even if later polls also succeed.
                                    if (nErrCode_tr == 0 && !bLoggedIn)
                                    {
                                        bLoggedIn = true;
                                        var rc = item_tr.CommandData as RES_VERIFY_ACCOUNT;
                                        this.ProcessLogin(rc);
                                    }
                                }));

                                // While time remains each poll waits 20 seconds; once it reaches
                                // zero or below, polls are spaced 1 second apart.
                                if (timeRemain > 0)
                                {
                                    await Task.Delay(interval * 1000);
                                    timeRemain -= interval;
                                }
                                else await Task.Delay(1000);
                            }

                            break;
                        }
                    case CLOUDS_SERVICE_RESULT.CSR_OK:
                    // OK and FAIL results both go straight to ProcessLogin with the verify
                    // response.
                    case CLOUDS_SERVICE_RESULT.CSR_FAIL:
                        this.ProcessLogin(item.CommandData as RES_VERIFY_ACCOUNT);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Any non-zero error code from VerifyAccount shows the LOGIN_ERROR11 resource
                // text.
                resultText.Text = App.GetResString("LOGIN_ERROR11");
            }
        }
    }
}
