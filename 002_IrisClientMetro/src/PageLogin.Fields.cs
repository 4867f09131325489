using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Windows.ApplicationModel.Email;
using Windows.ApplicationModel.Store;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Foundation.Metadata;
using Windows.Security.ExchangeActiveSyncProvisioning;
using Windows.Storage;
using Windows.UI;

using Windows.UI.Popups;
using Windows.UI.ViewManagement;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using System.Runtime.InteropServices;
using Windows.Graphics.Display;
using IrisClientMetro.Common;

// The Basic Page item template is documented at http://go.microsoft.com/fwlink/?LinkID=390556

namespace IrisClientMetro
{
    public sealed partial class PageLogin : LayoutAwarePage
    {
        /// <summary>
        /// Create account 이메일 attribute 확인
        /// </summary>
        private void TxtBoxCreateConfirmEmailChanged(object sender, TextChangedEventArgs e)
        {
            if ((TxtBoxCreateEmail.Text != "") && (TxtBoxCreateEmail.Text != "example@example.com") && !string.Equals(TxtBoxCreateConfirmEmail.Text, TxtBoxCreateEmail.Text) && (TxtBoxCreateConfirmEmail.Text != "" && (TxtBoxCreateConfirmEmail.Text != "example@example.com")))
            {
                TextBlockEmailConfirmMsg.Text = App.GetAppInstance().AppResLoader.GetString("TextMismatch");
            }
            else
            {
                TextBlockEmailConfirmMsg.Text = "";
            }
            SetBtnCreateAccountState();
        }

        private void PasswordBoxCreatePasswordChanged(object sender, RoutedEventArgs e)
        {
            if ((PasswordBoxCreatePassword.Password.Length < 6) && (PasswordBoxCreatePassword.Password.Length != 0))
            {
                TextBlockPasswordCreateMsg.Text = App.GetAppInstance().AppResLoader.GetString("CREATE_ACCOUNT_011");
            }
            else
            {
                TextBlockPasswordCreateMsg.Text = "";
            }

            if ((PasswordBoxCreatePassword.Password.Length != 0) && !string.Equals(PasswordBoxCreatePassword.Password, PasswordBoxCreateConfirmPassword.Password) && (PasswordBoxCreateConfirmPassword.Password.Length != 0))
            {
                TextBlockPasswordConfirmMsg.Text = App.GetAppInstance().AppResLoader.GetString("TextMismatch");
            }
            else
            {
                TextBlockPasswordConfirmMsg.Text = "";
            }

            SetBtnCreateAccountState();
        }
        private void PasswordBoxCreateConfirmPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (!string.Equals(PasswordBoxCreatePassword.Password, PasswordBoxCreateConfirmPassword.Password) && (PasswordBoxCreateConfirmPassword.Password.Length != 0) && (PasswordBoxCreatePassword.Password.Length != 0))
            {
                TextBlockPasswordConfirmMsg.Text = App.GetAppInstance().AppResLoader.GetString("TextMismatch");
            }
            else
            {
                TextBlockPasswordConfirmMsg.Text = "";
            }

            SetBtnCreateAccountState();
        }


        private void SetBtnCreateAccountState()
        {
            bool bEnable = true;

            if (string.IsNullOrEmpty(PasswordBoxCreatePassword.Password) ||
                string.IsNullOrEmpty(PasswordBoxCreateConfirmPassword.Password))
            {
                bEnable = false;
            }

            if (string.IsNullOrEmpty(TxtBoxCreateEmail.Text) ||
                string.Equals(TxtBoxCreateEmail.Text, "example@example.com"))
            {
                bEnable = false;
            }


            if (!string.Equals(PasswordBoxCreatePassword.Password, PasswordBoxCreateConfirmPassword.Password))
            {
                bEnable = false;
            }

            if ((PasswordBoxCreatePassword.Password.Length < 6) ||
                !IsValidEmail(TxtBoxCreateEmail.Text))
            {
                bEnable = false;
            }

            if (!bEnable)
            {
                BtnCreateAccount.IsEnabled = false;
            }
            else
            {
                BtnCreateAccount.IsEnabled = true;
            }
        }

        private void TxtBoxCreateEmail_KeyUp(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key == Windows.System.VirtualKey.Enter)
            {
                if (IsValidEmail(TxtBoxCreateEmail.Text) &&
                    (PasswordBoxCreatePassword.Password.Length >= 6) &&
                    (PasswordBoxCreateConfirmPassword.Password.Length >= 6))
                {
                    BtnCreateAccount.Focus(FocusState.Programmatic);
                    BtnCreateAccount_Click(sender, null);
                }
            }
        }

        private void TxtBoxLoginEmailFocus(object sender, RoutedEventArgs e)
        {
            m_bDisablePageScroll = true;

            if ((PasswordBoxLoginPassword.Password.Length < 6) || !IsValidEmail(TxtBoxLoginEmail.Text))
            {
                BtnLogin.IsEnabled = false;
            }
            else
            {
                BtnLogin.IsEnabled = true;
            }


            TextBlockLoginMsg.Text = "";
            ImageLoginError.Visibility = Visibility.Collapsed;

            if (string.IsNullOrEmpty(TxtBoxLoginEmail.Text))
            {
                TxtBoxLoginEmail.Text = "example@example.com";
                TxtBoxLoginEmail.Foreground = new SolidColorBrush(Colors.Gray);
            }
            else
            {
                if (string.Equals(TxtBoxLoginEmail.Text, "example@example.com"))
                {
                    TxtBoxLoginEmail.Text = "";
                    TxtBoxLoginEmail.Foreground = new SolidColorBrush(Colors.Black);
                }
            }
        }

