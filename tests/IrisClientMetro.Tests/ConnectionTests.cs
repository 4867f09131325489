using System.Linq;
using System.Threading.Tasks;
using IrisClientMetro;
using Xunit;

namespace IrisClientMetro.Tests
{
    // The one-socket framing. SingleStreamSend/Receive need a connect manager (its statics and
    // NetworkBroker are WinRT classes) and a socket, so they run on Windows only; here the frame is
    // built by the code SingleStreamSend sends.
    public class ConnectionTests
    {
        // SingleStreamSend frames every channel's message alike: tag, flags, 16-bit length, payload.
        // The receiver parses the 4-byte header back (TLVHeader.StreamRead) to route it by tag.
        [Fact]
        public void SingleStreamFrame_CarriesTheTagLengthAndPayload()
        {
            byte[] message = Enumerable.Range(1, 300).Select(i => (byte)i).ToArray();

            byte[] frame = ConnectManager.SingleStreamFrame(message, 260, TLVTAG.TLV_CMD_C2S);

            Assert.Equal(4 + 260, frame.Length);
            Assert.Equal(message.Take(260), frame.Skip(4));
            var hdr = new TLVHeader();
            hdr.Write(frame, 0, TLVHeader.SIZE);
            Assert.Equal((byte)TLVTAG.TLV_CMD_C2S, hdr.tag);
            Assert.Equal(260, hdr.len);
            Assert.Equal(0, hdr.version);
        }

        // A read before the socket is set reports "not ready" (0), and the next read is not locked
        // out by the first.
        [Fact]
        public async Task SocketRead_WithNoSocketReturnsZeroEachTime()
        {
            var data = new CommonConnectionData();

            Assert.Equal(0u, await data.SocketRead(new byte[4], 4));
            Assert.Equal(0u, await data.SocketRead(new byte[4], 4));
        }
    }
}
