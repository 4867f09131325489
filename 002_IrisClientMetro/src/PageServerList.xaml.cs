using IrisClientMetro.ServerData;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Windows.Networking.Connectivity;
using Windows.UI.ApplicationSettings;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Navigation;

namespace IrisClientMetro
{
    /// <summary>
    /// The list of the user's computers. It fetches the list from the backend each time it is
    /// shown, filters it by name and group, and connects to the computer picked.
    /// </summary>
    public sealed partial class PageServerList : IrisClientMetro.Common.LayoutAwarePage
    {
        ObservableCollection<ServerDataCollection> m_ItemGroups;
        bool m_bNetworkAvailable = true;
        Popup m_PopupAAP;
        PopupPurchaseAAP m_PurchaseAAP;

        /// <summary>
        /// True while a wake-up sent from the settings popup is under way.
        /// </summary>
        public bool IsWaking { get; set; }

        public PageServerList()
        {
            this.InitializeComponent();
            AppBarConfig.AppBarBtnClick += AppBarBtnClick;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            App app = App.GetAppInstance();
            m_ItemGroups = e.Parameter as ObservableCollection<ServerDataCollection>;
            groupedItemsViewSource.Source = m_ItemGroups;
            if (m_ItemGroups != null)
            {
                foreach (ServerDataCollection group in m_ItemGroups)
                {
                    group.RefreshFilteredData();
                }
                TxtQueryStreamer.Text = m_ItemGroups[0].QueryStreamer;
            }

            if (app.IsFavoriteBgShown()) ShowFavoriteBg(); else HideFavoriteBg();
            if (app.IsDiscoveredBgShown()) ShowDiscoveredBg(); else HideDiscoveredBg();
            ShowQueryControls(App.ShowQuery, -1);
            // Removed again in OnNavigatedFrom, so only the page on screen adds its commands.
            SettingsPane.GetForCurrentView().CommandsRequested += onCommandsRequested;

            // While the list is being fetched the warning waits for the result.
            if (CheckNetwork())
            {
                RefreshServerList();
            }
            else
            {
                ShowEmptyStreamersWarning(app.GetServerCount(0) == 0);
            }
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            SettingsPane.GetForCurrentView().CommandsRequested -= onCommandsRequested;
            App.SaveSearchAndGroupSettings();
            base.OnNavigatedFrom(e);
        }

        /// <summary>
        /// Asks the backend for the feature list, registers this client and fetches the servers.
        /// The signed-in user's settings file (it gives each server's resolution) is read by
        /// App.Goto before this page is shown.
        /// </summary>
        private void RefreshServerList()
        {
            App app = App.GetAppInstance();
            ST2ConnectManager cm = App.GetConnectManager(CONNECT_TYPE.ctRelay) as ST2ConnectManager;
            if (cm == null)
            {
                return;
            }

            // Offline computers are listed while the saved Options setting is on.
            app.EnableShowOffline = app.GetSettingValue("ShowOffline") == 1;
            ProgressFetch.IsActive = true;
            cm.ProbeStreamer("", 0, new CommunicatingCompletedHandler(ServerListHandler));
        }

        /// <summary>
        /// Called twice per fetch: first with the group (tag) list, then with the servers.
        /// </summary>
        private void ServerListHandler(NetworkingCmdItem item, object objData, int nErrCode)
        {
            App app = App.GetAppInstance();
            List<TagInfo> tagsInfo = objData as List<TagInfo>;
            if (tagsInfo != null)
            {
                ShowQueryControls(App.ShowQuery, App.UpdateTagsInfo(tagsInfo, CbQueryTag.Items));
                TxtQueryStreamer.Text = m_ItemGroups[0].QueryStreamer;
                return;
            }

            ProgressFetch.IsActive = false;
            List<StreamerInfo> streamers = objData as List<StreamerInfo>;
            if (nErrCode == 0 && streamers != null)
            {
                App.RemoveAllServer();
                foreach (StreamerInfo si in streamers)
                {
                    // A relay server is reached through its relay; otherwise through its first
                    // network interface.
                    string strAddress = si.relayAddress;
                    string strPort = si.relayPort;
                    string strMac = "";
                    foreach (ContactInfo contact in si.contactLists)
                    {
                        if (string.IsNullOrEmpty(strAddress))
                        {
                            strAddress = contact.address;
                            strPort = contact.port;
                        }
                        if (string.IsNullOrEmpty(strMac))
                        {
                            strMac = contact.macAddr;
                        }
                    }
                    int nPort = string.IsNullOrEmpty(strPort) ? 0 : Convert.ToInt32(strPort);

                    if (si.isOnLine)
                    {
                        App.ServerIsOnline(si.name, strAddress, nPort, si.force_auth, si.key, si.uuid, strMac, Convert.ToString(si.os), si.remotewake, si.supportWakeOnLAN, si.share, si.s_spid, si.s_token, si.tag_id, si.tag_name);
                    }
                    else
                    {
                        app.ServerIsOffline(si.name, strAddress, nPort, si.force_auth, si.key, si.uuid, strMac, Convert.ToString(si.os), si.remotewake, si.supportWakeOnLAN, si.share, si.s_spid, si.s_token, si.tag_id, si.tag_name);
                    }
                }
            }

            ShowEmptyStreamersWarning(app.GetServerCount(0) == 0);
        }

