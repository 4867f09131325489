using IrisClientMetro.Annotation;
using Windows.Foundation;
using Windows.UI.Input.Inking;
using Windows.UI.Popups;
using Windows.UI.ViewManagement;
using Windows.UI.Xaml;

namespace IrisClientMetro.Annotation
{
    /// <summary>
    /// NONE is zero, so it is the default value of an unset field of this type.
    /// </summary>
    public enum ViewMode
    {
        NONE,
        DESKTOP,
        FLIPCHART,
        FLIPCHART_LISTVIEW,
        GALLERY,
        GALLERY_MODIFY,
        MSGBOX,
        // No annotation mode: the session page's name for NONE.
        NORMAL = NONE
    }

}
