using Windows.UI.Xaml.Controls;

namespace IrisClientMetro.Common
{
    /// <summary>
    /// Base of the full-window pages (PageLogin, PageServerList, PageRemote). They override Page's
    /// navigation methods; their layout follows the window through their own size handlers and
    /// WindowHelper, so the base adds nothing to Page.
    /// </summary>
    public class LayoutAwarePage : Page
    {
    }
}
