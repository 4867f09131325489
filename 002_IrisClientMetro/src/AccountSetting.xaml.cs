/*
 * Account settings panel, hosted in a popup. The constructor pre-fills the email and password
 * fields from the relay connection manager and hides the purchase panel when mode P is
 * unsupported. loadAAPInfo and loadTeamInfo are called from outside with a remaining-seconds value
 * and rewrite the subscription and team status text. Tapping the team details sends an
 * asynchronous CheckTeamInfo request whose callback, CheckTeamInfoHandler, rebuilds the team list,
 * and the back button returns from that view or closes the popup. Logout clears the stored last
 * password, saves settings and navigates to login. ParseFeatureListInfo turns store receipt XML
 * into a ReceiptInfo.
 */
using IrisClientMetro.Settings;

using System;
using System.Linq;
using System.Text;
using System.Xml;

using Windows.ApplicationModel.Store;
using Windows.Storage;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Navigation;
using Windows.UI.Xaml.Media;
using Windows.System;
using Windows.UI.Xaml.Input;
using Windows.Foundation;
using Windows.Foundation.Collections;

namespace IrisClientMetro
{
    public sealed partial class AccountSetting : UserControl
    {
        /// <summary>
        /// Holds the relay manager only when it is an ST2ConnectManager; the "as" cast leaves it
        /// null otherwise, and the constructor shows or hides the password field on that basis.
        /// </summary>
        private ST2ConnectManager            m_connectManager;
        private LicenseChangedEventHandler   m_licenseChangeHandler;
        private ListingInformation           m_listingInfo;

