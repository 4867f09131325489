/*
 * Binds the account settings control to its markup. InitializeComponent loads the page resource
 * once and then looks up every named element with FindName, storing each in a private field.
 * Connect is called by the XAML loader with one numeric id per element that declares an event, and
 * it attaches the matching handler defined in the other part of this class. The fields stay null
 * until InitializeComponent has run, so the constructor must call it before touching any control.
 * Warning 1591, missing XML doc comments, is silenced for the whole file and restored at its end.
 */
#pragma warning disable 1591

namespace IrisClientMetro
{
    partial class AccountSetting : global::Windows.UI.Xaml.Controls.UserControl, global::Windows.UI.Xaml.Markup.IComponentConnector
    {
        
        /// <summary>
        /// GridAccountMain Name Field
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid GridAccountMain;
        
        /// <summary>
        /// PanelAccountMain Name Field
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.StackPanel PanelAccountMain;
        
        /// <summary>
        /// PanelTeamList Name Field
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.StackPanel PanelTeamList;
        
        /// <summary>
        /// PanelMoreInfo Name Field
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.StackPanel PanelMoreInfo;
        
        /// <summary>
        /// ProgBarTeamInfo Name Field
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.ProgressBar ProgBarTeamInfo;
        
        /// <summary>
        /// TextEmailField Name Field
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBox TextEmailField;
        
        /// <summary>
        /// PasswordField Name Field
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.PasswordBox PasswordField;
        
        /// <summary>
        /// LoginAndLogoutButton Name Field
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button LoginAndLogoutButton;
        
        /// <summary>
        /// PanelAAP Name Field
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.StackPanel PanelAAP;
        
        /// <summary>
        /// PanelSTB Name Field
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.StackPanel PanelSTB;
        
        /// <summary>
        /// TextSTBStatus Name Field
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock TextSTBStatus;
        
        /// <summary>
        /// TextSTBDetails Name Field
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock TextSTBDetails;
        
        /// <summary>
        /// TxtAAPInfo Name Field
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock TxtAAPInfo;
        
        /// <summary>
        /// TextManageSubscription Name Field
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock TextManageSubscription;
        
        /// <summary>
        /// BtnBuyAAP30 Name Field
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button BtnBuyAAP30;
        
        /// <summary>
        /// LinkManageSubscription Name Field
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Documents.Hyperlink LinkManageSubscription;
        
        /// <summary>
        /// Guards against loading the markup twice. InitializeComponent sets it before
        /// LoadComponent, so a repeated call returns at once instead of reparsing the page and
        /// reassigning every field.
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
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///src/AccountSetting.xaml"), global::Windows.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
 
            GridAccountMain = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("GridAccountMain");
            PanelAccountMain = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("PanelAccountMain");
            PanelTeamList = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("PanelTeamList");
            PanelMoreInfo = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("PanelMoreInfo");
            ProgBarTeamInfo = (global::Windows.UI.Xaml.Controls.ProgressBar)this.FindName("ProgBarTeamInfo");
            TextEmailField = (global::Windows.UI.Xaml.Controls.TextBox)this.FindName("TextEmailField");
            PasswordField = (global::Windows.UI.Xaml.Controls.PasswordBox)this.FindName("PasswordField");
            LoginAndLogoutButton = (global::Windows.UI.Xaml.Controls.Button)this.FindName("LoginAndLogoutButton");
            PanelAAP = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("PanelAAP");
            PanelSTB = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("PanelSTB");
            TextSTBStatus = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("TextSTBStatus");
            TextSTBDetails = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("TextSTBDetails");
            TxtAAPInfo = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("TxtAAPInfo");
            TextManageSubscription = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("TextManageSubscription");
            BtnBuyAAP30 = (global::Windows.UI.Xaml.Controls.Button)this.FindName("BtnBuyAAP30");
            LinkManageSubscription = (global::Windows.UI.Xaml.Documents.Hyperlink)this.FindName("LinkManageSubscription");
        }
        /// <summary>
        /// Connect()
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        public void Connect(int connectionId, object target)
        {
            // Each id stands for one event attribute in the markup. Ids 1 and 3 attach
            // pointer-release handlers and only need a UIElement. Ids 2, 4 and 5 attach Click and
            // need a ButtonBase. A target of another type makes the cast throw
            // InvalidCastException.
            switch(connectionId)
            {
            // Pointer release here opens the subscription web page through
            // TextMoreInfo_PointerReleased.
            case 1: 
                {
                     global::Windows.UI.Xaml.UIElement element1 = (global::Windows.UI.Xaml.UIElement) target;
                      element1.PointerReleased += this.TextMoreInfo_PointerReleased;;
                }
                break;
            // This Click logs out: it clears the saved password, saves settings and returns to the
            // login page.
            case 2: 
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element2 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element2.Click += this.ButtonLogout_clicked;
                }
                break;
            // Pointer release here requests team info and switches the control to the team list
            // view.
            case 3: 
                {
                    global::Windows.UI.Xaml.UIElement element3 = (global::Windows.UI.Xaml.UIElement) target;
                    element3.PointerReleased += this.TextSTBDetails_PointerReleased;
                }
                break;
            // This Click hands the purchase flow to the server list page.
            case 4: 
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element4 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element4.Click += this.BtnBuyAAP30_Click;
                }
                break;
            // This Click steps back, either from the team view to the main view or out of the
            // popup to the settings pane.
            case 5: 
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element5 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element5.Click += this.MySettingsBackClicked;;
                }
                break;
            // Ids with no event attribute fall through here and attach nothing.
            default:
                break;
            }
            // Marks the content as loaded, so a later InitializeComponent call returns without
            // reloading the markup.
            this._contentLoaded = true;
        }
    }
}


#pragma warning restore 1591
