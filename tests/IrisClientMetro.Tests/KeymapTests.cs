using IrisClientMetro;
using Xunit;

namespace IrisClientMetro.Tests
{
    public class KeymapTests
    {
        // Local key -> remote virtual key and scan code (0x100 marks an extended key).
        [Theory]
        [InlineData(65, 0x41, 30)]      // A
        [InlineData(13, 0x0D, 28)]      // Enter
        [InlineData(17, 0xA2, 29)]      // Control sends the left one
        [InlineData(163, 0xA3, 0x11D)]  // right Control
        [InlineData(91, 0x5B, 0x15B)]   // left Windows key
        [InlineData(92, 0x5C, 0x15C)]   // right Windows key
        [InlineData(93, 0x5D, 0x15D)]   // Menu
        [InlineData(255, 0, 0)]         // not in the table
        public void Translates(ushort key, ushort vkey, ushort scancode)
        {
            Assert.Equal(vkey, Keymap.GetVKey(key));
            Assert.Equal(scancode, Keymap.GetScancode(key));
        }
    }
}
