/*
 * Backs the About panel in the settings flyout. The constructor shows the package version, sizes
 * the grid to App's stored window height and picks one help link. Link taps open web pages in the
 * default browser. The back button closes the hosting popup and reopens the settings pane. Taps on
 * the AAP link go to a handler set through SetAAPLinkHandler, which must be registered first;
 * without one, a tap only closes the popup.
 */
using System;
using Windows.Foundation;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

using Windows.System;
using Windows.ApplicationModel;
using Windows.Web.Http;
using Windows.Web.Http.Headers;
using Windows.Web.Http.Filters;
using System.Net.NetworkInformation;
using Windows.UI.ApplicationSettings;
using Windows.Storage;
using Windows.Foundation.Diagnostics;
using Windows.Globalization;

namespace IrisClientMetro
{
    public sealed partial class AboutSetting : UserControl
    {
        public delegate void AAPLinkPointerReleasedHandle(object sender, PointerRoutedEventArgs e);

        private AAPLinkPointerReleasedHandle AAPLinkHandler;

        public AboutSetting()
        {
            this.InitializeComponent();
            PackageVersion version = Windows.ApplicationModel.Package.Current.Id.Version;
            versionNumber.Text = String.Format("{0}.{1}.{2}.{3}", version.Major, version.Minor, version.Build, version.Revision);

            // The height is read once, at construction, so a later window resize is not reflected
            // here.
            GridAboutMain.Height = App.m_WindowHeight;

            // Only one of the two help links is made visible, chosen by App.IsSupportModeP.
            if (App.IsSupportModeP)
            {
                LinkHelpPersonal.Visibility = Visibility.Visible;
            }
            else
            {
                LinkHelpBusiness.Visibility = Visibility.Visible;
            }
        }
            
        private void MySettingsBackClicked(object sender, RoutedEventArgs e)
        {
            // This is an exact type match, so a parent derived from Popup would not be closed.
            if (this.Parent.GetType() == typeof(Popup))
            {
                ((Popup)this.Parent).IsOpen = false;
            }

            // Reopening the settings pane after closing the popup returns the user to the settings
            // list.
            SettingsPane.Show();
        }

        async private void TextBlockGetOpensource_PointerReleased(object sender, RoutedEventArgs e)
        {
            var success = await Windows.System.Launcher.LaunchUriAsync(new Uri("http://www.vendor.example/opensource"));
        }

        void Button_ViewClicked(object sender, RoutedEventArgs e)
        {
        }

        async private void TextBlockAcknowledgement_PointerReleased(object sender, RoutedEventArgs e)
        {
            var success = await Windows.System.Launcher.LaunchUriAsync(new Uri("http://www.vendor.example/terms/product2"));
        }

		public void TextBlockAAP_PointerReleased(object sender, PointerRoutedEventArgs e)
        {
            if (AAPLinkHandler != null)
            {
                AAPLinkHandler(sender, e);
            }

            // The popup is closed after the handler runs, so the handler sees the panel still
            // open.
            if (this.Parent.GetType() == typeof(Popup))
            {
                ((Popup)this.Parent).IsOpen = false;
            }
        }

        public void SetAllowCommercialUse(bool bAllowCommercialUse)
        {
            if (bAllowCommercialUse == false)
            {
                // Collapsed removes the panel from layout rather than leaving blank space.
                PanelAAP.Visibility = Visibility.Collapsed;
            }
            else
            {
                PanelAAP.Visibility = Visibility.Visible;
            }
        }
        
        public void SetAAPLinkHandler(AAPLinkPointerReleasedHandle handler)
        {
            // This replaces any earlier handler, because only one is held.
            this.AAPLinkHandler = handler;
        }
    }
}
