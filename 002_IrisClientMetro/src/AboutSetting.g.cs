namespace IrisClientMetro
{
    partial class AboutSetting : global::Windows.UI.Xaml.Controls.UserControl, global::Windows.UI.Xaml.Markup.IComponentConnector
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid GridAboutMain;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock versionNumber;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock LinkHelpPersonal;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock LinkHelpBusiness;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.StackPanel PanelAAP;
        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///src/AboutSetting.xaml"), global::Windows.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);

            GridAboutMain = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("GridAboutMain");
            versionNumber = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("versionNumber");
            LinkHelpPersonal = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("LinkHelpPersonal");
            LinkHelpBusiness = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("LinkHelpBusiness");
            PanelAAP = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("PanelAAP");
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        public void Connect(int connectionId, object target)
        {
            switch(connectionId)
            {
            case 1:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element1 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element1.Click += this.MySettingsBackClicked;
                }
                break;
            case 2:
                {
                    global::Windows.UI.Xaml.UIElement element2 = (global::Windows.UI.Xaml.UIElement)target;
                    element2.PointerReleased += this.TextBlockAcknowledgement_PointerReleased;
                }
                break;
            case 3:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element3 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element3.Click += this.Button_ViewClicked;
                }
                break;
            case 4:
                {
                    global::Windows.UI.Xaml.UIElement element4 = (global::Windows.UI.Xaml.UIElement)target;
                    element4.PointerReleased += this.TextBlockAAP_PointerReleased;
                }
                break;
            default:
                break;
            }
            this._contentLoaded = true;
        }
    }
}
