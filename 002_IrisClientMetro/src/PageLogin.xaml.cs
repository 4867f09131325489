using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.ApplicationModel.Core;
using Windows.ApplicationModel.DataTransfer;
using Windows.ApplicationModel.Resources;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Globalization;
using Windows.Graphics.Display;
using Windows.Security.Cryptography;
using Windows.Security.Cryptography.Core;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.UI;
using Windows.UI.ApplicationSettings;
using Windows.UI.Core;
using Windows.UI.Popups;
using Windows.UI.Text;
using Windows.UI.ViewManagement;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Navigation;
using Windows.UI.Xaml.Shapes;
using IrisClientMetro.Common;
using IrisClientMetro.Settings;

namespace IrisClientMetro
{
    public sealed partial class PageLogin : LayoutAwarePage
    {
        ContentControl[] m_PageArray;
        Panel[] m_PanelArray;
        double[] m_SlidePos;
        int m_CurIndex;
        int m_nWidth;
        int m_nHeight;
        int DIRECTION_LEFT;
        int DIRECTION_RIGHT;
        int DIRECTION_INDEX;
        int PAGE_IDX_CREATE_ACCOUNT;
        int PAGE_IDX_LOGIN;
        int PAGE_IDX_FORGOT_PWD;
        string m_NewSPID;
        bool m_bForceManipulationsToEnd;
        bool m_bDisablePageScroll;
        bool m_bDisallowSnapview;
        ConnectManager m_connectManager;
        double m_fCurViewPosition;
        double m_fAccumTransitionX;
        CompositeTransform m_CompositeTransform;
        TransformGroup m_TransformGroup;
        InputPane m_InputPane;
        Popup settingsPanePopup;
        WindowHelper m_WindowHelper;

        bool IsSnapped
        {
            get
            {
                Rect windowBounds = Window.Current.Bounds;
                if (windowBounds.Width < 670)
                    return true;

                return false;
            }
        }

        public PageLogin()
        {
            m_PageArray = new ContentControl[PAGE_COUNT];
            m_PanelArray = new Panel[PAGE_COUNT];
            m_SlidePos = new double[PAGE_COUNT];
            m_CurIndex = 1;
            DIRECTION_RIGHT = 1;
            DIRECTION_INDEX = 2;
            m_nWidth = 1366;
            m_nHeight = 768;
            PAGE_IDX_CREATE_ACCOUNT = 2;
            PAGE_IDX_LOGIN = 3;
            PAGE_IDX_FORGOT_PWD = 4;
            m_NewSPID = "";
            
            InitializeComponent();

            m_WindowHelper = new WindowHelper(this);
            m_WindowHelper.States = new List<WindowState> {
                new WindowState { State = "Snapped", MatchCriterium = (w, h) =>
                                        { return w < 670;} },
                new WindowState { State = "Full", MatchCriterium = (w, h) =>
                                        { return w >= 670; } },
            };

            //  Initialize the location of each subpage
            InitLayout();
            
            Window.Current.SizeChanged += OnWindowSizeChanged;
            m_bForceManipulationsToEnd = false;
            MyFlipView.ManipulationStarting += ScrollView_ManipulationStarting;
            MyFlipView.ManipulationStarted += ScrollView_ManipulationStarted;
            MyFlipView.ManipulationDelta += OnManipulationDelta;
            MyFlipView.ManipulationCompleted += ScrollView_ManipulationCompleted;
            MyFlipView.ManipulationInertiaStarting += ScrollView_ManipulationInertiaStarting;

            InitManipulationTransforms();
        }

