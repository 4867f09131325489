/*
 * Code-behind for an app-bar page whose buttons drive a remote session. Most handlers find the
 * PageRemote shown in the window's root Frame, or the one held by App.GetAppInstance(), forward
 * the action to it, and hide the app bar. The panel owns one Popup holding a TrackPadHints
 * control; it is built in the constructor and opened when trackpad mode is switched on. The width
 * of the right-hand button ScrollViewer follows the window width minus 135, and it is reset at
 * construction, on load and on every window resize. Disconnect button visibility is driven by bit
 * flags passed to EnableButtons.
 */
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.UI.Popups;
using Windows.UI;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Navigation;
using Windows.Storage;
using Windows.UI.Core;
using Windows.UI.Xaml.Media;
using Windows.System.Display;
using Windows.System;
using Windows.Graphics.Display;

namespace IrisClientMetro
{
    public sealed partial class AppBarRemotePanel : Page
    {
        /// <summary>
        /// Single popup reused for every hints display; its Child is set once in the constructor
        /// and getTrackPadePopupCtrl hands the same instance to callers.
        /// </summary>
        private Windows.UI.Xaml.Controls.Primitives.Popup m_PopupCtrl = new Windows.UI.Xaml.Controls.Primitives.Popup();
        private TrackPadHints m_PopupTrackPadHints = null;

        /// <summary>
        /// Bit flag tested by EnableButtons: a set of 0x03 gives 0x03 &amp; 0x01 = 1 and shows
        /// Disconnect, while 0x02 gives 0 and hides it.
        /// </summary>
        public const int APPBAR_BUTTON_DISCONNECT = 0x01;

        public Windows.UI.Xaml.Controls.Primitives.Popup getTrackPadePopupCtrl()
        {
            return m_PopupCtrl;
        }
        /// <summary>
        /// true makes the five Win8 gesture buttons, their labels and the separator Visible, and
        /// false makes them Collapsed, so they drop out of layout and the other buttons close the
        /// gap.
        /// </summary>
        public void Win8GestureButton(bool sw)
        {
            if (sw == true)
            {
                BtnWin8Start.Visibility = Windows.UI.Xaml.Visibility.Visible;
                BtnWin8AppBar.Visibility = Windows.UI.Xaml.Visibility.Visible;
                BtnWin8Charm.Visibility = Windows.UI.Xaml.Visibility.Visible;
                BtnWin8SnappedView.Visibility = Windows.UI.Xaml.Visibility.Visible;
                BtnWin8NavBar.Visibility = Windows.UI.Xaml.Visibility.Visible;
                textBlock_Win8Start_Name.Visibility = Windows.UI.Xaml.Visibility.Visible;
                textBlock_Win8AppBar_Name.Visibility = Windows.UI.Xaml.Visibility.Visible;
                textBlock_Win8Charm_Name.Visibility = Windows.UI.Xaml.Visibility.Visible;
                AppBarSeparatorWin8.Visibility = Windows.UI.Xaml.Visibility.Visible;
                textBlock_Win8SnappedView_Name.Visibility = Windows.UI.Xaml.Visibility.Visible;
                textBlock_Win8NavBar_Name.Visibility = Windows.UI.Xaml.Visibility.Visible;
            }
            else
            {
                BtnWin8Start.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                BtnWin8AppBar.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                BtnWin8Charm.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                BtnWin8SnappedView.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                BtnWin8NavBar.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                textBlock_Win8Start_Name.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                textBlock_Win8AppBar_Name.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                textBlock_Win8Charm_Name.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                AppBarSeparatorWin8.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                textBlock_Win8SnappedView_Name.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                textBlock_Win8NavBar_Name.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
            }
        }

        public AppBarRemotePanel()
        {
            // Must run before anything else here, because the named XAML controls touched below
            // are not created until it has run.
            this.InitializeComponent();

            // Global Enable/Disable all Buttons
            EnableButtonsGlobal();

            // The hints control is created once and stays as the popup's child, so
            // PopupTrackPadHints can cast Child back to TrackPadHints.
            m_PopupTrackPadHints = new TrackPadHints();
            m_PopupCtrl.Child = m_PopupTrackPadHints;
            m_PopupCtrl.IsOpen = false;
            Window window = Window.Current;
            // Keeps the ScrollViewer width in step with the window. The same width rule is applied
            // in OnWindowSizeChanged and RightAppButtons_ScrollViewer_Loaded.
            window.SizeChanged += new WindowSizeChangedEventHandler(OnWindowSizeChanged);

            //Stretching
            RightAppButtons_ScrollViewer.Width = Windows.UI.Xaml.Window.Current.Bounds.Width - 135;

            // Opened and Closed are wired to handlers that do nothing, so opening or closing the
            // popup has no side effects here.
            Windows.UI.Xaml.Controls.Primitives.Popup popupControl = m_PopupCtrl;
            popupControl.Opened += new EventHandler<object>(PopupOpened);
            popupControl.Closed += new EventHandler<object>(PopupClosed);
        }

        public void PopupOpened(object sender, object e)
        {
        }

        public void PopupClosed(object sender, object e)
        {
        }

