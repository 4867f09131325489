using System.Reflection;
using IrisClientMetro;
using Windows.Foundation;
using Xunit;

namespace IrisClientMetro.Tests
{
    public class TransformerTests
    {
        public TransformerTests()
        {
            if (App.logManager == null)
                App.logManager = new LogManager();
        }

        // The accumulated zoom stays above 0.5 and at most 2.
        [Theory]
        [InlineData(1.0, 2.0, true)]
        [InlineData(1.0, 2.1, false)]
        [InlineData(1.0, 0.5, false)]
        [InlineData(1.5, 0.4, true)]
        [InlineData(1.5, 1.5, false)]
        public void ZoomLimits(double fScale, double fDelta, bool bValid)
        {
            var transformer = new Transformer(null, null) { TotalScale = fScale };

            Assert.Equal(bValid, transformer.IsScaleValid(fDelta));
        }

        // On a 1920x1080 screen the cursor moves over the letterboxed content, not the margins.
        [Theory]
        [InlineData(3840, 1080, 0, 270, 1920, 540)]
        [InlineData(1920, 2160, 480, 0, 960, 1080)]
        [InlineData(3840, 2160, 0, 0, 1920, 1080)]
        public void CursorRegion_IsTheContentRectangle(double fVideoW, double fVideoH, double x, double y, double w, double h)
        {
            SetScreen(1920, 1080);
            var transformer = new Transformer(null, null);

            transformer.InitContentMargin(fVideoW, fVideoH);

            Assert.Equal(new Rect(x, y, w, h), transformer.CursorRegion);
        }

        static void SetScreen(uint nWidth, uint nHeight)
        {
            typeof(App).GetField("m_ScreenResX", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, nWidth);
            typeof(App).GetField("m_ScreenResY", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, nHeight);
        }
    }
}
