namespace IrisClientMetro
{
    public sealed partial class PageLogin : global::IrisClientMetro.Common.LayoutAwarePage, global::Windows.UI.Xaml.Markup.IComponentConnector
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid GridMain;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid GridSplashScreen;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid GridProductImprovement;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid GridPopupSendPassword;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid Grid2StepVerification;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid GridPopupAccountCreated;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid GridInstallStreamer;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid GridPopupTOS;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid GridSnappedBlock;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Media.ImageBrush ImageOOBEBG;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.ScrollViewer ScrollViewerMain;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.StackPanel MyFlipView;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.ContentControl SubpageEmpty;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.ContentControl SubpageST2;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.ContentControl SubpageCreateAccount;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.ContentControl SubpageLogin;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.ContentControl SubpageForgotPassword;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid PanelEmpty;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid PanelST2;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid PanelCreateAccount;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid PanelLogin;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid PanelForgotPassword;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid GridBottomLoginSTB;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.StackPanel PanelLoginButton;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.StackPanel PanelSendButton;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.StackPanel PanelCreateAccountError;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.StackPanel PanelCreateAccountButton;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock TextWelcome;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock TextWelcome2;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock TextSTBSignUp;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock TextBlockLoginMsg;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock TextBlockForgetPwdMsg;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock TextBlockCreateAccountMsg;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock TextBlockEmailCreateMsg;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock TextBlockEmailConfirmMsg;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock TextBlockPasswordCreateMsg;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock TextBlockPasswordConfirmMsg;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock TextSendPasswordResultTitle;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock TextSendPasswordResultDesc;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock Txt2SVErrMsg;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.HyperlinkButton LinkSTB;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button BtnSlideToPageCreateAccount;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button BtnSnapSlideToPageCreateAccount;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button BtnSlideToPageLogin;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button BtnLogin;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button BtnForgotPwdSend;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button BtnCreateAccount;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBox TxtBoxLoginEmail;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBox TxtPasswordBoxLoginPassword;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBox TxtBoxForgotPwdEmail;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBox TxtBoxCreateEmail;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBox TxtBoxCreateConfirmEmail;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBox TextPasswordBoxCreatePassword;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBox TextPasswordBoxCreateConfirmPassword;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBox Txt2SVCode;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.PasswordBox PasswordBoxLoginPassword;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.PasswordBox PasswordBoxCreatePassword;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.PasswordBox PasswordBoxCreateConfirmPassword;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.CheckBox CheckBoxStayLogin;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.CheckBox Check2SVTrust;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.ProgressRing ProgressRingLogin;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.ProgressRing ProgressRingResetPwd;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.ProgressRing ProgressRingCreateAccount;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Image ImageLoginError;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Image ImageForgetPwdError;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Image ImageCreateAccountError;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.RichEditBox RichEditBoxTOS;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Media.Animation.Storyboard KeyboardShowing;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Media.Animation.Storyboard KeyboardHiding;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Media.Animation.DoubleAnimation TranslateYOpen;
        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///src/PageLogin.xaml"), global::Windows.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);

