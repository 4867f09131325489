/*
 * A popup user control for editing one saved computer entry. It shows and edits the entry's name,
 * wake-up address, port and resolution, sends wake-up requests, clears saved login credentials,
 * and saves the edits to the app's user setting file. An Initialize overload must run first,
 * because it stores the entry in m_Server, which the save, wake and clear handlers all read. Focus
 * and text handlers keep the address box and port box showing a placeholder or a hint, and log
 * analytics events when the user makes a valid change. The shared input pane helper slides the
 * popup up while the on-screen keyboard covers it and back when the keyboard hides.
 */
using IrisClientMetro.ServerData;
using System;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.System;
using Windows.UI;
using Windows.UI.Popups;
using Windows.UI.ViewManagement;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace IrisClientMetro
{
    public sealed partial class PopupServerSetting : UserControl
    {
        /// <summary>
        /// The entry being edited, set by both Initialize overloads. SaveSettings checks it for
        /// null, but the wake and clear-credential handlers use it directly, so they need a prior
        /// Initialize call with a non-null server.
        /// </summary>
        private ServerDataItem m_Server = null;
        private String m_strPassword = "";
        /// <summary>
        /// Set to true by any password change and reset to false by each Initialize call, so it
        /// tracks edits made since the popup was last loaded.
        /// </summary>
        private bool m_PasswoedUpdated;

        /// <summary>
        /// Registers the keyboard handlers for the address and port boxes, the only boxes whose
        /// focus makes the popup move.
        /// </summary>
        public PopupServerSetting()
        {
            this.InitializeComponent();

            // The helper lives on App and is created only by the first popup that needs it; later
            // instances reuse it.
            if (App.inputHelper == null)
            {
                App.inputHelper = new InputPaneHelper();
            }

            App.inputHelper.AddShowingHandler(this.TxtIP, OnShowingInput);
            App.inputHelper.AddShowingHandler(this.TxtPort, OnShowingInput);
            // The same hiding handler is used for both boxes, because moving the popup back does
            // not depend on which box had focus.
            App.inputHelper.SetHidingHandler(OnHidingInput);
        }

        /// <summary>
        /// Fills the fields from an optional entry. With null, the name and address are cleared and
        /// m_Server becomes null, so SaveSettings then does nothing.
        /// </summary>
        public void Initialize(ServerDataItem Server = null)
        {
            tbIPTitle.Foreground = new SolidColorBrush(Colors.White);
            // Sizes the popup to the full current window height so it covers the page behind it.
            LayoutRoot.Height = borderLayoutRoot.Height = Window.Current.Bounds.Height;

            if (Server == null)
            {
                tbServerNameTitle.Text = String.Empty;
                TxtIP.Text = String.Empty;
            }
            else
            {

                tbServerNameTitle.Visibility = Visibility.Visible;
                TxtIP.Visibility = Visibility.Visible;

                tbServerNameTitle.Visibility = Visibility.Visible;
                tbIPTitle.Visibility = Visibility.Visible;

                tbServerNameTitle.Text = Server.ComputerName;
                TxtIP.Text = Server.IP;

                // The stored index selects the resolution option directly, so it must match the
                // order of the combo box items.
                cbResolution.SelectedIndex = Server.ResolutionIndex;
            }

            m_Server = Server;

            // The password flag is reset last, after the fields are filled.
            m_PasswoedUpdated = false;
        }

        /// <summary>
        /// Loads an entry together with a separately stored address, port and resolution. Server
        /// must not be null, because its name and wake flags are read at once.
        /// </summary>
        public void Initialize(ServerDataItem Server, String strAddress, int nPort, int nResolutionIndex)
        {
            String strName = Server.ComputerName;
            tbIPTitle.Foreground = new SolidColorBrush(Colors.White);
            // Unlike the other overload, the height comes from App.m_WindowHeight rather than the
            // current window bounds.
            borderLayoutRoot.Height = App.m_WindowHeight;

            // The wake-up panel is shown when the entry supports at least one wake method, and
            // hidden only when both flags are false.
            if (!Server.SupportIntelWakeup && !Server.SupportWoL)
            {
                PanelWakeUp.Visibility = Visibility.Collapsed;
            }
            else
            {
                PanelWakeUp.Visibility = Visibility.Visible;
            }

            tbServerNameTitle.Visibility = Visibility.Visible;
            TxtIP.Visibility = Visibility.Visible;

            tbServerNameTitle.Visibility = Visibility.Visible;
            tbIPTitle.Visibility = Visibility.Visible;

            tbServerNameTitle.Text = strName;

            // With no stored address, the box shows the gray placeholder, which TxtIP_GotFocused
            // clears when the user enters the box.
            if (String.IsNullOrEmpty(strAddress))
            {
                TxtIP.Text = "xxx.xxx.xxx.xxx";
                TxtIP.Foreground = new SolidColorBrush(Colors.Gray);
            }
            else
            {
                TxtIP.Text = strAddress;
            }

            TxtPort.Text = nPort.ToString();
            int port = Convert.ToInt32(TxtPort.Text);
            // Out-of-range ports fall back to 6783. For example, 70000 or -1 becomes 6783, while 0
            // passes this check and is kept.
            if (port < 0 || port > 65532)
            {
                TxtPort.Text = "6783";
                port = Convert.ToInt32(TxtPort.Text);
            }

            // The hint names the two ports after the chosen one. For example, port 6783 formats
            // the resource string with 6784 and 6785.
            TextPortMsg.Text = string.Format(App.GetResString("COMPUTER_LIST_EDIT_014"), new object[] { Convert.ToString(port + 1), Convert.ToString(port + 2) });

            cbResolution.SelectedIndex = nResolutionIndex;
            // The handler is attached only after the stored index is applied, so loading the popup
            // does not log a resolution-change event; it is detached first so it is attached once.
            cbResolution.SelectionChanged -= cbResolution_SelectionChanged;
            cbResolution.SelectionChanged += cbResolution_SelectionChanged;

            m_Server = Server;

            m_PasswoedUpdated = false;
        }

        private void OnShowingInput(object sender, InputPaneVisibilityEventArgs e)
        {
            double TitleBarHeight = 0.0;
            App.GetAppInstance();

            // Moves the popup up by half the keyboard's covered height. A keyboard covering 400
            // pixels gives -400 / 2.0 + 0 = -200.
            MovingPopupLinear.Value = (0.0) - (e.OccludedRect.Height / 2.0) + TitleBarHeight;

            MovingPopup.Begin();
        }

        private void OnHidingInput(InputPane input, InputPaneVisibilityEventArgs e)
        {
            MovingPopupBack.Begin();
        }

        /// <summary>
        /// A true argument hides the wake-up title, button and description, and false shows them
        /// again.
        /// </summary>
        public void WOLFunction(Boolean sw)
        {
            
            if (sw)
            {
                Text_WOL_Title.Visibility = Visibility.Collapsed;
                Button_WOL.Visibility = Visibility.Collapsed;
                Text_WOL_Discription.Visibility = Visibility.Collapsed;
            }
            else
            {
                Text_WOL_Title.Visibility = Visibility.Visible;
                Button_WOL.Visibility = Visibility.Visible;
                Text_WOL_Discription.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// Sends wake-up packets to every MAC address listed for the relay server entry whose UUID
        /// matches this computer, asks the backend to wake it when it supports remote wake-up, then
        /// disables the button for three seconds while the server list counts as waking.
        /// </summary>
        private async void BottonWOL_Click (Object sender, RoutedEventArgs e)
        {
            // Finds the relay server list entry with the same UUID and walks all its contacts.
            // Only contacts with a MAC address get packets.
            ST2ConnectManager _connectManager = App.GetConnectManager(CONNECT_TYPE.ctRelay) as ST2ConnectManager;
            List<StreamerInfo> serverInfo = _connectManager.getServerListInfo();
            App app = App.GetAppInstance();

            for (int i = 0; i < serverInfo.Count; i++)
            {
                if (m_Server.UUID.Equals(serverInfo[i].uuid))
                {
                    for (int j = 0; j < serverInfo[i].contactLists.Count; j++)
                    {
                        if (!String.IsNullOrEmpty(serverInfo[i].contactLists[j].macAddr))
                        {
                            // Packets go to the user-typed address only when IRISUtil.IPCheck
                            // accepts it. Each target gets the typed port plus ports 7 and 9, and
                            // an empty port or address is passed as null.
                            if (IRISUtil.IPCheck(TxtIP.Text))
                            {
                                app.ExecuteWakeONLAN(serverInfo[i].contactLists[j].macAddr, TxtPort.Text.Equals("") ? null : TxtPort.Text, TxtIP.Text.Equals("") ? null : TxtIP.Text);
                                app.ExecuteWakeONLAN(serverInfo[i].contactLists[j].macAddr, "7", TxtIP.Text.Equals("") ? null : TxtIP.Text);
                                app.ExecuteWakeONLAN(serverInfo[i].contactLists[j].macAddr, "9", TxtIP.Text.Equals("") ? null : TxtIP.Text);
                            }

                            /* default*/
                            app.ExecuteWakeONLAN(serverInfo[i].contactLists[j].macAddr, TxtPort.Text.Equals("") ? null : TxtPort.Text, serverInfo[i].contactLists[j].address.Equals("") ? null : serverInfo[i].contactLists[j].address);
                            // The contact's own stored address is always tried too, with the same
                            // three ports, whether or not the typed address was valid.
                            app.ExecuteWakeONLAN(serverInfo[i].contactLists[j].macAddr, "7", serverInfo[i].contactLists[j].address.Equals("") ? null : serverInfo[i].contactLists[j].address);
                            app.ExecuteWakeONLAN(serverInfo[i].contactLists[j].macAddr, "9", serverInfo[i].contactLists[j].address.Equals("") ? null : serverInfo[i].contactLists[j].address);
                        }
                    }
                }
            }


            // The backend wake request is sent in addition to the packets, not in place of them.
            if (m_Server.SupportIntelWakeup)
            {
                _connectManager.RemoteWakeUP(m_Server.UUID);
            }

            // The button stays disabled and the ring spins until the timer's first tick, so
            // repeated clicks within three seconds are blocked.
            Button_WOL.IsEnabled = false;
            this.progressRing_WOL.IsActive = true;
            SetWaking(app, true);

            DispatcherTimer timer = new DispatcherTimer();
            timer.Interval = new TimeSpan(0, 0,  3);
            timer.Tick += (a, b) =>
            {
                this.Button_WOL.IsEnabled = true;
                this.progressRing_WOL.IsActive = false; ;
                SetWaking(app, false);
                // Stopping the timer inside its own tick makes it fire only once.
                timer.Stop();
            };
            timer.Start();
        }

        /// <summary>
        /// The server list page may not exist, so the waking flag is set only when the page is
        /// present.
        /// </summary>
        private static void SetWaking(App app, bool bWaking)
        {
            if (app.ServerListPage != null)
            {
                app.ServerListPage.IsWaking = bWaking;
            }
        }

        /// <summary>
        /// Skips all writes while the app is suspending or when no entry is loaded. Otherwise it
        /// writes every field and then saves the whole file once.
        /// </summary>
        public async void SaveSettings()
        {
            App app = App.GetAppInstance();
            if (app.IsSuspending() == false && this.m_Server != null)
            {
                app.UserSettingFile.SetResolutionIndex(this.m_Server.UUID, this.cbResolution.SelectedIndex);
                // The in-memory entry is updated too, so the list matches the file without a
                // reload.
                this.m_Server.ResolutionIndex = this.cbResolution.SelectedIndex;

                app.UserSettingFile.SetWOL(this.m_Server.UUID, this.TxtIP.Text);
                // Empty or out-of-range ports are stored as 6783. For example, "0" or "70000"
                // saves 6783, and "8000" saves 8000.
                if (this.TxtPort.Text != "" && (Convert.ToInt32(this.TxtPort.Text) > 0 && Convert.ToInt32(this.TxtPort.Text) <= 65532))
                {
                    app.UserSettingFile.SetPort(this.m_Server.UUID, Convert.ToInt32(this.TxtPort.Text));
                }
                else
                {
                    app.UserSettingFile.SetPort(this.m_Server.UUID, 6783);
                }

                app.UserSettingFile.SetUUID(this.m_Server.UUID, this.m_Server.UUID);
                await app.UserSettingFile.SaveAsync(null, null);
            }

        }

        public void Opened()
        {
        }

        private void LayoutRoot_KeyUp(object sender, KeyRoutedEventArgs e)
        {
            if (VirtualKey.Escape == e.Key)
            {
                // The control expects to be hosted directly in a Popup, and Escape closes that
                // Popup.
                Popup Parent = this.Parent as Popup;
                Parent.IsOpen = false;
            }
        }

        private void TxtPassword_PasswordChanged(object sender, RoutedEventArgs args)
        {
            m_PasswoedUpdated = true;
        }

        private void TxtPassword_KeyDown(object sender, KeyRoutedEventArgs args)
        {
            switch (args.Key)
            {
                case VirtualKey.Enter:
                    break;

                default:
                    break;
            }
        }

        private void OnTxtKeyUp(object sender, KeyRoutedEventArgs args)
        {
            switch (args.Key)
            {
                case VirtualKey.Enter:
                    // Pressing Enter in a box saves at once; the popup stays open.
                    SaveSettings();
                    break;

                case VirtualKey.Escape:
                    break;
            }
        }

        /// <summary>
        /// Reports the size of the border; Initialize sets its height to the window height.
        /// </summary>
        public double BorderWidth
        {
            get
            {
                return borderLayoutRoot.Width;
            }
        }
        public double BorderHeight
        {
            get
            {
                return borderLayoutRoot.Height;
            }
        }

        private void TxtServerName_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        void txtbox_textPortchanged(object sender, TextChangedEventArgs e)
        {
            int trynum;

            // Text that does not parse is cleared and the error hint is shown. For example, "abc"
            // becomes an empty box.
            if (int.TryParse(TxtPort.Text, out trynum) == false)
            {
                TxtPort.Text = "";
                TextPortMsg.Text = App.GetAppInstance().AppResLoader.GetString("COMPUTER_LIST_EDIT_015");
            }
            else
            {
                // Parsed values must lie in 1–65532; outside that range only the error hint
                // changes, and the text stays as typed.
                if (Convert.ToInt32(TxtPort.Text) <= 0 || Convert.ToInt32(TxtPort.Text) > 65532)
                {
                    TextPortMsg.Text = App.GetAppInstance().AppResLoader.GetString("COMPUTER_LIST_EDIT_015");
                }
                else
                {
                    if (!String.IsNullOrEmpty(TxtPort.Text))
                    {
                        int port = Convert.ToInt32(TxtPort.Text);
                        // For a valid port the hint names port+1 and port+2, and the change is
                        // logged.
                        TextPortMsg.Text = string.Format(App.GetAppInstance().AppResLoader.GetString("COMPUTER_LIST_EDIT_014"), new object[] { Convert.ToString(port + 1), Convert.ToString(port + 2) });
                        Analytics.LogEvent("EVENT_SERVER_PORT_CHANGED");
                    }
                    else
                    {
                        TextPortMsg.Text = App.GetAppInstance().AppResLoader.GetString("COMPUTER_LIST_EDIT_015");
                    }
                }
            }
        }

        /// <summary>
        /// Clears the gray placeholder only when the box still shows it, so real input stays when
        /// the box gains focus.
        /// </summary>
        void TxtIP_GotFocused(object sender, RoutedEventArgs e)
        {
            if (this.TxtIP.Text.Equals("xxx.xxx.xxx.xxx"))
            {
                this.TxtIP.Foreground = new SolidColorBrush(Colors.Black);
                this.TxtIP.Text = "";
            }
        }
        void TxtIP_LostFocused(object sender, RoutedEventArgs e)
        {
            String strInput = this.TxtIP.Text.Trim();
            if (String.IsNullOrEmpty(strInput) || !IRISUtil.IPCheck(strInput))
            {
                this.TxtIP.Text = "xxx.xxx.xxx.xxx";
                this.TxtIP.Foreground = new SolidColorBrush(Colors.Gray);
            }
            else
            {
                this.TxtIP.Text = strInput;
                Analytics.LogEvent("EVENT_SERVER_IP_CHANGED");
            }
        }

        /// <summary>
        /// Index 0 is logged as best fit and any other index as native resolution. A sender that is
        /// not a ComboBox is logged as best fit.
        /// </summary>
        void cbResolution_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            String resType = "Best fit to this device";
            ComboBox cb = sender as ComboBox;
            if (cb != null)
            {
                if (cb.SelectedIndex != 0)
                {
                    resType = "Native computer resolution";
                }
            }
            Dictionary<String, String> eventAttributes = new Dictionary<String, String>()
            {
                {"Resolution Type", resType}
            };
            Analytics.LogEvent("EVENT_SERVER_RESOLUTION", eventAttributes);
        }

        /// <summary>
        /// Asks before clearing the saved-credentials flag. Only the OK command changes anything.
        /// </summary>
        void OnBtnClearOSCClick(Object sender, RoutedEventArgs e)
        {
            var messageDialog = new MessageDialog("Are you sure you want to clear the saved login credentials for this computer?", "Clear login credentials");

            var yesCommand = new UICommand(App.GetResString("TextOK"));
            yesCommand.Invoked = (command) =>
            {
                App app = App.GetAppInstance();
                // As in SaveSettings, nothing is written while the app is suspending.
                if (app.IsSuspending() == false)
                {
                    app.UserSettingFile.SetOSCSaved(this.m_Server.UUID, false);
                    app.UserSettingFile.SaveAsync(null, null);
                }
            };

            var cancelCommand = new UICommand(App.GetResString("TextCancel"));
            cancelCommand.Invoked = (command) =>
            {
            };

            messageDialog.Commands.Add(yesCommand);
            messageDialog.Commands.Add(cancelCommand);

            messageDialog.ShowAsync();
        }

    }
}