        private void Initialize()
        {
            InitializeComponent();
        }
        /// <summary>
        /// To initialize the location of each subpage
        /// </summary>
        /// <param name="nWidth">window width</param>
        private void InitLayout(int nWidth = 0, int nHeight =0)
        {
            int i  = 0;
            int conTopBottomHeight = 90; // 44*2 + 2

            if( nWidth == 0)
                m_nWidth = (int)App.m_WindowWidth;
            else
                m_nWidth = nWidth;

            if (nHeight == 0)
                m_nHeight = (int)App.m_WindowHeight;
            else
                m_nHeight = nHeight;

            this.ScrollViewerMain.Width = m_nWidth * PAGE_COUNT;
            this.MyFlipView.Width = ScrollViewerMain.Width;
            this.ScrollViewerMain.Height = this.MyFlipView.Height = m_nHeight - conTopBottomHeight;


            if (App.IsSupportModeP)
            {
                this.m_PageArray[0] = this.SubpageEmpty;
                this.m_PageArray[1] = this.SubpageST2;
                this.m_PageArray[2] = this.SubpageCreateAccount;
                this.m_PageArray[3] = this.SubpageLogin;
                this.m_PageArray[4] = this.SubpageForgotPassword;

                this.m_PanelArray[0] = this.PanelEmpty;
                this.m_PanelArray[1] = this.PanelST2;
                this.m_PanelArray[2] = this.PanelCreateAccount;
                this.m_PanelArray[3] = this.PanelLogin;
                this.m_PanelArray[4] = this.PanelForgotPassword;
            }
            else
            {
                this.SubpageCreateAccount.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                PAGE_COUNT = 4;
                PAGE_IDX_CREATE_ACCOUNT = 100;
                PAGE_IDX_LOGIN = 2;
                PAGE_IDX_FORGOT_PWD = 3;

                this.m_PageArray[0] = this.SubpageEmpty;
                this.m_PageArray[1] = this.SubpageST2;
                this.m_PageArray[2] = this.SubpageLogin;
                this.m_PageArray[3] = this.SubpageForgotPassword;

                this.m_PanelArray[0] = this.PanelEmpty;
                this.m_PanelArray[1] = this.PanelST2;
                this.m_PanelArray[2] = this.PanelLogin;
                this.m_PanelArray[3] = this.PanelForgotPassword;

                this.TextWelcome.Text = App.GetResString("STB_A001");
                this.TextWelcome2.Text = App.GetResString("STB_A002");
                this.LinkSTB.Visibility = Windows.UI.Xaml.Visibility.Visible;
                this.BtnSlideToPageCreateAccount.Content = App.GetResString("STB_A003");
                this.BtnSnapSlideToPageCreateAccount.Content = App.GetResString("STB_A003");
                TextSTBSignUp.Text = App.GetResString("STB_C019");
            }

            Thickness PageAreaThickness;
            if (IsSnapped)
            {
                this.m_SlidePos[0] = 0;
                this.m_SlidePos[1] = m_nWidth;
                this.m_SlidePos[2] = this.m_SlidePos[1] + m_nWidth;
                this.m_SlidePos[3] = this.m_SlidePos[2] + m_nWidth;

                if (App.IsSupportModeP)
                {
                    this.m_SlidePos[4] = this.m_SlidePos[3] + m_nWidth;
                }
                PageAreaThickness = new Thickness(0, 0, 0, 0);
                m_bDisablePageScroll = true;
                this.GridBottomLoginSTB.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.m_SlidePos[0] = 0;
                this.m_SlidePos[1] = m_nWidth - ((m_nWidth - 910) / 2);
                this.m_SlidePos[2] = this.m_SlidePos[1] + 910;
                this.m_SlidePos[3] = this.m_SlidePos[2] + 910;


                if (App.IsSupportModeP)
                {
                    this.m_SlidePos[4] = this.m_SlidePos[3] + 910;
                }
                else
                {
                    this.GridBottomLoginSTB.Visibility = Visibility.Visible;
                }


                PageAreaThickness = new Thickness(0, 0, 0, 0);
                m_bDisablePageScroll = false;
            }

            this.m_PanelArray[1].Height = m_nHeight - conTopBottomHeight;
            for (i = 0; i < PAGE_COUNT; i++)
            {                
                m_PageArray[i].Height = (m_nHeight - conTopBottomHeight);
            }
            this.m_PanelArray[0].Width = this.m_PageArray[0].Width = 0;

            if (!IsSnapped)
            {
                this.m_PanelArray[1].Width = this.m_PageArray[1].Width = m_nWidth;
                this.m_PageArray[1].Margin = new Thickness(0, 0, 0, 0);
            }
            else
            {
                
                this.m_PanelArray[1].Width = this.m_PageArray[1].Width = m_nWidth;
                this.m_PageArray[1].Margin = new Thickness(0, 0, 0, 0);
            }
            
            for (i = 2; i < PAGE_COUNT; i++)
            {
                if (!IsSnapped)
                {
                    this.m_PanelArray[i].Width = this.m_PageArray[i].Width = 910;
                    this.m_PageArray[i].Margin = new Thickness(240, 0, 0, 0);
                }
                else
                {
                    this.m_PanelArray[i].Width = this.m_PageArray[i].Width = m_nWidth;
                    this.m_PageArray[i].Margin = new Thickness(0, 0, 0, 0);
                }

                this.m_PanelArray[i].Height = m_nHeight - conTopBottomHeight;
                this.m_PageArray[i].Margin = PageAreaThickness;
            }

            if (string.IsNullOrEmpty(this.TxtBoxCreateEmail.Text))
            {
                this.TxtBoxCreateEmail.Text = "example@example.com";
                this.TxtBoxCreateEmail.Foreground = new SolidColorBrush(Colors.Gray);
            }
            if (string.IsNullOrEmpty(this.TxtBoxCreateConfirmEmail.Text))
            {
                this.TxtBoxCreateConfirmEmail.Text = "example@example.com";
                this.TxtBoxCreateConfirmEmail.Foreground = new SolidColorBrush(Colors.Gray);
            }
            if (string.IsNullOrEmpty(this.PasswordBoxCreatePassword.Password))
            {
                this.PasswordBoxCreatePassword.Visibility = Visibility.Collapsed;
                this.TextPasswordBoxCreatePassword.Visibility = Visibility.Visible;
                this.TextPasswordBoxCreatePassword.Text = App.GetAppInstance().AppResLoader.GetString("TextYourPassword");
                this.TextPasswordBoxCreatePassword.Foreground = new SolidColorBrush(Colors.Gray);
            }
            if (string.IsNullOrEmpty(this.PasswordBoxCreateConfirmPassword.Password))
            {
                this.PasswordBoxCreateConfirmPassword.Visibility = Visibility.Collapsed;
                this.TextPasswordBoxCreateConfirmPassword.Visibility = Visibility.Visible;
                this.TextPasswordBoxCreateConfirmPassword.Text = App.GetAppInstance().AppResLoader.GetString("TextYourPassword");
                this.TextPasswordBoxCreateConfirmPassword.Foreground = new SolidColorBrush(Colors.Gray);
            }

            App app = App.GetAppInstance();
            SettingItem root = app.RootSettingItem;

            SettingItem titem = root.Find("StayLoggedIn");

            SettingItem pSPIDitem = root.Find("LastSPID");
            SettingItem pPWitem = root.Find("LastPW");

            if ((titem != null) && (pSPIDitem != null) && (pPWitem != null))
            {
                string strStayLoggedIn = titem.Value as string;
                string strLastSPID = pSPIDitem.Value as string;
                string strLastPW = pPWitem.Value as string;
                string tempPW = AESCrypt.AES_Decrypt(strLastPW, "<aes-key>");

                if (strStayLoggedIn == "True")
                {
                    this.CheckBoxStayLogin.IsChecked = true;
                    if (strLastSPID != "")
                    {
                        if(this.TxtBoxLoginEmail.Text == "example@example.com" ||
                            this.TxtBoxLoginEmail.Text == "")
                        {
                            this.TxtBoxLoginEmail.Text = strLastSPID;

                            if ((tempPW != null) && (tempPW != ""))
                            {
                                this.CheckBoxStayLogin.IsEnabled = true;
                                this.PasswordBoxLoginPassword.Password = tempPW;
                            }
                        }
                    }
                }
                else
                {
                    if (strLastSPID != "")
                    {
                        if (this.TxtBoxLoginEmail.Text == "example@example.com" ||
                            this.TxtBoxLoginEmail.Text == "")
                            this.TxtBoxLoginEmail.Text = strLastSPID;
                    }
                }
            }

            if (string.IsNullOrEmpty(this.PasswordBoxLoginPassword.Password))
            {
                this.PasswordBoxLoginPassword.Visibility = Visibility.Collapsed;
                this.TxtPasswordBoxLoginPassword.Visibility = Visibility.Visible;
                this.TxtPasswordBoxLoginPassword.Text = App.GetAppInstance().AppResLoader.GetString("TextYourPassword");
                this.TxtPasswordBoxLoginPassword.Foreground = new SolidColorBrush(Colors.Gray);
            }
            else
            {
                this.PasswordBoxLoginPassword.Visibility = Visibility.Visible;
                this.TxtPasswordBoxLoginPassword.Visibility = Visibility.Collapsed;
            }

            
            if (IsSnapped)
            {
                Grid.SetRow(PanelLoginButton, 0);
                Grid.SetRow(ImageLoginError, 1);
                Grid.SetRow(TextBlockLoginMsg, 2);


                Grid.SetRow(PanelSendButton, 0);
                Grid.SetRow(ImageForgetPwdError, 1);
                Grid.SetRow(TextBlockForgetPwdMsg, 2);

                Grid.SetRow(PanelCreateAccountError, 2);
                Grid.SetRow(PanelCreateAccountButton, 0);

            }
            else
            {
                Grid.SetRow(ImageLoginError, 0);
                Grid.SetRow(TextBlockLoginMsg, 1);
                Grid.SetRow(PanelLoginButton, 2);

                Grid.SetRow(ImageForgetPwdError, 0);
                Grid.SetRow(TextBlockForgetPwdMsg, 1);
                Grid.SetRow(PanelSendButton, 2);

                Grid.SetRow(PanelCreateAccountError, 0);
                Grid.SetRow(PanelCreateAccountButton, 2);
            }



        }
        