        /// <summary>
        /// SettingsCharm subitem
        /// </summary>
        void onCommandsRequested(SettingsPane settingsPane, SettingsPaneCommandsRequestedEventArgs eventArgs)
        {
            eventArgs.Request.ApplicationCommands.Add(new SettingsCommand("Account", App.GetResString("SETTINGS_ACCOUNT"), x => ShowSettingsPopup(NewAccountSetting())));
            eventArgs.Request.ApplicationCommands.Add(new SettingsCommand("Options", App.GetResString("SETTINGS_OPTIONS"), x => ShowSettingsPopup(new OptionSetting())));
            eventArgs.Request.ApplicationCommands.Add(new SettingsCommand("Help", App.GetResString("SETTINGS_HELP"), x => ShowSettingsPopup(new helpSetting())));
            eventArgs.Request.ApplicationCommands.Add(new SettingsCommand("About", App.GetResString("SETTINGS_ABOUT"), x =>
            {
                AboutSetting aboutSetting = new AboutSetting();
                aboutSetting.SetAllowCommercialUse(App.GetAppInstance().AllowCommercialUse);
                ShowSettingsPopup(aboutSetting);
            }));
            eventArgs.Request.ApplicationCommands.Add(new SettingsCommand("Privacy Policy", App.GetResString("SETTINGS_PRIVACY_POLICY"), x =>
            {
                Windows.System.Launcher.LaunchUriAsync(new Uri("http://www.vendor.example/privacy"));
            }));
        }

        /// <summary>
        /// The account flyout shows the access pack ("xpad") and team ("tp") features the backend
        /// gave at sign-in; without an access pack it offers one.
        /// </summary>
        private AccountSetting NewAccountSetting()
        {
            AccountSetting accountSetting = new AccountSetting();
            accountSetting.loadAAPInfo(0, 0);
            ST2ConnectManager cm = App.GetConnectManager(CONNECT_TYPE.ctRelay) as ST2ConnectManager;
            foreach (FeatureInfo feature in cm != null ? cm.getFeatureListInfo() : new List<FeatureInfo>())
            {
                if (feature.m_strCode == "xpad")
                    accountSetting.loadAAPInfo(1, feature.m_nTimeLeft);
                else if (feature.m_strCode == "tp")
                    accountSetting.loadTeamInfo(feature.m_nTimeLeft);
            }
            return accountSetting;
        }

        /// <summary>
        /// Shows a settings flyout in a light-dismiss popup flush with the right edge of the
        /// window, as tall as the app.
        /// </summary>
        private void ShowSettingsPopup(UserControl flyout)
        {
            Popup settingsPanePopup = new Popup();
            settingsPanePopup.IsLightDismissEnabled = true;
            settingsPanePopup.Width = flyout.Width = 346;
            settingsPanePopup.Height = flyout.Height = App.m_WindowHeight;
            settingsPanePopup.Child = flyout;
            settingsPanePopup.SetValue(Canvas.LeftProperty, Window.Current.Bounds.Width - 346);
            settingsPanePopup.IsOpen = true;
        }

        private void AppBarBtnClick(Object sender, int BtnID, RoutedEventArgs e)
        {
            if (BtnID == AppBarServerConfig.APPBAR_BUTTON_REFRESH && m_bNetworkAvailable)
            {
                RefreshServerList();
            }
        }

        private void ItemGridView_ItemClick(object sender, ItemClickEventArgs e)
        {
            App.DoConnect(e.ClickedItem as ServerDataItem);
        }

