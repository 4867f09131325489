/*
 * Window-level handlers for the remote page: opening right-edge flyouts, closing connections if
 * the window stays hidden, saving the trackpad-hints preference, relaying resizes to layout and
 * input, sending local clipboard text to the streamer, and toggling an extended text buffer by
 * input language. Each flyout handler builds a fresh light-dismiss Popup, stores it in
 * settingsPanePopup and hooks OnPopupClosed, so the field always refers to the newest flyout.
 * Resize and input-method handlers share m_irisInputEventHandler, and the clipboard path hands an
 * in-memory file to m_connectManager.
 */
using System;

namespace IrisClientMetro
{
    public sealed partial class PageRemote : Common.LayoutAwarePage
    {
        /// <summary>
        /// Shows the About flyout, 346 wide and window-tall, with its right edge on the window's
        /// right edge: Left = window width - 346, e.g. 1366 - 346 = 1020.
        /// </summary>
        private void OnThreeBarLinkClicked(Windows.UI.Popups.IUICommand x)
        {
            App appCurrent = App.GetAppInstance();
            // A new Popup is made on every click; the field is overwritten, not reused.
            this.settingsPanePopup = new Windows.UI.Xaml.Controls.Primitives.Popup();
            this.settingsPanePopup.Closed += OnPopupClosed;
            // Light dismiss lets a tap outside close the flyout, which raises Closed and reaches
            // OnPopupClosed.
            this.settingsPanePopup.IsLightDismissEnabled = true;
            this.settingsPanePopup.Width = 346;
            this.settingsPanePopup.Height = App.m_WindowHeight;

            AboutSetting aboutSetting = new AboutSetting();
            aboutSetting.Width = 346;
            aboutSetting.Height = App.m_WindowHeight;
            this.settingsPanePopup.Child = aboutSetting;
            this.settingsPanePopup.SetValue(Windows.UI.Xaml.Controls.Canvas.LeftProperty, Windows.UI.Xaml.Window.Current.Bounds.Width - 346);
            this.settingsPanePopup.SetValue(Windows.UI.Xaml.FrameworkElement.TagProperty, 0);
            // The popup is already open when the commercial-use flag is passed in below, so the
            // panel first shows its default state.
            settingsPanePopup.IsOpen = true;

            // The cast throws InvalidCastException if the command is not a SettingsCommand.
            Windows.UI.ApplicationSettings.SettingsCommand cmd = (Windows.UI.ApplicationSettings.SettingsCommand) x;
            // With no app instance the About panel keeps its default commercial-use state.
            if (appCurrent != null)
            {
                aboutSetting.SetAllowCommercialUse(appCurrent.AllowCommercialUse);
            }
        }

        /// <summary>
        /// Same flyout pattern as the About handler, but 420 wide and hosting AnnotationSetting;
        /// Left = window width - 420.
        /// </summary>
        private void OnSettingClicked(Windows.UI.Popups.IUICommand x)
        {
            this.settingsPanePopup = new Windows.UI.Xaml.Controls.Primitives.Popup();
            this.settingsPanePopup.Closed += OnPopupClosed;
            this.settingsPanePopup.IsLightDismissEnabled = true;
            this.settingsPanePopup.Width = 420;
            this.settingsPanePopup.Height = App.m_WindowHeight;

            AnnotationSetting annotationSetting = new AnnotationSetting();
            annotationSetting.Width = 420;
            annotationSetting.Height = App.m_WindowHeight;
            this.settingsPanePopup.Child = annotationSetting;
            this.settingsPanePopup.SetValue(Windows.UI.Xaml.Controls.Canvas.LeftProperty, Windows.UI.Xaml.Window.Current.Bounds.Width - 420);
            this.settingsPanePopup.SetValue(Windows.UI.Xaml.FrameworkElement.TagProperty, 0);
            settingsPanePopup.IsOpen = true;

            Windows.UI.ApplicationSettings.SettingsCommand cmd = (Windows.UI.ApplicationSettings.SettingsCommand) x;
        }

