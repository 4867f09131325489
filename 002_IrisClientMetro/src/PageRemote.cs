/*
 * Drives the remote-session page: it sets up its layout, opens the shared connecting popup, starts
 * the login flow, and tears everything down again when the user leaves. The constructor calls
 * Initialize, hooks up the gesture handlers for the first-run panel, computes slide offsets and
 * reads the BackgroundMode setting. OnNavigatedTo needs an IPPortParam or IPPortParam<string>
 * parameter. From it, it builds the connecting page, and based on the server's pairing flags and
 * ConnectType it either logs in directly or calls FlowStart. It then attaches window, suspend,
 * resume and share handlers, which OnNavigatingFrom detaches after closing the connections.
 * Trackpad toggling keeps the local cursor, the input handler and the remote command channel in
 * step, and the feature-list callback sets the productivity-pack flag and the whiteboard button.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.UI.Core;
using Windows.UI.Input;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;
using Windows.UI.Xaml.Shapes;
using libceltWinRT;
using IrisClientMetro.ServerData;
using IrisClientMetro.Settings;
using System.Collections.Generic;
using Windows.UI.Xaml.Navigation;
using Windows.UI.ApplicationSettings;
using Windows.ApplicationModel.DataTransfer;
using Windows.System;
using Windows.Networking.Connectivity;
using Windows.UI.ViewManagement;



namespace IrisClientMetro
{
    public sealed partial class PageRemote : IrisClientMetro.Common.LayoutAwarePage
    {
        #region Initial
        /// <summary>
        /// Initialize must run before anything else here, because InitializeComponent inside it
        /// creates PanelFTUE, GridFTUE1 and the other named elements that the rest of the
        /// constructor uses.
        /// </summary>
        public PageRemote()
        {
            this.Initialize();
            m_connectManager = App.GetConnectManager(CONNECT_TYPE.ctDirect);
            m_bForceManipulationsToEnd = false;
           
            //Manipulation Event Registration
            PanelFTUE.ManipulationStarting += ScrollView_ManipulationStarting;
            PanelFTUE.ManipulationStarted += ScrollView_ManipulationStarted;
            PanelFTUE.ManipulationDelta += ScrollView_ManipulationDelta;
            PanelFTUE.ManipulationCompleted += ScrollView_ManipulationCompleted;
            PanelFTUE.ManipulationInertiaStarting += ScrollView_ManipulationInertiaStarting;
            InitManipulationTransforms();

            //Calculate ScrollViewer postion
            m_SlidePos[0] = 0;
            for (int i = 1; i < PAGE_COUNT; i++)
            {
                // Each first-run slide is 560 wide and followed by a 215 gap, so the offsets are
                // 0, 775, 1550 and so on, one for each of PAGE_COUNT slides.
                m_SlidePos[i] = m_SlidePos[i - 1] + 560 + 215;
            }
            // The left margin centres the 560-wide first slide in the window, and the right margin
            // matches the gap between slides. For example, a 1366-wide window gives (1366 - 560) /
            // 2 = 403.
            GridFTUE1.Margin = new Thickness((App.m_WindowWidth - 560) / 2, 0, 215, 0);

            // The trackpad hint popup holds the hint control from the start but stays closed until
            // hints are needed.
            m_PopupTrackPadHint.Child = m_TrackPadHints;
            m_PopupTrackPadHint.IsOpen = false;

            // background mode time
            App app = App.GetAppInstance();
            SettingItem rootItem = app.RootSettingItem;
            SettingItem bgmModeItem = rootItem.Find("BackgroundMode");

            // If there is no BackgroundMode setting, app.BackgroundMode keeps whatever value it
            // already had.
            if (bgmModeItem != null)
            {
                int backgroundTime = 0;
                try
                {
                    // A null or non-string Value becomes null after the cast, and Convert.ToInt32
                    // turns a null string into 0. Text that is not a number throws
                    // FormatException, and the catch block then falls back to 10.
                    backgroundTime = Convert.ToInt32(bgmModeItem.Value as string);
                }
                catch
                {
                    backgroundTime = 10;
                }
                app.BackgroundMode = backgroundTime;
            }
        }

        private void InitWin8Buttons(bool bSupportWin8)
        {
            int i = 0;
            // The app-bar order is fixed: commands 0 to 4 are the Windows 8 buttons, 5 is ks and 6
            // is the separator shown with them, so reordering PrimaryCommands breaks this method.
            UIElement ks = (UIElement)m_AppBar.PrimaryCommands.ElementAt(5);
            UIElement disconnect = (UIElement)m_AppBar.PrimaryCommands.ElementAt(6);
            // The five Windows 8 buttons are captured only on the first call. Later calls toggle
            // the same elements without looking up PrimaryCommands again.
            if (m_Win8BtnList.Count == 0)
            {
                for (i = 0; i < 5; i++)
                {
                    m_Win8BtnList.Add((UIElement)m_AppBar.PrimaryCommands.ElementAt(i));
                }
            }
            // When Windows 8 buttons are not supported, the five buttons, ks and the separator are
            // all collapsed, whatever the window width.
            if (bSupportWin8 == false)
            {
                for (i = 0; i < 5; i++)
                {
                    m_Win8BtnList[i].Visibility = Visibility.Collapsed;
                }
                ks.Visibility = Visibility.Collapsed;
                disconnect.Visibility = Visibility.Collapsed;
                return;
            }
            Rect contentBounds = Windows.UI.Xaml.Window.Current.Bounds;

            // At 1366 or more pixels wide, all five Windows 8 buttons and their separator are shown.
            // Narrower windows show only ks.
            if (contentBounds.Width >= 1366)
            {
                for (i = 0; i < 5; i++)
                {
                    m_Win8BtnList[i].Visibility = Visibility.Visible;
                }

                ks.Visibility = Visibility.Collapsed;
                disconnect.Visibility = Visibility.Visible;
            }
            else
            {
                for (i = 0; i < 5; i++)
                {
                    m_Win8BtnList[i].Visibility = Visibility.Collapsed;
                }
                ks.Visibility = Visibility.Visible;
                disconnect.Visibility = Visibility.Collapsed;
            }
        }
        #endregion

        #region EventHandler

        /// <summary>
        /// This does something only while the cursor is displayed; in gesture mode the input
        /// handler's trackpad mode is left untouched.
        /// </summary>
        public void SwitchTrackPadToAnotherMonior()
        {
            if (m_CursorDisplay == true)
            {
                m_irisInputEventHandler.TrackpadModeEnable = true;
            }
        }

        /// <summary>
        /// Trackpad mode is toggled by checking whether TrackPadCursor is visible, and
        /// m_CursorDisplay is then set to match.
        /// </summary>
        public void TurnOnOffTrackPadMode()
        {
            if (TrackPadCursor.Visibility == Visibility.Collapsed)
            {
                //Show cursor, if switch from IrisGrafix or Regular TP mode
                InputEventHandler.ResetTransforms();

                m_CursorDisplay = true;
            
                //Set Left, Right Button Enabled
                TrackPadLeftButtom.IsEnabled = true;
                TrackPadRightButtom.IsEnabled = true;

                m_bTrackPadHintsClosed = false;
                TrackPadCursor.Visibility = Visibility.Visible;
                Analytics.LogEvent("APPBAR_TRACKPAD");
                // A result of -1 or 1 hides the app bar and the trackpad button, which leaves room
                // for the hints. Any other value marks the hints as already closed.
                int bShowHints = IsShowHintsEveryTime();

                if (bShowHints == -1 || bShowHints == 1)
                {
                    AppBar(false);
                    TrackpadButton(false);
                }
                else
                {
                    m_bTrackPadHintsClosed = true;
                }

                // Calling the size handler with null arguments lays out the page again now that
                // the cursor is visible.
                OnWindowSizeChanged(null, null);
            }
            else
            {
                m_CursorDisplay = false;
                TrackPadLeftButtom.IsEnabled = false;
                TrackPadRightButtom.IsEnabled = false;
                
                TrackPadCursor.Visibility = Visibility.Collapsed;
                Analytics.LogEvent("APPBAR_GESTURE");
            }

            App appCurrent = App.GetAppInstance();
            // Both branches send the new cursor state to the remote command channel, using the
            // session's address, command port and streamer key. After that the local input handler
            // is set to the same mode.
            m_connectManager.SendRequestingIconCommandChannelMessage(m_CursorDisplay,
                appCurrent.RemoteSessionData.Address, appCurrent.RemoteSessionData.PortCommand, null,
                                                                    appCurrent.RemoteSessionData.StreamerKey);
            InputEventHandler.TrackpadModeEnable = m_CursorDisplay;
        }

        /// <summary>
        /// Each time the arrow-key pad is shown, it is placed 10% in from the left and 70% down the
        /// window. For example, 1366x768 gives a margin of 136.6 left and 537.6 top. The bounds are
        /// cast to uint, so fractions are dropped before scaling.
        /// </summary>
        public void ArrowKeySwitch()
        {
            Thickness keyMargin = new Thickness();
            if (m_ArrowKeyMode == false)
            {

                uint xPos = (uint)Windows.UI.Xaml.Window.Current.Bounds.Width;
                uint yPos = (uint)Windows.UI.Xaml.Window.Current.Bounds.Height;

                keyMargin.Left = xPos * 0.1;
                keyMargin.Top = yPos * 0.7;
                ArrowKey.Margin = keyMargin;

                m_ArrowKeyMode = true;
                ArrowKey.Visibility = Visibility.Visible;
            }
            else
            {
                m_ArrowKeyMode = false;
                ArrowKey.Visibility = Visibility.Collapsed;
            }
        }

        public void SetForceDisconnect()
        {
            m_evtForceDisconnect.Set();
        }

        /// <summary>
        /// This blocks the caller for up to 1000 ms. It returns true if SetForceDisconnect signals
        /// the event within that time, and false otherwise.
        /// </summary>
        private bool IsForceDisconnect()
        {
            return m_evtForceDisconnect.WaitOne(1000);
        }

        private void Initialize()
        {
            this.InitializeComponent();

            InfoText.Visibility = Visibility.Collapsed;

            // The flag stops the size and activation handlers from being attached a second time
            // when Initialize runs again.
            if (!m_bHandlerInited)
            {
                Window.Current.SizeChanged += new WindowSizeChangedEventHandler(OnWindowSizeChanged);
                Window.Current.Activated += OnWindowActivated;
                m_bHandlerInited = true;
            }

            // The layout is applied once right away, before any size-change event arrives.
            OnWindowSizeChanged(null, null);
        }

        private void OnNetworkStatusChanged(object sender)
        {
            // Nothing happens while the relay manager's network broker reports the network as
            // available.
            if (App.GetConnectManager(CONNECT_TYPE.ctRelay).networkBroker.IsNetworkAvailable == true)
            {
                return;
            }
            App appCurrent = App.GetAppInstance();
            if (appCurrent.RemotePage != null)
            {
                // The connections closed here are those of the app's current remote page, which
                // need not be this instance. The user is then sent to the server list.
                appCurrent.RemotePage.CloseConnections(false, false);
            }

            GotoServerListPage();
        }

        private void onCommandsRequested(SettingsPane settingsPane, SettingsPaneCommandsRequestedEventArgs eventArgs)
        {
            App appCurrent = App.GetAppInstance();

            // When annotation is working, Settings and Help use their own click handlers.
            // Otherwise Help opens the Helpdfue popup on this page.
            if (appCurrent.RemoteSessionData.AnnotationInfo.IsWorking)
            {
                SettingsCommand OptionsSettingsCommand = new SettingsCommand(
                    "Settings",
                    App.GetResString("WB_046"),
                    (x) => OnSettingClicked(x));
                eventArgs.Request.ApplicationCommands.Add(OptionsSettingsCommand);

                SettingsCommand HelpCommand = new SettingsCommand(
                   "Help",
                   App.GetResString("SETTINGS_HELP"),
                   (x) => OnHelpClicked(x));
                eventArgs.Request.ApplicationCommands.Add(HelpCommand);
            }
            else
            {
                SettingsCommand HelpCommand = new SettingsCommand(
                   "Help",
                   App.GetResString("SETTINGS_HELP"),
                   (x) =>
                   {
                       AppBar(false);
                       Rect contentBounds = Windows.UI.Xaml.Window.Current.Bounds;

                       // The popup offset depends on the window width: up to 1000 gives 50, up to
                       // 1366 gives 100, and anything wider gives 500. For example, a 1366-wide
                       // window uses 100.
                       if (contentBounds.Width <= 1000)
                       {
                           m_PopupAppBarTopRemote.HorizontalOffset = 50;
                       }
                       else if (contentBounds.Width <= 1366 )
                       {
                           m_PopupAppBarTopRemote.HorizontalOffset = 100;
                       }
                       else if (contentBounds.Width <= 1920)
                       {
                           m_PopupAppBarTopRemote.HorizontalOffset = 500;
                       }
                       else
                       {
                           m_PopupAppBarTopRemote.HorizontalOffset = 500;
                       }

                       m_PopupAppBarTopRemote.VerticalOffset = 50;


                       Helpdfue helpdfue = new Helpdfue(m_PopupAppBarTopRemote);

                       // The help view is sized from the window. For example, a 1920-wide window
                       // gives a width of 1170, and the height is App.m_WindowHeight minus 100.
                       helpdfue.Width = Window.Current.Bounds.Width - 750;
                       helpdfue.Height = App.m_WindowHeight - 100;

                       m_PopupAppBarTopRemote.IsOpen = true;
                       m_PopupAppBarTopRemote.Child = helpdfue;
                   });
                eventArgs.Request.ApplicationCommands.Add(HelpCommand);
            }

            // About and Privacy Policy are added in both annotation states, after the Help
            // command.
            SettingsCommand AboutCommand = new SettingsCommand(
                "About", App.GetResString("SETTINGS_ABOUT"), (x) => { AppBar(false); OnThreeBarLinkClicked(x); });

            eventArgs.Request.ApplicationCommands.Add(AboutCommand);

            SettingsCommand PrivacyPolicyCommand = new SettingsCommand(
                "Privacy Policy",App.GetResString("SETTINGS_PRIVACY_POLICY"),  (x) => { Launcher.LaunchUriAsync(new Uri(@"http://www.vendor.example/privacy")); });

            eventArgs.Request.ApplicationCommands.Add(PrivacyPolicyCommand);
        }

        /// <summary>
        /// Whenever this popup closes, the app bar is shown again.
        /// </summary>
        private void OnPopupClosed(object sender, object args)
        { AppBar(true); }


        public void PageConnectingOpened(object sender, object e)
        {
            // The connecting popup can hold other content, so the page is disabled only while the
            // popup's child is the connecting page.
            if (m_PopupConnecting.Child == m_PageConnectingPage)
            {
                this.IsEnabled = false;
                AppBar(false);
                ButtonFakeFocus.Focus(FocusState.Pointer);
                m_PageConnectingPage.SmoothLogin = m_bSmoothLogin;
            }
        }

        public void PageConnectingClosed()
        {
            // This closes the popup from code and disables the text input. The input is enabled
            // again in PageConnectingPageClosed when the popup's Closed event fires.
            m_PopupConnecting.IsOpen = false;
            InputTB.IsEnabled = false;
            // The app bar comes back only when the view is not snapped and the first-run screens
            // are not showing.
            if (Windows.UI.ViewManagement.ApplicationView.Value != ApplicationViewState.Snapped && m_bShowFTUE == false)
            {
                AppBar(true);
            }
            else
            {
                AppBar(false);
            }
        }

        public void PageConnectingPageClosed(object sender, object e)
        {
            if (m_PopupConnecting.Child == m_PageConnectingPage)
            {
                this.IsEnabled = true;

                if (Windows.UI.ViewManagement.ApplicationView.Value != ApplicationViewState.Snapped && m_bShowFTUE == false)
                {
                    AppBar(true);
                }
                else
                {
                    AppBar(false);
                }
               
                InputTB.IsEnabled = true;
                // Resetting m_bSmoothLogin means the next connecting run starts without smooth
                // login unless the flag is set again.
                m_bSmoothLogin = false;
            }
        }

        protected override void OnNavigatedTo(Windows.UI.Xaml.Navigation.NavigationEventArgs args)
        {
            base.OnNavigatedTo(args);



            IPPortParam param = args.Parameter as IPPortParam;

            // Only these two parameter types start a session. With any other parameter the frame
            // goes back and none of the handlers below are attached.
            if (param != null)
            {
                InitTargetInfo(param);
            }
            else 
            { 
                IPPortParam<string> streamerParam = args.Parameter as IPPortParam<string>;
                if (streamerParam != null)
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("OnNavigatedTo: "));
                    InitTargetInfo(streamerParam);
                }
                else
                {
                    Frame frame = Window.Current.Content as Frame;
                    if (frame != null) frame.GoBack();
                    return;
                }
            }

            App app = App.GetAppInstance();

            ServerDataItem currentServer = app.GetCurrentServerTarget();
            //Set PopupConnecting
            m_PageConnectingPage = new PageConnecting(currentServer.ComputerName, currentServer.ForceAuth, App.GetConnectManager(CONNECT_TYPE.ctRelay).SPIDPW);
            m_PopupConnecting.Child = m_PageConnectingPage;

            // The popup is shared by every page instance: the handlers are attached before it opens
            // and detached again in OnNavigatingFrom.
            m_PopupConnecting.Opened += PageConnectingOpened;
            m_PopupConnecting.Closed += PageConnectingPageClosed;
            m_PopupConnecting.IsOpen = true;

            m_bIsStickyAppBarOpened = true;
            AppBar(false);
            m_SessionStage = RemoteSessionStage.rssAuth;

            long forceauth = currentServer.ForceAuth;

            long SMK_KEY = (long)PAIRING_FLAG.SMK_KEY;
            long OTP_KEY = (long)PAIRING_FLAG.OTP_KEY;
            long RSAPUB_KEY = (long)PAIRING_FLAG.RSAPUB_KEY;

            // The page starts the login itself only when none of the SMK, OTP or RSA public-key
            // pairing bits are set. For example, a ForceAuth with only OTP_KEY set skips both
            // branches, and the connecting popup stays open without FlowStart being called from
            // here.
            if ((forceauth & SMK_KEY) == 0 &&
                (forceauth & OTP_KEY) == 0 &&
                (forceauth & RSAPUB_KEY) == 0)
            {
                // Direct connections log in to the streamer from here, while relay, reversal and
                // ST2 direct connections hand the flow to the connecting page.
                if (ConnectType == CONNECT_TYPE.ctDirect)
                {
                    app.LogingStreamer(currentServer);
                }
                else if ((ConnectType == CONNECT_TYPE.ctRelay || ConnectType == CONNECT_TYPE.ctReversal || ConnectType == CONNECT_TYPE.ctST2Direct))
                {
                    //This is for PageConnecting 
                    m_PageConnectingPage.FlowStart();
                }
            }
            
            this.m_AppBarRemoteTop.SetServerName(currentServer.ComputerName);
            this.TextBlockServerName.Text = currentServer.ComputerName;

            // The visibility, suspend, resume and share handlers attached from here on are all
            // detached in OnNavigatingFrom.
            Window.Current.VisibilityChanged += OnWindowVisibilityChanged;
            Application.Current.Suspending += this.OnSuspending;
            Application.Current.Resuming += this.OnResuming;

            // The DataTransferManager is kept in a field so that the share handler can later be
            // removed from the same object.
            m_dataTransferManager = DataTransferManager.GetForCurrentView();
            m_dataTransferManager.DataRequested += OnDataRequested;
        
            // DisplayKeeoOn stays active for the whole session and is deactivated in
            // OnNavigatingFrom.
            DisplayKeeoOn.Activate();
        }

        protected override void OnNavigatingFrom(Windows.UI.Xaml.Navigation.NavigatingCancelEventArgs e)
        {
            base.OnNavigatingFrom(e);
            // The connections are closed first, and then every handler attached in Initialize and
            // OnNavigatedTo is detached, so a page left behind gets no more window, suspend or
            // network events.
            CloseConnections(false, false);
            m_bExit = true;
            m_PopupConnecting.Opened -= PageConnectingOpened;
            m_PopupConnecting.Closed -= PageConnectingPageClosed;
            //Unregister onCommandsRequested event from settingsPane
            Windows.UI.ApplicationSettings.SettingsPane.GetForCurrentView().CommandsRequested -= onCommandsRequested;
            if (m_dataTransferManager != null) m_dataTransferManager.DataRequested -= OnDataRequested;

            // The input handler is disposed only if it was set up. Before that, the IME timer is
            // stopped and dropped, and Windows 8 gestures are turned off.
            if (m_bInputInitialized == true &&
            m_irisInputEventHandler != null)
            {
                if (m_IMETimer != null)
                {
                    m_IMETimer.Stop();
                    m_IMETimer = null;
                }
                m_irisInputEventHandler.Win8GestureEnable = false;
                m_irisInputEventHandler.Dispose();
                m_bInputInitialized = false;
            }

            if (settingsPanePopup != null && settingsPanePopup.IsOpen == true)
            {
                settingsPanePopup.IsOpen = false;
            }

            ConnectManager connectManager = App.GetConnectManager(CONNECT_TYPE.ctRelay);
            if (connectManager != null)
            {
                NetworkBroker bkNetwork = connectManager.networkBroker;
                // Removing a newly created delegate still detaches the existing subscription,
                // because delegate removal matches on the target and the method.
                bkNetwork.OnNetworkStatusChangedHandler -= new Windows.Networking.Connectivity.NetworkStatusChangedEventHandler(this.OnNetworkStatusChanged);
            }
            Window.Current.SizeChanged -= OnWindowSizeChanged;
            Window.Current.Activated -= OnWindowActivated;
            Window.Current.VisibilityChanged -= OnWindowVisibilityChanged;
            Application.Current.Suspending -= this.OnSuspending;
            Application.Current.Resuming -= this.OnResuming;

            DisplayKeeoOn.Deactivate();
        }

        public void CheckProductivityPackCallback(NetworkingCmdItem item, object objData, int nErrCode)
        {
            App appCurrent = App.GetAppInstance();
            bool bWithPP = false;
            // A null result returns early, so neither the app flag nor the whiteboard button
            // changes.
            if (objData == null)
            {
                return;
            }

            CommonConnectionData dataItem = objData as CommonConnectionData;
            List<FeatureInfo> features = dataItem.irisMsg as List<FeatureInfo>;
            string strETag = dataItem.cmdItem.CommandData as string;
            if (appCurrent != null)
            {
                switch (nErrCode)
                {
                    case (int)IRIS_ERROR_CODE.IRIS_ERROR_RSP_STATUS_FAILURE:
                        bWithPP = false;
                        break;
                    // The feature list is read only on the backend's success code (20200);
                    // every other code, including unknown ones, leaves the flag false.
                    case (int)ConnectManager.BackendVerifyStausCode.STATUS_OK:
                        if (features.Count == 0)
                        {
                            bWithPP = false;
                        }
                        else
                        {
                            // The loop does not break early, and nothing sets the flag back to
                            // false, so a single qualifying entry is enough. For example, [{"tp",
                            // 0 left}, {"xpad", 5 left}] gives true when IsSupportModeP is set.
                            for (int i = 0; i < features.Count; i++)
                            {
                                if (false == string.IsNullOrEmpty(features[i].m_strCode) &&
                                    true == App.IsSupportModeP && 
                                    features[i].m_nTimeLeft>0 &&
                                      features[i].m_strCode.Equals("xpad"))
                                {
                                    bWithPP = true;
                                }
                                else if (false == string.IsNullOrEmpty(features[i].m_strCode) &&
                                    features[i].m_strCode.Equals("tp") &&
                                    true == App.IsSupportModeB &&
                                    features[i].m_nTimeLeft > 0)
                                {
                                    bWithPP = true;
                                }
                            }
                        }
                       break;
                    default:
                        break;
                }
            }

            // The result is stored on the app and also shows or hides the whiteboard button. When
            // there is no app instance, neither happens.
            if (appCurrent != null)
            {
                appCurrent.WithProductivityPack = bWithPP;
                m_AppBarRemoteTop.ShowWhiteboardButton(bWithPP);
                return; 
            }
        }
        #endregion
    }
}
