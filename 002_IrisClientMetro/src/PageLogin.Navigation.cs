/*
 * Runs the login page's sliding pages and its setup when shown. On a window resize it lays the
 * page out again and slides the panel back to the current page. On arrival it handles the
 * splash-screen timing, the connection manager, auto-login when the fields are already filled, and
 * the settings and keyboard hooks; on leaving it removes those hooks. Slides move a
 * TranslateTransform on the panel. The shared field m_fCurViewPosition holds the panel's X offset:
 * each transition animates from it and stores its target before the animation starts, so the next
 * transition begins where this one ends.
 */
using System;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Activation;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.ApplicationSettings;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Navigation;
using Windows.UI.Xaml.Media.Animation;
using IrisClientMetro.Common;
using IrisClientMetro.Settings;
using Windows.UI.Xaml.Shapes;
using System.Threading.Tasks;

namespace IrisClientMetro
{
    public sealed partial class PageLogin : LayoutAwarePage
    {
        static int PAGE_COUNT = 5;

        #region State change detection

        /// <summary>
        /// Only the width matters and h is ignored: 669 counts as extra narrow, and 670 does not.
        /// </summary>
        private static bool ExtraNarrowView(double w, double h)
        {
            return (w < 670);
        }
        /// <summary>
        /// This is the exact complement of ExtraNarrowView, so a width of 670 or more is narrow.
        /// </summary>
        private static bool NarrowView(double w, double h)
        {
            return (w >= 670);
        }
        /// <summary>
        /// This is async void, so callers cannot await it. A null args falls back to the current
        /// window bounds, which lets code call it directly with null.
        /// </summary>
        private async void OnWindowSizeChanged(object sender, Windows.UI.Core.WindowSizeChangedEventArgs args)
        {
            App _app = App.GetAppInstance();
            if (_app == null)
                return;

            if (args == null)
                InitLayout((int)Window.Current.Bounds.Width, (int)Window.Current.Bounds.Height);
            else
                InitLayout((int)args.Size.Width, (int)args.Size.Height);

            // When not snapped, page scrolling is turned back on, and the snapped-view block is
            // hidden if the product-improvement prompt has disallowed snap view.
            if (IsSnapped == false)
            {
                m_bDisablePageScroll = false;
                if (m_bDisallowSnapview)
                {
                    GridSnappedBlock.Visibility = Visibility.Collapsed;
                }
                // The new layout can change the slide positions, so the panel is aligned again to
                // m_CurIndex.
                await TransitionFlipView(MyFlipView, TimeSpan.FromSeconds(0.5), m_CurIndex, DIRECTION_INDEX);
            }
            else
            {
                m_bDisablePageScroll = true;

                await TransitionFlipView(MyFlipView, TimeSpan.FromSeconds(0.5), m_CurIndex, DIRECTION_INDEX);
                // The snapped background is picked after the slide finishes: page 1 gets the green
                // image, and every other page gets the default one.
                if( m_CurIndex == 1)
                    ImageOOBEBG.ImageSource = new BitmapImage(new Uri(BaseUri, "/Images/Snapped_OOBEbg_Green.png"));
                else
                    ImageOOBEBG.ImageSource = new BitmapImage(new Uri(BaseUri, "/Images/Snapped_OOBEbg.png"));
            }
        }
        #endregion State change detection

        #region Navigation