#if LEFT_OUT
        private async void TxtBoxLoginEmailUnFocus(object sender, RoutedEventArgs e)
        {
            if (TxtBoxLoginEmail.Text != "")
            {
                await SetStatus(VerifyStatus.USER_VERIFY_0);
            }
        }
#endif
        private void TxtBoxLoginEmailUnFocus(object sender, RoutedEventArgs e)
        {
            LoginToggleClick(sender, e);
        }

        private void PasswordBoxLoginPasswordFocus(object sender, RoutedEventArgs e)
        {
            m_bDisablePageScroll = true;
            TextBlockLoginMsg.Text = "";
            ImageLoginError.Visibility = Visibility.Collapsed;
        }

        private void PasswordBoxLoginPasswordUnFocus(object sender, RoutedEventArgs e)
        {
            m_bDisablePageScroll = false;
            if (string.IsNullOrEmpty(PasswordBoxLoginPassword.Password))
            {
                PasswordBoxLoginPassword.Visibility = Visibility.Collapsed;
                TxtPasswordBoxLoginPassword.Visibility = Visibility.Visible;
            }
        }

        private void PasswordBoxLoginPassword_KeyUp(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key == Windows.System.VirtualKey.Enter)
            {
                if (IsValidEmail(TxtBoxLoginEmail.Text) &&
                    (PasswordBoxLoginPassword.Password.Length >= 6))
                {
                    BtnLogin.Focus(FocusState.Programmatic);
                    BtnLogin_Click(sender, null);
                }
            }
        }

        private void TxtPasswordBoxLoginPasswordFocus(object sender, RoutedEventArgs e)
        {
            m_bDisablePageScroll = true;
            if (string.IsNullOrEmpty(PasswordBoxLoginPassword.Password))
            {
                TxtPasswordBoxLoginPassword.Visibility = Visibility.Collapsed;
                PasswordBoxLoginPassword.Visibility = Visibility.Visible;
            }
            PasswordBoxLoginPassword.Focus(FocusState.Keyboard);
        }

        private void TxtPasswordBoxLoginPasswordUnfocus(object sender, RoutedEventArgs e)
        {
            m_bDisablePageScroll = false;
        }

        private void TxtBoxLoginEmailChanged(object sender, TextChangedEventArgs e)
        {
            if ((PasswordBoxLoginPassword.Password.Length < 6) || !IsValidEmail(TxtBoxLoginEmail.Text))
            {
                BtnLogin.IsEnabled = false;
            }
            else
            {
                BtnLogin.IsEnabled = true;
            }
        }

        private void PasswordBoxLoginPasswordChanged(object sender, RoutedEventArgs e)
        {
            if ((PasswordBoxLoginPassword.Password.Length < 6) || !IsValidEmail(TxtBoxLoginEmail.Text))
            {
                BtnLogin.IsEnabled = false;
            }
            else
            {
                BtnLogin.IsEnabled = true;
            }
        }

        private void TxtBoxForgotPwdEmail_Changed(object sender, RoutedEventArgs e)
        {
            if (!IsValidEmail(TxtBoxForgotPwdEmail.Text))
            {
                BtnForgotPwdSend.IsEnabled = false;
            }
            else
            {
                BtnForgotPwdSend.IsEnabled = true;
            }
        }

        private void TxtBoxForgotPwdEmail_TextChanged(object sender, RoutedEventArgs e)
        {
            m_bDisablePageScroll = true;
            TextBlockForgetPwdMsg.Text = "";
            ImageForgetPwdError.Visibility = Visibility.Collapsed;

            if (!IsValidEmail(TxtBoxForgotPwdEmail.Text))
            {
                BtnForgotPwdSend.IsEnabled = false;
            }
            else
            {
                BtnForgotPwdSend.IsEnabled = true;
            }
        }
        

        private void TxtBoxForgotPwdEmail_Unfocus(object sender, RoutedEventArgs e)
        {
            m_bDisablePageScroll = false;
        }

        private void TxtBoxForgotPwdEmail_KeyUp(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key == Windows.System.VirtualKey.Enter)
            {
                if (IsValidEmail(TxtBoxForgotPwdEmail.Text))
                {
                    BtnForgotPwdSend.Focus(FocusState.Programmatic);
                    BtnForgetPassword_Click(sender, null);
                }
            }
        }


        private bool IsValidEmail(string strInput)
        {
            bool bValid = true;
            if (String.IsNullOrEmpty(strInput))
                return false;
            if (!strInput.Contains("@"))
                return false;
            if ((strInput[0] == '@') || (strInput[strInput.Length - 1] == '@'))
                return false;
            return bValid;
        }

