using System;
using System.Threading.Tasks;
using Windows.ApplicationModel.DataTransfer;
using Windows.Devices.Input;
using Windows.Foundation;
using Windows.Storage.Streams;
using Windows.System;
using Windows.UI.Core;
using Windows.UI.Input;
using Windows.UI.Text;
using Windows.UI.ViewManagement;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Hosting;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Popups;
using Windows.UI.Xaml.Navigation;

#if METRO_PRO_VR2
using Windows.Security.ExchangeActiveSyncProvisioning;
#else
using Windows.UI.ApplicationSettings;
using Windows.UI.Xaml.Media.Media3D;
#endif

using IrisClientMetro.Common;
using IrisClientMetro.Annotation;
using MetroHelpers;

namespace IrisClientMetro
{
    public sealed partial class PageRemote : LayoutAwarePage
    {
        public void ShowConnectingMessage(string strMsg, int nErrCode = 0)
        {
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, strMsg);
            m_PageConnectingPage.ShowErrorResult(nErrCode);
        }

        private void BtnWin_Click(object sender, RoutedEventArgs e)
        {
            m_irisInputEventHandler.SendKeyEvent(new KeyInfo(1u, (byte)VirtualKey.LeftWindows));
            m_irisInputEventHandler.SendKeyEvent(new KeyInfo(2u, (byte)VirtualKey.LeftWindows));
        }

        private void BtnEsc_Click(object sender, RoutedEventArgs e)
        {
            m_irisInputEventHandler.SendKeyEvent(new KeyInfo(1u, (byte)VirtualKey.Escape));
            m_irisInputEventHandler.SendKeyEvent(new KeyInfo(2u, (byte)VirtualKey.Escape));
        }

