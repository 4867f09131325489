/*
 * Handles the remote page's app bar buttons and the annotation overlay that can run on top of the
 * remote desktop. Most of the plain buttons (trackpad, arrow keys, scroll bar, Ctrl+Alt+Del,
 * display switch, sharp/smooth) hide the app bar after acting and log an analytics event. For
 * annotation, AnnoOnOff starts a session with a command channel message. The OnAnnotation*
 * handlers then react to mode, tool and page changes by updating m_annoToolBar and showing or
 * hiding the top bar, page buttons and flipchart switch, while the Anno* methods pass user actions
 * to app.RemoteSessionData.AnnotationInfo. EnableAnnotationAppBar(true) installs the annotation
 * toolbar in the top app bar, and ShowAnnotationAppBar does nothing until then. When the bar is
 * closed, a floating status icon replaces it; the icon can be dragged sideways or tapped to reopen
 * the bar.
 */
using Windows.ApplicationModel.DataTransfer;
using IrisClientMetro.Common;
using System;
using System.Collections.Generic;
using Windows.Data.Json;
using Windows.Networking;
using Windows.Networking.Sockets;
using Windows.Networking.Connectivity;
using Windows.UI.ViewManagement;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Storage.Streams;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Navigation;
using Windows.UI.Xaml.Markup;
using Windows.UI.Popups;
using Windows.UI;
using Windows.UI.Notifications;
using Windows.UI.StartScreen;
using Windows.UI.Input;
using IrisClientMetro.Annotation;
using Windows.Graphics.Imaging;
using Windows.System;
using Windows.Graphics.Display;

// “受控页面”项模板在 http://go.microsoft.com/fwlink/?LinkId=234238 上提供

