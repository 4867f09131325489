/*
 * Help panel for the settings flyout. It sizes itself to the app window, shows one of two help
 * links based on a support-mode flag, and closes its hosting popup when the user goes back.
 */
using System;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.System;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using Windows.UI.ApplicationSettings;

namespace IrisClientMetro
{
    public sealed partial class helpSetting : UserControl
    {
        public helpSetting()
        {
            this.InitializeComponent();

            GridHelpMain.Height = App.m_WindowHeight;
            // Worked example: a 768-pixel window gives a 618-pixel scroll area.
            ScrollViewerMain.Height = App.m_WindowHeight - 150;

            // Only one of the two links is made visible here.
            if (App.IsSupportModeP)
            {
                LinkHelpPersonal.Visibility = Windows.UI.Xaml.Visibility.Visible;
            }
            else
            {
                LinkHelpBusiness.Visibility = Windows.UI.Xaml.Visibility.Visible;
            }
        }

        private void MySettingsBackClicked(object sender, RoutedEventArgs e)
        {
            // The exact type comparison means only a direct Popup parent is closed.
            if (this.Parent.GetType() == typeof(Popup))
            {
                ((Popup)this.Parent).IsOpen = false;
            }

            // Reopens the settings pane after the panel closes.
            SettingsPane.Show();
        }

        private async void TextBlockGetSelronoStreamer_PointerReleased(object sender, RoutedEventArgs e)
        {
            // The launch result is ignored.
            await Windows.System.Launcher.LaunchUriAsync(new Uri("http://www.vendor.example"));
        }
    }
}