        /// <summary>
        /// SettingsCharm subitem
        /// </summary>
        void onCommandsRequested(SettingsPane settingsPane, SettingsPaneCommandsRequestedEventArgs eventArgs)
        {
            // Create an about command
            var about = new SettingsCommand("About", App.GetResString("SETTINGS_ABOUT"), ShowAboutSettingsPopup);
            // Add the command to the settings flyout
            eventArgs.Request.ApplicationCommands.Add(about);

            var privacyPolicy = new SettingsCommand("Privacy Policy", App.GetResString("SETTINGS_PRIVACY_POLICY"), x =>
            {
                Windows.System.Launcher.LaunchUriAsync(new Uri( "http://www.vendor.example/privacy"));
            });
            // Add the command to the settings flyout
            eventArgs.Request.ApplicationCommands.Add(privacyPolicy);
        }
        
        private void OnPopupClosed(object sender, object e)
        {
            // Remove the handler for the Window's Activated event.
            Window.Current.Activated -= OnWindowActivated;
        }

        private void OnWindowActivated(object sender, WindowActivatedEventArgs e)
        {
            if (e.WindowActivationState == CoreWindowActivationState.Deactivated)
            {
                Window.Current.Activated += OnWindowActivated;
            }
        }

#if LEFT_OUT
        private async void OnWindowSizeChanged(Object sender, Windows.UI.Core.WindowSizeChangedEventArgs args)
        {
            bool bIsPortraint = false;

            Windows.Graphics.Display.DisplayInformation dis = Windows.Graphics.Display.DisplayInformation.GetForCurrentView();

            if (IsSnapped == false)
                App.GetAppInstance().ClearFlyoutMessage();

            if (dis.CurrentOrientation == Windows.Graphics.Display.DisplayOrientations.Portrait)
            {
                bIsPortraint = true;
            }
            else
            {
                bIsPortraint = false;
            }

            App.OnWindowSizeChanged(bIsPortraint);

            InitLayout(StaLib.K_WINDOWSIZE_WIDTH_LANDSCAPE, nHeight: StaLib.K_WINDOWSIZE_HEIGHT_LANDSCAPE);
            if (IsSnapped)
            {
                this.CheckBoxStayLogin.IsEnabled = true;
                if ((this.TxtBoxLoginEmail.Text == "example@example.com") ||
                     (string.IsNullOrEmpty(this.TxtBoxLoginEmail.Text)))
                {
                    this.TextPasswordBoxCreateConfirmPassword.Visibility = Visibility.Collapsed;
                    this.LinkST2.Visibility = Visibility.Visible;
                }
                else
                {
                    this.TextPasswordBoxCreateConfirmPassword.Visibility = Visibility.Collapsed;
                    this.LinkST2.Visibility = Visibility.Collapsed;
                    
                }
                this.TextBlockPageArea.Visibility = Visibility.Collapsed;
                this.TextBlockDot1.Visibility = Visibility.Collapsed;
                this.TextBlockDot2.Visibility = Visibility.Collapsed;
                this.TextBlockDot3.Visibility = Visibility.Collapsed;
                this.TextBlockDot4.Visibility = Visibility.Collapsed;




                this.m_SlidePos[0] = 0;
                this.m_SlidePos[1] = StaLib.K_WINDOWSIZE_WIDTH_LANDSCAPE;
                this.m_SlidePos[2] = this.m_SlidePos[1] + StaLib.K_WINDOWSIZE_WIDTH_LANDSCAPE;
                this.m_SlidePos[3] = this.m_SlidePos[2] + StaLib.K_WINDOWSIZE_WIDTH_LANDSCAPE;

                if (App.IsSupportModeP)
                {
                    this.m_SlidePos[4] = this.m_SlidePos[3] + StaLib.K_WINDOWSIZE_WIDTH_LANDSCAPE;
                }

                m_bDisablePageScroll = true;
                this.GridBottomLoginSTB.Visibility = Visibility.Collapsed;


                TextBlockLoginMsgBottomLine.Background = new SolidColorBrush(ColorHelper.GetColorByHtmlCode(0xdbdbdb));
            }
            else
            {
                TranslateYOpen.To = 0;
                TranslateOpen.To = 0;


                this.TextPasswordBoxCreateConfirmPassword.Visibility = Visibility.Visible;
                this.LinkST2.Visibility = Visibility.Visible;
                this.TextBlockPageArea.Visibility = Visibility.Visible;
                this.TextBlockDot1.Visibility = Visibility.Visible;
                this.TextBlockDot2.Visibility = Visibility.Visible;
                this.TextBlockDot3.Visibility = Visibility.Visible;
                this.TextBlockDot4.Visibility = Visibility.Visible;

                this.LinkST2.Margin = new Thickness(0, 4, 0, 0);
                this.CheckBoxStayLogin.IsEnabled = true;

                if(TwoLayerViewRef!= null)
                { 
                    if(TwoLayerViewRef.TargetedViewMode == TwoLayerFlipView.ViewMode.FLIPVIEW)
                    {
                        if ((this.TxtBoxLoginEmail.Text == "example@example.com") ||
                            (string.IsNullOrEmpty(this.TxtBoxLoginEmail.Text)))
                        {
                            this.TextPasswordBoxCreateConfirmPassword.Visibility = Visibility.Collapsed;
                            this.LinkST2.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            this.TextPasswordBoxCreateConfirmPassword.Visibility = Visibility.Collapsed;
                            this.LinkST2.Visibility = Visibility.Collapsed;
                            
                        }
                    }
                }

                this.m_SlidePos[0] = 0;
                this.m_SlidePos[1] = StaLib.K_WINDOWSIZE_WIDTH_LANDSCAPE - ((StaLib.K_WINDOWSIZE_WIDTH_LANDSCAPE - 910) / 2);
                this.m_SlidePos[2] = this.m_SlidePos[1] + 910;
                this.m_SlidePos[3] = this.m_SlidePos[2] + 910;

                if (App.IsSupportModeP)
                {
                    this.m_SlidePos[4] = this.m_SlidePos[3] + 910;
                }
                else
                {
                    TextBlockLoginMsgBottomLine.Background = new SolidColorBrush(Colors.Transparent);
                    this.GridBottomLoginSTB.Visibility = Visibility.Visible;
                }


                m_bDisablePageScroll = false;


            }
        }
#endif


#if LEFT_OUT
        protected override async void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            DataTransferManager dataTransfer = DataTransferManager.GetForCurrentView();
            dataTransfer.DataRequested += DataRequested;