        /// <summary>
        /// Lets other code dismiss the hints popup without reaching into m_PopupCtrl.
        /// </summary>
        public void ClosePopup()
        {
            m_PopupCtrl.IsOpen = false;
        }

        /// <summary>
        /// Width is read from Window.Current.Bounds rather than from args. For a window 1366 wide
        /// this gives 1366 - 135 = 1231.
        /// </summary>
        private void OnWindowSizeChanged(object sender, Windows.UI.Core.WindowSizeChangedEventArgs args)
        {
            RightAppButtons_ScrollViewer.Width = Windows.UI.Xaml.Window.Current.Bounds.Width - 135;
        }

        /// <summary>
        /// sender and e are not used. sw is passed straight to the hints control; TrackPad_Click
        /// supplies it from remotePage.IsShowHintsEveryTime().
        /// </summary>
        private void PopupTrackPadHints(object sender, RoutedEventArgs e, int sw)
        {
            // Display in center
            m_PopupCtrl.VerticalOffset = (0);
            // Zero offsets with Center alignment place the popup at its default origin before it
            // opens.
            m_PopupCtrl.HorizontalOffset = (0);
            m_PopupCtrl.HorizontalAlignment = HorizontalAlignment.Center;

            // Show Hints
            m_PopupCtrl.IsOpen = true;

            // The as cast succeeds because the constructor set a TrackPadHints as the child.
            TrackPadHints popupTouchHints = m_PopupCtrl.Child as TrackPadHints;
            popupTouchHints.ChangeCheckButton_EverytimeShowHints(sw);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
        }

        /// <summary>
        /// Only the Disconnect flag is passed, so the Disconnect button ends up shown and enabled.
        /// </summary>
        public void EnableButtonsGlobal()
        {
            EnableButtons(APPBAR_BUTTON_DISCONNECT);


        }

        public void EnableButtons(int ButtonSet)
        {

            // Disconnect Button
            ShowButton(BtnDisconnect, (ButtonSet & APPBAR_BUTTON_DISCONNECT) != 0);
        }

        /// <summary>
        /// Visibility, IsEnabled and the bottom margin always change together, so a hidden button
        /// can't be clicked and also leaves no space behind.
        /// </summary>
        private void ShowButton(Button Btn, bool Show)
        {
            Thickness margin = new Thickness();
            // Thickness is a struct, so this is a copy; the change only takes effect when it is
            // written back to Btn.Margin at the end.
            margin = Btn.Margin;

            if (Show)
            {
                margin.Bottom = 0;
                Btn.Visibility = Windows.UI.Xaml.Visibility.Visible;
                Btn.IsEnabled = true;
            }
            else
            {
                margin.Bottom = -100;
                Btn.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                Btn.IsEnabled = false;
            }
            Btn.Margin = margin;
        }

        private void BtnDisconnect_Click(object sender, RoutedEventArgs e)
        {
            // The Frame content is a PageRemote only while the remote page is shown; otherwise the
            // as cast yields null and the click does nothing.
            PageRemote remotePage = (Windows.UI.Xaml.Window.Current.Content as Frame).Content as PageRemote;

            if (remotePage != null)
            {
                // The forced-disconnect flag is set before the connections are closed, so
                // CloseConnections runs with the flag already set.
                remotePage.SetForceDisconnect();
                remotePage.CloseConnections(true, false);
            }
        }
        private void BtnShowKeyboard_Click(object sender, RoutedEventArgs e)
        {
            // This handler does nothing besides hiding the app bar.
            var remotePage = (Window.Current.Content as Frame).Content as PageRemote;
            remotePage.HideAppBar();
        }
        private void BtnSmooth_Click(object sender, RoutedEventArgs e)
        {
            var remotePage = (Window.Current.Content as Frame).Content as PageRemote;
            if (remotePage != null)
            {
                // Reuses the remote page's Ctrl+Alt+Del handler and passes along this button's
                // sender and arguments.
                remotePage.BtnCtrlAltDel_Click(sender, e);
                remotePage.HideAppBar(); 
            }
        }
        private void TrackPad_Click(object sender, RoutedEventArgs e)
        {
            // Looks up the page through the App instance instead of the Frame; when it is null,
            // the click is logged and nothing else changes.
            PageRemote remotePage = App.GetAppInstance().RemotePage;
            if (remotePage == null)
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, "Change track pad mode, but remote page is null.");
                return;
            }

