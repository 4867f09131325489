using System.Text;
using Windows.UI;
using Xunit;

namespace IrisClientMetro.Tests
{
    public class IrisUtilTests
    {
        [Theory]
        [InlineData("192.168.1.5", 0x0501A8C0L)]
        [InlineData("0.0.0.0", 0L)]
        [InlineData("255.255.255.255", 0xFFFFFFFFL)]
        public void IPv4TextAndNumberConvertBothWays(string text, long number)
        {
            long parsed;
            Assert.True(IRISUtil.IPv4StringToLong(text, out parsed));
            Assert.Equal(number, parsed);
            Assert.Equal(text, IRISUtil.IPv4LongToString(number));
        }

        [Theory]
        [InlineData("")]
        [InlineData(null)]
        [InlineData("1.2.3")]
        [InlineData("1.2.3.4.5")]
        [InlineData("1.2.3.256")]
        [InlineData("1.2.3.-4")]
        [InlineData("+1.2.3.4")]
        [InlineData("a.b.c.d")]
        [InlineData("fe80::1")]
        [InlineData("xxx.xxx.xxx.xxx")]
        public void IPCheckRefusesWhatIsNotDottedIPv4(string text)
        {
            long parsed;
            Assert.False(IRISUtil.IPCheck(text));
            Assert.False(IRISUtil.IPv4StringToLong(text, out parsed));
            Assert.Equal(0, parsed);
        }

        [Fact]
        public void ComputeHashIsSha1AndToHexStringPrintsIt()
        {
            Assert.Equal("A9993E364706816ABA3E25717850C26C9CD0D89D", IRISUtil.ToHexString(IRISUtil.ComputeHash("abc")));
            Assert.Equal(IRISUtil.ComputeHash("abc"), IRISUtil.ComputeHash(Encoding.UTF8.GetBytes("abc")));
            Assert.Equal("", IRISUtil.ToHexString(null));
        }

        [Fact]
        public void AuthenticationHashTakesTheStreamerPasswordHashWhenGiven()
        {
            byte[] pwdHash = IRISUtil.ComputeHash("streamer");
            byte[] withoutPwd = IRISUtil.AuthenticationHash("user@mail.example", "secret", null);

            Assert.Equal(IRISUtil.ComputeHash("user@mail.examplesecret"), withoutPwd);
            Assert.Equal(20, IRISUtil.AuthenticationHash("user@mail.example", "secret", pwdHash).Length);
            Assert.NotEqual(withoutPwd, IRISUtil.AuthenticationHash("user@mail.example", "secret", pwdHash));
        }

        [Theory]
        [InlineData("relay.example.com", true)]
        [InlineData("ec2-1-2-3-4.us-west-1.compute.example", true)]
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
            Assert.Equal(penRed, IRISUtil.hexStr2Color(penRed.ToString().Substring(1)));
            Assert.Equal(Color.FromArgb(255, 0, 128, 255), IRISUtil.hexStr2Color("0080FF"));
        }

        [Fact]
        public void GetBCDTimeHoldsOnlyDecimalDigits()
        {
            uint bcd = IRISUtil.GetBCDTime();
            for (int shift = 0; shift < 32; shift += 4)
            {
                Assert.InRange((bcd >> shift) & 0xF, 0u, 9u);
            }
            Assert.InRange(bcd >> 24, 0u, 0x23u);
        }
    }
}