            App.GetAppInstance().AppNames.Clear();
            Log.fileForSwiching("111", "sss");
            App.GetAppInstance().LastErrorWhenResuming = App.ErrorConnectingWhenResuming._eNO_ERROR;



            this.TextBlockLoginMsg.Text = App.GetResString("LOGIN");

            if(string.IsNullOrEmpty(this.PasswordBoxLoginPassword.Password) == false)
            {
                if(this.TwoLayerViewRef != null)
                {
                    this.PanelLoginButton.IsEnabled = true;
                }
                else
                {
                    AdjustLoginButtonStatue(this.TxtBoxLoginEmail,
                                            null,
                                            this.PanelLoginButton,
                                            this.PasswordBoxLoginPassword);
                }
            }
        }

        protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            
            if (App.m_targetConnectingDesktopInfo == null)
            {
                this.PasswordBoxLoginPassword.Password = "";
            }

            DataTransferManager dataTransfer = DataTransferManager.GetForCurrentView();
            dataTransfer.DataRequested -= DataRequested;

            SettingsPane.GetForCurrentView().CommandsRequested -= onCommandsRequested;

            if (m_InputPane != null)
            {
                m_InputPane.Showing -= OnKeyboardShowing;
                m_InputPane.Hiding -= OnKeyboardHiding;
                m_InputPane = null;
            }
            base.OnNavigatingFrom(e);
        }
