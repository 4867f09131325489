/*
 * Checks Transformer.IsScaleValid, which judges a zoom step against the scale accumulated so far.
 */
using IrisClientMetro;
using Xunit;

namespace IrisClientMetro.Tests
{
    public class RemoteInputTests
    {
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

            // The step multiplies the scale: 1.5 × 0.4 = 0.6 passes, 1.0 × 0.5 = 0.5 fails because
            // 0.5 itself is excluded, and 1.5 × 1.5 = 2.25 is over 2.
            Assert.Equal(bValid, transformer.IsScaleValid(fDelta));
        }
    }
}