            // The mode is read before it is toggled. Leaving gesture mode shows the hints and
            // relabels the button "Gesture", the mode a second click returns to. Leaving trackpad
            // mode closes the hints and relabels it "Trackpad".
            if (remotePage.isTrackPadeMode == false)
            {
                PopupTrackPadHints(sender, e, remotePage.IsShowHintsEveryTime());
                TrackPadSwitch.Style = Application.Current.Resources["GestureModeAppBarButtonStyle"] as Windows.UI.Xaml.Style;
                textBlock_trackpad_Name.Text = "Gesture";
            }
            else
            {
                m_PopupCtrl.IsOpen = false;
                TrackPadSwitch.Style = Application.Current.Resources["TrackPadModeAppBarButtonStyle"] as Windows.UI.Xaml.Style;
                textBlock_trackpad_Name.Text = "Trackpad";
            }
            // The toggle must come after the check above, or the hints, style and label would
            // match the wrong mode.
            remotePage.TurnOnOffTrackPadMode();
            remotePage.HideAppBar();
        }
        private void ArrowKeySwitch_Click(object sender, RoutedEventArgs e)
        {
            // Forwards the arrow-key toggle to the remote page and then hides the app bar, the
            // same pattern used by the Win8 invoke and scroll-bar handlers below.
            var remotePage = (Window.Current.Content as Frame).Content as PageRemote;
            if (remotePage != null)
            {
                remotePage.ArrowKeySwitch(); 
            }
            remotePage.HideAppBar();
        }
        private void BtnInvokeWin8Charm_Click(object sender, RoutedEventArgs e)
        {
            var remotePage = (Window.Current.Content as Frame).Content as PageRemote;
            if (remotePage != null)
            {
                remotePage.InvokeWin8Charm(); 
            }
            remotePage.HideAppBar();
        }
        private void BtnInvokeWin8AppBar_Click(object sender, RoutedEventArgs e)
        {
            var remotePage = (Window.Current.Content as Frame).Content as PageRemote;
            if (remotePage != null)
            {
                remotePage.InvokeWin8AppBar(); 
            }
            remotePage.HideAppBar();
        }
        private void BtnInvokeWin8Start_Click(object sender, RoutedEventArgs e)
        {
            var remotePage = (Window.Current.Content as Frame).Content as PageRemote;
            if (remotePage != null)
            {
                remotePage.InvokeWin8Start(); 
            }
             remotePage.HideAppBar();
        }

        private void BtnSharpSmooth_Click(object sender, RoutedEventArgs e)
        {
            // Same null-guarded lookup and logging as TrackPad_Click.
            PageRemote remotePage = App.GetAppInstance().RemotePage;
            if (remotePage == null)
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, "Change sharp/smooth, but remote page is null.");
                return;
            }
            remotePage.HideAppBar();
            // SmoothMode is flipped on the connection manager. The button then names the mode it
            // would switch to: after turning smooth on, the label reads "Sharp".
            bool cusrentMode = remotePage.CurrentConnectManager.SmoothMode;
            remotePage.CurrentConnectManager.SmoothMode = !cusrentMode;
            if (remotePage.CurrentConnectManager.SmoothMode == true)
            {
                BtnSharpSmooth.Style = Application.Current.Resources["SmoothToSharpAppBarButtonStyle"] as Windows.UI.Xaml.Style;
                textBlock_SharpSmooth_Name.Text = "Sharp";
            }
            else
            {
                BtnSharpSmooth.Style = Application.Current.Resources["SharpToSmoothAppBarButtonStyle"] as Windows.UI.Xaml.Style;
                textBlock_SharpSmooth_Name.Text = "Smooth";
            }
        }

        private void BtnSwitchDisplay_Click(object sender, RoutedEventArgs e)
        {
            // Moves the trackpad to another monitor and then flips ExtendedDisplay on the current
            // connection manager.
            PageRemote remotePage = (Window.Current.Content as Frame).Content as PageRemote;
            remotePage.HideAppBar();
            remotePage.SwitchTrackPadToAnotherMonior();
            bool extendedMode = remotePage.CurrentConnectManager.ExtendedDisplay;
            remotePage.CurrentConnectManager.ExtendedDisplay = !extendedMode;
        }

        /// <summary>
        /// Forwards the scroll-bar toggle and hides the app bar.
        /// </summary>
        private void BtnScrollBar_Click(object sender, RoutedEventArgs e)
        {
            var remotePage = (Window.Current.Content as Frame).Content as PageRemote;
            if (remotePage != null)
            {
                remotePage.ScrollBarSwitch(); 
            }
            remotePage.HideAppBar();
        }

        private void BtnInvokeWin8NavBar_Click(object sender, RoutedEventArgs e)
        {
            // Forwards the request to open the remote navigation bar.
            var remotePage = (Window.Current.Content as Frame).Content as PageRemote;
            if (remotePage != null)
            {
               remotePage.InvokeRemoteNavBar();
            }
            remotePage.HideAppBar();
        }

        private void BtnInvokeWin8SnappedView_Click(object sender, RoutedEventArgs e)
        {
            // Forwards the request to open the remote snapped view.
            var remotePage = (Window.Current.Content as Frame).Content as PageRemote;
            if (remotePage != null)
            {
                remotePage.InvokeRemoteSnappedView(); 
            }
            remotePage.HideAppBar();
        }

        /// <summary>
        /// Applies the window-minus-135 width once the ScrollViewer is loaded. UpdateLayout forces
        /// the new width to be measured right away instead of on the next layout pass.
        /// </summary>
        private void RightAppButtons_ScrollViewer_Loaded(object sender, RoutedEventArgs e)
        {
            RightAppButtons_ScrollViewer.Width = Windows.UI.Xaml.Window.Current.Bounds.Width - 135;
            RightAppButtons_ScrollViewer.UpdateLayout();
        }
    }
}
