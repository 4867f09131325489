/*
 * Provides the privacy policy view, which is hosted in a popup; its back handler closes that popup
 * and brings the system settings pane up again.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.ApplicationModel;

namespace IrisClientMetro
{
    public sealed partial class PrivacyPolicy : UserControl
    {
        public PrivacyPolicy()
        {
            this.InitializeComponent();
            PackageVersion version = Package.Current.Id.Version;
        }

        // Show Setting panel again.......
        private void MySettingsBackClicked(object sender, RoutedEventArgs e)
        {
            // The exact type of Parent is compared, so a parent derived from Popup is not closed;
            // the settings pane is shown in either case.
            if (this.Parent.GetType() == typeof(Popup))
            {
                ((Popup)this.Parent).IsOpen = false;
            }
            Windows.UI.ApplicationSettings.SettingsPane.Show();
        }
    }
}