        /// <summary>
        /// Same 420-wide right-edge flyout, hosting AnnotationHelp.
        /// </summary>
        private void OnHelpClicked(Windows.UI.Popups.IUICommand x)
        {
            this.settingsPanePopup = new Windows.UI.Xaml.Controls.Primitives.Popup();
            this.settingsPanePopup.Closed += OnPopupClosed;
            this.settingsPanePopup.IsLightDismissEnabled = true;
            this.settingsPanePopup.Width = 420;
            this.settingsPanePopup.Height = App.m_WindowHeight;

            AnnotationHelp annotationHelp = new AnnotationHelp();
            annotationHelp.Width = 420;
            annotationHelp.Height = App.m_WindowHeight;
            this.settingsPanePopup.Child = annotationHelp;
            this.settingsPanePopup.SetValue(Windows.UI.Xaml.Controls.Canvas.LeftProperty, Windows.UI.Xaml.Window.Current.Bounds.Width - 420);
            this.settingsPanePopup.SetValue(Windows.UI.Xaml.FrameworkElement.TagProperty, 0);
            settingsPanePopup.IsOpen = true;

            Windows.UI.ApplicationSettings.SettingsCommand cmd = (Windows.UI.ApplicationSettings.SettingsCommand) x;
        }

        /// <summary>
        /// Same 420-wide right-edge flyout, hosting RemoteHelpSetting.
        /// </summary>
        private void OnRemoteHelpClicked(Windows.UI.Popups.IUICommand x)
        {
            this.settingsPanePopup = new Windows.UI.Xaml.Controls.Primitives.Popup();
            this.settingsPanePopup.Closed += OnPopupClosed;
            this.settingsPanePopup.IsLightDismissEnabled = true;
            this.settingsPanePopup.Width = 420;
            this.settingsPanePopup.Height = App.m_WindowHeight;

            RemoteHelpSetting RemoteHelpSetting = new RemoteHelpSetting();
            RemoteHelpSetting.Width = 420;
            RemoteHelpSetting.Height = App.m_WindowHeight;
            this.settingsPanePopup.Child = RemoteHelpSetting;
            this.settingsPanePopup.SetValue(Windows.UI.Xaml.Controls.Canvas.LeftProperty, Windows.UI.Xaml.Window.Current.Bounds.Width - 420);
            this.settingsPanePopup.SetValue(Windows.UI.Xaml.FrameworkElement.TagProperty, 0);
            settingsPanePopup.IsOpen = true;

            Windows.UI.ApplicationSettings.SettingsCommand cmd = (Windows.UI.ApplicationSettings.SettingsCommand)x;
        }

        /// <summary>
        /// Empty body: subscribing this handler makes the event do nothing.
        /// </summary>
        private static void OnIgnoredEvent(object a, object b)
        {
        }

        /// <summary>
        /// Timer tick that closes connections only if the window is still not visible when it
        /// fires.
        /// </summary>
        private void wait_backgroundmode(object a, object b)
        {
            if (!Windows.UI.Xaml.Window.Current.Visible)
            {
                CloseConnections(true, false);
            }
            // Stopped whether or not connections were closed, so each Start gives at most one
            // check.
            m_bgmodeTimer.Stop();
        }

        /// <summary>
        /// Popup to display user when connecting and wait to activate
        /// </summary>
        private static Windows.UI.Xaml.Controls.Primitives.Popup m_PopupConnecting = new Windows.UI.Xaml.Controls.Primitives.Popup();
        /// <summary>
        /// Popup to display user when connecting and wait to activate's inner page
        /// </summary>
        private static PageConnecting m_PageConnectingPage = null;

        private static int PAGE_COUNT = 4;

        /// <summary>
        /// Stores the hint flag as 1 for true or 0 for false, then saves the user settings file.
        /// </summary>
        public async void SaveShowHintsEveryTime(bool enable)
        {
            var appCurrent = App.GetAppInstance();
            // Nothing is written while the app is suspending.
            if (appCurrent.IsSuspending())
            {
                return;         // if suspending, do nothing
            }
            this.m_CurrentServerDataItem = appCurrent.GetCurrentServerTarget();
            appCurrent.UserSettingFile.SetTrackPadHintsDisplay(System.Convert.ToInt32(enable));
            await appCurrent.UserSettingFile.SaveAsync();
        }

