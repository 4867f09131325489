/*
 * Checks the static IRISUtil helpers one at a time with fixed inputs: IPv4 text to number and
 * back, refusal of malformed addresses, SHA-1 hashing and hex output, the authentication hash, the
 * FQDN pattern, hex colour parsing and the BCD clock value. No test shares state with another.
 */
using System;
using System.Text;
using Windows.UI;
using Xunit;

namespace IrisClientMetro.Tests
{
    public class IrisUtilTests
    {
        [Fact]
        public void IPv4TextAndNumberConvertBothWays()
        {
            long parsed;
            Assert.True(IRISUtil.IPv4StringToLong("192.168.1.5", out parsed));
            // 192 lands in the lowest byte (0xC0) and 5 in the highest (0x05), so the octets are
            // packed in reverse of their written order.
            Assert.Equal(0x0501A8C0L, parsed);
            Assert.Equal("192.168.1.5", IRISUtil.IPv4LongToString(0x0501A8C0L));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("1.2.3")]
        [InlineData("a.b.c.d")]
        [InlineData("1.2.3.256")]
        public void IPCheckRefusesWhatIsNotDottedIPv4(string text)
        {
            long parsed;
            Assert.False(IRISUtil.IPCheck(text));
            Assert.False(IRISUtil.IPv4StringToLong(text, out parsed));
            // On refusal the out value is 0, null input included.
            Assert.Equal(0, parsed);
        }

        [Fact]
        public void ComputeHashIsSha1AndToHexStringPrintsIt()
        {
            // The standard SHA-1 digest of "abc", printed as 40 uppercase hex digits without
            // separators.
            Assert.Equal("A9993E364706816ABA3E25717850C26C9CD0D89D", IRISUtil.ToHexString(IRISUtil.ComputeHash("abc")));
            Assert.Equal(IRISUtil.ComputeHash("abc"), IRISUtil.ComputeHash(Encoding.UTF8.GetBytes("abc")));
            // Null prints as an empty string.
            Assert.Equal("", IRISUtil.ToHexString(null));
        }

        [Fact]
        public void AuthenticationHashTakesTheStreamerPasswordHashWhenGiven()
        {
            byte[] pwdHash = IRISUtil.ComputeHash("streamer");
            byte[] withoutPwd = IRISUtil.AuthenticationHash("user@mail.example", "secret", null);
            byte[] withPwd = IRISUtil.AuthenticationHash("user@mail.example", "secret", pwdHash);

            // Without a streamer password hash the result is the SHA-1 of the user name and
            // password joined with nothing between them.
            Assert.Equal(IRISUtil.ComputeHash("user@mail.examplesecret"), withoutPwd);
            // With it the result is still 20 bytes, the SHA-1 length, but a different value.
            Assert.Equal(20, withPwd.Length);
            Assert.NotEqual(withoutPwd, withPwd);
        }

        [Theory]
        [InlineData("relay.example.com", true)]
        [InlineData("host-1.relay.example", true)]
        [InlineData("1.2.3.4", false)]
        [InlineData("localhost", false)]
        public void IsPatternFQDN(string address, bool expected)
        {
            Assert.Equal(expected, IRISUtil.IsPatternFQDN(address));
        }

        [Fact]
        public void HexStr2ColorReadsAColorsOwnText()
        {
            Color penRed = Color.FromArgb(255, 227, 0, 0);
            // Color.ToString gives "#AARRGGBB", so dropping the '#' hands hexStr2Color eight ARGB
            // digits.
            Assert.Equal(penRed, IRISUtil.hexStr2Color(penRed.ToString().Substring(1)));
            // Six digits read as RRGGBB with alpha set to 255.
            Assert.Equal(Color.FromArgb(255, 0, 128, 255), IRISUtil.hexStr2Color("0080FF"));
        }

        [Fact]
        public void GetBCDTimeStartsWithTheLocalHourAndMinuteDigits()
        {
            DateTime before = DateTime.Now;
            uint bcd = IRISUtil.GetBCDTime();
            DateTime after = DateTime.Now;

            // BCD keeps one decimal digit per nibble, so 14:37 gives a top half of 0x1437, printed
            // "1437"; both times are accepted in case the minute turns between the two reads.
            Assert.Contains((bcd >> 16).ToString("X4"), new[] { before.ToString("HHmm"), after.ToString("HHmm") });
        }
    }
}