#if LEFT_OUT
        private async Task LoadInAppPurchaseProxyFileAsync()
        {
            try
            {
            }
            catch (System.IO.FileNotFoundException)
            {
                // File not exist, do nothing.
            }
            catch (Exception ex)
            {
                // Other exception, log it.
                DebugLog.Log("load in-app purchase exception : " + ex.ToString(), DebugLog.LogLevel.LogLevelError);
            }
        }
#endif

        private void InAppPurchaseRefreshScenario()
        {
        }

        

        private async void CheckBoxStayLogin_Unchecked(object sender, RoutedEventArgs e)
        {
            await SetStayLoggedInStatus(false);
        }

#if LEFT_OUT
        private async Task SetStayLoggedInStatus(bool bStayLoggedIn)
        {
            Windows.Storage.ApplicationDataCompositeValue stayLoggedIn = new Windows.Storage.ApplicationDataCompositeValue();
            stayLoggedIn["enabled"] = bStayLoggedIn;
            stayLoggedIn["email"] = bStayLoggedIn ? TxtBoxLoginEmail.Text : "";
            if (bStayLoggedIn)
            {
                if (PasswordBoxLoginPassword.Visibility == Visibility.Visible)
                {
                    stayLoggedIn["password"] = AESCrypt.AES_Encrypt(PasswordBoxLoginPassword.Password, "<aes-key>");
                }
                else
                {
                    stayLoggedIn["password"] = AESCrypt.AES_Encrypt(TxtPasswordBoxLoginPassword.Text, "<aes-key>");
                }
            }
            else
            {
                stayLoggedIn["password"] = "";
            }

            Windows.Storage.ApplicationData.Current.LocalSettings.Values["stayLoggedIn"] = stayLoggedIn;


            if (m_connectManager.CredentialStorage != null)
            {
                var credentialStorage = m_connectManager.CredentialStorage;
                if (bStayLoggedIn)
                {
                    await credentialStorage.SetCredential(IrisAppResource.COMMON_LABEL_RESOURCEID, TxtBoxLoginEmail.Text, PasswordBoxLoginPassword.Password);
                }
                else
                {
                    await credentialStorage.SetCredential(IrisAppResource.COMMON_LABEL_RESOURCEID, "", "");
                }
            }
        }
#endif

        // Network status changed event handler
        private void OnNetworkStatusChanged(object sender)
        {
            bool bAvailable = (bool)sender;
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, String.Format("Network is {0}", (bAvailable == true) ? "available" : "lost"));

            CheckNetwork();
        }

        private void CheckNetwork()
        {
            if (m_connectManager == null)
                m_connectManager = App.GetConnectManager(CONNECT_TYPE.ctRelay);
            
            if (m_connectManager != null)
            {
                _ = m_connectManager.networkBroker.IsNetworkAvailable;
            }
        }

        //
        // T1504, Product Improvement
        //
#if LEFT_OUT
        public async void SaveProductImprove(bool enable)
        {
            ApplicationData.Current.LocalSettings.Values["ProductImprove"] = enable;

            if (enable)
            {
                if (App.ProductImproveConnectionStat != null)
                {
                    await App.ProductImproveConnectionStat.LogConnection();
                    await App.ProductImproveConnectionStat.SendLog();
                }                
            }
        }
#endif

        private void BtnProductImproveYes_Click(object sender, RoutedEventArgs e)
        {
            m_bDisallowSnapview = false;

            GridProductImprovement.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
            SaveImprovementChoice(true);
        }

        private void BtnProductImproveNo_Click(object sender, RoutedEventArgs e)
        {
            m_bDisallowSnapview = false;

            GridProductImprovement.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
            SaveImprovementChoice(false);
        }

        private void Btn2SVVerify_Click(object sender, RoutedEventArgs e)
        {
            Grid2StepVerification.Visibility = Visibility.Collapsed;
            var connectManager = App.GetConnectManager(CONNECT_TYPE.ctRelay) as ST2ConnectManager;
            connectManager.resetNotificationContent();
            App.GetConnectManager(CONNECT_TYPE.ctRelay).CODE2SV = Txt2SVCode.Text.Trim();
            App.GetConnectManager(CONNECT_TYPE.ctRelay).Enable2SVTrust = (Check2SVTrust.IsChecked == true) ? true : false;
           
            if (connectManager != null)
            {
                {
                    ProgressRingLogin.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    ProgressRingLogin.IsActive = true;
                    BtnLogin.IsEnabled = false;
                    TxtBoxLoginEmail.IsEnabled = false;
                    PasswordBoxLoginPassword.IsEnabled = false;
                    connectManager.VerifyAccount("", 0, new CommunicatingCompletedHandler(LoginHandler));
                }
            }
        }

        private void Btn2SVCancel_Click(object sender, RoutedEventArgs e)
        {
            Grid2StepVerification.Visibility = Visibility.Collapsed;

        }

        private void Txt2SVCode_KeyUp(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key == Windows.System.VirtualKey.Enter)
            {
                Btn2SVVerify_Click(sender, e);
            }

        }
    }
}
