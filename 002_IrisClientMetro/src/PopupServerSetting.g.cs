namespace IrisClientMetro
{
    partial class PopupServerSetting : global::Windows.UI.Xaml.Controls.UserControl, global::Windows.UI.Xaml.Markup.IComponentConnector
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Media.Animation.Storyboard MovingPopup;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Media.Animation.LinearDoubleKeyFrame MovingPopupLinear;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Media.Animation.Storyboard MovingPopupBack;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid LayoutRoot;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid borderLayoutRoot;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock tbServerNameTitle;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.ComboBox cbResolution;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.StackPanel PanelWakeUp;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock tbIPTitle;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBox TxtIP;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBox TxtPort;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock TextPortMsg;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock Text_WOL_Title;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock Text_WOL_Discription;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button Button_WOL;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.ProgressRing progressRing_WOL;
        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///src/PopupServerSetting.xaml"), global::Windows.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);

            MovingPopup = (global::Windows.UI.Xaml.Media.Animation.Storyboard)this.FindName("MovingPopup");
            MovingPopupLinear = (global::Windows.UI.Xaml.Media.Animation.LinearDoubleKeyFrame)this.FindName("MovingPopupLinear");
            MovingPopupBack = (global::Windows.UI.Xaml.Media.Animation.Storyboard)this.FindName("MovingPopupBack");
            LayoutRoot = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("LayoutRoot");
            borderLayoutRoot = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("borderLayoutRoot");
            tbServerNameTitle = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("tbServerNameTitle");
            cbResolution = (global::Windows.UI.Xaml.Controls.ComboBox)this.FindName("cbResolution");
            PanelWakeUp = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("PanelWakeUp");
            tbIPTitle = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("tbIPTitle");
            TxtIP = (global::Windows.UI.Xaml.Controls.TextBox)this.FindName("TxtIP");
            TxtPort = (global::Windows.UI.Xaml.Controls.TextBox)this.FindName("TxtPort");
            TextPortMsg = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("TextPortMsg");
            Text_WOL_Title = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("Text_WOL_Title");
            Text_WOL_Discription = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("Text_WOL_Discription");
            Button_WOL = (global::Windows.UI.Xaml.Controls.Button)this.FindName("Button_WOL");
            progressRing_WOL = (global::Windows.UI.Xaml.Controls.ProgressRing)this.FindName("progressRing_WOL");
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        public void Connect(int connectionId, object target)
        {
            switch(connectionId)
            {
            case 1:
                {
                    global::Windows.UI.Xaml.UIElement element1 = (global::Windows.UI.Xaml.UIElement)target;
                    element1.KeyUp += this.LayoutRoot_KeyUp;
                }
                break;
            case 2:
                {
                    global::Windows.UI.Xaml.Controls.TextBox element2 = (global::Windows.UI.Xaml.Controls.TextBox)target;
                    element2.KeyUp += this.OnTxtKeyUp;
                    element2.GotFocus += this.TxtIP_GotFocused;
                    element2.LostFocus += this.TxtIP_LostFocused;
                }
                break;
            case 3:
                {
                    global::Windows.UI.Xaml.Controls.TextBox element3 = (global::Windows.UI.Xaml.Controls.TextBox)target;
                    element3.KeyUp += this.OnTxtKeyUp;
                    element3.TextChanged += this.txtbox_textPortchanged;
                }
                break;
            case 4:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element4 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element4.Click += this.OnBtnClearOSCClick;
                }
                break;
            case 5:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element5 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element5.Click += this.BottonWOL_Click;
                }
                break;
            default:
                break;
            }
            this._contentLoaded = true;
        }
    }
}