        /// <summary>
        /// Invoked when this page is about to be displayed in a Frame.
        /// </summary>
        /// <param name="e">Event data that describes how this page was reached.  The Parameter
        /// property is typically used to configure the page.</param>
        protected override async void OnNavigatedTo(NavigationEventArgs e)
        {
            App _app = App.GetAppInstance();
            // When no splash is wanted, the main grid shows at once. The flag is then cleared, so
            // later arrivals skip the splash.
            if (!_app.IsShowSplashScreen())
            {
                this.GridMain.Visibility = Visibility.Visible;
                this.GridSplashScreen.Visibility = Visibility.Collapsed;
            }
            _app.SetShowSplashScreen(false);
            // The connection manager is created only on the first arrival, but its dispatcher is
            // reset on every arrival.
            if (m_connectManager == null)
                m_connectManager = App.GetConnectManager(CONNECT_TYPE.ctRelay);
            m_connectManager.SetCoreDispatcher(Window.Current.CoreWindow.Dispatcher);
            // A null parameter resets the page: it lays out again, leaves the current page, moves
            // to the login page and clears the server list. With a parameter, page 1 is entered
            // without sliding.
            if (e.Parameter == null)
            {
                InitLayout((int)Window.Current.Bounds.Width, (int)Window.Current.Bounds.Height);
                LeavePage(m_CurIndex);
                m_CurIndex = PAGE_IDX_LOGIN;
                App.RemoveAllServer();
                await TransitionFlipView(MyFlipView, TimeSpan.FromSeconds(0.5), m_CurIndex, DIRECTION_INDEX);
                EnterPage(m_CurIndex);
            }
            else
            {
                EnterPage(1);
            }
            // This is auto-login. A prefilled email slides to the login page, and if a password is
            // also filled, login runs at once with null sender and args.
            if (TxtBoxLoginEmail.Text !="")
            {
                BtnSlideToPageLogin_Click(null,null);
                if (PasswordBoxLoginPassword.Password != "")
                {
                    BtnLogin_Click(null, null);
                }
            }
            // Removed again in OnNavigatingFrom, so only the page on screen adds its commands.
            SettingsPane.GetForCurrentView().CommandsRequested += onCommandsRequested;
            // The share charm sends the log files while this page is shown.
            App.logManager.SendLogFileInit();
            // The setting is read here so the timer closure below captures it.
            SettingItem itemImprovementShown = _app.RootSettingItem.Find("ImprovementShown");
            // The splash stays on screen for 3 seconds before the main grid replaces it.
            if( GridSplashScreen.Visibility == Visibility.Visible)
            {
                DispatcherTimer timer = new DispatcherTimer();
                timer.Interval = new TimeSpan(0, 0, 3);
                timer.Tick += (tickSender, tickArgs) => {
                    this.GridMain.Visibility = Visibility.Visible;
                    this.GridSplashScreen.Visibility = Visibility.Collapsed;
                    timer.Stop();
                    // A missing setting counts as "False", so the prompt shows. A non-string value
                    // becomes null through "as", and then the prompt does not show.
                    string strImprovementShown = "False";
                    if (itemImprovementShown != null)
                        strImprovementShown = itemImprovementShown.Value as string;
                    if (strImprovementShown == "False")
                    {
                        // The improvement prompt appears 500 ms after the splash closes and
                        // disallows snap view from then on.
                        DispatcherTimer timerShowImprovement = new DispatcherTimer();
                        timerShowImprovement.Interval = new TimeSpan(0, 0, 0, 0, 500);
                        timerShowImprovement.Tick += (ObjA, ObjB) => {
                            this.GridProductImprovement.Visibility = Visibility.Visible;
                            m_bDisallowSnapview = true;
                            timerShowImprovement.Stop();
                        };
                        timerShowImprovement.Start();
                    }             
                };
                timer.Start();
            }
            m_InputPane = Windows.UI.ViewManagement.InputPane.GetForCurrentView();
            m_InputPane.Showing += OnKeyboardShowing;
            m_InputPane.Hiding += OnKeyboardHiding;
        }

        /// <summary>
        /// This undoes each registration made in OnNavigatedTo. Clearing m_InputPane makes a second
        /// call skip the keyboard unhooking.
        /// </summary>
        protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            SettingsPane.GetForCurrentView().CommandsRequested -= onCommandsRequested;
            App.logManager.SendLogFileEnd();

            if (m_InputPane != null)
            {
                m_InputPane.Showing -= OnKeyboardShowing;
                m_InputPane.Hiding -= OnKeyboardHiding;
                m_InputPane = null;
            }
            base.OnNavigatingFrom(e);
        }

        /// <summary>
        /// This builds a 346-wide light-dismiss flyout as tall as the window and places it against
        /// the right edge. Its Closed and window Activated handlers are attached on each call.
        /// </summary>
        private void ShowAboutSettingsPopup(Windows.UI.Popups.IUICommand x)
        {
            settingsPanePopup = new Popup();
            settingsPanePopup.Closed += OnPopupClosed;
            Window.Current.Activated += OnWindowActivated;
            settingsPanePopup.IsLightDismissEnabled = true;
            settingsPanePopup.Width = 346;
            settingsPanePopup.Height = App.m_WindowHeight;
            var secretSettings = new AboutSetting();

            secretSettings.Width = 346;
            secretSettings.Height = App.m_WindowHeight;
            settingsPanePopup.Child = secretSettings;

            // Align the popup to the right edge of the app window.
            settingsPanePopup.SetValue(Canvas.LeftProperty, Window.Current.Bounds.Width - 346);
            settingsPanePopup.SetValue(Canvas.TagProperty, 0);

            // Show the popup.
            settingsPanePopup.IsOpen = true;
        }