        /// <summary>
        /// A selected computer can be edited from the app bar, which opens for it.
        /// </summary>
        private void ItemGridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (GetSelectedServer() != null)
            {
                AppBarConfig.EnableButtonsEditDiscovered();
                BottomAppBar.IsOpen = true;
            }
            else
            {
                AppBarConfig.EnableButtonsGlobal();
            }
        }

        private void TxtQueryStreamer_TextChanged(object sender, TextChangedEventArgs e)
        {
            foreach (ServerDataCollection group in m_ItemGroups)
            {
                group.QueryStreamer = TxtQueryStreamer.Text;
            }
        }

        private void CbQueryTag_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string strTag = CbQueryTag.SelectedItem as string;
            if (strTag != null)
            {
                App.QueryTag = strTag;
            }
        }

        public void ShowEmptyStreamersWarning(bool bShow)
        {
            TextEmptyStreamers.Visibility = bShow ? Visibility.Visible : Visibility.Collapsed;
        }

        public void CloseAppBar()
        {
            BottomAppBar.IsOpen = false;
        }

        public ServerDataItem GetSelectedServer()
        {
            return ItemGridView.SelectedItem as ServerDataItem;
        }

        public void ShowFavoriteBg()
        {
            FavoriteBg.Visibility = Visibility.Visible;
        }

        public void HideFavoriteBg()
        {
            FavoriteBg.Visibility = Visibility.Collapsed;
        }

        public void ShowDiscoveredBg()
        {
            DiscoveredBg.Visibility = Visibility.Visible;
        }

        public void HideDiscoveredBg()
        {
            DiscoveredBg.Visibility = Visibility.Collapsed;
        }

        public void SetAppBarVisibility(bool bShow)
        {
            BottomAppBar.Visibility = bShow ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The settings popup has written the user file: each computer takes its resolution from it again.
        /// </summary>
        public void SetUserFileUpdated()
        {
            App app = App.GetAppInstance();
            if (app.UserSettingFile == null || m_ItemGroups == null)
            {
                return;
            }

            foreach (ServerDataCollection group in m_ItemGroups)
            {
                for (int i = 0; i < group.Count(); i++)
                {
                    ServerDataItem sdi = group.Get(i);
                    sdi.ResolutionIndex = app.UserSettingFile.GetResolutionIndex(sdi.UUID);
                }
            }
        }

        /// <summary>
        /// Without a network only Refresh stays on the app bar and the list says so; returns
        /// whether a network is there.
        /// </summary>
        public bool CheckNetwork()
        {
            ConnectionProfile profile = NetworkInformation.GetInternetConnectionProfile();
            m_bNetworkAvailable = profile != null && profile.GetNetworkConnectivityLevel() != NetworkConnectivityLevel.None;
            if (m_bNetworkAvailable)
            {
                AppBarConfig.RollbackEnableButtonsNoNetwork();
            }
            else
            {
                AppBarConfig.EnableButtonsNoNetwork();
            }
            TextNoNetwork.Visibility = m_bNetworkAvailable ? Visibility.Collapsed : Visibility.Visible;
            return m_bNetworkAvailable;
        }

        /// <summary>
        /// Shows or hides the name search and group picker and selects group nSelectIdx (-1
        /// keeps the current one).
        /// </summary>
        public void ShowQueryControls(bool bShow, int nSelectIdx)
        {
            App.ShowQueryControls(bShow);
            PanelQuery.Visibility = bShow ? Visibility.Visible : Visibility.Collapsed;
            if (nSelectIdx >= 0 && nSelectIdx < CbQueryTag.Items.Count)
            {
                CbQueryTag.SelectedIndex = nSelectIdx;
            }
        }

        /// <summary>
        /// Opens the purchase offer over the page.
        /// </summary>
        public void LaunchPopupAAP()
        {
            if (m_PopupAAP == null)
            {
                m_PopupAAP = new Popup();
                m_PurchaseAAP = new PopupPurchaseAAP(m_PopupAAP);
                m_PopupAAP.Child = m_PurchaseAAP;
                m_PopupAAP.Closed += PopupAAP_Closed;
            }

            m_PurchaseAAP.m_bWantToBuy = false;
            m_PurchaseAAP.Initialize();
            m_PurchaseAAP.SetNormalBuy(true);
            m_PopupAAP.IsOpen = true;
        }

        private void PopupAAP_Closed(object sender, object e)
        {
            if (m_PurchaseAAP.m_bWantToBuy)
            {
                Analytics.LogEvent(Analytics.EVENT_TRY_SUBSCRIBING_AAP);
            }
        }
    }
}