            GridMain = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("GridMain");
            GridSplashScreen = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("GridSplashScreen");
            GridProductImprovement = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("GridProductImprovement");
            GridPopupSendPassword = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("GridPopupSendPassword");
            Grid2StepVerification = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("Grid2StepVerification");
            GridPopupAccountCreated = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("GridPopupAccountCreated");
            GridInstallStreamer = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("GridInstallStreamer");
            GridPopupTOS = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("GridPopupTOS");
            GridSnappedBlock = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("GridSnappedBlock");
            ImageOOBEBG = (global::Windows.UI.Xaml.Media.ImageBrush)this.FindName("ImageOOBEBG");
            ScrollViewerMain = (global::Windows.UI.Xaml.Controls.ScrollViewer)this.FindName("ScrollViewerMain");
            MyFlipView = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("MyFlipView");
            SubpageEmpty = (global::Windows.UI.Xaml.Controls.ContentControl)this.FindName("SubpageEmpty");
            SubpageST2 = (global::Windows.UI.Xaml.Controls.ContentControl)this.FindName("SubpageST2");
            SubpageCreateAccount = (global::Windows.UI.Xaml.Controls.ContentControl)this.FindName("SubpageCreateAccount");
            SubpageLogin = (global::Windows.UI.Xaml.Controls.ContentControl)this.FindName("SubpageLogin");
            SubpageForgotPassword = (global::Windows.UI.Xaml.Controls.ContentControl)this.FindName("SubpageForgotPassword");
            PanelEmpty = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("PanelEmpty");
            PanelST2 = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("PanelST2");
            PanelCreateAccount = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("PanelCreateAccount");
            PanelLogin = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("PanelLogin");
            PanelForgotPassword = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("PanelForgotPassword");
            GridBottomLoginSTB = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("GridBottomLoginSTB");
            PanelLoginButton = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("PanelLoginButton");
            PanelSendButton = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("PanelSendButton");
            PanelCreateAccountError = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("PanelCreateAccountError");
            PanelCreateAccountButton = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("PanelCreateAccountButton");
            TextWelcome = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("TextWelcome");
            TextWelcome2 = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("TextWelcome2");
            TextSTBSignUp = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("TextSTBSignUp");
            TextBlockLoginMsg = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("TextBlockLoginMsg");
            TextBlockForgetPwdMsg = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("TextBlockForgetPwdMsg");
            TextBlockCreateAccountMsg = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("TextBlockCreateAccountMsg");
            TextBlockEmailCreateMsg = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("TextBlockEmailCreateMsg");
            TextBlockEmailConfirmMsg = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("TextBlockEmailConfirmMsg");
            TextBlockPasswordCreateMsg = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("TextBlockPasswordCreateMsg");
            TextBlockPasswordConfirmMsg = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("TextBlockPasswordConfirmMsg");
            TextSendPasswordResultTitle = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("TextSendPasswordResultTitle");
            TextSendPasswordResultDesc = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("TextSendPasswordResultDesc");
            Txt2SVErrMsg = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("Txt2SVErrMsg");
            LinkSTB = (global::Windows.UI.Xaml.Controls.HyperlinkButton)this.FindName("LinkSTB");
            BtnSlideToPageCreateAccount = (global::Windows.UI.Xaml.Controls.Button)this.FindName("BtnSlideToPageCreateAccount");
            BtnSnapSlideToPageCreateAccount = (global::Windows.UI.Xaml.Controls.Button)this.FindName("BtnSnapSlideToPageCreateAccount");
            BtnSlideToPageLogin = (global::Windows.UI.Xaml.Controls.Button)this.FindName("BtnSlideToPageLogin");
            BtnLogin = (global::Windows.UI.Xaml.Controls.Button)this.FindName("BtnLogin");
            BtnForgotPwdSend = (global::Windows.UI.Xaml.Controls.Button)this.FindName("BtnForgotPwdSend");
            BtnCreateAccount = (global::Windows.UI.Xaml.Controls.Button)this.FindName("BtnCreateAccount");
            TxtBoxLoginEmail = (global::Windows.UI.Xaml.Controls.TextBox)this.FindName("TxtBoxLoginEmail");
            TxtPasswordBoxLoginPassword = (global::Windows.UI.Xaml.Controls.TextBox)this.FindName("TxtPasswordBoxLoginPassword");
            TxtBoxForgotPwdEmail = (global::Windows.UI.Xaml.Controls.TextBox)this.FindName("TxtBoxForgotPwdEmail");
            TxtBoxCreateEmail = (global::Windows.UI.Xaml.Controls.TextBox)this.FindName("TxtBoxCreateEmail");
            TxtBoxCreateConfirmEmail = (global::Windows.UI.Xaml.Controls.TextBox)this.FindName("TxtBoxCreateConfirmEmail");
            TextPasswordBoxCreatePassword = (global::Windows.UI.Xaml.Controls.TextBox)this.FindName("TextPasswordBoxCreatePassword");
            TextPasswordBoxCreateConfirmPassword = (global::Windows.UI.Xaml.Controls.TextBox)this.FindName("TextPasswordBoxCreateConfirmPassword");
            Txt2SVCode = (global::Windows.UI.Xaml.Controls.TextBox)this.FindName("Txt2SVCode");
            PasswordBoxLoginPassword = (global::Windows.UI.Xaml.Controls.PasswordBox)this.FindName("PasswordBoxLoginPassword");
            PasswordBoxCreatePassword = (global::Windows.UI.Xaml.Controls.PasswordBox)this.FindName("PasswordBoxCreatePassword");
            PasswordBoxCreateConfirmPassword = (global::Windows.UI.Xaml.Controls.PasswordBox)this.FindName("PasswordBoxCreateConfirmPassword");
            CheckBoxStayLogin = (global::Windows.UI.Xaml.Controls.CheckBox)this.FindName("CheckBoxStayLogin");
            Check2SVTrust = (global::Windows.UI.Xaml.Controls.CheckBox)this.FindName("Check2SVTrust");
            ProgressRingLogin = (global::Windows.UI.Xaml.Controls.ProgressRing)this.FindName("ProgressRingLogin");
            ProgressRingResetPwd = (global::Windows.UI.Xaml.Controls.ProgressRing)this.FindName("ProgressRingResetPwd");
            ProgressRingCreateAccount = (global::Windows.UI.Xaml.Controls.ProgressRing)this.FindName("ProgressRingCreateAccount");
            ImageLoginError = (global::Windows.UI.Xaml.Controls.Image)this.FindName("ImageLoginError");
            ImageForgetPwdError = (global::Windows.UI.Xaml.Controls.Image)this.FindName("ImageForgetPwdError");
            ImageCreateAccountError = (global::Windows.UI.Xaml.Controls.Image)this.FindName("ImageCreateAccountError");
            RichEditBoxTOS = (global::Windows.UI.Xaml.Controls.RichEditBox)this.FindName("RichEditBoxTOS");
            KeyboardShowing = (global::Windows.UI.Xaml.Media.Animation.Storyboard)this.FindName("KeyboardShowing");
            KeyboardHiding = (global::Windows.UI.Xaml.Media.Animation.Storyboard)this.FindName("KeyboardHiding");
            TranslateYOpen = (global::Windows.UI.Xaml.Media.Animation.DoubleAnimation)this.FindName("TranslateYOpen");
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks", " 4.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void Connect(int connectionId, object target)
        {
        switch(connectionId)
            {
            case 1:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element1 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element1).Click += this.BtnProductImproveYes_Click;
                }
                break;
            case 2:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element2 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element2).Click += this.BtnProductImproveNo_Click;
                }
                break;
            case 3:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element3 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element3).Click += this.BtnPopupSendPasswordOK_Click;
                }
                break;
            case 4:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element4 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element4).Click += this.Btn2SVVerify_Click;
                }
                break;
            case 5:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element5 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element5).Click += this.Btn2SVCancel_Click;
                }
                break;
            case 6:
                {
                    global::Windows.UI.Xaml.UIElement element6 = (global::Windows.UI.Xaml.UIElement)(target);
                    ((global::Windows.UI.Xaml.UIElement)element6).KeyUp += this.Txt2SVCode_KeyUp;
                }
                break;
            case 7:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element7 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element7).Click += this.BtnContinue_Click;
                }
                break;
            case 8:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element8 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element8).Click += this.BtnGo_Click;
                }
                break;
            case 9:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element9 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element9).Click += this.BtnAgreeTOS_Click;
                }
                break;
            case 10:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element10 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element10).Click += this.BtnDisagreeTOS_Click;
                }
                break;
            case 11:
                {
                    global::Windows.UI.Xaml.UIElement element11 = (global::Windows.UI.Xaml.UIElement)(target);
                    ((global::Windows.UI.Xaml.UIElement)element11).PointerPressed += this.PanelLogin_PointerPressed;
                }
                break;
            case 12:
                {
                    global::Windows.UI.Xaml.UIElement element12 = (global::Windows.UI.Xaml.UIElement)(target);
                    ((global::Windows.UI.Xaml.UIElement)element12).PointerPressed += this.PanelLogin_PointerPressed;
                }
                break;
            case 13:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element13 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element13).Click += this.BtnForgetPassword_Click;
                }
                break;
            case 14:
                {
                    global::Windows.UI.Xaml.Controls.TextBox element14 = (global::Windows.UI.Xaml.Controls.TextBox)(target);
                    ((global::Windows.UI.Xaml.Controls.TextBox)element14).TextChanged += this.TxtBoxForgotPwdEmail_TextChanged;
                    global::Windows.UI.Xaml.UIElement element14RootVisual = ((global::Windows.UI.Xaml.UIElement)element14);
                    element14RootVisual.GotFocus += this.TxtBoxForgotPwdEmail_TextChanged;
                    element14RootVisual.LostFocus += this.TxtBoxForgotPwdEmail_Unfocus;
                    element14RootVisual.KeyUp += this.TxtBoxForgotPwdEmail_KeyUp;
                }
                break;
            case 15:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element15 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element15).Click += this.BtnBackForgotPwd_Click;
                }
                break;
            case 16:
                {
                    global::Windows.UI.Xaml.UIElement element16 = (global::Windows.UI.Xaml.UIElement)(target);
                    ((global::Windows.UI.Xaml.UIElement)element16).PointerPressed += this.PanelLogin_PointerPressed;
                }
                break;
            case 17:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element17 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element17).Click += this.BtnLogin_Click;
                }
                break;
            case 18:
                {
                    global::Windows.UI.Xaml.Controls.TextBox element18 = (global::Windows.UI.Xaml.Controls.TextBox)(target);
                    global::Windows.UI.Xaml.UIElement element18RootVisual = ((global::Windows.UI.Xaml.UIElement)element18);
                    element18RootVisual.GotFocus += this.TxtBoxLoginEmailFocus;
                    element18RootVisual.LostFocus += this.TxtBoxLoginEmailUnFocus;
                    ((global::Windows.UI.Xaml.Controls.TextBox)element18).TextChanged += this.TxtBoxLoginEmailChanged;
                    element18RootVisual.KeyUp += this.PasswordBoxLoginPassword_KeyUp;
                }
                break;
            case 19:
                {
                    global::Windows.UI.Xaml.UIElement element19 = (global::Windows.UI.Xaml.UIElement)(target);
                    global::Windows.UI.Xaml.UIElement element19RootVisual = ((global::Windows.UI.Xaml.UIElement)element19);
                    element19RootVisual.GotFocus += this.TxtPasswordBoxLoginPasswordFocus;
                    element19RootVisual.LostFocus += this.TxtPasswordBoxLoginPasswordUnfocus;
                }
                break;
            case 20:
                {
                    global::Windows.UI.Xaml.Controls.PasswordBox element20 = (global::Windows.UI.Xaml.Controls.PasswordBox)(target);
                    ((global::Windows.UI.Xaml.Controls.PasswordBox)element20).PasswordChanged += this.PasswordBoxLoginPasswordChanged;
                    global::Windows.UI.Xaml.UIElement element20RootVisual = ((global::Windows.UI.Xaml.UIElement)element20);
                    element20RootVisual.GotFocus += this.PasswordBoxLoginPasswordFocus;
                    element20RootVisual.LostFocus += this.PasswordBoxLoginPasswordUnFocus;
                    element20RootVisual.KeyUp += this.PasswordBoxLoginPassword_KeyUp;
                }
                break;
            case 21:
                {
                    global::Windows.UI.Xaml.UIElement element21 = (global::Windows.UI.Xaml.UIElement)(target);
                    ((global::Windows.UI.Xaml.UIElement)element21).PointerReleased += this.TextBlockForgotPwd_PointerReleased;
                }
                break;
            case 22:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ToggleButton element22 = (global::Windows.UI.Xaml.Controls.Primitives.ToggleButton)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ToggleButton)element22).Unchecked += this.CheckBoxStayLogin_Unchecked;
                }
                break;
            case 23:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element23 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element23).Click += this.BtnBackLogin_Click;
                }
                break;
            case 24:
                {
                    global::Windows.UI.Xaml.UIElement element24 = (global::Windows.UI.Xaml.UIElement)(target);
                    ((global::Windows.UI.Xaml.UIElement)element24).PointerPressed += this.PanelLogin_PointerPressed;
                }
                break;
            case 25:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element25 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element25).Click += this.BtnCreateAccount_Click;
                }
                break;
            case 26:
                {
                    global::Windows.UI.Xaml.Controls.TextBox element26 = (global::Windows.UI.Xaml.Controls.TextBox)(target);
                    ((global::Windows.UI.Xaml.Controls.TextBox)element26).TextChanged += this.TxtBoxCreateEmailChanged;
                    global::Windows.UI.Xaml.UIElement element26RootVisual = ((global::Windows.UI.Xaml.UIElement)element26);
                    element26RootVisual.LostFocus += this.MailBoxUnFocus;
                    element26RootVisual.GotFocus += this.TxtBoxCreateEmail_GotFocus;
                    element26RootVisual.KeyUp += this.TxtBoxCreateEmail_KeyUp;
                }
                break;
            case 27:
                {
                    global::Windows.UI.Xaml.Controls.TextBox element27 = (global::Windows.UI.Xaml.Controls.TextBox)(target);
                    ((global::Windows.UI.Xaml.Controls.TextBox)element27).TextChanged += this.TxtBoxCreateConfirmEmailChanged;
                    global::Windows.UI.Xaml.UIElement element27RootVisual = ((global::Windows.UI.Xaml.UIElement)element27);
                    element27RootVisual.LostFocus += this.ConfirmMailBoxUnFocus;
                    element27RootVisual.GotFocus += this.TxtBoxCreateConfirmEmail_GotFocus;
                }
                break;
            case 28:
                {
                    global::Windows.UI.Xaml.Controls.PasswordBox element28 = (global::Windows.UI.Xaml.Controls.PasswordBox)(target);
                    ((global::Windows.UI.Xaml.Controls.PasswordBox)element28).PasswordChanged += this.PasswordBoxCreatePasswordChanged;
                    global::Windows.UI.Xaml.UIElement element28RootVisual = ((global::Windows.UI.Xaml.UIElement)element28);
                    element28RootVisual.GotFocus += this.PasswordBoxCreatePasswordFocus;
                    element28RootVisual.LostFocus += this.PasswordBoxCreatePasswordUnFocus;
                    element28RootVisual.KeyUp += this.TxtBoxCreateEmail_KeyUp;
                }
                break;
            case 29:
                {
                    global::Windows.UI.Xaml.UIElement element29 = (global::Windows.UI.Xaml.UIElement)(target);
                    ((global::Windows.UI.Xaml.UIElement)element29).GotFocus += this.TextPasswordBoxCreatePasswordFocus;
                }
                break;
            case 30:
                {
                    global::Windows.UI.Xaml.Controls.PasswordBox element30 = (global::Windows.UI.Xaml.Controls.PasswordBox)(target);
                    ((global::Windows.UI.Xaml.Controls.PasswordBox)element30).PasswordChanged += this.PasswordBoxCreateConfirmPasswordChanged;
                    global::Windows.UI.Xaml.UIElement element30RootVisual = ((global::Windows.UI.Xaml.UIElement)element30);
                    element30RootVisual.KeyUp += this.TxtBoxCreateEmail_KeyUp;
                    element30RootVisual.GotFocus += this.PasswordBoxCreateConfirmPasswordFocus;
                    element30RootVisual.LostFocus += this.PasswordBoxCreateConfirmPasswordUnFocus;
                }
                break;
            case 31:
                {
                    global::Windows.UI.Xaml.UIElement element31 = (global::Windows.UI.Xaml.UIElement)(target);
                    ((global::Windows.UI.Xaml.UIElement)element31).GotFocus += this.TextPasswordBoxCreateConfirmPasswordFocus;
                }
                break;
            case 32:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element32 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element32).Click += this.BtnBackCreateAccount_Click;
                }
                break;
            case 33:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element33 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element33).Click += this.BtnQuickLogin_Click;
                }
                break;
            case 34:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element34 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element34).Click += this.BtnSlideToPageCreateAccount_Click;
                }
                break;
            case 35:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element35 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element35).Click += this.BtnSlideToPageLogin_Click;
                }
                break;
            case 36:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element36 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element36).Click += this.BtnSlideToPageCreateAccount_Click;
                }
                break;
            case 37:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element37 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)(target);
                    ((global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)element37).Click += this.BtnSlideToPageLogin_Click;
                }
                break;
            default:
                break;
            }
            this._contentLoaded = true;
        }
    }
}
