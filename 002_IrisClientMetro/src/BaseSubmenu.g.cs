namespace IrisClientMetro
{
    partial class BaseGUISubmenu : global::Windows.UI.Xaml.Controls.Page, global::Windows.UI.Xaml.Markup.IComponentConnector
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Slider sliderSizeSelector;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.ImageButton btn5;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.ImageButton btn6;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.ImageButton btn7;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button btn8;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.ImageButton btnBlack;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.ImageButton btnGreen;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.ImageButton btnBlue;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.ImageButton btnYellow;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.ImageButton btnRed;
        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///src/BaseSubmenu.xaml"), global::Windows.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);

            sliderSizeSelector = (global::Windows.UI.Xaml.Controls.Slider)this.FindName("sliderSizeSelector");
            btn5 = (global::IrisClientMetro.Common.ImageButton)this.FindName("btn5");
            btn6 = (global::IrisClientMetro.Common.ImageButton)this.FindName("btn6");
            btn7 = (global::IrisClientMetro.Common.ImageButton)this.FindName("btn7");
            btn8 = (global::Windows.UI.Xaml.Controls.Button)this.FindName("btn8");
            btnBlack = (global::IrisClientMetro.Common.ImageButton)this.FindName("btnBlack");
            btnGreen = (global::IrisClientMetro.Common.ImageButton)this.FindName("btnGreen");
            btnBlue = (global::IrisClientMetro.Common.ImageButton)this.FindName("btnBlue");
            btnYellow = (global::IrisClientMetro.Common.ImageButton)this.FindName("btnYellow");
            btnRed = (global::IrisClientMetro.Common.ImageButton)this.FindName("btnRed");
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
                    element1.PointerPressed += this.sv_PointerPressed;
                    element1.PointerReleased += this.sv_PointerReleased;
                    element1.PointerEntered += this.sv_PointerEntered;
                    element1.PointerExited += this.sv_PointerExited;
                }
                break;
            case 2:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.RangeBase element2 = (global::Windows.UI.Xaml.Controls.Primitives.RangeBase)target;
                    element2.ValueChanged += this.OnsliderSizeSelectorValueChanged;
                }
                break;
            case 3:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element3 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element3.Click += this.OnbtnClick;
                }
                break;
            case 4:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element4 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element4.Click += this.OnbtnClick;
                }
                break;
            case 5:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element5 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element5.Click += this.OnbtnClick;
                }
                break;
            case 6:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element6 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element6.Click += this.OnbtnClick;
                }
                break;
            case 7:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element7 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element7.Click += this.OnbtnClick;
                }
                break;
            case 8:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element8 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element8.Click += this.OnbtnClick;
                }
                break;
            case 9:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element9 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element9.Click += this.OnbtnClick;
                }
                break;
            case 10:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element10 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element10.Click += this.OnbtnClick;
                }
                break;
            case 11:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element11 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element11.Click += this.OnbtnClick;
                }
                break;
            default:
                break;
            }
            this._contentLoaded = true;
        }
    }
}