        #endregion Navigation
    #region " async function "

        /// <summary>
        /// Left and right move the panel by half of m_nWidth; any other direction snaps to
        /// -m_SlidePos[TargetIndex-1], so TargetIndex is 1-based. For example, with m_nWidth 1366
        /// at position 0, moving left animates from 0 to -683.
        /// </summary>
        private async Task TransitionFlipView(StackPanel flipView, TimeSpan duration, int TargetIndex, int Direction)
        {
            TranslateTransform translateTransform = new TranslateTransform();
            // A new transform starts at X 0, so From is always set explicitly to continue from the
            // stored position.
            flipView.RenderTransform = translateTransform;

            var animation = new DoubleAnimation();
            Storyboard.SetTarget(animation, translateTransform);
            Storyboard.SetTargetProperty(animation, "TranslateTransform.X");

            if (Direction == DIRECTION_LEFT)
            {
                // Moving Left.
                animation.From = m_fCurViewPosition;
                animation.To = m_fCurViewPosition - (m_nWidth / 2);
                // The target is stored before the animation runs, so a transition started
                // mid-animation starts from this one's end point.
                m_fCurViewPosition = animation.To.Value;
            }
            else if (Direction == DIRECTION_RIGHT)
            {
                // Moving Right.
                animation.From = m_fCurViewPosition;
                animation.To = m_fCurViewPosition + (m_nWidth / 2);
                m_fCurViewPosition = animation.To.Value;
            }
            else
            {
                // Snapping
                animation.From = m_fCurViewPosition;
                animation.To = -m_SlidePos[TargetIndex-1];
                m_fCurViewPosition = animation.To.Value;
            }

            // The animation runs for half the given duration, so 0.5 s becomes 0.25 s.
            animation.Duration = TimeSpan.FromSeconds(duration.TotalSeconds / 2);

            var easing = new PowerEase();
            // EaseIn with power 2 accelerates quadratically toward the target.
            easing.EasingMode = EasingMode.EaseIn;
            easing.Power = 2.0;
            animation.EasingFunction = easing;

            var storyboard = new Storyboard();
            storyboard.Children.Add(animation);

            await BeginStoryboardAsync(storyboard);
        }
        /// <summary>
        /// This shifts the panel by fOffset relative to the stored position: from -683 with fOffset
        /// 40, it moves to -643.
        /// </summary>
        private async Task TransitionFlipViewManipulationDelta(StackPanel flipView, TimeSpan duration, double fOffset)
        {
            TranslateTransform translateTransform = new TranslateTransform();
            flipView.RenderTransform = translateTransform;

            var animation = new DoubleAnimation();
            Storyboard.SetTarget(animation, translateTransform);
            Storyboard.SetTargetProperty(animation, "TranslateTransform.X");

            animation.From = m_fCurViewPosition;
            animation.To = m_fCurViewPosition + fOffset;

            m_fCurViewPosition = animation.To.Value;

            animation.Duration = TimeSpan.FromSeconds(duration.TotalSeconds / 2);

            var easing = new PowerEase();
            easing.EasingMode = EasingMode.EaseIn;
            easing.Power = 2.0;
            animation.EasingFunction = easing;

            var storyboard = new Storyboard();
            storyboard.Children.Add(animation);

            await BeginStoryboardAsync(storyboard);
        }
        /// <summary>
        /// This turns the Completed event into an awaitable task. eh starts as null so the lambda
        /// can remove itself, which stops the handler firing for later runs of the same storyboard.
        /// If the storyboard never completes, the await never returns.
        /// </summary>
        static async Task BeginStoryboardAsync(Storyboard storyboard)
        {
            var tcs = new TaskCompletionSource<object>();
            EventHandler<object> eh = null;
            eh = (s, e) =>
            {
                storyboard.Completed -= eh;
                tcs.SetResult(e);
            };
            storyboard.Completed += eh;
            storyboard.Begin();
            await tcs.Task;
        }
    #endregion
    }
}
