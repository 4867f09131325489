/*
 * Annotation enums for the drawing tools, line endings, toolbar choice and stamp shapes, each
 * numbered implicitly from zero in declaration order.
 */
using IrisClientMetro.Annotation;
using Windows.Foundation;
using Windows.UI.Input.Inking;
using Windows.UI.Popups;
using Windows.UI.ViewManagement;
using Windows.UI.Xaml;

namespace IrisClientMetro.Annotation
{
    /// <summary>
    /// Values follow position, from PENCIL as 0 to COVER as 11, so inserting a member renumbers
    /// every later one.
    /// </summary>
    public enum ToolType
    {
        PENCIL,
        HIGHLIGHTER,
        ERASER,
        RECTANGLE,
        ELLIPSE,
        TEXT,
        STAMP,
        LINE,
        OTHERS,
        LASERPOINT,
        SPOTLIGHT,
        COVER
    }
    public enum LineType
    {
        SOLID,
        END_ARROW
    }
    public enum ToolbarType
    {
        HIDEBAR,
        MAINTOOLBAR,
        GALLERYTOOLBAR,
        GALLERYOTHERUSERS
    }

    public enum StampType
    {
        CHECK,     
        HEART,   
        POINTER,   
        SMILE,     
        STAR,      
        X        
    }
}
