using IrisClientMetro;
using Xunit;

namespace IrisClientMetro.Tests
{
    public class HdrPacketTests
    {
        [Fact]
        public void Placeholder()
        {
        }
    }
}
