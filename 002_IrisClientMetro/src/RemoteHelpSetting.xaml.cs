using Windows.UI.Xaml.Controls;

namespace IrisClientMetro
{
    /// <summary>
    /// Help on the remote session shown in the settings pane.
    /// </summary>
    public sealed partial class RemoteHelpSetting : UserControl
    {
        public RemoteHelpSetting()
        {
            this.InitializeComponent();
        }
    }
}