#endif

#if LEFT_OUT
        private async Task TransitionFlipView(StackPanel flipView, TimeSpan duration, int TargetIndex, int Direction)
        {
            if (Direction == DIRECTION_INDEX)
            {
                if (TargetIndex > m_CurIndex)
                    Direction = DIRECTION_RIGHT;
                else
                    Direction = DIRECTION_LEFT;
            }


            // Force the conponent position.
            int nPagePos = convertCurIdxToPagePos(m_CurIndex);
            this.ScrollViewerMain.ChangeView(this.m_SlidePos[nPagePos] - 1, null, null);
            ScrollView_ManipulationCompleted(null, null);

            double changeOffset = this.m_SlidePos[convertCurIdxToPagePos(TargetIndex)];
            await SlideFlipView(flipView, duration, changeOffset);

            m_CurIndex = TargetIndex;
            return;
        }

        private async Task SlideFlipView(StackPanel flipView, TimeSpan duration, double fOffset)
        {
            ((Panel)flipView).InvalidateArrange();

            // Trigger animation
            
            this.ScrollViewerMain.ChangeView(fOffset, null, null);

            // Waits async for the storyboard to complete. 
            await LoginCommon.BeginStoryboardAsync(m_TransistionStoryboard);

            this.ScrollViewerMain.ChangeView(fOffset, null, null);

        }
        public static async Task BeginStoryboardAsync(Storyboard storyboard)
        {
            
            TaskCompletionSource<object> taskCompletionSource = new TaskCompletionSource<object>();
            System.EventHandler<object> eventHandler = (object s, object e) =>
                taskCompletionSource.TrySetResult(null);
            storyboard.Completed += eventHandler;
            storyboard.Begin();

           // We wait until this task completes.
            await taskCompletionSource.Task;
        }
