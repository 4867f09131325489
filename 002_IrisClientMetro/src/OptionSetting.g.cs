namespace IrisClientMetro
{
    partial class OptionSetting : global::Windows.UI.Xaml.Controls.UserControl, global::Windows.UI.Xaml.Markup.IComponentConnector
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid GridOptionMain;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.ToggleSwitch toggledSwitch_ShowOfflineComputers;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.ToggleSwitch togglesWitch_optimizeNetwork;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.ToggleSwitch toggled_ProductImprove;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.ComboBox cbBackgroundMode;
        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///src/OptionSetting.xaml"), global::Windows.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);

            GridOptionMain = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("GridOptionMain");
            toggledSwitch_ShowOfflineComputers = (global::Windows.UI.Xaml.Controls.ToggleSwitch)this.FindName("toggledSwitch_ShowOfflineComputers");
            togglesWitch_optimizeNetwork = (global::Windows.UI.Xaml.Controls.ToggleSwitch)this.FindName("togglesWitch_optimizeNetwork");
            toggled_ProductImprove = (global::Windows.UI.Xaml.Controls.ToggleSwitch)this.FindName("toggled_ProductImprove");
            cbBackgroundMode = (global::Windows.UI.Xaml.Controls.ComboBox)this.FindName("cbBackgroundMode");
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
            default:
                break;
            }
            this._contentLoaded = true;
        }
    }
}
