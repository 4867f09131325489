#pragma warning disable 1591

namespace IrisClientMetro
{
    partial class PageConnecting : global::Windows.UI.Xaml.Controls.Page, global::Windows.UI.Xaml.Markup.IComponentConnector
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock TextServerName;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.ProgressRing RingConnecting;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock TextStatus;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.StackPanel PanelSecurityCode;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.PasswordBox PwdSecurityCode;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.StackPanel PanelOSAccount;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBox TextDomain;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBox TextUserName;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.PasswordBox PwdOSPassword;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.PasswordBox PwdPersonalCode;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button BtnConnect;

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
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///src/PageConnecting.xaml"), global::Windows.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);

            TextServerName = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("TextServerName");
            RingConnecting = (global::Windows.UI.Xaml.Controls.ProgressRing)this.FindName("RingConnecting");
            TextStatus = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("TextStatus");
            PanelSecurityCode = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("PanelSecurityCode");
            PwdSecurityCode = (global::Windows.UI.Xaml.Controls.PasswordBox)this.FindName("PwdSecurityCode");
            PanelOSAccount = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("PanelOSAccount");
            TextDomain = (global::Windows.UI.Xaml.Controls.TextBox)this.FindName("TextDomain");
            TextUserName = (global::Windows.UI.Xaml.Controls.TextBox)this.FindName("TextUserName");
            PwdOSPassword = (global::Windows.UI.Xaml.Controls.PasswordBox)this.FindName("PwdOSPassword");
            PwdPersonalCode = (global::Windows.UI.Xaml.Controls.PasswordBox)this.FindName("PwdPersonalCode");
            BtnConnect = (global::Windows.UI.Xaml.Controls.Button)this.FindName("BtnConnect");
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
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element1 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element1.Click += this.BtnConnect_Click;
                }
                break;
            case 2:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element2 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element2.Click += this.BtnCancel_Click;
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
