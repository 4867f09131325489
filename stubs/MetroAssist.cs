// Stand-in for the native MetroHelpers component, which reports the physical screen size.
// It hands on to Windows.Graphics.Display.
using Windows.Foundation;
using Windows.Graphics.Display;

namespace MetroHelpers
{
    public sealed class MetroAssist
    {
        public Point ScreenResolution
        {
            get
            {
                DisplayInformation info = DisplayInformation.GetForCurrentView();
                return new Point(info.ScreenWidthInRawPixels, info.ScreenHeightInRawPixels);
            }
        }
    }
}
