using System;
using System.Linq;
using System.Text;
using IrisClientMetro;
using Xunit;

namespace IrisClientMetro.Tests
{
    // The sign-in message and the one-socket framing. SocketWriteAuth / SocketWriteAuthToRelay fill
    // LITE_OSC_AUTH inline and write it through a DataWriter; ParseAuthAck, the relay status lines
    // and SingleStreamSend/Receive need a connect manager (its statics and NetworkBroker are WinRT
    // classes) and a socket, so they run on Windows only. Here the packet is filled as those
    // methods fill it, and the frame is built by the code SingleStreamSend sends.
    public class ConnectionTests
    {
        // The fields SocketWriteAuth / SocketWriteAuthToRelay set for every sign-in.
        static LITE_OSC_AUTH SignIn(ushort type, byte[] pwdHash, int nResIdx, string spid, string spidpw)
        {
            var auth = new LITE_OSC_AUTH { type = type, v2 = (type == 13) };
            Array.Copy(IRISUtil.AuthenticationHash(spid.ToLower(), spidpw, pwdHash), auth.sha1_auth, 20);
            auth.req_video_res.w = 1920;
            auth.req_video_res.h = 1080;
            auth.using_srv_res = (byte)nResIdx;
            if (auth.using_srv_res == 0)
                auth.option = 1;
            auth.cli_feat_opt = 2097974u;
            auth.dev_id = 10;
            auth.signature = 608074331u;
            Array.Copy(Encoding.UTF8.GetBytes("Tablet"), auth.name, 6);
            return auth;
        }

        static byte[] Wire(LITE_OSC_AUTH auth)
        {
            byte[] buffer = new byte[2048];
            int n = auth.Read(buffer, 0, (int)auth.Length);
            return buffer.Take(n).ToArray();
        }

        [Fact]
        public void SecurityCode_GoesOutAsTheLiteLayoutWithItsHash()
        {
            var ssc = new StreamerSecurityCode("1234");
            byte[] wire = Wire(SignIn(13, ssc.pwdHash, 0, "User@Example", "secret"));

            // header 4 + sha1 20 + resolutions 8 + signature, opt, must 12 + dev_id 2 + 2 + name 32
            Assert.Equal(80, wire.Length);
            Assert.Equal(new byte[] { 0, 13 }, wire.Take(2));
            byte[] sha1 = IRISUtil.AuthenticationHash("user@example", "secret", IRISUtil.ComputeHash("1234"));
            Assert.Equal(sha1, wire.Skip(4).Take(20));
            Assert.Equal(new byte[] { 0x07, 0x80, 0x04, 0x38 }, wire.Skip(24).Take(4));
            Assert.Equal(new byte[] { 0x24, 0x3e, 0x7a, 0x5b, 0x00, 0x20, 0x03, 0x36, 0, 0, 0, 0, 0, 10, 0, 1 }, wire.Skip(32).Take(16));
            Assert.Equal(Encoding.UTF8.GetBytes("Tablet"), wire.Skip(48).Take(6));
            Assert.All(wire.Skip(54), b => Assert.Equal(0, b));
        }

        [Fact]
        public void OsCredentials_FillTheFullLayoutAtTheirOffsets()
        {
            // force_auth bit 16 asks for the OS account: type 17, the strings copied as UTF-8
            var ssc = new StreamerSecurityCode("CORP", "jörg", "pässwörd", "42");
            var auth = SignIn(17, ssc.pwdHash, 2, "user", "pw");
            byte[] field = Encoding.UTF8.GetBytes(ssc.domain);
            Array.Copy(field, auth.osDomain, field.Length);
            field = Encoding.UTF8.GetBytes(ssc.username);
            Array.Copy(field, auth.osAcct, field.Length);
            field = Encoding.UTF8.GetBytes(ssc.password);
            Array.Copy(field, auth.osPwd, field.Length);
            Array.Copy(IRISUtil.ComputeHash(Encoding.UTF8.GetBytes(ssc.personalcode)), auth.personalCode, 20);
            byte[] wire = Wire(auth);

            // the lite layout, then passcode 4, domain 257, account 257, password 65, personal code 20
            Assert.Equal(683, wire.Length);
            Assert.Equal(new byte[] { 0, 17 }, wire.Take(2));
            Assert.Equal(IRISUtil.AuthenticationHash("user", "pw", null), wire.Skip(4).Take(20));
            Assert.Equal(new byte[] { 2, 0 }, wire.Skip(46).Take(2));
            Assert.Equal(Encoding.UTF8.GetBytes("CORP\0"), wire.Skip(84).Take(5));
            Assert.Equal(Encoding.UTF8.GetBytes("jörg\0"), wire.Skip(341).Take(6));
            // 8 characters, 10 UTF-8 bytes: all of them go out
            Assert.Equal(Encoding.UTF8.GetBytes("pässwörd\0"), wire.Skip(598).Take(11));
            Assert.Equal(IRISUtil.ComputeHash("42"), wire.Skip(663).Take(20));
        }

        // SingleStreamSend frames every channel's message alike: tag, flags, 16-bit length, payload.
        // The receiver parses the 4-byte header back (TLVHeader.StreamRead) to route it by tag.
        [Theory]
        [InlineData(TLVTAG.TLV_IRISMSG)]
        [InlineData(TLVTAG.TLV_CONTROL)]
        [InlineData(TLVTAG.TLV_VIDEO1)]
        [InlineData(TLVTAG.TLV_VIDEO2)]
        [InlineData(TLVTAG.TLV_AUDIO)]
        [InlineData(TLVTAG.TLV_CMD_C2S)]
        [InlineData(TLVTAG.TLV_CMD_S2C)]
        [InlineData(TLVTAG.TLV_DATA_C2S)]
        [InlineData(TLVTAG.TLV_DATA_S2C)]
        public void SingleStreamFrame_CarriesTheTagLengthAndPayload(TLVTAG tag)
        {
            byte[] message = Enumerable.Range(1, 300).Select(i => (byte)i).ToArray();

            byte[] frame = ConnectManager.SingleStreamFrame(message, 260, tag);

            Assert.Equal(4 + 260, frame.Length);
            Assert.Equal(message.Take(260), frame.Skip(4));
            var hdr = new TLVHeader();
            hdr.Write(frame, 0, TLVHeader.SIZE);
            Assert.Equal((byte)tag, hdr.tag);
            Assert.Equal(260, hdr.len);
            Assert.Equal(0, hdr.version);
        }
    }
}