        public AccountSetting()
        {
            // Must come first, because every control field used below is assigned inside
            // InitializeComponent.
            this.InitializeComponent();
            m_connectManager = App.GetConnectManager(CONNECT_TYPE.ctRelay) as ST2ConnectManager;
            if (m_connectManager != null)
            {
                // Shows the stored password so the user sees the current credentials without
                // typing them.
                PasswordField.Password = m_connectManager.SPIDPW;
                PasswordField.Visibility = Visibility.Visible;
            }
            else
            {
                PasswordField.Visibility = Visibility.Collapsed;
            }
            //setting email address
            if (string.IsNullOrEmpty(this.TextEmailField.Text))
            {
                // Fills the field only when the markup left it empty. It uses the saved account ID
                // when a manager exists, or an example address otherwise.
                if (m_connectManager != null)
                {
                    this.TextEmailField.Text = m_connectManager.SPID;
                }
                else
                {
                    this.TextEmailField.Text = "example@selrono.example";
                }
                // The gray foreground is applied to either text, the real ID and the placeholder
                // alike.
                this.TextEmailField.Foreground = new SolidColorBrush(Windows.UI.Colors.Gray);
            }

            // Sizes the root grid to the window height kept by App, so the panel spans the full
            // height.
            GridAccountMain.Height = App.m_WindowHeight;

            //temp method for hiding in-app purchase UI for iris only build
            if (!App.IsSupportModeP)
            {
                PanelAAP.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Builds the subscription page address from the relay manager's SPID, which must be
        /// non-null because its Length is read. The ID is UTF-8 encoded and then Base64 encoded;
        /// for example "ab" becomes bytes 0x61 0x62 and then "YWI=". The platform is "winRT" when
        /// the OS platform string contains "RT", and "win8" otherwise.
        /// </summary>
        private string GetSubscriptionInfoURL()
        {
            string url = "";
            string email = App.GetConnectManager(CONNECT_TYPE.ctRelay).SPID;
            byte[] byteEmail = new byte[email.Length];

            byteEmail = System.Text.Encoding.UTF8.GetBytes(email);
            string base64Email = System.Convert.ToBase64String(byteEmail);
            string platform = "win8";
            if (SystemInfo.m_strOSPlatform.Contains("RT"))
            {
                platform = "winRT";
            }
            url = "https://my.selrono.example/subscribe/selrono2?user=" + base64Email + "&platform=" + platform;
            return url;
        }

        /// <summary>
        /// Resets the buy button to visible, hides the manage link and sets the default text first,
        /// so each call starts from the same state. Index 0 keeps SETTINGS_016. Any other index
        /// branches on secTime, and the format strings receive year, month and day as arguments.
        /// </summary>
        public void loadAAPInfo(int index, double secTime)
        {
            this.BtnBuyAAP30.Visibility = Visibility.Visible;
            this.TextManageSubscription.Visibility = Visibility.Collapsed;
            this.TxtAAPInfo.Text = App.GetResString("SETTINGS_016");
            // Refreshed on each call, so the link follows the current SPID.
            this.LinkManageSubscription.NavigateUri = new Uri(GetSubscriptionInfoURL());

            switch (index)
            {
                case 0:
                    this.TxtAAPInfo.Text = App.GetResString("SETTINGS_016");
                    break;
                default:
                    // Zero or negative seconds give a date at or before now, shown with
                    // SETTINGS_018 while the buy button stays visible.
                    if (secTime <= 0)
                    {
                        DateTime t1 = DateTime.UtcNow;
                        DateTime dt = t1.AddSeconds(secTime);

                        this.TxtAAPInfo.Text = String.Format(App.GetResString("SETTINGS_018"), dt.Year, dt.Month, dt.Day);
                    }
                    else if (secTime == Int32.MaxValue)
                    {
                        // Int32.MaxValue is tested before the general positive branch. It shows
                        // SETTINGS_019 with the manage link instead of a date that would lie about
                        // 68 years ahead.
                        this.TxtAAPInfo.Text = App.GetResString("SETTINGS_019");
                        this.BtnBuyAAP30.Visibility = Visibility.Collapsed;
                        this.TextManageSubscription.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // Any other positive value is an expiry offset; for example, 86400 gives
                        // tomorrow's UTC date, shown with SETTINGS_017.
                        DateTime t1 = DateTime.UtcNow;
                        DateTime expiredDate = t1.AddSeconds(secTime);

                        this.TxtAAPInfo.Text = String.Format(App.GetResString("SETTINGS_017"), expiredDate.Year, expiredDate.Month, expiredDate.Day);

                        this.BtnBuyAAP30.Visibility = Visibility.Collapsed;
                        this.TextManageSubscription.Visibility = Visibility.Visible;
                    }
                    break;
            }
        }

        /// <summary>
        /// Shows the team panel. More than zero seconds left gives STB_002; zero or negative gives
        /// STB_004.
        /// </summary>
        public void loadTeamInfo(double secTime)
        {
            PanelSTB.Visibility = Visibility.Visible;

            if (secTime > 0)
            {
                this.TextSTBStatus.Text = App.GetResString("STB_002");
            }
            else
            {
                this.TextSTBStatus.Text = App.GetResString("STB_004");
            }
        }

        /// <summary>
        /// With the team list open, this only returns to the main view by hiding both team panels.
        /// Otherwise, when the direct parent is exactly a Popup, it closes the popup and reopens
        /// the system settings pane.
        /// </summary>
        private void MySettingsBackClicked(object sender, RoutedEventArgs e)
        {
            if (PanelTeamList.Visibility == Visibility.Visible)
            {
                PanelTeamList.Visibility = Visibility.Collapsed;
                PanelMoreInfo.Visibility = Visibility.Collapsed;
                PanelAccountMain.Visibility = Visibility.Visible;
            }
            else
            {
                if (this.Parent.GetType() == typeof(Popup))
                {
                    (this.Parent as Popup).IsOpen = false;
                    Windows.UI.ApplicationSettings.SettingsPane.Show();
                }
            }
        }

        private async System.Threading.Tasks.Task LoadInAppPurchaseProxyFileAsync()
        {
            try
            {
            }
            catch (Exception ex)
            {
            }
        }

        private void InAppPurchaseRefreshScenario()
        {
        }

        /// <summary>
        /// Closes the popup first, then blanks the LastPW setting if it exists, since Find returns
        /// null when it does not. The save is awaited so the cleared value is written before the
        /// login page is shown.
        /// </summary>
        private async void ButtonLogout_clicked(object sender, RoutedEventArgs e)
        {
            if (this.Parent.GetType() == typeof(Popup))
            {
                (this.Parent as Popup).IsOpen = false;
            }

            App app = App.GetAppInstance();

            SettingItem rootSettingItem = app.RootSettingItem;

            SettingItem lastPWItem = rootSettingItem.Find("LastPW");

            if (lastPWItem != null)
            {
                lastPWItem.Value = "";
            }

            await app.SaveSettingFile(app.RootSettingItem);
            app.ReNavigateLoginPage();
        }

        /// <summary>
        /// Delegates the purchase UI to the server list page when that page exists. The popup is
        /// closed in either case.
        /// </summary>
        private async void BtnBuyAAP30_Click(object sender, RoutedEventArgs e)
        {
            App app;

            app = App.GetAppInstance();

            if (app.ServerListPage != null)
            {
                app.ServerListPage.LaunchPopupAAP();
            }

            if (this.Parent.GetType() == typeof(Popup))
            {
                (this.Parent as Popup).IsOpen = false;
            }
        }

        private async void BtnBuyAAP30_Click_Old(object sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
            }
        }

        private async void BtnBuyAAP365_Click(object sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
            }
        }