        private void BtnFn_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BtnFx_Click(object sender, RoutedEventArgs e)
        {
            if (((Button)sender).Name == "BtnUp")
            {
                m_irisInputEventHandler.SendKeyEvent(new KeyInfo(1u, (byte)VirtualKey.Up));
                m_irisInputEventHandler.SendKeyEvent(new KeyInfo(2u, (byte)VirtualKey.Up));
            }
            else if (((Button)sender).Name == "BtnDown")
            {
                m_irisInputEventHandler.SendKeyEvent(new KeyInfo(1u, (byte)VirtualKey.Down));
                m_irisInputEventHandler.SendKeyEvent(new KeyInfo(2u, (byte)VirtualKey.Down));
            }
            else if (((Button)sender).Name == "BtnRight")
            {
                m_irisInputEventHandler.SendKeyEvent(new KeyInfo(1u, (byte)VirtualKey.Right));
                m_irisInputEventHandler.SendKeyEvent(new KeyInfo(2u, (byte)VirtualKey.Right));
            }
            else if (((Button)sender).Name == "BtnLeft")
            {
                m_irisInputEventHandler.SendKeyEvent(new KeyInfo(1u, (byte)VirtualKey.Left));
                m_irisInputEventHandler.SendKeyEvent(new KeyInfo(2u, (byte)VirtualKey.Left));
            }
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
        }

#if LEFT_OUT
        private async void OnVideoStream(NetworkingCmdItem item, object objData, int nErrCode)
        {
            App app = App.GetAppInstance();
            string szAddr = app.RemoteSessionData.Address;
            int nPortCmd = app.RemoteSessionData.PortCommand;
            int nPortCtrl = app.RemoteSessionData.PortCtrl;
            int nPortData = app.RemoteSessionData.PortData;
            int nPortVideo = app.RemoteSessionData.PortVideo;
            int nPortAudio = app.RemoteSessionData.PortAudio;
            string strStreamerKey = app.RemoteSessionData.StreamerKey;

            // hit timeout first
            if (Constants.ConnectErrorType.CONNERROR_CMD_NOTABLETLICENSE == (Constants.ConnectErrorType)nErrCode)
            {
                var result = await TabletNoLicenseDlg.ShowAsync();
                if (((TabletNoLicenseDlg)TabletNoLicenseDlg.CONTENT).RoutedEvent == TabletNoLicenseDlg.OK_EVENT)
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, "TableNoLicense OK CLICKED");
                    nErrCode = (int)Constants.ConnectErrorType.CONNERROR_NONE;
                    BFSValueSet cmd;
                    cmd.msg_id = ControlEvent.MSEVENT_LEAVE_CONNECTING_PAGE_ANYWAY;
                    cmd.strValue = "";
                    cmd.lparam = 0;
                    cmd.wparam = 0;
                    MyEventAggregator.GetInstance().EventRaised(cmd);
                }
                else
                {
                    m_connectManager.StopVideoStream();
                    m_connectManager.StopAudioStream();

                    MyEventAggregator.GetInstance().EventRaised(ControlEvent.MSEVENT_CONNECT_TIMEOUT);

                    m_connectManager.CloseReadDataConnection(szAddr, nPortData, null, strStreamerKey);
                    m_connectManager.CloseReadCommandConnection(szAddr, nPortCmd, null, strStreamerKey);
                    m_connectManager.CloseControlConnection(szAddr, nPortCtrl, null, strStreamerKey);
                    m_connectManager.CloseWriteDataConnection(szAddr, nPortData, null, strStreamerKey);
                    m_connectManager.CloseWriteCommandConnection(szAddr, nPortCmd, null, strStreamerKey);
                    ShowConnectingMessage("CONNERROR_CMD_NOTABLETLICENSE:", nErrCode);
                }
                return;
            }
            OnAllConnectionReady();
        }

        async private void OnCloseControlConnection(NetworkingCmdItem item, object objData, int nErrCode)
        {
            if (nErrCode == (int)Constants.ConnectErrorType.CONNERROR_PASSWORD)
            {
                var result = await RetryConnectDlg.ShowAsync();
                if (((RetryConnectDlg)RetryConnectDlg.CONTENT).RoutedEvent == RetryConnectDlg.RETRY_EVENT)
                {
                    ((RetryConnectDlg)RetryConnectDlg.CONTENT).RoutedEvent = "";
                    m_connectManager.ResetControlConnection();
                    App.GetAppInstance().RemoteSessionData.Password = ((RetryConnectDlg)RetryConnectDlg.CONTENT).GetPassword();
                    MyEventAggregator.GetInstance().EventRaised(ControlEvent.MSEVENT_CONNECT);
                }
                else
                {
                    m_connectManager.CancelControlSession();
                    GotoServerListPage();
                }
                return;
            }

            ShowConnectingMessage("Close Control Channel ", nErrCode);
        }
