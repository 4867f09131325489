namespace IrisClientMetro
{
    partial class PopupPurchaseAAP : global::Windows.UI.Xaml.Controls.UserControl, global::Windows.UI.Xaml.Markup.IComponentConnector
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock TextBuyFor;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button BtnBuyAAP;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.StackPanel StackPanelAAP;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.StackPanel PanelBuyAAP;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.StackPanel PanelUnableConnect;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Image ImagePageIndicator;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button BtnClose;
        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///src/PopupPurchaseAAP.xaml"), global::Windows.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);

            TextBuyFor = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("TextBuyFor");
            BtnBuyAAP = (global::Windows.UI.Xaml.Controls.Button)this.FindName("BtnBuyAAP");
            StackPanelAAP = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("StackPanelAAP");
            PanelBuyAAP = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("PanelBuyAAP");
            PanelUnableConnect = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("PanelUnableConnect");
            ImagePageIndicator = (global::Windows.UI.Xaml.Controls.Image)this.FindName("ImagePageIndicator");
            BtnClose = (global::Windows.UI.Xaml.Controls.Button)this.FindName("BtnClose");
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
                    element1.Click += this.BtnBuyAAP_Click;
                    element1.PointerEntered += this.BtnBuyAAP_PointerEntered;
                    element1.PointerExited += this.BtnBuyAAP_PointerExited;
                    element1.PointerPressed += this.BtnBuyAAP_PointerPressed;
                    element1.Tapped += this.BtnBuyAAP_PointerPressed;
                }
                break;
            case 2:
                {
                    global::Windows.UI.Xaml.UIElement element2 = (global::Windows.UI.Xaml.UIElement)target;
                    element2.PointerReleased += this.ImagePageIndicator_PointerReleased;
                }
                break;
            case 3:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element3 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element3.PointerEntered += this.BtnClose_PointerEntered;
                    element3.PointerExited += this.BtnClose_PointerExited;
                    element3.PointerPressed += this.BtnClose_PointerPressed;
                    element3.Click += this.BtnClose_Clicked;
                }
                break;
            default:
                break;
            }
            this._contentLoaded = true;
        }
    }
}