        /// <summary>
        /// Resizes page elements; the render and touch grids follow App.ScreenResX/Y, while
        /// text-buffer widths follow the live window bounds.
        /// </summary>
        private async void OnWindowSizeChanged(object sender, Windows.UI.Core.WindowSizeChangedEventArgs args)
        {
            // Remember the previous viewable screen dimensions
            uint previousWidth = App.ScreenResX;
            uint previousHeight = App.ScreenResY;
            // Format indexes are out of order: {3},{4} are the new size, and {2} prints O when a
            // connect manager exists, X when not.
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("OnWindowSizeChanged(): resolution={0},{1}, new win size={3},{4},connect manager={2}", previousWidth, previousHeight, (CurrentConnectManager == null) ? "X" : "O", (args != null) ? args.Size.Width : 0, (args != null) ? args.Size.Height : 0));
            // The grids take the stored screen resolution, not the new window size.
            gridTouch.Width = gridRender.Width = previousWidth;
            gridTouch.Height = gridRender.Height = previousHeight;
            // The connecting popup tracks the window width only while it is shown.
            if(PageRemote.m_PopupConnecting.IsOpen)
            {
                PageRemote.m_PopupConnecting.Width = Windows.UI.Xaml.Window.Current.Bounds.Width;
            }

            // propagate window width/height change to input handler
            if( m_irisInputEventHandler != null )
            {
                // Callers may pass null args; then the current window bounds are used instead.
                if (args != null)
                {
                    m_irisInputEventHandler.OnWindowSizeChanged(args.Size);
                }
                else // without event arguments, use the current window width/height
                {
                    m_irisInputEventHandler.OnWindowSizeChanged(new Windows.Foundation.Size(Windows.UI.Xaml.Window.Current.Bounds.Width, Windows.UI.Xaml.Window.Current.Bounds.Height));
                }
            }
                
            //update layout & UIs
            PanelTextBuffer.Width = (double)Windows.UI.Xaml.Window.Current.Bounds.Width;
            // Leaves 162 pixels beside the text box, e.g. a 1366-wide panel gives a 1204-wide box.
            TextBoxBuffer.Width = (double)PanelTextBuffer.Width - 142 - 20;
            ShowKbSet.Visibility = Windows.UI.Xaml.Visibility.Visible;

            // App bars come back only after the hints are closed and while no connecting popup is
            // open.
            if (m_bTrackPadHintsClosed && !(m_PopupConnecting.IsOpen))
            {
                m_AppBar.Visibility = Windows.UI.Xaml.Visibility.Visible;
                m_AppBarTop.Visibility = Windows.UI.Xaml.Visibility.Visible;
            }

            meVideo.Margin = new Windows.UI.Xaml.Thickness(0);

            Windows.UI.Xaml.Thickness margin = new Windows.UI.Xaml.Thickness();

            // The arrow-key pad sits 10% across and 70% down the screen resolution, e.g. 1920x1080
            // gives left 192, top 756.
            margin.Left = previousWidth * 0.1;
            margin.Top = previousHeight * 0.7;
            margin.Right = margin.Bottom = 0;
            ArrowKey.Margin = margin;
            TextBlockServerName.Visibility = Windows.UI.Xaml.Visibility.Collapsed;

            if (m_ArrowKeyMode == true)
            {
                this.ArrowKey.Visibility = Windows.UI.Xaml.Visibility.Visible;
            }

            if( m_bShowFTUE == true )
            {
                // First-run panels need at least 560 pixels; the left margin centres them, e.g.
                // (1366 - 560) / 2 = 403.
                if (Windows.UI.Xaml.Window.Current.Bounds.Width >= 560)
                {
                    //appbar need to be closed in FTUE public area
                    GridFTUE1.Margin = new Windows.UI.Xaml.Thickness((App.m_WindowWidth - 560) / 2, 0, 215, 0);
                    GridFTUE.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    // The app bar is hidden only after the flip transition finishes.
                    await TransitionFlipView(PanelFTUE, TimeSpan.FromSeconds(0.5), m_CurIndex);
                    AppBar(false);
                }
                else
                {
                    // Once a narrow window turns the first-run view off, later wider resizes do
                    // not bring it back.
                    m_bShowFTUE = false;

                    GridFTUE.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    AppBar(true);
                }
            }

            if (this.m_ScrollBarMode)
            {
                this.ScrollBar.Visibility = Windows.UI.Xaml.Visibility.Visible;
            }
            // Every resize resets the scroll bar to range 100 with the thumb at 50.
            this.ScrollBar.Maximum = 100;
            this.ScrollBar.Value = ScrollBar.Maximum / 2;
        }

        #region Clipboard related

