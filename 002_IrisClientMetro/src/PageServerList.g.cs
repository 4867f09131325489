namespace IrisClientMetro
{
    partial class PageServerList : global::IrisClientMetro.Common.LayoutAwarePage, global::Windows.UI.Xaml.Markup.IComponentConnector
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.ProgressRing ProgressFetch;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.StackPanel PanelQuery;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBox TxtQueryStreamer;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.ComboBox CbQueryTag;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Image FavoriteBg;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Image DiscoveredBg;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.GridView ItemGridView;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock TextEmptyStreamers;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock TextNoNetwork;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Data.CollectionViewSource groupedItemsViewSource;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.AppBarServerConfig AppBarConfig;
        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///src/PageServerList.xaml"), global::Windows.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);

            ProgressFetch = (global::Windows.UI.Xaml.Controls.ProgressRing)this.FindName("ProgressFetch");
            PanelQuery = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("PanelQuery");
            TxtQueryStreamer = (global::Windows.UI.Xaml.Controls.TextBox)this.FindName("TxtQueryStreamer");
            CbQueryTag = (global::Windows.UI.Xaml.Controls.ComboBox)this.FindName("CbQueryTag");
            FavoriteBg = (global::Windows.UI.Xaml.Controls.Image)this.FindName("FavoriteBg");
            DiscoveredBg = (global::Windows.UI.Xaml.Controls.Image)this.FindName("DiscoveredBg");
            ItemGridView = (global::Windows.UI.Xaml.Controls.GridView)this.FindName("ItemGridView");
            TextEmptyStreamers = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("TextEmptyStreamers");
            TextNoNetwork = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("TextNoNetwork");
            groupedItemsViewSource = (global::Windows.UI.Xaml.Data.CollectionViewSource)this.FindName("groupedItemsViewSource");
            AppBarConfig = (global::IrisClientMetro.AppBarServerConfig)this.FindName("AppBarConfig");
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        public void Connect(int connectionId, object target)
        {
            switch(connectionId)
            {
            case 1:
                {
                    global::Windows.UI.Xaml.Controls.TextBox element1 = (global::Windows.UI.Xaml.Controls.TextBox)target;
                    element1.TextChanged += this.TxtQueryStreamer_TextChanged;
                }
                break;
            case 2:
                {
                    global::Windows.UI.Xaml.Controls.Primitives.Selector element2 = (global::Windows.UI.Xaml.Controls.Primitives.Selector)target;
                    element2.SelectionChanged += this.CbQueryTag_SelectionChanged;
                }
                break;
            case 3:
                {
                    global::Windows.UI.Xaml.Controls.ListViewBase element3 = (global::Windows.UI.Xaml.Controls.ListViewBase)target;
                    element3.ItemClick += this.ItemGridView_ItemClick;
                    element3.SelectionChanged += this.ItemGridView_SelectionChanged;
                }
                break;
            default:
                break;
            }
            this._contentLoaded = true;
        }
    }
}
