namespace IrisClientMetro.Common
{
    partial class SlideScrollViewer : global::Windows.UI.Xaml.Controls.UserControl, global::Windows.UI.Xaml.Markup.IComponentConnector
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.StackPanel PanelFTWB;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid GridFTWB1;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock WB_029;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock WB_057_1;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button WB_015;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock WB_030;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock WB_057;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock WB_016;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock WB_063;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock WB_020;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock WB_022;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock WB_023;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock WB_050;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock WB_058;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock WB_001;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock WB_002;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock WB_005;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock WB_025;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock WB_OOBE_001;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock WB_062;
        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///src/Common/SlideScrollViewer.xaml"), global::Windows.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);

            PanelFTWB = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("PanelFTWB");
            GridFTWB1 = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("GridFTWB1");
            WB_029 = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("WB_029");
            WB_057_1 = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("WB_057_1");
            WB_015 = (global::Windows.UI.Xaml.Controls.Button)this.FindName("WB_015");
            WB_030 = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("WB_030");
            WB_057 = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("WB_057");
            WB_016 = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("WB_016");
            WB_063 = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("WB_063");
            WB_020 = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("WB_020");
            WB_022 = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("WB_022");
            WB_023 = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("WB_023");
            WB_050 = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("WB_050");
            WB_058 = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("WB_058");
            WB_001 = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("WB_001");
            WB_002 = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("WB_002");
            WB_005 = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("WB_005");
            WB_025 = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("WB_025");
            WB_OOBE_001 = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("WB_OOBE_001");
            WB_062 = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("WB_062");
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
                    element1.ManipulationDelta += this.OnPanelFTWBManipulationDelta;
                    element1.ManipulationCompleted += this.OnPanelFTWBManipulationCompleted;
                }
                break;
            case 2:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element2 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element2.Click += this.OnButtonClick;
                }
                break;
            default:
                break;
            }
            this._contentLoaded = true;
        }
    }
}