#endif

        private void InitManipulationTransforms()
        {
            this.m_TransformGroup = new TransformGroup();

            m_CompositeTransform = new CompositeTransform();
            m_TransformGroup.Children.Add(m_CompositeTransform);

        }

        private void ScrollView_ManipulationStarting(object sender, ManipulationStartingRoutedEventArgs e)
        {
            m_bForceManipulationsToEnd = false;

            e.Handled = true; // Prevents from "scroll chaining" to the parent scroll viewer
        }

        private void ScrollView_ManipulationStarted(object sender, ManipulationStartedRoutedEventArgs e)
        {

            e.Handled = true; // Prevents from "scroll chaining" to the parent scroll viewer

        }

        private async void ScrollView_ManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
        {
            if (this.m_bForceManipulationsToEnd)
            {
                e.Complete();
                return;
            }
            if ((this.m_CompositeTransform.TranslateX < 0) ||
                    ((this.m_CompositeTransform.TranslateX > 0 && (true == this.m_bDisablePageScroll))))
            {
                this.MyFlipView.CacheMode = null;
                var matrixTransform = new Windows.UI.Xaml.Media.MatrixTransform();

                matrixTransform.Matrix = new Windows.UI.Xaml.Media.Matrix(1, 0, 0, 1, 0, 0);

                this.MyFlipView.RenderTransform = matrixTransform;
                e.Complete();


                this.MyFlipView.CacheMode = new BitmapCache();
            }
            else
            {
                if (e.Delta.Translation.X != 0)
                {
                    if (e.Delta.Translation.Y == 0)
                        e.Handled = true;
                }
            }
        }
        private async void OnManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
        {
            // Once forced to end, every delta completes the gesture at once, so no further
            // movement reaches the transform.
            if (this.m_bForceManipulationsToEnd)
            {
                e.Complete();
                return;
            }

            // Panning is blocked while snapped or while a popup has disabled scrolling; the event
            // is still marked handled.
            if (this.m_bDisablePageScroll || this.IsSnapped) { e.Handled = true; return; }

            this.m_fAccumTransitionX += e.Delta.Translation.X;
            // The transform follows the finger before the boundary checks, so the panel still
            // shows the drag at either end even though no flip is started.
            this.m_CompositeTransform.TranslateX = (this.m_fAccumTransitionX);

            //we are at the left boundary
            if (this.m_CurIndex <= 1 && this.m_fAccumTransitionX > 0) { e.Handled = true; return; }

            //we are at the right boundary
            if (this.m_CurIndex >= this.PAGE_IDX_FORGOT_PWD && this.m_fAccumTransitionX < 0) { e.Handled = true; return; }

            // Nudges the flip view by this delta only; the move to a page is decided in
            // ScrollView_ManipulationCompleted.
            await TransitionFlipViewManipulationDelta(this.MyFlipView, TimeSpan.FromSeconds(0.05), e.Delta.Translation.X);

            e.Handled = true;
        }