#endif

        public void CloseConnections(bool bLeavePage = true, bool bRetry = false)
        {
            try
            { 
                meVideo.Stop();
            }
            catch (Exception e)
            { 

            }
            if (m_MediaSource != null)
            {
                m_MediaSource.Shutdown();
                m_MediaSource.Dispose();
                m_MediaSource = null;
            }

            if (m_PopupConnecting.IsOpen)
            {
                m_PopupConnecting.IsOpen = false;
            }

            App app = App.GetAppInstance();
            string szAddr = app.RemoteSessionData.Address;
            int nPortCmd = app.RemoteSessionData.PortCommand;
            int nPortCtrl = app.RemoteSessionData.PortCtrl;
            int nPortData = app.RemoteSessionData.PortData;
            int nPortVideo = app.RemoteSessionData.PortVideo;
            int nPortAudio = app.RemoteSessionData.PortAudio;
            string strStreamerKey = app.RemoteSessionData.StreamerKey;

            m_connectManager.SendDisconnectCommandChannelMessage(szAddr, nPortCmd, null, strStreamerKey);

            m_connectManager.CloseReadDataConnection(szAddr, nPortData, null, strStreamerKey);
            m_connectManager.CloseReadCommandConnection(szAddr, nPortCmd, null, strStreamerKey);

            m_connectManager.StopAudioStream(szAddr, nPortAudio, null, strStreamerKey);
            m_connectManager.StopVideoStream(szAddr, nPortVideo, null, strStreamerKey);

            m_connectManager.CloseControlConnection(szAddr, nPortCtrl, null, strStreamerKey);
            m_connectManager.CloseWriteDataConnection(szAddr, nPortData, null, strStreamerKey);
            m_connectManager.CloseWriteCommandConnection(szAddr, nPortCmd, null, strStreamerKey);

            if (bLeavePage)
            {
                GotoServerListPage();
            }
        }

        public void HideAppBar()
        {
            m_AppBar.IsOpen = false;
            m_AppBarTop.IsOpen = false;
        }

        void OnSuspending(Object sender, Windows.ApplicationModel.SuspendingEventArgs args)
        {
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, "OnSuspending");
            CloseConnections();

            DisplayKeeoOn.StopCompletely();
        }

        void OnResuming(Object sender, Object e)
        {
        }

        void OnWindowVisibilityChanged(Object sender, VisibilityChangedEventArgs args)
        {
            int backgroundModeSeconds = 10;
            App appInstance = App.GetAppInstance();
            if (appInstance != null)
            {
                backgroundModeSeconds = appInstance.BackgroundMode;
            }

            if (args.Visible == false)
            {// background
                if (backgroundModeSeconds > 0)
                {
                    if (m_bgmodeTimer == null)
                    {
                        if (m_MediaSource != null)
                        {
                            m_MediaSource.Pause();
                        }
                        m_bgmodeTimer = new DispatcherTimer();
                        m_bgmodeTimer.Interval = new TimeSpan(0, 0, backgroundModeSeconds);
                        m_bgmodeTimer.Tick += (a, b) =>
                        {
                            if (!Window.Current.Visible)
                            {
                                CloseConnections();
                            }
                            m_bgmodeTimer.Stop();
                        };
                        m_bgmodeTimer.Start();
                    }
                }
            }
            else
            {
                if (m_bgmodeTimer != null)
                {
                    m_bgmodeTimer.Stop();
                    m_bgmodeTimer = null;
                }
                if (m_MediaSource != null)
                {
                    m_MediaSource.Resume();
                }
                CurrentConnectManager.ResumeVideo();
            }
        }

        public void GotoServerListPage()
        {
            EndRemoteSession();

            App app = App.GetAppInstance();
            if (app != null)
            {
                app.Goto(typeof(PageServerList));
            }
        }

        public void SetConnectType(CONNECT_TYPE type)
        {
            m_connectManager = App.GetConnectManager(type);
        }

        private void TrackpadLeftButton_pointerEntered(
            object sender, PointerRoutedEventArgs args)
        {
            if (args.Pointer.PointerDeviceType == PointerDeviceType.Touch)
            {
                m_irisInputEventHandler.TrackPadLeftDownHandle();
            }
        }

        private void TrackpadLeftButton_pointerExiteded(
          object sender, PointerRoutedEventArgs args)
        {
            if (args.Pointer.PointerDeviceType == PointerDeviceType.Touch)
            {
                m_irisInputEventHandler.TrackPadLeftUpHandle();
            }
        }

        private void TrackPadLeftButtom_DoubleTapped(object sender, DoubleTappedRoutedEventArgs e)
        {
            m_irisInputEventHandler.TrackpadLeftDoubleTapEvent();
        }

        private void TrackPadRightButtom_Click(object sender, RoutedEventArgs e)
        {
            m_irisInputEventHandler.TrackPadRightClickHandle();
        }

        public void InvokeWin8Charm()
        {
            m_irisInputEventHandler.InvokeRemoteCharm();
        }

        public void InvokeWin8AppBar()
        {
            m_irisInputEventHandler.InvokeRemoteAppBar();
        }

        public void InvokeWin8Start()
        {
            m_irisInputEventHandler.SendKeyEvent(new KeyInfo(1u, (byte)VirtualKey.LeftWindows));
            m_irisInputEventHandler.SendKeyEvent(new KeyInfo(2u, (byte)VirtualKey.LeftWindows));
        }

        private void AppBar_Opened(object sender, object e)
        {
            if (null != settingsPanePopup && settingsPanePopup.IsOpen)
            {
                settingsPanePopup.IsOpen = false;
            }

            InitWin8Buttons(m_connectManager.SupportWin8Gesture);

            if (sender == m_AppBar)
            {
                App app = App.GetAppInstance();
                if (app.RemoteSessionData.AnnotationInfo.IsWorking)
                {
                    m_AppBar.IsOpen = false;
                    if (Annotation.ViewMode.FLIPCHART_LISTVIEW == app.RemoteSessionData.AnnotationInfo.Mode
                        || Annotation.ViewMode.GALLERY == app.RemoteSessionData.AnnotationInfo.Mode
                        || Annotation.ViewMode.MSGBOX == app.RemoteSessionData.AnnotationInfo.Mode
                        || ToolType.COVER == app.RemoteSessionData.AnnotationInfo.CurrentTool
                        || ToolType.SPOTLIGHT == app.RemoteSessionData.AnnotationInfo.CurrentTool)
                    {
                        m_bIsStickyAppBarOpened = false;
                        m_AppBarTop.IsOpen = m_bIsStickyAppBarOpened;
                    }
                    else
                    {
                        m_bIsStickyAppBarOpened = !m_bIsStickyAppBarOpened;
                        m_AppBarTop.IsOpen = m_bIsStickyAppBarOpened;
                    }

                    if (m_AppBarTop.IsOpen)
                    {
                        GridAnnotationStatusIcon.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }
        private void AppBar_Closed(object sender, object e)
        {
            if (sender == m_AppBarTop)
            {
                App app = App.GetAppInstance();
                if (app.RemoteSessionData.AnnotationInfo.IsWorking)
                {
                    m_annoToolBar.OnLostFocus();
                    ShowAnnotationStatusIcon();
                }
            }
        }
        void OnAppBarTopPointerEntered(object sender, PointerRoutedEventArgs args)
        {
        }

        void OnAppBarTopPointerExited(object sender, PointerRoutedEventArgs args)
        {
        }

        void Onm_AppBarTopLostFocus(object sender, RoutedEventArgs args)
        {
        }

        void OngridTouchGotFocus(object sender, RoutedEventArgs args)
        {
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, "OngridTouchGotFocus");
        }

        void OngridTouchPointerEntered(object sender, PointerRoutedEventArgs args)
        {
            if (!m_bShowFTUE)
            {
                if (null == m_tbForShowingKB)
                {
                    InitInputControl(ConnectType, App.GetAppInstance().RemoteSessionData.StreamerKey);
                    m_tbForShowingKB = new TextBox();
                    m_tbForShowingKB.Name = "TriggerKbTB";
                    m_tbForShowingKB.VerticalAlignment = VerticalAlignment.Stretch;
                    m_tbForShowingKB.HorizontalAlignment = HorizontalAlignment.Stretch;
                    m_tbForShowingKB.Width = 200;
                    m_tbForShowingKB.BorderBrush = new SolidColorBrush(Windows.UI.Colors.Transparent);
                    m_tbForShowingKB.Background = new SolidColorBrush(Windows.UI.Colors.Transparent);
                    m_tbForShowingKB.TextAlignment = TextAlignment.Right;
                    m_tbForShowingKB.Margin = new Thickness(0, 0, -140, 0);
                    m_tbForShowingKB.TextChanged += new TextChangedEventHandler(TriggerKbTB_TextChanged);

                    ShowKbSet.Children.Add(m_tbForShowingKB);
                }
            }
        }

        public void GridFTUE_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
        }

        private void SliderBar_ValueChange(object sender, RangeBaseValueChangedEventArgs args)
        {
            if (m_irisInputEventHandler != null)
            {
                if (args.NewValue != (ScrollBar.Maximum / 2))
                {
                    Point delta = new Point(0, -(ScrollBar.Maximum / 2 - args.NewValue));
                    m_irisInputEventHandler.ScrollRemoteScreen(delta);

                    if (args.NewValue == ScrollBar.Maximum || args.NewValue == 0)
                    {
                        var timer = new DispatcherTimer();
                        timer.Interval = new TimeSpan(0, 0, 0, 0, 100); // 100 miliseconds
                        timer.Tick += (objA, objB) =>
                        {
                            ScrollBar.Value = ScrollBar.Maximum / 2;

                            timer.Stop();
                        };
                        timer.Start();
                    }
                }
            }

            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, String.Format("SliderBar_ValueChange vale={0}", -(ScrollBar.Maximum / 2 - args.NewValue)));
        }

        private void ScrollBar_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            var timer = new DispatcherTimer();
            timer.Interval = new TimeSpan(0, 0, 0, 0, 100); // 100 miliseconds
            timer.Tick += (objA, objB) =>
            {
                ScrollBar.Value = ScrollBar.Maximum / 2;
                timer.Stop();

            };
            timer.Start();
        }
        public void ScrollBarSwitch()
        {
            if (ScrollBar.Visibility == Visibility.Collapsed)
            {
                ScrollBar.ValueChanged += SliderBar_ValueChange;
                ScrollBar.Visibility = Visibility.Visible;
                m_ScrollBarMode = true; //flag for global value changes
            }
            else
            {
                ScrollBar.ValueChanged -= SliderBar_ValueChange;
                ScrollBar.Visibility = Visibility.Collapsed;
                m_ScrollBarMode = false;
            }
        }
        public void InvokeRemoteNavBar()
        {
            m_irisInputEventHandler.InvokeRemoteNavBar();
        }

        public void InvokeRemoteSnappedView()
        {
            m_irisInputEventHandler.InvokeRemoteSnappedView();
        }

        public void InvokeSplitWindow()
        {
            m_irisInputEventHandler.InvokeSplitWindow();
        }

        private void TriggerKbTB_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tempTB = sender as TextBox;
            if (null != tempTB)
            {
                tempTB.Text = "";
            }
        }

        private void InitManipulationTransforms()
        {
            m_TransformGroup = new TransformGroup();
            m_CompositeTransform = new CompositeTransform();

            m_TransformGroup.Children.Add(m_CompositeTransform); 
        }

        private async Task TransitionFlipView(StackPanel flipView, TimeSpan duration, int TargetIndex)
        {
            Style flipStyle = new Style { TargetType = typeof(StackPanel) };

            flipView.Style = flipStyle;

            if (TargetIndex == 0)
            { //back
                ShowRemoteAppIcon();
            }
            else if (TargetIndex == 1)
            {
                MainPivot.SelectedIndex = TargetIndex;
            }

            var animation = new DoubleAnimation();
            animation.From = m_fRemoteInfoOffset;
            animation.To = m_fRemotePivotOffset;

            if (TargetIndex == 1)
            {   // forward
                animation.From = m_fRemotePivotOffset;
                animation.To = m_fRemoteInfoOffset;              

            }

            animation.Duration = duration;

            Storyboard.SetTarget(animation, flipView);
            Storyboard.SetTargetProperty(animation, "(UIElement.RenderTransform).(TranslateTransform.X)");
            Storyboard animationStoryboard = new Storyboard();
            

            animationStoryboard.Children.Add(animation);
            await BeginStoryboardAsync(animationStoryboard);
        }

        private async Task SlideFlipView(StackPanel flipView, TimeSpan duration, double fOffset)
        {
            flipView.Margin = new Thickness(fOffset, 0, 0, 0);
            var animation = new DoubleAnimation();
            animation.From = 0;
            animation.To = fOffset;

            animation.Duration = duration;

            Storyboard.SetTarget(animation, flipView);
            Storyboard.SetTargetProperty(animation, "Width");
            Storyboard animationStoryboard = new Storyboard();

            animationStoryboard.Children.Add(animation);
            await BeginStoryboardAsync(animationStoryboard);

        }       

        public static async Task BeginStoryboardAsync(Storyboard storyboard)
        {
            var tcs = new TaskCompletionSource<object>();
            if (storyboard == null)
            {
                tcs.SetResult(null);
            }
            else
            {
                EventHandler<object> onComplete = null;
                onComplete = (s, e) =>
                {
                    storyboard.Completed -= onComplete;
                    tcs.TrySetResult(null);
                };
                storyboard.Completed += onComplete;
                storyboard.Begin();
            }
            await tcs.Task;
        }

        private void ScrollView_ManipulationStarting(object sender, ManipulationStartingRoutedEventArgs e)
        {
            m_bForceManipulationsToEnd = false;
            e.Handled = true;
        }

        private void ScrollView_ManipulationStarted(object sender, ManipulationStartedRoutedEventArgs e)
        {
            e.Handled = true;
        }

        private async void ScrollView_ManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
        {
            // Only pan when not running inertia
            if (!e.IsInertial)
            {
                m_CompositeTransform.TranslateX += e.Delta.Translation.X;
                m_tPivotTime = 0.0f;
                if (m_CompositeTransform.TranslateX > 60 && 0 == m_bShowPivotScrollViewer)
                {
                    ScrollHelp.Visibility = Visibility.Collapsed;
                    TapStart.Visibility = Visibility.Collapsed; ;
                    ShowRemoteAppIcon();
                    await TransitionFlipView(RemoteErrorScroll, TimeSpan.FromMilliseconds(200), 1);
                    m_bShowPivotScrollViewer = 1;
                }
                else if (m_CompositeTransform.TranslateX < -60 && 1 == m_bShowPivotScrollViewer)
                {
                    ScrollHelp.Visibility = Visibility.Collapsed;
                    TapStart.Visibility = Visibility.Collapsed; ;

                    MainPivot.SelectedIndex = 1;
                    await TransitionFlipView(RemoteErrorScroll, TimeSpan.FromMilliseconds(200), 0);
                }
            }

            e.Handled = true;
            await System.Threading.Tasks.Task.Delay(50);
        }

        private async void ScrollView_ManipulationCompleted(object sender, ManipulationCompletedRoutedEventArgs e)
        {
            if (0 == m_baddOnePivot && m_bShowPivotScrollViewer == 0)
            {
                m_bShowPivotScrollViewer = 0;
                if (m_CompositeTransform.TranslateX >= 0)
                {
                    m_CompositeTransform.TranslateX = 0.0f; //hide pivot second

                    await TransitionFlipView(RemoteErrorScroll, TimeSpan.FromMilliseconds(200), 1);
                }

                if (m_CompositeTransform.TranslateX <= 0)
                {
                    m_CompositeTransform.TranslateX = 0.0f;
                    AppBar(true);
                    if (ScrollHelp.Visibility == Visibility.Collapsed && 0 == m_bShowHelp2)
                    {
                        ScrollHelp.Visibility = Visibility.Visible;
                        m_bShowHelp2 = 1;
                    }
                    else if (ScrollHelp.Visibility == Visibility.Visible && 1 == m_bShowHelp2)
                    {
                        ScrollHelp.Visibility = Visibility.Collapsed;
                        m_bShowHelp2 = 0;
                    }
                    await TransitionFlipView(RemoteErrorScroll, TimeSpan.FromMilliseconds(200), 0);
                }
            }
            e.Handled = true;
            ManipulationDelta.Visibility = Visibility.Collapsed;
        }

        private void ScrollView_ManipulationInertiaStarting(object sender, ManipulationInertiaStartingRoutedEventArgs e)
        {
            e.Handled = true;
        }

        private void BtnCloseFTUE_Click(object sender, RoutedEventArgs args)
        {
            GridFTUE.Visibility = Visibility.Collapsed;
            AppBar(true);
            m_bShowFTUE = false;
        }

        private void BtnCloseFTWB_Click(object sender, RoutedEventArgs args)
        {
            GridFTWB.Visibility = Visibility.Collapsed;
            m_bShowFTWB = false;
        }

        private void ScrollBar_PointerCaptureLost(object sender, PointerRoutedEventArgs e)
        {
            ScrollBar.Value = ScrollBar.Maximum / 2;
        }

        private void BtnSendText_Click(object sender, RoutedEventArgs e)
        {
            string textContent;
            byte[] textBytes;
            byte[] toSendBytes;

            if (TextBoxBuffer.Text != "")
            {
                textBytes = null;
                textContent = TextBoxBuffer.Text;
                textBytes = System.Text.Encoding.Unicode.GetBytes(textContent);

                toSendBytes = new byte[4];

                if (textBytes != null && textBytes.Length >= 2)
                {
                    // every time we only handle 2 bytes.
                    for (int nIndex = 0; nIndex < textBytes.Length / 2; nIndex++)
                    {
                        Array.Copy(textBytes, nIndex * 2, toSendBytes, 0, 2);

                        ControlMsg msgChar = new ControlMsg();
                        msgChar.type = 64u;
                        msgChar.lparam = BitConverter.ToUInt32(toSendBytes, 0);
                        if (m_MsgSender != null)
                        {
                            m_MsgSender.SendMsg(msgChar);
                        }
                    }
                }
                var timer = new DispatcherTimer();
                timer.Interval = new TimeSpan(0, 0, 0, 0, 100); // 100 miliseconds
                timer.Tick += (objA, objB) =>
                {
                    // after text sent, reset pop up title bar UI
                    timer.Stop();
                    TextBoxBuffer.Text = "";
                    InputTB.Text = "";
                };
                timer.Start();
            }
        }

        public void Enable2FingerSwipe(bool bEnable)
        {
            if (bEnable)
            {
                m_irisInputEventHandler.Enable2FingerSwipe = true;
                m_irisInputEventHandler.On2FingerSwipe -= On2FingerSwipe;
                m_irisInputEventHandler.On2FingerSwipe += On2FingerSwipe;
            }
            else
            {
                m_irisInputEventHandler.Enable2FingerSwipe = false;
                m_irisInputEventHandler.On2FingerSwipe -= On2FingerSwipe;
            }
        }

        private void On2FingerSwipe(object sender, TwoFingerSwipeEventArgs args)
        {
            if (SwipeDirection.Left == args.Direction)
            {
                OnbtnPageDownClick(this, new RoutedEventArgs());
            }
            else if (SwipeDirection.Right == args.Direction)
            {
                OnbtnPageUpClick(this, new RoutedEventArgs());
            }
        }

        private void BtnDisconnect_Click(object sender, RoutedEventArgs e)
        {
            SetForceDisconnect();
            CloseConnections();
        }

        private void PopupTrackPadHints(object sender, RoutedEventArgs e, int sw)
        {
            m_PopupTrackPadHint.VerticalOffset = 0;
            m_PopupTrackPadHint.HorizontalOffset = 0;
            m_PopupTrackPadHint.HorizontalAlignment = HorizontalAlignment.Center;
            m_PopupTrackPadHint.VerticalAlignment = VerticalAlignment.Center;
            m_PopupTrackPadHint.IsOpen = true;

            TrackPadHints child = m_PopupTrackPadHint.Child as TrackPadHints;
            child.ChangeCheckButton_EverytimeShowHints(sw);
        }
    }
}
