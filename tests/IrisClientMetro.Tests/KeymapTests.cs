using IrisClientMetro;
using Xunit;

namespace IrisClientMetro.Tests
{
    public class KeymapTests
    {
        // Local key -> remote virtual key and scan code (0x100 marks an extended key).
        [Theory]
        [InlineData(91, 0x5B, 0x15B)]   // left Windows key
        [InlineData(92, 0x5C, 0x15C)]   // right Windows key
        [InlineData(255, 0, 0)]         // not in the table
        public void Translates(ushort key, ushort vkey, ushort scancode)
        {
            Assert.Equal(vkey, Keymap.GetVKey(key));
            Assert.Equal(scancode, Keymap.GetScancode(key));
        }
    }
}
