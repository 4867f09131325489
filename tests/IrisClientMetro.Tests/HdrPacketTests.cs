using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IrisClientMetro;
using Xunit;

namespace IrisClientMetro.Tests
{
    public class HdrPacketTests
    {
        const byte Unwritten = 0xEE;

        public static IEnumerable<object[]> HdrPackets()
        {
            yield return new object[] { new PROBE { type = 1, size = 8 } };
            yield return new object[] { new AUTH { type = 2, size = 196 } };
            yield return new object[] { new FOR_AUTH { type = 2, size = 40 } };
            yield return new object[] { new LITE_PROBE { type = 11, size = 4 } };
            yield return new object[] { new LITE_PROBE_ACK { type = 12, size = 132 } };
            yield return new object[] { new LITE_AUTH { type = 13, size = 76 } };
            yield return new object[] { new LITE_AUTH_ACK { type = 14, size = 24 } };
            yield return new object[] { new LITE_OSC_AUTH { type = 13, v2 = true } };
            yield return new object[] { new LITE_OSC_AUTH { type = 17 } };
            yield return new object[] { new FOR_PROBE { type = 1 } };
            yield return new object[] { new EXTENDED_PAYLOAD { type = 1 } };
        }

        // The fields written are bounded by nOffset + nCount, the header included.
        [Theory]
        [MemberData(nameof(HdrPackets))]
        public void Read_WritesLengthBytesAndStopsAtTheCount(HDR packet)
        {
            int nLength = (int)packet.Length;
            byte[] buffer = Enumerable.Repeat(Unwritten, nLength + 8).ToArray();

            Assert.Equal(nLength, packet.Read(buffer, 3, nLength));
            Assert.Equal(Unwritten, buffer[3 + nLength]);
            Assert.Equal((byte)(packet.type >> 8), buffer[3]);
            Assert.Equal((byte)packet.type, buffer[4]);

            buffer = Enumerable.Repeat(Unwritten, nLength + 8).ToArray();
            int nShort = packet.Read(buffer, 3, nLength - 1);
            Assert.True(nShort < nLength);
            Assert.Equal(Unwritten, buffer[3 + nShort]);
            Assert.Equal(Unwritten, buffer[3 + nLength - 1]);
        }

        public static IEnumerable<object[]> ParsedPackets()
        {
            yield return new object[] { new HDR() };
            yield return new object[] { new FOR_AUTH() };
            yield return new object[] { new LITE_PROBE_ACK() };
            yield return new object[] { new LITE_AUTH_ACK() };
            yield return new object[] { new FOR_PROBE() };
            yield return new object[] { new EXTENDED_PAYLOAD() };
            yield return new object[] { new CommandMsgHdr() };
            yield return new object[] { new CommandMsg() };
            yield return new object[] { new CommandMsgPing() };
            yield return new object[] { new CommandBMMsg() };
            yield return new object[] { new ControlMsg() };
            yield return new object[] { new DataMsgHdr() };
            yield return new object[] { new FileTransferHdr() };
            yield return new object[] { new ST_RES_AUTH() };
            yield return new object[] { new ST_RESANN2_MODE() };
        }

        // Write parses every field that Read puts out, at any offset.
        [Theory]
        [MemberData(nameof(ParsedPackets))]
        public void WriteThenRead_GivesBackTheWireBytes(Stream packet)
        {
            int nLength = (int)packet.Length;
            byte[] wire = new byte[nLength + 5];
            for (int i = 0; i < wire.Length; i++)
                wire[i] = (byte)(i * 7 + 1);

            packet.Write(wire, 5, nLength);
            byte[] back = new byte[nLength];
            int nRead = packet.Read(back, 0, nLength);

            Assert.True(nRead > 0);
            Assert.Equal(wire.Skip(5).Take(nRead), back.Take(nRead));
        }

        public static IEnumerable<object[]> RepliesParsedFromTheSocket()
        {
            yield return new object[] { new FOR_AUTH() };
            yield return new object[] { new LITE_PROBE_ACK() };
            yield return new object[] { new LITE_AUTH_ACK() };
            yield return new object[] { new FOR_PROBE() };
            yield return new object[] { new EXTENDED_PAYLOAD() };
        }

        // A reply shorter than the message (as read from the socket) parses the fields it holds.
        [Theory]
        [MemberData(nameof(RepliesParsedFromTheSocket))]
        public void Write_OfAShortReply_ParsesOnlyWhatItHolds(HDR reply)
        {
            int nLength = (int)reply.Length;
            byte[] wire = new byte[nLength - 1];
            wire[1] = 12;

            var ex = Record.Exception(() => reply.Write(wire, 0, wire.Length));

            Assert.Null(ex);
            Assert.Equal(12, reply.type);
        }

        [Fact]
        public void LiteOscAuthV2_GoesOutAsTheLiteLayout()
        {
            var auth = new LITE_OSC_AUTH { type = 13, size = 76, v2 = true, dev_id = 0x0102 };
            byte[] buffer = new byte[auth.Length + 4];

            Assert.Equal(80, auth.Read(buffer, 0, (int)auth.Length));
            // header 4 + sha1 20 + two resolutions 8 + three words 12
            Assert.Equal(new byte[] { 0, 13, 0, 76 }, buffer.Take(4));
            Assert.Equal(new byte[] { 1, 2 }, buffer.Skip(44).Take(2));
        }

        [Fact]
        public void FileTransferPackage_PayloadFollowsThe64ByteHeader()
        {
            byte[] payload = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
            var sent = new FileTransferPackage { wparam = 253, dwDataSize = 10, data = payload };
            byte[] wire = new byte[3 + FileTransferHdr.SIZE + payload.Length];

            Assert.Equal(FileTransferHdr.SIZE + payload.Length, sent.Read(wire, 3, wire.Length - 3));

            var received = new FileTransferPackage { data = new byte[payload.Length] };
            received.Write(wire, 3, wire.Length - 3);
            Assert.Equal(253u, received.wparam);
            Assert.Equal(10u, received.dwDataSize);
            Assert.Equal(payload, received.data);
        }
    }
}
