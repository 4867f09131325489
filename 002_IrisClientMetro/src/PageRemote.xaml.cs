using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using IrisClientMetro.Common;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.ApplicationSettings;
using Windows.UI;
using Windows.UI.Popups;
using Windows.ApplicationModel.Resources;
using Windows.UI.Xaml.Navigation;
using Windows.UI.ViewManagement;
using IrisAudioWinRT;
using IrisClientMetro.Annotation;
using Windows.System.Threading;
using IrisClientMetro.ServerData;
using IrisClientMetro.Settings;

namespace IrisClientMetro
{
	public sealed partial class PageRemote : IrisClientMetro.Common.LayoutAwarePage
	{
		public void StreamerConnectedHandle()
		{
			// The media source is taken from the current connection manager before anything else,
			// since the reconnect handler and players are attached to it.
			m_MediaSource = CurrentConnectManager.MediaStreamSource;
			m_MediaSource.SetReconnectHandler(DisconnectAndReconnect);
			var app = App.GetAppInstance();
			m_SessionStage = RemoteSessionStage.rssConnectingControl;
			m_PageConnectingPage.SaveOSAccount();
			
			//init control connection.
			m_connectManager.OpenControlConnection(app.RemoteSessionData.Address, app.RemoteSessionData.PortCtrl, OnOpenControlConnection, app.RemoteSessionData.StreamerKey);
			m_MediaSource.SetMediaPlayer(meVideo, meAudio);
			EnableOnScreenLog(CurrentConnectManager.EnableDebugVideo);

			//setup settings menu in remote session page (once, though a retried login comes here again)
			SettingsPane.GetForCurrentView().CommandsRequested -= onCommandsRequested;
			SettingsPane.GetForCurrentView().CommandsRequested += onCommandsRequested;

			var fixTime = new Windows.UI.Xaml.DispatcherTimer();
			fixTime.Interval = new TimeSpan(0, 0, 1);
			fixTime.Tick += (a, b) =>
								{
								};
			fixTime.Start();

			//add network status callback
			var connManager = App.GetConnectManager(CONNECT_TYPE.ctRelay);
			if (connManager.networkBroker.OnNetworkStatusChangedHandler == null && connManager != null)
			{
				connManager.networkBroker.OnNetworkStatusChangedHandler
					+= OnNetworkStatusChanged;
			}
			var serverItem = m_CurrentServerDataItem;
			App.CheckProductivityPack(serverItem, CheckProductivityPackCallback);  

		}


		/// <summary>
		/// Direct connection from a numeric address. Audio uses the control port plus 1, and every
		/// other channel shares the control port.
		/// </summary>
		private void InitTargetInfo(IPPortParam param)
		{
			if (param != null)
			{
                ConnectType = CONNECT_TYPE.ctDirect;
                m_connectManager = App.GetConnectManager(ConnectType);

                var app = App.GetAppInstance();
				app.RemoteSessionData.Address = IRISUtil.IPv4LongToString(param.nAddress);
				app.RemoteSessionData.PortCtrl = param.nPort;
				app.RemoteSessionData.PortAudio = app.RemoteSessionData.PortCtrl + 1;
				app.RemoteSessionData.PortVideo = app.RemoteSessionData.PortCtrl;
				app.RemoteSessionData.PortCommand = app.RemoteSessionData.PortCtrl;
				app.RemoteSessionData.PortData = app.RemoteSessionData.PortCtrl;
			}
		}

