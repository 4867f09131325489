using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;

namespace IrisClientMetro
{
    /// <summary>
    /// Help on using the remote session, opened from the settings charm in the popup it is given.
    /// </summary>
    public sealed partial class Helpdfue : UserControl
    {
        private readonly Popup m_Popup;

        public Helpdfue(Popup popup)
        {
            this.InitializeComponent();
            m_Popup = popup;
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            m_Popup.IsOpen = false;
            // The remote page hid its app bars while the help was open.
            PageRemote remotePage = App.GetAppInstance().RemotePage;
            if (remotePage != null)
            {
                remotePage.AppBar(true);
            }
        }
    }
}
