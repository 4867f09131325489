using Windows.UI.Xaml.Controls;

namespace IrisClientMetro
{
    /// <summary>
    /// Help on the whiteboard, opened from the settings charm while annotation is working.
    /// </summary>
    public sealed partial class AnnotationHelp : UserControl
    {
        public AnnotationHelp()
        {
            this.InitializeComponent();
        }
    }
}
