namespace IrisClientMetro
{
    partial class AnnotationSetting : global::Windows.UI.Xaml.Controls.UserControl, global::Windows.UI.Xaml.Markup.IComponentConnector
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid gdMain;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.ScrollViewer ScrollViewerMain;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock WB_024;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock WB_006;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.ToggleSwitch toggledSwitch_2FingerSwipe;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock WB_008;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock WB_009;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock WB_011;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.ToggleSwitch toggledSwitch_AutoClear;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock WB_012;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button btnHelp;
        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///src/AnnotationSetting.xaml"), global::Windows.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);

            gdMain = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("gdMain");
            ScrollViewerMain = (global::Windows.UI.Xaml.Controls.ScrollViewer)this.FindName("ScrollViewerMain");
            WB_024 = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("WB_024");
            WB_006 = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("WB_006");
            toggledSwitch_2FingerSwipe = (global::Windows.UI.Xaml.Controls.ToggleSwitch)this.FindName("toggledSwitch_2FingerSwipe");
            WB_008 = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("WB_008");
            WB_009 = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("WB_009");
            WB_011 = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("WB_011");
            toggledSwitch_AutoClear = (global::Windows.UI.Xaml.Controls.ToggleSwitch)this.FindName("toggledSwitch_AutoClear");
            WB_012 = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("WB_012");
            btnHelp = (global::Windows.UI.Xaml.Controls.Button)this.FindName("btnHelp");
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
                    element1.Click += this.OnbtnHelpClick;
                }
                break;
            case 2:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element2 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element2.Click += this.MySettingsBackClicked;
                }
                break;
            default:
                break;
            }
            this._contentLoaded = true;
        }
    }
}
