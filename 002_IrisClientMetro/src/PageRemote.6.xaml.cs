/*
 * Handles the staged connection callbacks and touch-driven animations of the remote-control page.
 * A successful control connection starts the video stream, and a successful video stream opens the
 * read-command connection. Each step advances m_SessionStage so the failure branches can tell how
 * far the session got before they close connections and report an error. Incoming data-channel
 * files are dispatched on their header's wparam to the clipboard, the trackpad cursor image or the
 * share pane. Swipe gestures drive TranslateTransform animations through BeginStoryboardAsync,
 * with m_fCurViewPosition carrying the horizontal offset from one animation to the next.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.ApplicationModel.Background;
using Windows.Devices.Input;
using Windows.Foundation;
using Windows.Storage.Streams;
using Windows.UI.Input;
using Windows.UI.ViewManagement;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Navigation;
using Windows.System;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using System.Threading.Tasks;
using Windows.System.Threading;
using IrisClientMetro.Common;
using IrisClientMetro.Settings;
using Windows.ApplicationModel.DataTransfer;
using Windows.Storage;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Shapes;
using Windows.ApplicationModel.Core;
using Windows.UI.Core;

// The Grid App template is documented at http://go.microsoft.com/fwlink/?LinkId=234226

namespace IrisClientMetro
{
    /// <summary>
    /// PageRemote.xaml에 대한 상호 작용 논리
    /// </summary>
    public sealed partial class PageRemote : Common.LayoutAwarePage
    {
        /// <summary>
        /// Callback for the control connection, where a zero nErrCode means success. On success it
        /// starts the video stream with OnVideoStream as its callback, then counts successful
        /// logins in the settings tree. A missing LoginSuccessCount item is treated as the first
        /// login.
        /// </summary>
        private async void OnControlConnection(int nErrCode, object objData)
        {
            App localApp = App.GetAppInstance();

            if (0 == nErrCode)
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("open control succeeded ip:port={0}:{1}", localApp.RemoteSessionData.Address, localApp.RemoteSessionData.PortCtrl));
                // The stage is set before the video request, so a later failure handler comparing
                // against rssConnectingVideo sees that the control step succeeded.
                m_SessionStage = RemoteSessionStage.rssConnectingVideo;

                m_connectManager.StartVideoStream(localApp.RemoteSessionData.Address, localApp.RemoteSessionData.PortVideo,
                    new CommunicatingCompletedHandler(OnVideoStream), localApp.RemoteSessionData.StreamerKey);

                // Set rate number
                SettingItem rootItem = localApp.RootSettingItem;
                SettingItem rateItem = rootItem.Find("LoginSuccessCount");
                if (rateItem != null)
                {
                    // The count is stored as a string, so it is parsed, incremented and written
                    // back before saving; for example "4" becomes "5". A null or non-string Value
                    // converts to 0 and restarts the count at 1.
                    int num = Convert.ToInt32(rateItem.Value as string);
                    ++num;
                    rateItem.Value = Convert.ToString(num);

                    await localApp.SaveSettingFile(localApp.RootSettingItem);
                }
                else // 1st login
                {
                    // First login: the first-time-use overlay is flagged, but it is shown, with
                    // AppBar(false), only when the window is at least 560 wide.
                    this.m_bShowFTUE = true;
                    Rect bounds = Window.Current.Bounds;

                    if (bounds.Width >= 560)
                    {
                        GridFTUE.Visibility = Visibility.Visible;
                        AppBar(false);
                    }

                    // Builds a Rate group whose LoginSuccessCount child starts at "1" and appends
                    // it to the root before saving.
                    SettingItem rateNum = new SettingItem();
                    rateNum.Name = "Rate";
                    rateItem = new SettingItem();
                    rateItem.Name = "LoginSuccessCount";
                    rateItem.Value = "1";
                    rateNum.Add(rateItem);

                    localApp.RootSettingItem.Add(rateNum);
                    await localApp.SaveSettingFile(localApp.RootSettingItem);
                }
            }
            else
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING,
                    string.Format("open control failed ip:port={0}:{1}, status={2}", localApp.RemoteSessionData.Address, localApp.RemoteSessionData.PortCtrl, nErrCode));

                // Control failures are acted on only while RemotePage is set. Error 9 is reported
                // only if the stage had already reached rssConnectingVideo.
                if (localApp.RemotePage != null)
                {
                    CloseConnections(false, true);
                    if (m_SessionStage >= RemoteSessionStage.rssConnectingVideo)
                        StreamerConnectErrorHandle(9);
                }
            }
        }

        /// <summary>
        /// Handles a completed data-channel file by reading all of it (size bytes from offset 0)
        /// and branching on the header's wparam. The file is deleted afterward in every case except
        /// the annotation share case, which keeps it for sharing.
        /// </summary>
        private async void OnReadData(FileInfo info)
        {
            App localApp = App.GetAppInstance();
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("Read data ip:port={0}:{1}", localApp.RemoteSessionData.Address, localApp.RemoteSessionData.PortData));

            byte[] data = await info.Read(info.size, 0);
            bool bDeleteFile = true;

            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Read data wparam:{0},lparam:{1}", info.fileTransferHdr.wparam, info.fileTransferHdr.lparam));

            if (info.fileTransferHdr.wparam == 253)
            {
                // wparam 253 carries text, which is passed to the clipboard with its byte length.
                ST2Clipboard.SetTextContent(data, data.Length);
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, string.Format("Copy data from streamer to clipboard. File name:{0}, length={1}", info.name, data.Length));
            }
            else if (info.fileTransferHdr.wparam == 255)
            {
                // wparam 255 carries cursor image bytes, which are copied into an in-memory stream
                // so BitmapImage can decode them.
                BitmapImage cursorImage = new BitmapImage();
                InMemoryRandomAccessStream stIO = new InMemoryRandomAccessStream();
                await stIO.WriteAsync(data.AsBuffer());

                // objExtra[0] may hold the cursor hotspot. The negative margin shifts the image so
                // the hotspot, not its top-left corner, sits at the cursor grid's origin; a
                // hotspot of (4, 6) gives Left -4 and Top -6.
                CursorHeader cursorHeader = info.objExtra[0] as CursorHeader;
                if (cursorHeader != null)
                {
                    Thickness margin = new Thickness();
                    margin.Left = -cursorHeader.xHotspot;
                    margin.Top = -cursorHeader.yHotspot;
                    margin.Right = margin.Bottom = 0.0;
                    Grid_TrackpadCursor.Margin = margin;
                }

                // WriteAsync leaves the stream positioned at its end, so it is rewound before
                // SetSource reads it.
                stIO.Seek(0);
                cursorImage.SetSource(stIO);
                TrackPadCursor.Source = cursorImage;
            }
            else if (info.fileTransferHdr.wparam == 1 && localApp.RemoteSessionData.AnnotationInfo.IsWorking)
            {
                // wparam 1 during active annotation: the streamer is sent a PROCESSING message,
                // and the file is kept, renamed to image.jpg and offered through the share pane.
                CurrentConnectManager.AnnotationSendFileTransferCommandChannelMessage(
                    FILE_TRANSFER.PROCESSING,
                    localApp.RemoteSessionData.Address,
                    localApp.RemoteSessionData.PortCommand,
                    null, localApp.RemoteSessionData.StreamerKey);

                bDeleteFile = false;
                await info.Rename("image.jpg");
                DataTransferManager.ShowShareUI();
            }

            if (bDeleteFile)
            {
                info.Delete();
            }
        }

        /// <summary>
        /// Callback for the video stream. On success it advances the stage and opens the
        /// read-command connection with OnReadCommandConnection as its callback. Failures are split
        /// into an invalid session id, read/write errors and everything else.
        /// </summary>
        private async void OnVideoStream(int nErrCode, object objData)
        {
            App localApp = App.GetAppInstance();

            if (0 == nErrCode)
            {
                if (objData is VideoPackage)
                {
                    UInt32 codecType = (objData as VideoPackage).size;
                }

                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format(
                    "[VideoStream]: Open video succeeded. ip:port={0}:{1}", localApp.RemoteSessionData.Address, localApp.RemoteSessionData.PortVideo));
                // The stage is advanced before the request, because the failure branches below
                // compare against rssConnectingReadCommand.
                m_SessionStage = RemoteSessionStage.rssConnectingReadCommand;
                m_connectManager.OpenReadCommandConnection(localApp.RemoteSessionData.Address, localApp.RemoteSessionData.PortCommand,
                    new CommunicatingCompletedHandler(OnReadCommandConnection), localApp.RemoteSessionData.StreamerKey);
            }
            else if (nErrCode == (int)CallResult.CR_INVALID_SID)
            {
                // An invalid session id only shows the string passed in objData, and connections
                // are left as they are.
                string strMsg = objData as string;
                if (strMsg != null)
                {
                    ShowMsg(strMsg);
                }
            }
            else if (nErrCode == (int)CallResult.CR_READ_FAILED ||
                nErrCode == (int)CallResult.CR_WRITE_FAILED)
            {
                // With no RemotePage the read/write error is only logged as a background failure.
                // Otherwise connections are closed, and the error code is reported once the stage
                // has reached rssConnectingReadCommand.
                if (localApp.RemotePage != null)
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format(
                        "[VideoStream]: video read/write error.({0}:{1})", localApp.RemoteSessionData.Address, localApp.RemoteSessionData.PortVideo));
                    
                    CloseConnections(false, true);
                    if (m_SessionStage >= RemoteSessionStage.rssConnectingReadCommand)
                        StreamerConnectErrorHandle((int)nErrCode);
                }
                else
                {
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format(
                        "[VideoStream]: video read/write error in background.({0}:{1})", localApp.RemoteSessionData.Address, localApp.RemoteSessionData.PortVideo));

                }
            }
            else
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_ERROR,
                                    string.Format("[VideoStream]: {0}:{1}, err={2}", localApp.RemoteSessionData.Address, localApp.RemoteSessionData.PortVideo, nErrCode));

                // Other errors follow the same close-and-report path, but without the background
                // log branch.
                if (localApp.RemotePage != null)
                {
                    CloseConnections(false, true);
                    if (m_SessionStage >= RemoteSessionStage.rssConnectingReadCommand)
                        StreamerConnectErrorHandle((int)nErrCode);
                }
            }
        }

        /// <summary>
        /// Callback for the read-command connection; only success is handled, by a log entry.
        /// </summary>
        private async void OnReadCommandConnection(int nErrCode, object objData)
        {
            if (0 == nErrCode)
            {
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_ERROR, string.Format("Start re-connecting", nErrCode));
            }
        }

        /// <summary>
        /// Sets the scroll bar to half its Maximum on the first timer tick instead of immediately,
        /// then stops the timer so it fires once. Interval is left at its default.
        /// </summary>
        private void ScrollToVerticalMin()
        {
            DispatcherTimer timer = new DispatcherTimer();

            timer.Tick +=
                        delegate(object sender, object args)
                        {
                            ScrollBar.Value = ScrollBar.Maximum / 2;
                            timer.Stop();
                        };
            timer.Start();
        }

        /// <summary>
        /// Continues scrolling the remote screen after a flick, starting from the gesture's linear
        /// velocity and repeating on a 50 ms timer until a stop condition is met.
        /// </summary>
        private void ManipulationInertiaScrolling(Windows.UI.Xaml.Input.ManipulationInertiaStartingRoutedEventArgs e)
        {
            Windows.Foundation.Point delta = e.Velocities.Linear;

            DispatcherTimer timerScrolling = new DispatcherTimer();
            timerScrolling.Interval = TimeSpan.FromMilliseconds(0.05 * 1000);

            EventHandler<object> eventHandler = null;
            eventHandler = delegate(object sender, object args)
            {
                if (ScrollBar.Value == ScrollBar.Maximum)
                {
                    // delta is captured by the closure, so the change accumulates across ticks; a
                    // Y of 0 becomes 10, 20, 30 on successive ticks at the maximum. The timer
                    // stops once the value leaves the maximum.
                    delta.Y += 10;
                    m_irisInputEventHandler.ScrollRemoteScreen(delta);
                    if (ScrollBar.Value != ScrollBar.Maximum)
                    {
                        timerScrolling.Stop();
                        return;
                    }
                }
                else
                {
                    // Away from the maximum each tick lowers Y by 10, and the timer stops as soon
                    // as the scroll bar value is non-zero.
                    delta.Y -= 10;
                    m_irisInputEventHandler.ScrollRemoteScreen(delta);

                    if (ScrollBar.Value != 0)
                    {
                        timerScrolling.Stop();
                    }
                }
            };
            timerScrolling.Tick += eventHandler;
            timerScrolling.Start();
        }

        /// <summary>
        /// Chooses a flip animation from the horizontal swipe velocity: below -M flips left, above
        /// M flips right, and anything between runs the undirected animation. Nothing starts while
        /// m_bDoingAnimation is true.
        /// </summary>
        public async void ManipulationDeltaSlideFlipView(Windows.UI.Xaml.Input.ManipulationDeltaRoutedEventArgs e, Windows.UI.ViewManagement.ApplicationViewState viewState)
        {
            double speed = Math.Abs(e.Velocities.Linear.X);

            TimeSpan duration;
            // The duration is log base SPEED_ZOOM of the horizontal speed. A speed of 0 gives
            // a zero duration, and other speeds below 1 give a
            // negative duration.
            duration = speed > 0 ? TimeSpan.FromSeconds(Math.Log(speed, SPEED_ZOOM)) : TimeSpan.Zero;

            if (m_bDoingAnimation == false)
            {
                if ((e.Velocities.Linear.X < -M))
                {
                    await StartingLeftFlipViewAnimation(FlipViewSpecial, duration);
                }
                else if ((e.Velocities.Linear.X > M))
                {
                    await StartingRightFlipViewAnimation(FlipViewSpecial, duration);
                }
                else
                {
                    await StartingFlipViewAnimation(FlipViewSpecial, duration);
                }
            }
        }

        /// <summary>
        /// Animates the panel's X translation from m_fCurViewPosition to the negative slide
        /// position of TargetIndex, which counts from 1; if m_SlidePos[1] is 800, TargetIndex 2
        /// ends at -800. A new TranslateTransform replaces the render transform each time. The
        /// stored position is updated before the animation runs, so the next animation starts where
        /// this one ends.
        /// </summary>
        private async Task FlipViewAnimationToIndex(StackPanel flipView, TimeSpan duration, int TargetIndex)
        {
            TranslateTransform transF = new TranslateTransform();
            flipView.RenderTransform = transF;

            DoubleAnimation animation = new DoubleAnimation();
            Storyboard.SetTarget(animation, transF);
            Storyboard.SetTargetProperty(animation, "TranslateTransform.X");
            animation.From = m_fCurViewPosition;
            animation.To = -m_SlidePos[TargetIndex - 1];
            m_fCurViewPosition = (double)animation.To;
            // The animation lasts half the given duration with a quadratic ease-in, and a zero
            // duration jumps straight to the target.
            animation.Duration = TimeSpan.FromSeconds(duration.TotalSeconds / 2);
            animation.EasingFunction = new PowerEase() { EasingMode = EasingMode.EaseIn, Power = 2 };

            Storyboard storyboard = new Storyboard();
            storyboard.Children.Add(animation);

            await BeginStoryboardAsync(storyboard);
        }

        /// <summary>
        /// Moves relative to the current position rather than to a slide; from -800 an fOffset of
        /// 400 ends at -400, which also becomes the stored position.
        /// </summary>
        private async Task FlipViewAnimation(StackPanel flipView, TimeSpan duration, double fOffset)
        {
            TranslateTransform transF = new TranslateTransform();
            flipView.RenderTransform = transF;

            DoubleAnimation animation = new DoubleAnimation();
            Storyboard.SetTarget(animation, transF);
            Storyboard.SetTargetProperty(animation, "TranslateTransform.X");
            animation.From = m_fCurViewPosition;
            animation.To = m_fCurViewPosition + fOffset;
            m_fCurViewPosition = (double)animation.To;
            animation.Duration = TimeSpan.FromSeconds(duration.TotalSeconds / 2);
            animation.EasingFunction = new PowerEase() { EasingMode = EasingMode.EaseIn, Power = 2 };

            Storyboard storyboard = new Storyboard();
            storyboard.Children.Add(animation);

            await BeginStoryboardAsync(storyboard);
        }

        /// <summary>
        /// Wraps Storyboard.Begin in a Task that completes when Completed fires, so callers can
        /// await the animation. The handler removes itself before completing the task, so a later
        /// Begin on the same storyboard cannot call SetResult on it again.
        /// </summary>
        public static async Task BeginStoryboardAsync(Storyboard storyboard)
        {
            TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();
            EventHandler<object> eh = null;

            eh = (s, e) =>
            {
                storyboard.Completed -= eh;
                tcs.SetResult(e);
            };
            // The handler is attached before Begin so no Completed event can be missed.
            storyboard.Completed += eh;

            storyboard.Begin();
            await tcs.Task;
        }
    }
}
