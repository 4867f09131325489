/*
 * Top app bar of the remote view. It displays the connected server's name and a whiteboard button.
 * The button is shown or collapsed from the app's WithProductivityPack flag, which is read at
 * construction and can be changed later through ShowWhiteboardButton. Clicking the button calls
 * AnnoOnOff(true) on the app's remote page.
 */
using System.Diagnostics.CodeAnalysis;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;

namespace IrisClientMetro
{
    /// <summary>
    /// リモートページのトップアプリケーションバー部分です。
    /// </summary>
    public sealed partial class AppBarRemoteTop : global::Windows.UI.Xaml.Controls.Page
    {
        public AppBarRemoteTop()
        {
            this.InitializeComponent();
            BtnWBOn.setDefaultIcon("/Images/appbar_whiteboard.png", "/Images/appbar_whiteboard.png", "/Images/appbar_whiteboard.png");

            App app = App.GetAppInstance();
            // The flag is read only once, here. A later change takes effect only through another
            // ShowWhiteboardButton call.
            ShowWhiteboardButton(app.WithProductivityPack);
        }

        /// <summary>
        /// Shows the whiteboard button with the productivity pack, hides it without.
        /// </summary>
        public void ShowWhiteboardButton(bool bWithPP)
        {
            if (bWithPP == true)
                BtnWBOn.Visibility = Windows.UI.Xaml.Visibility.Visible;
            else
                BtnWBOn.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
        }

        public void PopupOpened(object sender, object e)
        {
        }

        public void PopupClosed(object sender, object e)
        {
        }

        /// <summary>
        /// このページがフレームに表示されるときに呼び出されます。
        /// </summary>
        /// <param name="e">ページにどのようにして到達したかを表すイベント データ。
        /// このプロパティは通常、ページを構成するために使用します。</param>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
        }

        public void SetServerName(string strServerName)
        {
            TextServerName.Text = strServerName;
        }

        private void BtnWBOn_Click(object sender, RoutedEventArgs args)
        {
            App app = App.GetAppInstance();
            // The argument is always true, so this button only switches annotation on and never
            // off.
            app.RemotePage.AnnoOnOff(true);
        }
    }
}