        /// <summary>
        /// handler when the window is activated, sends the local clipboard text to the streamer
        /// </summary>
        private async void OnWindowActivated(object a, Windows.UI.Core.WindowActivatedEventArgs e)
        {
            // Deactivation is ignored; only activation sends the clipboard.
            if (e.WindowActivationState == Windows.UI.Core.CoreWindowActivationState.Deactivated)
            {
                return;
            }

            // Null means there is no text to send.
            byte[] btData = await ST2Clipboard.GetTextContent();
            if (btData != null)
            {
                // One extra byte holds a zero terminator; the total is capped at 16384, so 20000
                // text bytes become 16383 bytes plus the zero.
                uint nDataLength = (uint)(btData.Length + 1);
                if (nDataLength >= 16384)
                {
                    nDataLength = 16384;
                }
                // The "mmss" format appends minutes and seconds, so names repeat within each hour.
                string strFileName = ".client_clipboard" + DateTime.Now.ToString(".mmss");
                FileInfo fileInfo = FileInfo.CreateInfo(253, nDataLength, strFileName);
                fileInfo.FileType = FileInfo.StorageType.stInMemory;
                fileInfo.CreateFile("data");

                // The write and send are deferred by 100 ms on the UI dispatcher.
                Windows.UI.Xaml.DispatcherTimer timer = new Windows.UI.Xaml.DispatcherTimer();
                timer.Interval = new TimeSpan(0, 0, 0, 0, 100);
                timer.Tick += async (argsA, argsB) =>
                {
                    // Stopped first so the tick runs only once.
                    timer.Stop();
                    byte[] btContent = new byte[nDataLength];
                    // Copies all but the last byte of the buffer, truncating text past the cap;
                    // the last byte is set to zero next.
                    Array.Copy(btData, btContent, (int)nDataLength - 1);
                    btContent[nDataLength - 1] = 0;
                    await fileInfo.WriteContent(btContent, 0, 0);

                    App appCurrent = App.GetAppInstance();
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Clipboard: Send {0} bytes of data to streamer.{1}:{2}", nDataLength, appCurrent.RemoteSessionData.Address, appCurrent.RemoteSessionData.PortData));
                    // The reply is handled by OnSendWriteData; address, data port and key come
                    // from the current remote session.
                    m_connectManager.SendDataChannelMessage(fileInfo, appCurrent.RemoteSessionData.Address, appCurrent.RemoteSessionData.PortData, new CommunicatingCompletedHandler(OnSendWriteData), appCurrent.RemoteSessionData.StreamerKey);
                };
                timer.Start();
            }
        }

        /// <summary>
        /// handler to monitor change for input language, need to show/hide extended
        /// text input area accordingly
        /// </summary>
        /// <param name="objA"></param>
        /// <param name="objB"></param>
        private void OnInputMethodCheck(object objA, object objB)
        {
            // query input language
            string strCurrentInputMethod = Windows.Globalization.Language.CurrentInputMethodLanguageTag;
            // strPrevInputMethod keeps the last tag, so only a change is logged.
            if (this.strPrevInputMethod != strCurrentInputMethod)
            {
                // input mehtod has changed
                this.strPrevInputMethod = strCurrentInputMethod;
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, String.Format("[InputMethod] Switch to {0}",strCurrentInputMethod));
            }

            // if asian langauge is found, show popup area on top of screen
            if (strCurrentInputMethod.Contains("zh-") ||
                strCurrentInputMethod == "ja" ||
                strCurrentInputMethod == "ko" ||
                strCurrentInputMethod.Contains("cmn-"))
            {
                // if not opened, open it
                if( PopupTextBuffer.IsOpen == false )
                {
                    // The guard keeps repeated checks from refocusing the text box while the
                    // buffer is already open.
                    PopupTextBuffer.IsOpen = true;
                    PopupTextBuffer.Margin = margin;
                    m_irisInputEventHandler.TextBufferEnabled = true;
                    TextBoxBuffer.Focus(Windows.UI.Xaml.FocusState.Programmatic);
                }
            }
            else
            {
                // otherwise close it
                PopupTextBuffer.IsOpen = false;
                // Runs on every check for other tags; "ja" and "ko" must match exactly, so a tag
                // such as "ja-JP" lands here, while "zh-" and "cmn-" match anywhere in the tag.
                m_irisInputEventHandler.TextBufferEnabled = false;
                InputTB.Focus(Windows.UI.Xaml.FocusState.Programmatic);
            }
        }

        #endregion
    }
}