#if LEFT_OUT
        private async void ScrollView_ManipulationCompleted(object sender, ManipulationCompletedRoutedEventArgs e)
        {
            long fDestinationOffset = FindDestinationOffset();

            this.ScrollViewerMain.ChangeView(fDestinationOffset, null, null);


            this.m_CurIndex = this.convertPosToCurIdx((int)fDestinationOffset);
            if (e != null)
                e.Handled = true;
            await LoginCommon.BeginStoryboardAsync(m_TransistionStoryboard);

            this.m_bForceManipulationsToEnd = false;

            this.UpdatePageAreaByCurIndex(m_CurIndex);
        }
#endif
        private async void ScrollView_ManipulationCompleted(object sender, ManipulationCompletedRoutedEventArgs e)
        {
            if (m_bDisablePageScroll || this.IsSnapped) return;

            // A release more than 100 pixels left of the start moves forward one panel; more than
            // 100 right moves back one; anything smaller snaps back to the current panel.
            if (this.m_CompositeTransform.TranslateX < -100)
            {
                this.LeavePage(this.m_CurIndex);
                // The index is clamped, so at the last panel the same page is left and then
                // entered again.
                if (this.m_CurIndex < (PAGE_COUNT - 1))
                    this.m_CurIndex++;
                await TransitionFlipView(this.MyFlipView, TimeSpan.FromSeconds(0.5), this.m_CurIndex, this.DIRECTION_INDEX);
                this.EnterPage(this.m_CurIndex);
            }
            else if (this.m_CompositeTransform.TranslateX > 100)
            {
                this.LeavePage(this.m_CurIndex);
                // Index 1 is the lowest panel reached by swiping, matching the left boundary in
                // OnManipulationDelta.
                if (this.m_CurIndex > 1)
                    this.m_CurIndex--;
                await TransitionFlipView(this.MyFlipView, TimeSpan.FromSeconds(0.5), this.m_CurIndex, this.DIRECTION_INDEX);
                this.EnterPage(this.m_CurIndex);
            }
            else
            {
                await TransitionFlipView(this.MyFlipView, TimeSpan.FromSeconds(0.5), this.m_CurIndex, this.DIRECTION_INDEX);
            }

            e.Handled = true;
            // The accumulated offset is cleared only after the transition has finished, ready for
            // the next gesture.
            this.m_fAccumTransitionX = 0;
        }

        private void ScrollView_ManipulationInertiaStarting(object sender, ManipulationInertiaStartingRoutedEventArgs e)
        {
            e.Handled = true; // Prevents from "scroll chaining" to the parent scroll viewer
        }
        void OnKeyboardShowing(InputPane sender, InputPaneVisibilityEventArgs args)
        {
            if (!IsSnapped)
            {
                TranslateYOpen.To = -220;
            }
            else
            {
                TranslateYOpen.To = -150;
            }

            KeyboardShowing.Begin();
        }

        void OnKeyboardHiding(InputPane sender, InputPaneVisibilityEventArgs args)
        {
            KeyboardHiding.Begin();
        }

    }
}
