namespace IrisClientMetro
{
    partial class AppBarServerConfig : global::Windows.UI.Xaml.Controls.Page, global::Windows.UI.Xaml.Markup.IComponentConnector
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button BtnFavorite;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button BtnRemove;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button BtnHelp;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button BtnAddNew;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button BtnEdit;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock textBlock_Edit_Name;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button BtnRefresh;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock textBlock_Refresh_Name;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button BtnSearch;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock textBlock_Search_Name;
        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///src/AppBarServerConfig.xaml"), global::Windows.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);

            BtnFavorite = (global::Windows.UI.Xaml.Controls.Button)this.FindName("BtnFavorite");
            BtnRemove = (global::Windows.UI.Xaml.Controls.Button)this.FindName("BtnRemove");
            BtnHelp = (global::Windows.UI.Xaml.Controls.Button)this.FindName("BtnHelp");
            BtnAddNew = (global::Windows.UI.Xaml.Controls.Button)this.FindName("BtnAddNew");
            BtnEdit = (global::Windows.UI.Xaml.Controls.Button)this.FindName("BtnEdit");
            textBlock_Edit_Name = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("textBlock_Edit_Name");
            BtnRefresh = (global::Windows.UI.Xaml.Controls.Button)this.FindName("BtnRefresh");
            textBlock_Refresh_Name = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("textBlock_Refresh_Name");
            BtnSearch = (global::Windows.UI.Xaml.Controls.Button)this.FindName("BtnSearch");
            textBlock_Search_Name = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("textBlock_Search_Name");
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
                    element1.Click += this.BtnFavorite_Click;
                }
                break;
            case 2:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element2 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element2.Click += this.BtnRemove_Click;
                }
                break;
            case 3:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element3 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element3.Click += this.BtnHelp_Click;
                }
                break;
            case 4:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element4 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element4.Click += this.BtnAddNew_Click;
                }
                break;
            case 5:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element5 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element5.Click += this.BtnEdit_Click;
                }
                break;
            case 6:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element6 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element6.Click += this.BtnRefresh_Click;
                }
                break;
            case 7:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.ButtonBase element7 = (global::Windows.UI.Xaml.Controls.Primitives.ButtonBase)target;
                    element7.Click += this.BtnSearch_Click;
                }
                break;
            default:
                break;
            }
            this._contentLoaded = true;
        }
    }
}