namespace IrisClientMetro
{
    /// <summary>
    /// 显示单个 RemoteViewActivity 以查看来自某个 RemoteComputer 的远程桌面。
    /// </summary>
    /// 
    // 主要的代码
    public sealed partial class PageRemote : LayoutAwarePage
    {
        private void BtnTrackPad_Click(object sender, RoutedEventArgs e)
        {
            // A new PathIcon is built on every click and assigned to the button.
            // BtnSharpSmooth_Click instead edits the icon the button already holds.
            var pthTmpIcon = new PathIcon();
            var btnTmpApp = sender as AppBarButton;
            // If the sender is not an AppBarButton, the app bar is hidden and the trackpad mode
            // stays as it is.
            if (btnTmpApp == null || pthTmpIcon == null)
            {
                HideAppBar();
                return;
            }
            // isTrackPadeMode is read before TurnOnOffTrackPadMode runs at the end. So the branch
            // taken depends on the mode being left, and the label and icon set here describe the
            // mode the next click will switch to.
            if (!isTrackPadeMode)
            {//now trackpad mode is going to be open.
                // The hints popup opens only when trackpad mode is being entered.
                // IsShowHintsEveryTime decides whether the popup repeats on later entries.
                PopupTrackPadHints(sender, e, IsShowHintsEveryTime());
                btnTmpApp.Label = App.GetResString("APPBAR_GESTURE");
                pthTmpIcon.Data = IRISUtil.PathMarkupToGeometry(@"M12.255,12.677h15.001v4.713h2v-6.713H10.255v17h4.752v-2h-2.752V12.677z M29.381,24.227l-1.132-2.914
		l-0.671-1.729c-0.143-0.362-0.572-0.611-0.956-0.552l-0.64,0.071c-0.31,0.048-0.496,0.279-0.486,0.555
		c0.002,0.052,0.004,0.164,0.004,0.164c0.007,0.071-0.009,0.133-0.05,0.147c-0.05,0.019-0.117-0.032-0.165-0.116l-0.053-0.117
		c-0.149-0.385-0.375-0.601-0.939-0.479l-0.586,0.143c-0.488,0.127-0.502,0.398-0.463,0.716c0,0,0.004,0.068,0.002,0.097
		c-0.003,0.072-0.02,0.114-0.057,0.129c-0.061,0.023-0.146-0.056-0.195-0.178l-0.006-0.012l-0.016-0.044
		c-0.176-0.454-0.47-0.564-0.939-0.479l-0.588,0.143c-0.32,0.092-0.486,0.348-0.469,0.639c0,0,0.002,0.083,0.004,0.128
		c0,0.087-0.004,0.155-0.051,0.175c-0.06,0.023-0.146-0.057-0.193-0.178l-0.034-0.085l-0.522-1.345l-1.229-3.163
		c-0.188-0.483-0.738-0.726-1.222-0.538s-0.726,0.736-0.537,1.221l2.275,5.855l0.877,2.259l-0.531-0.288
		c-0.571-0.311-1.437-0.215-1.925,0.213l-0.12,0.104c-0.489,0.428-0.423,1.029,0.147,1.34l3.94,2.483
		c1.109,0.64,2.049,0.991,3.295,0.507l3.041-1.182C29.676,27.338,30.15,26.206,29.381,24.227z");
                btnTmpApp.Icon = pthTmpIcon;
                ToolTipService.SetToolTip(btnTmpApp, App.GetResString("APPBAR_GESTURE"));

            }
            else
            {//now trackpad mode is going to be closed.
                btnTmpApp.Label = App.GetResString("APPBAR_TRACKPAD_STRING");
                pthTmpIcon.Data = IRISUtil.PathMarkupToGeometry(
@"M10.915,10.677v17h7.752v-2h-5.752v-13h15.001v4.713h2v-6.713H10.915z M22.039,15.312v11.637l2.355-2.287
l1.803,4.66l1.865-0.721l-1.804-4.67l3.657-0.31L22.039,15.312z");
                btnTmpApp.Icon = pthTmpIcon;
                ToolTipService.SetToolTip(btnTmpApp, App.GetResString("APPBAR_TRACKPAD_STRING"));
            }
            // The toggle runs after the button is restyled, so both branches share one call.
            TurnOnOffTrackPadMode();
            HideAppBar();
        }

        private void BtnArrowKeys_Click(object sender, RoutedEventArgs e)
        {
            ArrowKeySwitch();
            HideAppBar();
            Analytics.LogEvent("APPBAR_ARROW_PAD");
        }

        private void BtnScrollbar_Click(object sender, RoutedEventArgs e)
        {
            ScrollBarSwitch();
            HideAppBar();
            Analytics.LogEvent("APPBAR_SCROLL_BAR");
        }

        public void BtnCtrlAltDel_Click(object sender, RoutedEventArgs e)
        {
            if (m_irisInputEventHandler != null)
                m_irisInputEventHandler.SendCtrlAltDelEvent();
            HideAppBar();
            Analytics.LogEvent("APPBAR_CTRL_ALT_DEL");
        }

        private void BtnSwitchDisplay_Click(object sender, RoutedEventArgs e)
        {
            HideAppBar();
            // This runs while ExtendedDisplay still holds its old value. The flag is flipped only
            // afterwards.
            SwitchTrackPadToAnotherMonior();

            // The display choice is a toggle stored on the connection manager. Each click flips
            // it, for example from false to true.
            bool bExtended = CurrentConnectManager.ExtendedDisplay;
            CurrentConnectManager.ExtendedDisplay = !bExtended;

            Analytics.LogEvent("APPBAR_SWITCH_DISPLAY");
        }

        private void BtnWin8Button_Click(object sender, RoutedEventArgs e)
        {
            var btnTmp = sender as AppBarButton;
            // The action is chosen by the button's XAML Name. A button whose Name matches none of
            // these still gets an analytics event and closes the app bar.
            if (btnTmp.Name == "BtnWin8Charm")
            {
                InvokeWin8Charm();
            }
            else if (btnTmp.Name == "BtnWin8AppBar")
            {
                InvokeWin8AppBar();
            }
            else if (btnTmp.Name == "BtnWin8Start")
            {
                InvokeWin8Start();
            }
            else if (btnTmp.Name == "BtnWin8NavBar")
            {
                InvokeRemoteNavBar();
            }
            else if (btnTmp.Name == "BtnWin8Split")
            {
                InvokeSplitWindow();
            }
            // The button name is sent as the Win8ButtonName parameter, so analytics can tell which
            // of the shared-handler buttons was used.
            Dictionary<string, string> parameters = new Dictionary<string, string> { { "Win8ButtonName", btnTmp.Name } };
            Analytics.LogEvent("APPBAR_WIN8_BUTTONS", parameters);
            HideAppBar();
        }

        private void BtnSharpSmooth_Click(object sender, RoutedEventArgs e)
        {
            PathIcon pthTmpIcon = null;
            var btnTmpApp = sender as AppBarButton;
            if (btnTmpApp != null)
            {
                // Unlike the trackpad button, this reuses the PathIcon already on the button and
                // only replaces its Data.
                pthTmpIcon = btnTmpApp.Icon as PathIcon;
            }
            // If the sender or its icon is missing, the method returns without hiding the app bar
            // or changing SmoothMode.
            if (btnTmpApp == null || pthTmpIcon == null)
            {
                return;
            }


            HideAppBar();
            bool bSmooth = CurrentConnectManager.SmoothMode;
            CurrentConnectManager.SmoothMode = !bSmooth;
            // SmoothMode is read back after the toggle. When smoothing is now on, the button
            // offers "sharp" as the next choice; when it is off, the button offers "smooth".
            if (CurrentConnectManager.SmoothMode)
            {
                btnTmpApp.Label = App.GetResString("APPBAR_SHARP");
                pthTmpIcon.Data = IRISUtil.PathMarkupToGeometry(
@"M15.189,22.641l-1.049,2.356h2.069L15.189,22.641z M15.315,13.122h-1.879c0.373-1.185,0.811-1.773,1.707-2.328
			c0.36-0.224,1.18-0.325,1.527-0.305c-0.548-0.292-1.277-0.333-1.924-0.298c-1.682,0.095-3.115,1.019-3.699,2.931H9.12l2.333,4.112
			L15.315,13.122z M9.12,28.938h12.854V18.98H9.12V28.938z M11.12,27.725c0.278-0.041,0.508-0.156,0.686-0.345
			c0.181-0.188,0.399-0.579,0.663-1.168l2.771-6.183h0.75l2.794,6.354c0.268,0.602,0.486,0.98,0.656,1.139
			c0.131,0.117,0.313,0.186,0.549,0.205v0.211h-3.748v-0.211h0.153c0.302,0,0.514-0.041,0.636-0.125
			c0.084-0.062,0.125-0.149,0.125-0.264c0-0.068-0.011-0.139-0.033-0.212c-0.008-0.034-0.064-0.177-0.172-0.428l-0.315-0.742h-2.93
			l-0.229,0.53c-0.105,0.252-0.16,0.459-0.16,0.623c0,0.218,0.088,0.377,0.263,0.48c0.104,0.061,0.355,0.107,0.761,0.137v0.211h-3.22
			V27.725z M18.026,11.063v7.016h4.848v2.942h8.006v-9.958H18.026z M21.484,14.076h-1.979v-1.979h1.979V14.076z M25.443,20.013
			h-1.98v-1.979h1.98V20.013z M25.443,14.076h-1.98v-1.979h1.98V14.076z M29.4,20.013h-1.979v-1.979H29.4V20.013z M29.4,14.076h-1.979
			v-1.979H29.4V14.076z"
);
                ToolTipService.SetToolTip(btnTmpApp, App.GetResString("APPBAR_SHARP"));

            }
            else
            {
                btnTmpApp.Label = App.GetResString("APPBAR_SMOOTH_STRING");
                pthTmpIcon.Data = IRISUtil.PathMarkupToGeometry(
@"M15.315,13.122h-1.879c0.373-1.185,0.811-1.773,1.707-2.328c0.36-0.224,1.18-0.325,1.527-0.305
			c-0.548-0.292-1.277-0.333-1.924-0.298c-1.682,0.095-3.115,1.019-3.699,2.931H9.12l2.333,4.112L15.315,13.122z M9.113,28.938h12.86
			V18.98H9.12L9.113,28.938z M18.516,20.013h1.979v1.979h-1.979V20.013z M18.516,25.95h1.979v1.979h-1.979V25.95z M14.557,20.013h1.98
			v1.979h-1.98V20.013z M14.557,25.95h1.98v1.979h-1.98V25.95z M10.6,20.013h1.979v1.979H10.6V20.013z M10.6,25.95h1.98v1.979H10.6
			V25.95z M23.046,17.08h2.069l-1.02-2.357L23.046,17.08z M18.026,11.063v7.016h3.445l2.676-5.967h0.75l2.793,6.354
			c0.269,0.602,0.486,0.98,0.656,1.138c0.131,0.117,0.313,0.186,0.549,0.205v0.211h-3.748v-0.211H25.3
			c0.302,0,0.515-0.041,0.636-0.125c0.084-0.062,0.125-0.149,0.125-0.263c0-0.069-0.011-0.139-0.033-0.212
			c-0.008-0.034-0.063-0.177-0.172-0.428l-0.314-0.742h-2.667v0.041v2.941h8.006v-9.958L18.026,11.063L18.026,11.063z"
);
                ToolTipService.SetToolTip(btnTmpApp, App.GetResString("APPBAR_SMOOTH_STRING"));
            }

            Analytics.LogEvent("APPBAR_SHARP_SMOOTH");
        }
        private void MenuFlyoutItemWin8_Click(object sender, RoutedEventArgs e)
        {
            var mnuItem = sender as MenuFlyoutItem;
            App app = App.GetAppInstance();
            if (mnuItem != null)
            {
                // This is the flyout-menu form of BtnWin8Button_Click, keyed by the item's Tag
                // string instead of a control Name. An unmatched tag still hides the app bar and
                // logs the event.
                if (mnuItem.Tag.ToString() == "charms")
                {
                    InvokeWin8Charm();
                }
                else if (mnuItem.Tag.ToString() == "appbar")
                {
                    InvokeWin8AppBar();
                }
                else if (mnuItem.Tag.ToString() == "start")
                {
                    InvokeWin8Start();
                }
                else if (mnuItem.Tag.ToString() == "navbar")
                {
                    InvokeRemoteNavBar();
                }
                else if (mnuItem.Tag.ToString() == "splitview")
                {
                    InvokeSplitWindow();
                }
                HideAppBar();

                Dictionary<string, string> parameters = new Dictionary<string, string> { { "Win8ButtonName", mnuItem.Tag.ToString() } };
                Analytics.LogEvent("APPBAR_WIN8_BUTTONS", parameters);
            }
        }

        private void BtnWBOn_Click(object sender, RoutedEventArgs args)// on off btn
        {
            // This button only turns annotation on; turning it off goes through AnnoOnOff(false)
            // elsewhere.
            AnnoOnOff(true);
        }

        private void PopupAnnotationHints(object sender, RoutedEventArgs args)
        {

        }

        //====================Enable State of Annotation Control For Start===========================
        private void EnableAnnotationAppBar(bool bEnable)
        {
            // Enabling saves the state that the disable branch restores: the default top toolbar,
            // whether the sticky bar was open, the gesture setting and the trackpad mode.
            // Disabling without an earlier enable would restore whatever those fields hold by
            // default.
            if (bEnable)
            {
                App appCurrent = App.GetAppInstance();
                // The bottom app bar is closed first, so only the annotation toolbar in the top
                // bar stays in use.
                m_AppBar.IsOpen = false;

                m_defaultTopToolBar = m_AppBarRemoteTop;
                m_AppBarTop.Background = new SolidColorBrush(Windows.UI.Colors.Transparent);
                m_AppBarTop.Content = m_annoToolBar;
                // A sticky top bar does not close on outside taps, so drawing on the canvas does
                // not dismiss the toolbar.
                m_AppBarTop.IsSticky = true;
                m_bIsStickyAppBarOpened = m_AppBarTop.IsOpen;
                m_bLastWin8GestureEnableState = InputEventHandler.Win8GestureEnable;
                // Gestures are turned off during annotation so touches on the desktop area are not
                // treated as gestures. The previous value was saved one line above.
                InputEventHandler.Win8GestureEnable = false;
                m_bLastTrackpadModeEnableState = isTrackPadeMode;
                // Trackpad mode is switched off for the session if it was on.
                // m_bLastTrackpadModeEnableState remembers that so disable can turn it back on.
                if (isTrackPadeMode)
                    TurnOnOffTrackPadMode();
                // Full-screen mode is applied after a 1100 ms UI delay rather than at once.
                IRISUtil.DeferRunning4UI(1100, () =>
                    {
                        appCurrent.SetFullScreenMode(true);
                    });

                // Exit from the annotation toolbar is blocked for the first 7000 ms, then
                // re-enabled by the deferred call.
                m_annoToolBar.enableExit(false);
                IRISUtil.DeferRunning4UI(7000, () =>
                    {
                        m_annoToolBar.enableExit(true);
                    });
                InitWhiteboardSession(appCurrent);

            }
            else
            {
                m_AppBarTop.IsSticky = false;
                // The disable branch puts back the toolbar saved in m_defaultTopToolBar. It also
                // clears the sticky flag, hides the page buttons and the flipchart switch, and
                // restores the gesture setting.
                m_AppBarTop.Content = m_defaultTopToolBar;
                ShowPageButtons(0);
                GridFlipchartSwitch.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                InputEventHandler.Win8GestureEnable = m_bLastWin8GestureEnableState;
                // Trackpad mode returns only if it was on when annotation began. The hints popup
                // and HideAppBar follow the same order as a manual trackpad click.
                if (m_bLastTrackpadModeEnableState)
                {
                    PopupTrackPadHints(null, null, IsShowHintsEveryTime());
                    TurnOnOffTrackPadMode();
                    HideAppBar();
                }
            }
        }

        private void ShowAnnotationAppBar(bool bShow, bool bShowSubmenuDirectly = false)
        {
            // The method does nothing unless EnableAnnotationAppBar(true) has placed the
            // annotation toolbar in the top bar. This keeps the normal remote toolbar from being
            // opened or closed by annotation events.
            if (m_AppBarTop.Content != m_annoToolBar)
                return;

            App app = App.GetAppInstance();
            // The requested state is stored in m_bIsStickyAppBarOpened and then applied to the
            // bar.
            m_bIsStickyAppBarOpened = bShow;

            m_AppBarTop.IsOpen = m_bIsStickyAppBarOpened;

            if (bShow)
            {
                // The open bar and the floating status icon take turns: opening the bar hides the
                // icon, and closing it calls ShowAnnotationStatusIcon.
                GridAnnotationStatusIcon.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                // bShowSubmenuDirectly comes from a tap on the status icon. In that case the
                // current tool's options are opened at once instead of only the top-level bar.
                if (bShowSubmenuDirectly && m_annoToolBar != null)
                {
                    ToolType tool = app.RemoteSessionData.AnnotationInfo.CurrentTool;
                    // Some tools open their own submenu, while shape and stamp tools open the
                    // level-2 submenu. Other tools open none.
                    if ((tool == ToolType.PENCIL) ||
                        (tool == ToolType.HIGHLIGHTER) ||
                        (tool == ToolType.TEXT) ||
                        (tool == ToolType.ERASER))
                    {
                        m_annoToolBar.pullDownCurrentSubmenu();
                    }
                    else if ((tool == ToolType.ELLIPSE) ||
                        (tool == ToolType.RECTANGLE) ||
                        (tool == ToolType.LINE) ||
                        (tool == ToolType.STAMP))
                    {
                        m_annoToolBar.pullDownLevel2Submenu(null);
                    }
                }
            }
            else
            {
                ShowAnnotationStatusIcon();
            }
        }

        //====================Enable State of Annotation Control For End===========================
        //====================Notification From SELRONO For Start===========================
        private void OnAnnotationModeChanged(Annotation.ViewMode mode)
        {
            // The toolbar is updated first. The preview grid is hidden and transforms are reset
            // before any bar is shown for the new mode.
            m_annoToolBar.OnAnnotationModeChanged(mode);
            App app = App.GetAppInstance();
            //hide the preview grid first
            hidePreviewGrid();
            // reset the transform of the video to make sure the transform is applied at correct condition
            m_irisInputEventHandler.ResetTransforms();
            //show Pagemark button
            if (app.RemoteSessionData.AnnotationInfo.LastMode == ViewMode.MSGBOX && app.RemoteSessionData.AnnotationInfo.PageEnabled)
                ShowPageButtons(1);

            // Page buttons, whether restored above or already showing, stay as they are in most
            // branches. NONE, MSGBOX and leaving through EnableAnnotationAppBar(false) hide them.
            // For example, a move from MSGBOX to FLIPCHART with pages enabled shows the page
            // buttons, shows the flipchart switch, opens the bar and syncs the toolbar.
            switch (mode)
            {
                case ViewMode.NONE:
                    // NONE means the annotation session ended, so the top bar goes back to the
                    // normal remote toolbar and the saved trackpad and gesture state returns.
                    EnableAnnotationAppBar(false);
                    break;
                case ViewMode.DESKTOP:
                    GridFlipchartSwitch.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    ShowAnnotationAppBar(true);
                    m_annoToolBar.doSyncCommand(false);
                    break;
                case ViewMode.FLIPCHART:
                    // The flipchart switch is visible only in FLIPCHART mode. The other modes that
                    // touch it collapse it; GALLERY_MODIFY leaves it unchanged.
                    GridFlipchartSwitch.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    ShowAnnotationAppBar(true);
                    m_annoToolBar.doSyncCommand(false);
                    break;
                case ViewMode.FLIPCHART_LISTVIEW:
                    GridFlipchartSwitch.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    ShowAnnotationAppBar(false);
                    m_annoToolBar.doSyncCommand(false);
                    break;
                case ViewMode.GALLERY:
                    GridFlipchartSwitch.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    ShowAnnotationAppBar(false);
                    break;
                case ViewMode.GALLERY_MODIFY:
                    ShowAnnotationAppBar(true);
                    m_annoToolBar.doSyncCommand(false);
                    break;
                case ViewMode.MSGBOX:
                    // A message box closes every bar and hides the page buttons. The LastMode
                    // check above restores the page buttons when the next mode change leaves
                    // MSGBOX.
                    HideAppBar();
                    GridFlipchartSwitch.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    ShowAnnotationAppBar(false);
                    ShowPageButtons(0);
                    break;
                default:
                    break;
            }
        }
        private void OnAnnotationToolChanged(ToolType tool)
        {
            App app = App.GetAppInstance();
            m_annoToolBar.OnAnnotationToolChanged(tool); // update sub app bar
            switch (tool)
            {
                case ToolType.PENCIL:
                case ToolType.HIGHLIGHTER:
                case ToolType.ERASER:
                case ToolType.RECTANGLE:
                case ToolType.ELLIPSE:
                case ToolType.TEXT:
                case ToolType.STAMP:
                case ToolType.LINE:
                case ToolType.OTHERS:
                case ToolType.LASERPOINT:
                    // Drawing tools reopen the bar only when switching away from SPOTLIGHT or
                    // COVER, because those two tools closed it. In FLIPCHART mode the switch comes
                    // back too, along with the page buttons when pages are enabled.
                    if ((app.RemoteSessionData.AnnotationInfo.LastTool == ToolType.SPOTLIGHT) ||
                        (app.RemoteSessionData.AnnotationInfo.LastTool == ToolType.COVER))
                    {
                        ShowAnnotationAppBar(true);
                        if (app.RemoteSessionData.AnnotationInfo.Mode == Annotation.ViewMode.FLIPCHART)
                        {
                            GridFlipchartSwitch.Visibility = Visibility.Visible;
                            if (app.RemoteSessionData.AnnotationInfo.PageEnabled)
                                ShowPageButtons(1);
                        }
                    }
                    break;
                case ToolType.SPOTLIGHT:
                case ToolType.COVER:
                    // avoid appbar to cover the acion of event of move the spotlight to bottom
                    ShowAnnotationAppBar(false);
                    GridFlipchartSwitch.Visibility = Visibility.Collapsed;
                    hidePreviewGrid();
                    ShowPageButtons(0);
                    break;
                default:
                    break;
            }
            // Only SPOTLIGHT routes pinch gestures to m_spotlightPinchHandler. Every other tool
            // clears the custom scale, so pinch falls back to the input handler's default
            // behaviour.
            if (tool == ToolType.SPOTLIGHT)
            {
                m_irisInputEventHandler.setCustomScale(m_spotlightPinchHandler);
            }
            else
            {
                m_irisInputEventHandler.setCustomScale(null);
            }
            // LASERPOINT also hides the preview grid, in addition to the branch above.
            if (tool == ToolType.LASERPOINT) hidePreviewGrid();
        }
        private void OnAnnotationPageChanged(bool bEnabled)
        {
            m_annoToolBar.OnAnnotationPageChanged(bEnabled);
            // Page buttons track the page-enabled state directly: true shows them (mode 1) and
            // false hides them (mode 0).
            ShowPageButtons(bEnabled ? 1 : 0);
        }
        private void OnAnnotationVideoRecordingChanged(bool bEnabled)
        {
            m_annoToolBar.OnAnnotationVideoRecordingChanged(bEnabled);
            // A notice appears only when recording stops, which is when the video file is written.
            if (!bEnabled)
                this.ShowWarningInSession("Video Captured", "Your video is saved in the Selrono Whiteboard Folder on your desktop.");
        }
        /// <summary>
        /// Undo and redo counts are passed to the toolbar, presumably to enable or disable its
        /// buttons.
        /// </summary>
        private void OnAnnotationRedoChanged(int nRedo)
        {
            m_annoToolBar.OnAnnotationRedoChanged(nRedo);
        }
        private void OnAnnotationUndoChanged(int nUndo)
        {
            m_annoToolBar.OnAnnotationUndoChanged(nUndo);
        }
        private void OnAnnotationPageFlipped(int nPage)
        {
            // The sync is deferred 100 ms after a page flip, not run at once. The page number is
            // not used.
            IRISUtil.DeferRunning4UI(100, () =>
            {
                m_annoToolBar.doSyncCommand(false);
            });
        }
        private void OnAnnotationToolbarChanged(ToolbarType toolbar)
        {
            m_annoToolBar.OnAnnotationToolbarChanged(toolbar);
        }
        //====================Notification From SELRONO For End===========================
        //====================NEXT SHOULD CALL SELRONO API FOR Start===========================

        public void AnnoOnOff(bool bOn)
        {
            App app = App.GetAppInstance();
            // Without the productivity pack this method returns before anything happens, and it
            // does not hide the app bar either.
            if (!app.WithProductivityPack)
                return;
            if (bOn)
            {
                // Starting annotation is a request to the remote side over the command channel,
                // sent to the session's address and command port with its streamer key. The local
                // UI changes later, when the OnAnnotation* notifications arrive.
                CurrentConnectManager.SendFeatureRunCommandChannelMessage(
                    234881024u,
                    app.RemoteSessionData.Address,
                    app.RemoteSessionData.PortCommand,
                    null,
                    app.RemoteSessionData.StreamerKey);
            }
            else
            {
                // Stopping goes through AnnotationInfo directly rather than through a command
                // channel message.
                app.RemoteSessionData.AnnotationInfo.stopService();
            }
            HideAppBar();
        }
        public void AnnoSetViewMode(Annotation.ViewMode mode)
        {
            App app = App.GetAppInstance();
            app.RemoteSessionData.AnnotationInfo.setViewMode(mode);
        }
        public void AnnoSetTool(Annotation.ToolType tool, Windows.UI.Color _color, float _size,
                                       UInt16 _spacing = 0, Annotation.LineType line = Annotation.LineType.SOLID, Annotation.StampType stamp = Annotation.StampType.CHECK)
        {
            App app = App.GetAppInstance();
            // The optional defaults are 0 spacing, a SOLID line and a CHECK stamp. They apply when
            // a caller sets only the tool, colour and size.
            app.RemoteSessionData.AnnotationInfo.setToolInfo(tool, _color, _size, _spacing, line, stamp);
            // COVER and SPOTLIGHT hide the app bar at once, matching what OnAnnotationToolChanged
            // does for these tools.
            if (tool == ToolType.COVER || tool == ToolType.SPOTLIGHT)
            {
                HideAppBar();
            }
        }
        public void AnnoUndo()
        {
            App app = App.GetAppInstance();
            // When no undo steps remain, nothing is sent to AnnotationInfo. Instead the toolbar is
            // told the count is 0, so it matches the real state. For example, with UndoRemain 0, a
            // tap only calls OnAnnotationUndoChanged(0).
            if (app.RemoteSessionData.AnnotationInfo.UndoRemain > 0)
                app.RemoteSessionData.AnnotationInfo.setUndoInfo();
            else
                OnAnnotationUndoChanged(0);
        }

        public void AnnoRedo()
        {
            App app = App.GetAppInstance();
            // Same rule as AnnoUndo, based on RedoRemain.
            if (app.RemoteSessionData.AnnotationInfo.RedoRemain > 0)
                app.RemoteSessionData.AnnotationInfo.setRedoInfo();
            else
                OnAnnotationRedoChanged(0);
        }

        public void AnnoRecording(bool bEnable)
        {
            App app = App.GetAppInstance();
            app.RemoteSessionData.AnnotationInfo.setRecording(bEnable);
        }

        public void AnnoSnapshot()
        {
            App app = App.GetAppInstance();
            app.RemoteSessionData.AnnotationInfo.setSaveResult();
        }

        public void AnnoClearAll()
        {
            App app = App.GetAppInstance();
            app.RemoteSessionData.AnnotationInfo.clearAll();
        }

        public void AnnoSpotlightPinch(SpotlightPinchAction action, long nDistance)
        {
            App app = App.GetAppInstance();
            app.RemoteSessionData.AnnotationInfo.setSpotlightPinch(action, nDistance);
        }

        public bool ShowPageButtons(int nMode = 1)
        {
            // 1 show, 0 hide, -1 toggle
            if (nMode >= 0)
                GridPageButtons.Visibility = (nMode == 0) ? Windows.UI.Xaml.Visibility.Collapsed : Windows.UI.Xaml.Visibility.Visible;
            else
                GridPageButtons.Visibility = (GridPageButtons.Visibility == Windows.UI.Xaml.Visibility.Visible) ? Windows.UI.Xaml.Visibility.Collapsed : Windows.UI.Xaml.Visibility.Visible;
            // The return value is the visibility after the change, not whether anything changed.
            if (GridPageButtons.Visibility != Windows.UI.Xaml.Visibility.Visible)
                return false;
            return true;
        }

        private void OnbtnPageUpClick(object sender, RoutedEventArgs args)
        {
            App app = App.GetAppInstance();
            // Paging works only while an annotation session is running. Transforms are reset first
            // so the new page is not shown with the old page's zoom or pan.
            if (app.RemoteSessionData.AnnotationInfo.IsWorking)
            {
                if (m_irisInputEventHandler != null)
                {
                    m_irisInputEventHandler.ResetTransforms();
                }
                app.RemoteSessionData.AnnotationInfo.setPageUpInfo();
            }
        }

        private void OnbtnPageDownClick(object sender, RoutedEventArgs args)
        {
            App app = App.GetAppInstance();
            if (app.RemoteSessionData.AnnotationInfo.IsWorking)
            {
                if (m_irisInputEventHandler != null)
                {
                    m_irisInputEventHandler.ResetTransforms();
                }
                app.RemoteSessionData.AnnotationInfo.setPageDownInfo();
            }
        }

        private void OnbtnFlipchartSwitchClick(object sender, RoutedEventArgs args)
        {
            App app = App.GetAppInstance();
            // The switch moves to the flipchart list view. The switch and page buttons are hidden
            // here straight away rather than waiting for the mode notification.
            if (app.RemoteSessionData.AnnotationInfo.IsWorking)
            {
                app.RemoteSessionData.AnnotationInfo.setViewMode(ViewMode.FLIPCHART_LISTVIEW);
                GridFlipchartSwitch.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                ShowPageButtons(0);
            }
        }
        private void OnbtnAnnoStatusPointerReleased(object sender, PointerRoutedEventArgs args)
        {
            m_bIsAnnoStatusIconPressed = false;
            // Pointer capture from the press handler is released here, so later pointer events go
            // back to their normal targets.
            GridAnnotationStatusIcon.ReleasePointerCaptures();

            App app = App.GetAppInstance();
            double fCurrentPointerX;
            double fTotalMove;
            Windows.UI.Input.PointerPoint pointT = args.GetCurrentPoint(this.LayoutRoot);
            fCurrentPointerX = pointT.Position.X;
            // Only horizontal movement counts, because the icon can only be dragged sideways.
            // fTotalMove is the absolute X distance since the press.
            fTotalMove = 0;
            if (fCurrentPointerX > m_fOriginalPointerX)
            {
                fTotalMove = fCurrentPointerX - m_fOriginalPointerX;
            }
            else
            {
                fTotalMove = m_fOriginalPointerX - fCurrentPointerX;
            }

            // Less than 5 px of horizontal movement counts as a tap, and anything more is a drag
            // that leaves the icon where it was dropped. For example, pressing at X 200 and
            // releasing at X 203 gives 3, so it is a tap.
            if (fTotalMove < 5)
            {
                if (app.RemoteSessionData.AnnotationInfo.IsWorking)
                {
                    // With the GALLERYOTHERUSERS toolbar only the bar opens. Other toolbars also
                    // open the current tool's submenu.
                    if (app.RemoteSessionData.AnnotationInfo.Toolbar == ToolbarType.GALLERYOTHERUSERS)
                    {
                        ShowAnnotationAppBar(true);
                    }
                    else
                        ShowAnnotationAppBar(true, true);
                }
                else if (app.RemoteSessionData.AnnotationInfo.Mode == ViewMode.NONE)
                {
                    // When annotation is not working and the mode is NONE, a tap on the icon stops
                    // recording.
                    AnnoRecording(false);
                }
                // The icon is collapsed here too, because ShowAnnotationAppBar returns early and
                // leaves the icon visible when the annotation toolbar is not installed.
                GridAnnotationStatusIcon.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
            }


        }
        private void OnbtnAnnoStatusPointerMoved(object sender, PointerRoutedEventArgs args)
        {
            Windows.UI.Input.PointerPoint pointT = args.GetCurrentPoint(this.LayoutRoot);

            // Moves only act between press and release. Pointer capture from the press keeps them
            // arriving even when the pointer leaves the icon.
            if (m_bIsAnnoStatusIconPressed)
            {
                Thickness thiAnnoStatusIconMargin = GridAnnotationStatusIcon.Margin;
                double fDeltaMoveForMarginLeft = pointT.Position.X - m_fOriginalPointerX;
                // The new left margin is the margin at press time plus the pointer's X offset. For
                // example, a press at X 100 with margin 50, then a move to X 130, gives a margin
                // of 80.
                thiAnnoStatusIconMargin.Left = fDeltaMoveForMarginLeft + m_fOriginalLeftMargin;

                if (thiAnnoStatusIconMargin.Left < 0d)
                {
                    thiAnnoStatusIconMargin.Left = 0d;
                }
                else if (thiAnnoStatusIconMargin.Left > LayoutRoot.DesiredSize.Width - GridAnnotationStatusIcon.Width)
                {
                    thiAnnoStatusIconMargin.Left = LayoutRoot.DesiredSize.Width - GridAnnotationStatusIcon.Width;
                }
                GridAnnotationStatusIcon.Margin = thiAnnoStatusIconMargin;
            }

        }
        private void OnbtnAnnoStatusPointerPressed(object sender, PointerRoutedEventArgs args)
        {

            m_bIsAnnoStatusIconPressed = true;
            Windows.UI.Input.PointerPoint pointT = args.GetCurrentPoint(this.LayoutRoot);
            // The starting pointer X and margin are stored as the baseline that the move and
            // release handlers measure against.
            m_fOriginalPointerX = pointT.Position.X;
            m_fOriginalLeftMargin = GridAnnotationStatusIcon.Margin.Left;

            GridAnnotationStatusIcon.CapturePointer(args.Pointer);
        }
        //====================NEXT SHOULD CALL SELRONO API FOR End===========================
    }
}
