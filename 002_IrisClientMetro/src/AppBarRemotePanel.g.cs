#pragma warning disable 1591

namespace IrisClientMetro
{
    partial class AppBarRemotePanel : global::Windows.UI.Xaml.Controls.Page, global::Windows.UI.Xaml.Markup.IComponentConnector
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.ScrollViewer RightAppButtons_ScrollViewer;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Image AppBarSeparatorWin8;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button TrackPadSwitch;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock textBlock_trackpad_Name;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button BtnSharpSmooth;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock textBlock_SharpSmooth_Name;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button BtnWin8Charm;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock textBlock_Win8Charm_Name;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button BtnWin8AppBar;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock textBlock_Win8AppBar_Name;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button BtnWin8Start;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock textBlock_Win8Start_Name;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button BtnWin8NavBar;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock textBlock_Win8NavBar_Name;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button BtnWin8SnappedView;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock textBlock_Win8SnappedView_Name;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button BtnDisconnect;

        /// <summary>
        /// Set once content is loaded so InitializeComponent never loads the XAML or looks up the
        /// named fields a second time.
        /// </summary>
        private bool _contentLoaded;

        /// <summary>
        /// InitializeComponent()
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///src/AppBarRemotePanel.xaml"), global::Windows.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);

            RightAppButtons_ScrollViewer = (global::Windows.UI.Xaml.Controls.ScrollViewer)this.FindName("RightAppButtons_ScrollViewer");
            AppBarSeparatorWin8 = (global::Windows.UI.Xaml.Controls.Image)this.FindName("AppBarSeparatorWin8");
            TrackPadSwitch = (global::Windows.UI.Xaml.Controls.Button)this.FindName("TrackPadSwitch");
            textBlock_trackpad_Name = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("textBlock_trackpad_Name");
            BtnSharpSmooth = (global::Windows.UI.Xaml.Controls.Button)this.FindName("BtnSharpSmooth");
            textBlock_SharpSmooth_Name = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("textBlock_SharpSmooth_Name");
            BtnWin8Charm = (global::Windows.UI.Xaml.Controls.Button)this.FindName("BtnWin8Charm");
            textBlock_Win8Charm_Name = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("textBlock_Win8Charm_Name");
            BtnWin8AppBar = (global::Windows.UI.Xaml.Controls.Button)this.FindName("BtnWin8AppBar");
            textBlock_Win8AppBar_Name = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("textBlock_Win8AppBar_Name");
            BtnWin8Start = (global::Windows.UI.Xaml.Controls.Button)this.FindName("BtnWin8Start");
            textBlock_Win8Start_Name = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("textBlock_Win8Start_Name");
            BtnWin8NavBar = (global::Windows.UI.Xaml.Controls.Button)this.FindName("BtnWin8NavBar");
            textBlock_Win8NavBar_Name = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("textBlock_Win8NavBar_Name");
            BtnWin8SnappedView = (global::Windows.UI.Xaml.Controls.Button)this.FindName("BtnWin8SnappedView");
            textBlock_Win8SnappedView_Name = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("textBlock_Win8SnappedView_Name");
            BtnDisconnect = (global::Windows.UI.Xaml.Controls.Button)this.FindName("BtnDisconnect");
        }

        /// <summary>
        /// Connect()
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        public void Connect(int connectionId, object target)
        {
            switch(connectionId)
            {
            case 1:
                {
                    global::Windows.UI.Xaml.FrameworkElement element1 = (global::Windows.UI.Xaml.FrameworkElement)target;
                    element1.Loaded += this.RightAppButtons_ScrollViewer_Loaded;
                }
                break;
            case 2:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element2 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element2.Click += this.BtnShowKeyboard_Click;
                }
                break;
            case 3:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element3 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element3.Click += this.TrackPad_Click;
                }
                break;
            case 4:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element4 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element4.Click += this.BtnScrollBar_Click;
                }
                break;
            case 5:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element5 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element5.Click += this.BtnSmooth_Click;
                }
                break;
            case 6:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element6 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element6.Click += this.BtnSwitchDisplay_Click;
                }
                break;
            case 7:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element7 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element7.Click += this.ArrowKeySwitch_Click;
                }
                break;
            case 8:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element8 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element8.Click += this.BtnSharpSmooth_Click;
                }
                break;
            case 9:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element9 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element9.Click += this.BtnInvokeWin8Charm_Click;
                }
                break;
            case 10:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element10 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element10.Click += this.BtnInvokeWin8AppBar_Click;
                }
                break;
            case 11:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element11 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element11.Click += this.BtnInvokeWin8Start_Click;
                }
                break;
            case 12:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element12 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element12.Click += this.BtnInvokeWin8NavBar_Click;
                }
                break;
            case 13:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element13 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element13.Click += this.BtnInvokeWin8SnappedView_Click;
                }
                break;
            case 14:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element14 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element14.Click += this.BtnDisconnect_Click;
                }
                break;
            default:
                break;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