        private void PurchaseHandler(NetworkingCmdItem item, object objData, int nErrCode)
        {
        }

        /// <summary>
        /// Reads the XML forward-only and keeps only attributes of Receipt, AppReceipt and
        /// ProductReceipt elements. Name matching is case-sensitive, and unknown elements and
        /// attributes are ignored. When several product receipts appear, each overwrites the same
        /// fields, so the result holds the values of the last one. Malformed XML makes Read throw
        /// XmlException.
        /// </summary>
        internal static ReceiptInfo ParseFeatureListInfo(string InputXml)
        {
            ReceiptInfo receiptInfo = new ReceiptInfo();

            using (XmlReader reader = XmlReader.Create(new System.IO.StringReader(InputXml)))
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element: // The node is an element.
                            if (reader.Name.Equals("Receipt"))
                            {
                                // Walks the attributes of the current element. The next Read then
                                // moves on to the following node.
                                while (reader.MoveToNextAttribute()) // Read the attributes.
                                {
                                    if (reader.Name.Equals("ReceiptDate"))
                                    {
                                        receiptInfo.m_strReceiptDate = reader.Value;
                                    }
                                    else if (reader.Name.Equals("ReceiptDeviceId"))
                                    {
                                        receiptInfo.m_strReceiptDeviceId = reader.Value;
                                    }
                                    else if (reader.Name.Equals("CertificateId"))
                                    {
                                        receiptInfo.m_strCertificateId = reader.Value;
                                    }
                                }
                            }
                            else if (reader.Name.Equals("AppReceipt") || reader.Name.Equals("ProductReceipt"))
                            {
                                // The receipt type code is 0 for an app receipt and 1 for a
                                // product receipt.
                                if (reader.Name.Equals("AppReceipt"))
                                {
                                    receiptInfo.m_nReceiptType = 0;
                                }
                                else
                                {
                                    receiptInfo.m_nReceiptType = 1;
                                }

                                while (reader.MoveToNextAttribute()) // Read the attributes.
                                {
                                    if (reader.Name.Equals("Id"))
                                    {
                                        receiptInfo.m_strReceiptId = reader.Value;
                                    }
                                    else if (reader.Name.Equals("AppId"))
                                    {
                                        receiptInfo.m_strAppId = reader.Value;
                                    }
                                    else if (reader.Name.Equals("ProductId"))
                                    {
                                        receiptInfo.m_strProductId = reader.Value;
                                    }
                                    else if (reader.Name.Equals("LicenseType"))
                                    {
                                        receiptInfo.m_strLicenseType = reader.Value;
                                    }
                                    else if (reader.Name.Equals("ProductType"))
                                    {
                                        receiptInfo.m_strProductType = reader.Value;
                                    }
                                    else if (reader.Name.Equals("PurchaseDate"))
                                    {
                                        receiptInfo.m_strPurchaseDate = reader.Value;
                                    }
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            return receiptInfo;
        }

        /// <summary>
        /// Starts the progress animation and sends the team request only when the relay manager is
        /// an ST2ConnectManager. The view switches to the team list in every case, so without a
        /// connection the list keeps its previous content.
        /// </summary>
        private void TextSTBDetails_PointerReleased(object sender, PointerRoutedEventArgs e)
        {
            ConnectManager connection = App.GetConnectManager(CONNECT_TYPE.ctRelay);
            if (connection != null)
            {
                ST2ConnectManager STB_connection = connection as ST2ConnectManager;
                if (STB_connection != null)
                {
                    ProgBarTeamInfo.IsIndeterminate = true;
                    STB_connection.CheckTeamInfo("", 0, CheckTeamInfoHandler, null);
                }
            }
            PanelTeamList.Visibility = Visibility.Visible;
            PanelMoreInfo.Visibility = Visibility.Visible;
            PanelAccountMain.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Clears the team list before anything else, so an empty or failed response leaves the
        /// list blank.
        /// </summary>
        private void CheckTeamInfoHandler(NetworkingCmdItem item, object objData, int nErrCode)
        {
            App app = App.GetAppInstance();
            PanelTeamList.Children.Clear();

            if (objData == null)
            {
                return;
            }

            // If the message is not a TeamsInfo, ti is null; no rows are added and the progress
            // bar still stops.
            CommonConnectionData ccd = (objData as CommonConnectionData);
            TeamsInfo ti = (ccd.irisMsg as TeamsInfo);
            object objParam = ccd.cmdItem.CommandData;

            if (ti != null)
            {
                int i = 0;
                // For each team, adds a name line and then a horizontal row holding the role and
                // an optional state tag. The 20-unit bottom margin on the row separates one team
                // from the next.
                for (i = 0; i < ti.teamInfo.Count; i++)
                {
                    App.logManager.LogHttpMessage(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Teams: time_left = {0}", ti.teamInfo[i].nTimeLeft));
                    TextBlock tbTeamName = new TextBlock();
                    tbTeamName.Text = ti.teamInfo[i].name;
                    tbTeamName.FontSize = 15;
                    tbTeamName.Height = 18;
                    tbTeamName.FontWeight = Windows.UI.Text.FontWeights.Light;
                    tbTeamName.TextWrapping = TextWrapping.Wrap;
                    PanelTeamList.Children.Add(tbTeamName);

                    StackPanel sp = new StackPanel();
                    sp.Orientation = Orientation.Horizontal;
                    sp.Margin = new Thickness(0d, 0d, 0d, 20d);

                    TextBlock tb = new TextBlock();
                    // Maps OWNER and MEMBER case-insensitively to localized role names. Any other
                    // role text is shown as received unless the ADMIN check below matches.
                    tb.Text = ti.teamInfo[i].user_role;
                    //Text = OWNER, ADMIN, MEMBER
                    if (tb.Text.ToUpperInvariant() == "OWNER")
                    {
                        tb.Text = App.GetResString("STB_006_OWNER");
                    }
                    else if (tb.Text.ToUpperInvariant() == "MEMBER")
                    {
                        tb.Text = App.GetResString("STB_006_MEMBER");
                    }

                    if (tb.Text.ToUpperInvariant() == "ADMIN")
                    {
                        tb.Text = App.GetResString("STB_006_ADMIN");
                    }
                    tb.FontSize = 15;
                    tb.Height = 18d;

                    sp.Children.Add(tb);
                    // A team counts as inactive when its user is disabled or no time is left, and
                    // expiry wins: status false with nTimeLeft 0 shows EXPIRED, while status false
                    // with nTimeLeft 100 shows DISABLED. Inactive rows are drawn in gray; active
                    // rows use dark gray (82, 82, 82).
                    if (ti.teamInfo[i].user_status == false || ti.teamInfo[i].nTimeLeft <= 0)
                    {
                        TextBlock tbState = new TextBlock();
                        if (ti.teamInfo[i].nTimeLeft <= 0)
                        {
                            tbState.Text = "(" + App.GetResString("STB_006_EXPIRED") + ")";
                        }
                        else
                        {
                            tbState.Text = "(" + App.GetResString("STB_006_DISABLED") + ")";
                        }

                        tbState.FontSize = 15;
                        tbState.Height = 18d;
                        tbState.Margin = new Thickness(5d, 0d, 0d, 0d);
                        tbState.Foreground = new SolidColorBrush(Colors.Gray);
                        tbTeamName.Foreground = new SolidColorBrush(Colors.Gray);
                        tb.Foreground = new SolidColorBrush(Colors.Gray);

                        sp.Children.Add(tbState);
                    }
                    else
                    {
                        tb.Foreground = new SolidColorBrush(Color.FromArgb(255, 82, 82, 82));
                        tbTeamName.Foreground = new SolidColorBrush(Color.FromArgb(255, 82, 82, 82));
                    }
                    PanelTeamList.Children.Add(sp);
                }
            }
            // Stops the progress animation once every team row has been added.
            ProgBarTeamInfo.IsIndeterminate = false;
        }
        /// <summary>
        /// Opens the subscription page in the default browser through Launcher, using the same URL
        /// as the manage-subscription link.
        /// </summary>
        private async void TextMoreInfo_PointerReleased(object sender, PointerRoutedEventArgs e)
        {
            string url = GetSubscriptionInfoURL();

            await global::Windows.System.Launcher.LaunchUriAsync(new Uri(url));
        }
    }
}