		public void InitTargetInfo(IPPortParam<string> param)
		{
			App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("InitTargetInfo", ""));
			if (param != null)
			{
				var app = App.GetAppInstance();
				app.RemoteSessionData.StreamerKey = param.objData as string;
				// A non-empty streamer key selects the relay path, where all channels, including
				// audio, share a single port. Without a key the ST2 direct path is used, and audio
				// again takes the control port plus 1.
				if(!string.IsNullOrEmpty(app.RemoteSessionData.StreamerKey)) // with srs key
				{
					App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("InitTargetInfo(): srs key={0}", app.RemoteSessionData.StreamerKey));

					ConnectType = CONNECT_TYPE.ctRelay;
					app.RemoteSessionData.Address = param.address;
					app.RemoteSessionData.PortCtrl = param.nPort;
					app.RemoteSessionData.PortAudio = app.RemoteSessionData.PortCtrl;
					app.RemoteSessionData.PortVideo = app.RemoteSessionData.PortCtrl;
					app.RemoteSessionData.PortCommand = app.RemoteSessionData.PortCtrl;
					app.RemoteSessionData.PortData = app.RemoteSessionData.PortCtrl;					
				}
				else // without SRS key
				{
					ConnectType = CONNECT_TYPE.ctST2Direct;
					app.RemoteSessionData.Address = param.address;
					app.RemoteSessionData.PortCtrl = param.nPort;
					app.RemoteSessionData.PortAudio = app.RemoteSessionData.PortCtrl + 1;
					app.RemoteSessionData.PortVideo = app.RemoteSessionData.PortCtrl;
					app.RemoteSessionData.PortCommand = app.RemoteSessionData.PortCtrl;
					app.RemoteSessionData.PortData = app.RemoteSessionData.PortCtrl;					
				}
				// The connection manager must be selected after ConnectType is decided, because
				// each type has its own manager.
				m_connectManager = App.GetConnectManager(ConnectType);
			}
		}

		private void Page_OrientationChanged(object sender)
		{
			this.SetCurrentOrientation(this);
		}

		private void SetCurrentOrientation(Control viewStateAwareControl)
		{
			Windows.UI.Xaml.VisualStateManager.GoToState(viewStateAwareControl, this.GetViewState(), false);
		}

		private string GetViewState()
		{
			return @"Full";
		}

		/// <summary>
		/// The input handler is created lazily on first use. If InitInputControl exits early, for
		/// example because there is no Frame yet, this can still return null.
		/// </summary>
		TwoFingerSwipeHandler InputEventHandler
		{
			get {
				if (m_irisInputEventHandler == null) {
					InitInputControl(this.ConnectType, App.GetAppInstance().RemoteSessionData.StreamerKey);
				}
				return m_irisInputEventHandler;
			}
		}

		void InitInputControl(CONNECT_TYPE type, string strStreamerKey)
		{
			// This runs at most once per page instance. The flag is set only after the Frame
			// check, so a call made before a Frame exists can be retried later.
			if (m_bInputInitialized)
				return;

			var contentFrame = Window.Current.Content as Frame;
			if (contentFrame == null)
				return;


			m_bInputInitialized = true;
			var app = App.GetAppInstance();
			connectInfo = new RemoteStreamerInfo(m_connectManager,
												app.RemoteSessionData.Address,
												Convert.ToString(app.RemoteSessionData.PortCtrl),
												DEV_TYPE.DEV_TYPE_WINDOWS, type,
												strStreamerKey);
			m_MsgSender = new CtrlMsgSender(connectInfo);

			// Maps video coordinates to touch-area coordinates: the source size is the streamed
			// video resolution and the target is the current touch rectangle, with a zero offset.
			coorInfo = new SysCoorInfo(new Windows.Foundation.Size(CurrentConnectManager.VideoWidth, CurrentConnectManager.VideoHeight),
										new Windows.Foundation.Size((TouchRect).Width, (TouchRect).Height),
										new Windows.Foundation.Point(0, 0));

			pointerInitInfo = new PointerMgrInitInfo(connectInfo, coorInfo, TouchRect, TrackPadCursor, gridRender);
			keyboardInitInfo = new KeyboardMgrInitInfo(connectInfo, InputTB, TextBoxBuffer, ShowKbSet, TouchRect);

			m_irisInputEventHandler = new TwoFingerSwipeHandler(pointerInitInfo);
			m_irisInputEventHandler.InitKeyboardEventHandler(
				InputTB, TextBoxBuffer, ShowKbSet, OnKeyboardShowing, OnKeyboardHiding);

			m_spotlightPinchHandler = new SpotlightPinchHandler();
		}

		void ShowMsg(String msg)
		{
			// Every 200 lines the oldest line, found at the bottom after the last newline, is
			// dropped. New lines are prepended, so the newest is always at the top.
			if (m_nLine%200 == 0)
			{
				var index = InfoText.Text.LastIndexOf("\n");
				if(index != -1)
					InfoText.Text = InfoText.Text.Remove(index);
			}
			InfoText.Text = string.Format("{0}:{1}", m_nLine++, msg + "\n" + InfoText.Text);
		}

		void EnableOnScreenLog(bool bEnable)
		{
			if (bEnable)
			{
				InfoText.Text = "";
				InfoText.Visibility = Windows.UI.Xaml.Visibility.Visible;
			}
			else
				InfoText.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
		}

		// keyboard showing event
		private void OnKeyboardShowing(Windows.UI.ViewManagement.InputPane sender, Windows.UI.ViewManagement.InputPaneVisibilityEventArgs args)
		{
			// The same lock is used by the hiding handler, so a show and a hide cannot interleave
			// their layout changes and leave the shift half applied.
			lock (m_LockObj)
			{
				var contentFrame = Window.Current.Content as Frame;
				// These events are raised for the whole window; nothing is done unless this page
				// is the one currently shown.
				if (!(contentFrame.Content is PageRemote))
				{
					return;
				}
				
				margin = new Thickness();

				int textBufferHeight = (int)PanelTextBuffer.Height;

				fDeltaYWhenKbShowing = 0;
				if (m_irisInputEventHandler != null)
				{
					m_irisInputEventHandler.VirtualKeyboardVisible = true;
					// Only touches that would end up under the keyboard or the text buffer strip
					// above it move the view; fDeltaYWhenKbShowing stays 0 otherwise, so hiding
					// the keyboard later undoes nothing.
					if (m_irisInputEventHandler.LastContact.Y >= App.ScreenResY - args.OccludedRect.Height - textBufferHeight)
					{
						// Shift the view up by how far the last touch sits inside the covered
						// band, plus 20 pixels of headroom. For example, with a screen height of
						// 768, a keyboard of 300 and a text buffer of 48, the limit is 420; a
						// touch at Y=500 gives a shift of 100.
						fDeltaYWhenKbShowing = this.m_irisInputEventHandler.LastContact.Y - (App.ScreenResY - args.OccludedRect.Height - textBufferHeight) + 20;
						Windows.Foundation.Point delt = new Windows.Foundation.Point(0, -fDeltaYWhenKbShowing);
						m_irisInputEventHandler.keyboardShowingHandle(delt);
					}
				}
				m_AppBar.IsOpen = false;
				m_AppBarTop.IsOpen = false;

				// Place the text buffer panel directly above the keyboard: screen height minus the
				// covered height minus the panel's own height.
				margin.Top = App.ScreenResY - args.OccludedRect.Height - PanelTextBuffer.Height;
				margin.Bottom = 0;
				margin.Left = 0;
				margin.Right = 0;

				// The timer and its Tick handler are created only once, so repeated keyboard
				// showings do not stack handlers. Later showings only restart it, and hiding the
				// keyboard stops it.
				if (m_IMETimer == null)
				{
					m_IMETimer = new Windows.UI.Xaml.DispatcherTimer();
					m_IMETimer.Interval = new TimeSpan(0, 0, 0, 0, 500);

#if LEFT_OUT
					string strPrevInputMethod = "";
					m_IMETimer.Tick += (s, e) =>
					{
						// The key joins the UI culture with the numeric keyboard status, for
						// example "ja-JP-1". The branches below compare against these exact
						// strings, so a change in the format makes them stop matching.
						string strInputLanguage = string.Format("{0}-{1}", System.Globalization.CultureInfo.CurrentUICulture.Name,
											(int)KeyboardStatus.Status);
						// React only when the culture or the keyboard status changes, not on every
						// 500 ms tick. strPrevInputMethod is captured by the closure, so it
						// persists for the life of the timer.
						if (!strPrevInputMethod.Equals(strInputLanguage))
						{
							strPrevInputMethod = strInputLanguage;
							var resourceScope = new ResourceLoader("resources");
							if (strPrevInputMethod.Equals("ja-JP-1"))
							{
								if (!showToast) {
									if (UserSettingsData.NotificationIMEBehavior == 1) {
										var notify = new WinNotificationManager(this);
										notify.Notify();
									}
								}

								destCanvas.Clip = null;

								m_irisInputEventHandler.fontClip.Width = 300;
								m_irisInputEventHandler.fontClip.Height = 700;


								m_irisInputEventHandler.fontClip.Margin = new Thickness(0, 0, 0, 0);
								Windows.Foundation.Size textSize;

								m_irisInputEventHandler.fontClip.CaptionTB.Foreground = new SolidColorBrush(Colors.White);
								m_irisInputEventHandler.fontClip.InputTB.Foreground = new SolidColorBrush(Colors.Black);

								m_irisInputEventHandler.InputTB.Height = m_irisInputEventHandler.fontClip.Height;
								m_irisInputEventHandler.InputTB.Width = m_irisInputEventHandler.fontClip.Width;

								textSize = new Windows.Foundation.Size((m_irisInputEventHandler.fontClip.border as Windows.UI.Xaml.Controls.Grid).ActualWidth,
														m_irisInputEventHandler.fontClip.border.ActualHeight);
								textSize = m_irisInputEventHandler.fontClip.measureText(textSize,
															  (m_irisInputEventHandler.fontClip.border as Windows.UI.Xaml.Controls.Grid));

								destCanvas.RenderTransformOrigin = new Windows.Foundation.Point(0.5,
													 ((destCanvas.Height - textSize.Height) / 2) / (double)destCanvas.Height);
								destCanvas.RenderTransform = new RotateTransform { Angle = 0 };

								var toolbar = (((m_annoToolBar.toolbar.BasicButton.Parent as Windows.UI.Xaml.Controls.StackPanel)
														.Parent as Windows.UI.Xaml.Controls.StackPanel));
								if (toolbar != null)
									toolbar.Width = ((m_annoToolBar.toolbar.BasicButton.Parent as Windows.UI.Xaml.Controls.StackPanel)
														.Parent as Windows.UI.Xaml.Controls.StackPanel).ActualWidth + 10;

								var translateX = (m_annoToolBar.toolbar.BasicButton.Parent as Windows.UI.Xaml.Controls.StackPanel).Parent as Windows.UI.Xaml.Controls.StackPanel;
								if (translateX != null && 
									translateX.RenderTransform is Windows.UI.Xaml.Media.TranslateTransform) {
										(translateX.RenderTransform as Windows.UI.Xaml.Media.TranslateTransform).X = -(m_annoToolBar.toolbar.BasicButton.Parent as Windows.UI.Xaml.Controls.StackPanel).Width;
								}

								m_annoToolBar.toolbar.BasicButton.HorizontalAlignment = HorizontalAlignment.Left;

								var dragTrans = new Windows.UI.Xaml.Media.TranslateTransform();
								dragTrans.X = (float)(panelsGrid.Margin.Left);
								dragTrans.Y = (float)(619 + 5);

								m_annoToolBar.toolbar.BasicButton.ManipulationMode =
									Windows.UI.Xaml.Input.ManipulationModes.TranslateX | Windows.UI.Xaml.Input.ManipulationModes.TranslateY;
								// Each drag starts from zero, so the toolbar position follows only
								// the current gesture's accumulated delta. The initial X and Y
								// values are overwritten as soon as the first drag begins.
								m_annoToolBar.toolbar.BasicButton.ManipulationStarted += (sender1, e1) => {
									dragTrans.X = 0;
									dragTrans.Y = 0;
								};

								m_annoToolBar.toolbar.BasicButton.ManipulationDelta += (sender1, e1) => {

									var deltaX = e1.Delta.Translation.X;
									var deltaY = e1.Delta.Translation.Y;

									dragTrans.X += deltaX;
									dragTrans.Y += deltaY;

									(m_annoToolBar.toolbar.BasicButton.Parent as Windows.UI.Xaml.Controls.StackPanel).RenderTransform = dragTrans;
									e1.Handled = true;
								};

								(m_annoToolBar.toolbar.BasicButton.Parent as Windows.UI.Xaml.Controls.StackPanel).Background = new SolidColorBrush(Color.FromArgb(125, 240, 233, 233));

								((((m_annoToolBar.toolbar.BasicButton.Parent as Windows.UI.Xaml.Controls.StackPanel).Children[1]
									as Windows.UI.Xaml.Controls.StackPanel).Children[0] as Grid).Children[0] as TextBlock).Foreground
										= new SolidColorBrush(Colors.Black);
								((((m_annoToolBar.toolbar.BasicButton.Parent as Windows.UI.Xaml.Controls.StackPanel).Children[1]
									as Windows.UI.Xaml.Controls.StackPanel).Children[0] as Grid).Children[1] as TextBlock).Foreground
										= new SolidColorBrush(Colors.Black);
								((((m_annoToolBar.toolbar.BasicButton.ContentTemplateRoot as Windows.UI.Xaml.Controls.StackPanel).Children[0] as Windows.UI.Xaml.Shapes.Path))).Visibility
									= Windows.UI.Xaml.Visibility.Visible;
							}
							else if (strPrevInputMethod.Equals("ko-KR-18"))
							{
								if (!showToast) {
                                    if (UserSettingsData.NotificationIMEBehavior == 1) {
										var msg = resourceScope.GetString("UNICODE_001");
                                        var notify = new WinNotificationManager(this, msg);
                                        notify.Notify();
                                    }

                                    // showToast makes sure the notification is shown and the font
                                    // clip is hidden only once per stay in this input mode. Any
                                    // other mode resets it to false.
                                    showToast = true;

                                    if (m_irisInputEventHandler != null && m_irisInputEventHandler.fontClip != null)
                                    {
                                        m_irisInputEventHandler.fontClip.border.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                                        m_irisInputEventHandler.fontClip.CaptionTB.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                                    }
								}
                            }
							else
							{
								showToast = false;
							}

						}

					};
#endif
					m_IMETimer.Tick += OnInputMethodCheck;
				}
				m_IMETimer.Start();
			}
		}

		// keyboard hiding event
		private void OnKeyboardHiding(Windows.UI.ViewManagement.InputPane sender, Windows.UI.ViewManagement.InputPaneVisibilityEventArgs args)
		{
			lock (m_LockObj)
			{
				var contentFrame = Window.Current.Content as Frame;
				if (!(contentFrame.Content is PageRemote))
				{
					return;
				}

				// This undoes the shift applied when the keyboard appeared, using the same stored
				// delta with the opposite sign. It must stay paired with the showing handler.
				Windows.Foundation.Point delt = new Windows.Foundation.Point(0, fDeltaYWhenKbShowing);
				if (m_irisInputEventHandler != null)
				{
					m_irisInputEventHandler.keyboardHidingHandle(delt);
					m_irisInputEventHandler.VirtualKeyboardVisible = false;
				}

				PopupTextBuffer.IsOpen = false;
                TextBoxBuffer.Text = "";
                InputTB.Text = "";

				if (m_IMETimer != null)
					m_IMETimer.Stop();
            }

		}


		// Occurs when the control connection has been established.
		// If successful, will start the audio stream.
		// Otherwise will end the session.
		private async void OnOpenControlConnection(NetworkingCmdItem item, object objData, int nErrCode)
		{
			var app = App.GetAppInstance();
			ResourceLoader resourceScope = new ResourceLoader("resources");
			// A timeout is handled on the UI thread and only triggers the failure handler when the
			// session has not ended, the page is not exiting, and the failure page is not already
			// shown, so the failure page is never stacked twice.
			if (nErrCode == (int)IRIS_ERROR_CODE.IRIS_ERROR_TIMEOUT)
			{
				await Dispatcher.RunAsync(CoreDispatcherPriority.Normal,
					() => {
						if (IsOSEnded())
							return;
						if (!m_bExit) {
							var previousContent = Window.Current.Content;
							var frame = previousContent as Frame;
							if (frame.SourcePageType.FullName != "IrisClientMetro.PageConnectFailed") {
								app.RemotePage.HandleConnectionFailure();
							}
						}
					}
				);
			}
			else if (nErrCode != (int)IRIS_ERROR_CODE.IRIS_ERROR_SUCCESS)
			{
				App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("open control connection failed ip:port={0}:{1}, err={2}",
						app.RemoteSessionData.Address, app.RemoteSessionData.PortCtrl, nErrCode));
				if (app.RemotePage != null)
					CloseConnections(false);
				// A failure is only reported once the session has reached the control stage; an
				// earlier or reset stage means the session was already torn down.
				if (m_SessionStage >= RemoteSessionStage.rssConnectingControl)
				{
					var previousContent = Window.Current.Content;
					var frame = previousContent as Frame;
					if (frame.SourcePageType.FullName != "IrisClientMetro.PageConnectFailed") {
						this.MarkTargetServerFailure();
						StreamerConnectErrorHandle(nErrCode);
					}
				}
			}
			else
			{
				await Dispatcher.RunAsync(CoreDispatcherPriority.Normal,
					() =>
					{

					}
				);
				App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("open control connection succeeded ip:port={0}:{1}",
						app.RemoteSessionData.Address, app.RemoteSessionData.PortCtrl));

				// Success moves on to the video stage; OnVideoStream then opens the command and data
				// channels, and the end of that chain starts the audio.
				m_bAlertLowBandwidth = true;
				m_PageConnectingPage.RetryTimes = 0;
				m_SessionStage = RemoteSessionStage.rssConnectingVideo;

				m_connectManager.StartVideoStream(app.RemoteSessionData.Address, app.RemoteSessionData.PortVideo,
					new CommunicatingCompletedHandler(OnVideoStream), app.RemoteSessionData.StreamerKey);

				// Set rate number
				SettingItem rootItem = app.RootSettingItem;
				// The count is stored as a string under "LoginSuccessCount". If the item is
				// missing, this is taken as the first successful login, and the guide is shown
				// only then.
				SettingItem rateItem = rootItem.Find("LoginSuccessCount");
				if (rateItem != null)
				{
					// A null value converts to 0, so the count becomes 1. A non-numeric string
					// throws FormatException inside this async void handler.
					int num = Convert.ToInt32(rateItem.Value as string);
					++num;
					rateItem.Value = Convert.ToString(num);

					await app.SaveSettingFile(app.RootSettingItem);
				}
				else // 1st login
				{
					this.m_bShowFTUE = true;
					Windows.Foundation.Rect bounds = Window.Current.Bounds;

					// The guide is shown only when the window is at least 560 wide. m_bShowFTUE is
					// still set on narrower windows, and the counter is created either way, so a
					// narrow first run never shows the guide again.
					if (bounds.Width >= 560)
					{
						GridFTUE.Visibility = Visibility.Visible;
						AppBar(false);
					}

					// New layout is Rate -> LoginSuccessCount = "1". The Find above looks up
					// "LoginSuccessCount" from the root, so later logins take the increment
					// branch.
					SettingItem rateNum = new SettingItem();
					rateNum.Name = "Rate";
					rateItem = new SettingItem();
					rateItem.Name = "LoginSuccessCount";
					rateItem.Value = "1";
					rateNum.Add(rateItem);

					app.RootSettingItem.Add(rateNum);
					await app.SaveSettingFile(app.RootSettingItem);
				}
			}
		}

		// Occurs when the audio stream has been started.
		// If successful, will start the remote session.
		// Otherwise will end the session.
		private void StartAudioHandler(NetworkingCmdItem item, object objData, int nErrCode)			// 打开声音通道回调函数
		{
			var app = App.GetAppInstance();
			if (nErrCode == (int)IRIS_ERROR_CODE.IRIS_ERROR_SUCCESS)			// 成功
			{
				App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("open audio succeeded ip:port={0}:{1}",
						app.RemoteSessionData.Address, app.RemoteSessionData.PortAudio));
				// The layout is recomputed before playback starts so that the video and touch
				// areas match the current window.
				OnWindowSizeChanged(null, null);
				m_PageConnectingPage.RetryTimes = 0;
				PrepareRemoteSession();
				m_MediaSource.Play();
				{
					// The connecting popup stays up for 3 more seconds after playback starts; the
					// timer stops itself after the first tick.
					var fixTimer = new Windows.UI.Xaml.DispatcherTimer();
					fixTimer.Interval = new TimeSpan(0, 0, 3);
					fixTimer.Tick += (sender, args) =>
										{
											m_PopupConnecting.IsOpen = false;
											fixTimer.Stop();
										};
					fixTimer.Start();
				}

			}
			else			// 失败
			{
				App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Receive audio failed ip:port={0}:{1}, status={2}",
					app.RemoteSessionData.Address, app.RemoteSessionData.PortAudio, nErrCode));
				if (app.RemotePage != null)
				{
					CloseConnections(false, true);
					if (m_SessionStage >= RemoteSessionStage.rssConnectingAudio)
					{
						StreamerConnectErrorHandle((int)IRIS_ERROR_CODE.IRIS_ERROR_CONNECT);
					}
				}
			}
		}

		private void PrepareRemoteSession()
		{
			// From here on the session counts as started, and the stage comparisons in the failure
			// handlers treat it as the furthest stage.
			m_SessionStage = RemoteSessionStage.rssRemoteSessionStarted;
			var app = App.GetAppInstance();
			++app.RemoteSessionData.SessionMadeTimes;

			//Annotation: mouse pointer/cursor.
			app.RemoteSessionData.AnnotationInfo.registerConnectManager(this.CurrentConnectManager);

			//Annotation: default callback
			app.RemoteSessionData.AnnotationInfo.OnModeChanged = OnAnnotationModeChanged;
			app.RemoteSessionData.AnnotationInfo.OnToolChanged = OnAnnotationToolChanged;
			app.RemoteSessionData.AnnotationInfo.OnPageChanged = OnAnnotationPageChanged;
			app.RemoteSessionData.AnnotationInfo.OnVideoRecordingChanged = OnAnnotationVideoRecordingChanged;
			app.RemoteSessionData.AnnotationInfo.OnRedoChanged = OnAnnotationRedoChanged;
			app.RemoteSessionData.AnnotationInfo.OnUndoChanged = OnAnnotationUndoChanged;
			app.RemoteSessionData.AnnotationInfo.OnPageFlipped = OnAnnotationPageFlipped;
			app.RemoteSessionData.AnnotationInfo.OnToolbarChanged = OnAnnotationToolbarChanged;

			//reset gesture mode at first
			BaseGUISubmenu.resetGUI();

			m_annoToolBar = new AnnoToolbar();
			m_annoToolBar.restoreDrawSettings();

			// Annotation starts off and is only switched on by a HOTSWAP run command that reports
			// the annotation feature as granted.
			app.RemoteSessionData.AnnotationInfo.IsWorking = false;

			m_bAlertLowBandwidth = true;
		}

		private void EndRemoteSession()
		{
			var app = App.GetAppInstance();
			// While the app is suspending, the session data and draw settings are kept rather than
			// reset, so the session can be resumed.
			if (!app.IsSuspending())
			{
				if (m_annoToolBar != null)
				{
					m_annoToolBar.saveDrawSettings();
				}
				app.RemoteSessionData.Reset();
                app.UserSettingFile.SaveAsync(null, null);
			}
		}


		private void OnTimer(Windows.System.Threading.ThreadPoolTimer timer)
		{
			var app = App.GetAppInstance();

			App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL,
				string.Format("Time up. Open read command channel ip:port={0}:{1}",
				app.RemoteSessionData.Address, app.RemoteSessionData.PortCommand));
			m_connectManager.OpenReadCommandConnection(
				app.RemoteSessionData.Address, app.RemoteSessionData.PortCommand, OnReadCommandConnection, app.RemoteSessionData.StreamerKey);

			// The timer is cancelled inside its own callback, so opening the read command channel
			// happens once.
			timer.Cancel();
		}

		/// <summary>
		/// One callback serves both the open result and each incoming command; an object that is a
		/// CommandMsgHdr means a received message, anything else means the open result.
		/// </summary>
		private void OnReadCommandConnection(NetworkingCmdItem item, object objData, int nErrCode)
		{
			var msg = objData as CommandMsgHdr;
			if (msg != null)
				OnReceiveReadCommand(item, msg, nErrCode);
			else
				OnOpenReadCommandConnection(item, objData, nErrCode);
		}

		private void OnOpenReadCommandConnection(NetworkingCmdItem item, object objData, int nErrCode)
		{
			var app = App.GetAppInstance();

			if (nErrCode == (int)IRIS_ERROR_CODE.IRIS_ERROR_SUCCESS)
			{
				App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL,
					string.Format("Open read command channel succeeded. ip:port={0}:{1}",
					app.RemoteSessionData.Address, app.RemoteSessionData.PortCommand));
				// The Win8 gesture flag is read one second after the channel opens, a single time,
				// and only if the input handler already exists.
				var fixTime = new Windows.UI.Xaml.DispatcherTimer();
				fixTime.Interval = new TimeSpan(0, 0, 1);
				fixTime.Tick += (a, c) =>
									{
										if (m_irisInputEventHandler != null)
										{
											m_irisInputEventHandler.Win8GestureEnable = CurrentConnectManager.SupportWin8Gesture;
											App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL,
															string.Format("{0} Win8 gesture.", m_irisInputEventHandler.Win8GestureEnable ?
																			"Support" : "Not support"));
										}
										fixTime.Stop();
									};
				fixTime.Start();

				// The channels open in a fixed chain: read command, write command, read data,
				// write data, then audio. Each step sets its stage before starting the next open,
				// so the failure handlers can compare against it.
				m_SessionStage = RemoteSessionStage.rssConnectingWriteCommand;
				m_connectManager.OpenWriteCommandConnection(
					app.RemoteSessionData.Address, app.RemoteSessionData.PortCommand, OnOpenWriteCommandConnection, app.RemoteSessionData.StreamerKey);
			}
			else if (nErrCode == (int)IRIS_ERROR_CODE.IRIS_ERROR_UNEXPECTED_MESSAGE)
				return;
			else
			{
				App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING,
				 string.Format("open read command channel failed ip:port={0}:{1}, err={2}",
				 app.RemoteSessionData.Address, app.RemoteSessionData.PortCommand, nErrCode));
				if (app.RemotePage != null)
				{
					// [bit0-3]	Session stage(refer to RemoteSessionStage in Definition.cs)
					//	0 : 연결시도하는 중 (아무런 문제 없음)
					//	1 : 연결완료된 후 RSA handshake meesage 보내는 중 (client와 session정보일치여부 체크)
					//	2 : control channel연결하는 중
					//	3 : read command channel연결하는 중
					//	4 : write command channel연결하는 중
					//	5 : read data channel연결하는 중
					//	6 : write data channel연결하는 중
					//	7 : audio channel연결하는 중
					//	8 : remote session연결후
					CloseConnections(false, true);
					// Errors are reported only when the session stage has reached this channel or
					// beyond.
					if (m_SessionStage >= RemoteSessionStage.rssConnectingReadCommand)
					{
						StreamerConnectErrorHandle((int)IRIS_ERROR_CODE.IRIS_ERROR_DISCONNECTED_FROM_SERVER);
					} }
			}
		}

		private void OnReceiveReadCommand(NetworkingCmdItem item, CommandMsgHdr msg, int nErrCode)
		{
			var app = App.GetAppInstance();
			App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG,
				string.Format("Read command ip:port={0}:{1}",
				app.RemoteSessionData.Address, app.RemoteSessionData.PortCtrl));

			if (msg.pluginId == (uint)ANO_COMMAND.ANO_COMMAND_PID_STREAMER)
			{
				if (msg.msgType == (uint)STMR_COMMAND.STMR_COMMAND_BANDWIDTH)
				{
					if (nErrCode == (int)IRIS_ERROR_CODE.IRIS_ERROR_POOR_NETWORK)
					{
						var bandMsg = msg as CommandMsgPing;
						if (bandMsg != null)
							App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Poor network. bandwidth={0}kbps", bandMsg.bandwidth));
						// The low-bandwidth flag is cleared on the first poor-network report, so
						// it is handled once per session start. PrepareRemoteSession and the
						// control connection set it back to true.
						if (m_bAlertLowBandwidth)
						{
							m_bAlertLowBandwidth = false;
						}
					}
				}
				else if (msg.msgType == (uint)CLIENT_COMMAND.IRIS_CLIENT_COMMAND_THROTTLE_SERVER)
				{
					var cmdMsg = msg as CommandMsg;
					// wparam 1 refreshes Win8 gesture support, and wparam 0 refreshes the
					// smooth-login flag from the connection manager.
					if (m_irisInputEventHandler != null && cmdMsg.wparam == 1)
					{
						m_irisInputEventHandler.Win8GestureEnable = this.CurrentConnectManager.SupportWin8Gesture;
						App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL,
								string.Format("{0} Win8 gesture.", m_irisInputEventHandler.Win8GestureEnable ?
												"Support" : "Not support"));
					}
					else if (cmdMsg.wparam == 0)
					{
						m_bSmoothLogin = this.CurrentConnectManager.SmoothLogin;
					}
				}
				else if (msg.msgType == (uint)HOTSWAP_COMMAND.HOTSWAP_COMMAND_REMOTE)
				{
					var notifyMsg = "";

					var cmdMsg = msg as CommandMsg;
					if (cmdMsg != null)
					{
						if (cmdMsg.lparam == (uint)Plugin.PLUGIN_ANNOTATION)
						{
							ST_RES_AUTH auth = new ST_RES_AUTH();
							auth.Write(cmdMsg.res, 0,(int)cmdMsg.Length);
							// The top byte of cli_feat_opt carries the result code for a rejected
							// annotation request; for example an opt of 0x05001234 yields 0x05,
							// which the switch below compares against the low byte of the matching
							// IRIS_ERROR_CODE values.
							var expireFlag = (byte)((auth.cli_feat_opt & 0xFF000000) >> 24);

							switch (cmdMsg.wparam)
							{
								case (uint)HOTSWAP_COMMAND.HOTSWAP_AUTH:
									notifyMsg += "Auth(annotation):";
									break;
								case (uint)HOTSWAP_COMMAND.HOTSWAP_RUN:
									notifyMsg += "Run(annotation):";
									break;
								case (uint)HOTSWAP_COMMAND.HOTSWAP_STOP:
									notifyMsg += "Stop(annotation):";
									break;
							}

							App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL,
								string.Format("must=0x{0:X8},opt=0x{1:X8}", auth.cli_feat_must, auth.cli_feat_opt));
							// When the annotation bit is missing from the mandatory features,
							// annotation is turned off whatever the command was, and the result
							// code explains why.
							if ((auth.cli_feat_must & (byte)CLIENT_FEATURE.CLIENT_FEATURE_ANNOTATION_MASK) == 0)
							{
								app.RemoteSessionData.AnnotationInfo.IsWorking = false;
								switch (expireFlag)
								{
									case (byte)IRIS_ERROR_CODE.IRIS_ERROR_FAILED:
										notifyMsg +="Rejected.";
										break;
									case (byte)IRIS_ERROR_CODE.IRIS_ERROR_SERVICE_IS_STOPPED:
										notifyMsg += "Can't work now.";
										this.ShowWarningInSession("Warning", App.GetResString("WB_040"));
										break;
									case (byte)IRIS_ERROR_CODE.IRIS_ERROR_NOT_SUPPORTED:
										notifyMsg += "Does not meet requirement.";
										break;
									default:
										notifyMsg += string.Format("Unknown result(0x{0:X2}). ", expireFlag);
										break;
								}
							}
							else
							{
								notifyMsg += "OK";
								// Only the run and stop commands toggle annotation and its app
								// bar; an auth command that succeeds only logs "OK".
								if (cmdMsg.wparam == (uint)HOTSWAP_COMMAND.HOTSWAP_RUN)
								{
									app.RemoteSessionData.AnnotationInfo.IsWorking = true;
									EnableAnnotationAppBar(true);
								}
								if (cmdMsg.wparam == (uint)HOTSWAP_COMMAND.HOTSWAP_STOP)
								{
									app.RemoteSessionData.AnnotationInfo.IsWorking = false;
									EnableAnnotationAppBar(false);
								}
							}
							App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, notifyMsg);
						}
						else
							App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL,
								string.Format("Unknown command REMOTE,HOTSWAP,{0},{1}", cmdMsg.wparam, cmdMsg.lparam));
					}
				}
			}
			else if (msg.pluginId == (uint)ANO_COMMAND.ANO_COMMAND_PID_ANNO)
			{
				app.RemoteSessionData.AnnotationInfo.commandHandler(msg as CommandMsg);
			}
		}

		private void OnOpenWriteCommandConnection(NetworkingCmdItem item, object objData, int nErrCode)
		{
			var app = App.GetAppInstance();
			if (nErrCode == (int)IRIS_ERROR_CODE.IRIS_ERROR_SUCCESS)
			{
				App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL,
					string.Format("Open write command channel succeeded. ip:port={0}:{1}",
					app.RemoteSessionData.Address, app.RemoteSessionData.PortCommand));

				// The cursor blend is turned off on the server as soon as the write channel
				// exists, matching m_CursorDisplay being set to false locally.
				m_connectManager.SendBlendCursorCommandChannelMessage(false,
					app.RemoteSessionData.Address, app.RemoteSessionData.PortCommand, null, app.RemoteSessionData.StreamerKey);

				m_CursorDisplay = false;
				m_SessionStage = RemoteSessionStage.rssConnectingReadData;

				m_connectManager.OpenReadDataConnection(
					app.RemoteSessionData.Address, app.RemoteSessionData.PortData, OnReadDataConnection, app.RemoteSessionData.StreamerKey);
			}
			else
			{
				App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING,
					string.Format("open write command failed ip:port={0}:{1}, err={2}",
					app.RemoteSessionData.Address, app.RemoteSessionData.PortCommand, nErrCode));
				if (app.RemotePage != null)
				{
					CloseConnections(false, true);
					if (m_SessionStage >= RemoteSessionStage.rssConnectingWriteCommand)
					{
						StreamerConnectErrorHandle((int)IRIS_ERROR_CODE.IRIS_ERROR_DISCONNECTED_FROM_SERVER);
					} }
			}
		}

		/// <summary>
		/// Same split as the command channel: a FileInfo means a received file, anything else means
		/// the open result.
		/// </summary>
		private void OnReadDataConnection(NetworkingCmdItem item, object objData, int nErrCode)
		{
			var info = objData as FileInfo;
			if(info != null)
				OnReceiveReadData(item, info, nErrCode);
			else
				OnOpenReadDataConnection(item, objData, nErrCode);
		}

		private void OnOpenReadDataConnection(NetworkingCmdItem item, object objData, int nErrCode)
		{
			var app = App.GetAppInstance();
			if (nErrCode == (int)IRIS_ERROR_CODE.IRIS_ERROR_SUCCESS)
			{
				App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL,
				string.Format("Open read data channel succeeded. ip:port={0}:{1}",
				app.RemoteSessionData.Address, app.RemoteSessionData.PortData));
				m_SessionStage = RemoteSessionStage.rssConnectingWriteData;
				m_connectManager.OpenWriteDataConnection(
					app.RemoteSessionData.Address, app.RemoteSessionData.PortData, OnOpenWriteDataConnection, app.RemoteSessionData.StreamerKey);

			}
			else
			{
				App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING,
				string.Format("open read data failed ip:port={0}:{1}, err={2}",
					app.RemoteSessionData.Address, app.RemoteSessionData.PortData, nErrCode));
				if (app.RemotePage != null)
				{
					CloseConnections(false, true);
					if (m_SessionStage >= RemoteSessionStage.rssConnectingReadData)
					{
						StreamerConnectErrorHandle((int)IRIS_ERROR_CODE.IRIS_ERROR_DISCONNECTED_FROM_SERVER);
					} }
			}
		}

		private async void OnReceiveReadData(NetworkingCmdItem item, FileInfo info, int nErrCode)
		{
			var fileName = info.name;
			await Dispatcher.RunAsync(CoreDispatcherPriority.Normal,
				() =>
				{
					OnReadData(info);
				}
				);
		}


		private void OnOpenWriteDataConnection(NetworkingCmdItem item, object objData, int nErrCode)
		{
			var app = App.GetAppInstance();
			if (nErrCode == (int)IRIS_ERROR_CODE.IRIS_ERROR_SUCCESS)
			{
				App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL,
				string.Format("Open write data channel succeeded. ip:port={0}:{1}",
				app.RemoteSessionData.Address, app.RemoteSessionData.PortData));
				// The audio stream is started from the end of the data channel chain, reusing
				// StartAudioHandler for its result.
				m_SessionStage = RemoteSessionStage.rssConnectingAudio;
				m_connectManager.StartAudioStream(
					app.RemoteSessionData.Address, app.RemoteSessionData.PortAudio, StartAudioHandler, app.RemoteSessionData.StreamerKey);
			}
			else
			{
				App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_WARNING,
					string.Format("open write data failed ip:port={0}:{1}, err={2}",
						app.RemoteSessionData.Address, app.RemoteSessionData.PortData, nErrCode));
				if (app.RemotePage != null)
				{
					CloseConnections(false, true);
					if (m_SessionStage >= RemoteSessionStage.rssConnectingWriteData)
					{
						StreamerConnectErrorHandle((int)IRIS_ERROR_CODE.IRIS_ERROR_DISCONNECTED_FROM_SERVER);
					} }
			}
		}

		private void OnSendWriteData(NetworkingCmdItem item, object objData, int nErrCode)
		{
			FileInfo info = null;
			// With a relay connection the completed file comes wrapped in an IPPortParam whose
			// StreamerInfo holds the FileInfo; otherwise the FileInfo is passed directly.
			if (this.connectInfo.connectType == CONNECT_TYPE.ctRelay)
			{
				var ipData = objData as IPPortParam<string>;
				if (ipData != null)
				{
					var streamerInfo = ipData.objData as StreamerInfo;
					if (streamerInfo != null)
					{
						info = streamerInfo.fileInfo;
					}
				}
			}
			else
			{
				info = objData as FileInfo;
			}
			if (info != null)
			{
				App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL,
					string.Format("Send file {0} completed", info.name));
				// The local file is deleted once its send has completed.
				info.Delete();
			}
		}
	}
}
