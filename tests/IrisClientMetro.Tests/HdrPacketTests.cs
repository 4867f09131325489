/*
 * Checks the Stream-style packet serialization: Read writes a packet's wire bytes into a buffer at
 * an offset, bounded by the count, and Write parses wire bytes back into the fields. Buffers are
 * pre-filled with a marker byte, so a write outside the allowed bytes shows up. A
 * position-dependent byte pattern makes a field parsed from the wrong place or in the wrong order
 * fail the round trip. Fixed-offset tests pin down both LITE_OSC_AUTH layouts and the file
 * transfer package's header-then-payload order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using IrisClientMetro;
using Xunit;

namespace IrisClientMetro.Tests
{
    public class HdrPacketTests
    {
        /// <summary>
        /// Fill value for bytes Read must not touch; finding it where Read had room to write would
        /// mean a field was skipped.
        /// </summary>
        const byte Unwritten = 0xEE;

        /// <summary>
        /// Each row sets a type so the first two wire bytes can be checked; LITE_OSC_AUTH appears
        /// both with type 13 and v2 set and with type 17, the two layouts tested further down.
        /// </summary>
        public static IEnumerable<object[]> HdrPackets()
        {
            yield return new object[] { new PROBE { type = 1 } };
            yield return new object[] { new AUTH { type = 2 } };
            yield return new object[] { new FOR_AUTH { type = 2 } };
            yield return new object[] { new LITE_PROBE { type = 11 } };
            yield return new object[] { new LITE_PROBE_ACK { type = 12 } };
            yield return new object[] { new LITE_AUTH { type = 13 } };
            yield return new object[] { new LITE_AUTH_ACK { type = 14 } };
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

            // Offset 3 checks that Read honours nOffset: it returns nLength, leaves the byte just
            // past it unwritten, and writes type high byte first at offsets 3 and 4.
            Assert.Equal(nLength, packet.Read(buffer, 3, nLength));
            Assert.Equal(Unwritten, buffer[3 + nLength]);
            Assert.Equal((byte)(packet.type >> 8), buffer[3]);
            Assert.Equal((byte)packet.type, buffer[4]);

            buffer = Enumerable.Repeat(Unwritten, nLength + 8).ToArray();
            // With a count one short, Read reports fewer bytes than the length, leaves the byte
            // after what it reports unwritten, and never writes the packet's last byte.
            int nShort = packet.Read(buffer, 3, nLength - 1);
            Assert.True(nShort < nLength);
            Assert.Equal(Unwritten, buffer[3 + nShort]);
            Assert.Equal(Unwritten, buffer[3 + nLength - 1]);
        }

        /// <summary>
        /// Packets whose Write parses every field; ST_RES_AUTH passes 42 so its trailing bytes are
        /// kept out of the compare.
        /// </summary>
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
            yield return new object[] { new ST_RES_AUTH(), 42 };  // Write leaves the 42 Ext bytes unparsed
            yield return new object[] { new ST_RESANN2_MODE() };
        }

        // Read puts out the whole Length, and Write parses every field of it, at any offset.
        [Theory]
        [MemberData(nameof(ParsedPackets))]
        public void WriteThenRead_GivesBackTheWireBytes(Stream packet, int nUnparsed = 0)
        {
            int nLength = (int)packet.Length;
            byte[] wire = new byte[nLength + 5];
            // Because 7 and 256 share no factor, i*7+1 gives every position within 256 bytes its
            // own value, so a field read from the wrong offset changes the result; for example,
            // bytes 5 and 6 hold 36 and 43.
            for (int i = 0; i < wire.Length; i++)
                wire[i] = (byte)(i * 7 + 1);

            // Write starts at offset 5 and Read at 0, so together they must reproduce wire[5]
            // through wire[5 + nLength - 1].
            packet.Write(wire, 5, nLength);
            byte[] back = new byte[nLength];
            int nRead = packet.Read(back, 0, nLength);

            Assert.Equal(nLength, nRead);
            Assert.Equal(wire.Skip(5).Take(nLength - nUnparsed), back.Take(nLength - nUnparsed));
        }

        public static IEnumerable<object[]> RepliesParsedFromTheSocket()
        {
            yield return new object[] { new FOR_AUTH() };
            yield return new object[] { new LITE_PROBE_ACK() };
            yield return new object[] { new LITE_AUTH_ACK() };
            yield return new object[] { new FOR_PROBE() };
            yield return new object[] { new EXTENDED_PAYLOAD() };
        }

        // A reply shorter than the message (as read from the socket) parses the fields it holds;
        // the field cut off keeps its prior value.
        [Theory]
        [MemberData(nameof(RepliesParsedFromTheSocket))]
        public void Write_OfAShortReply_ParsesOnlyWhatItHolds(HDR reply)
        {
            int nLength = (int)reply.Length;
            // Parsing a full message of marker bytes first sets every field to 0xEE, giving the
            // cut-off field a known prior value.
            reply.Write(Enumerable.Repeat(Unwritten, nLength).ToArray(), 0, nLength);
            // The reply is one byte short; byte 1 is the low byte of type (12), and byte 4 is the
            // first byte past the 4-byte header, so both must be parsed while the last byte comes
            // back as 0xEE.
            byte[] wire = new byte[nLength - 1];
            wire[1] = 12;
            wire[4] = 0x55;

            reply.Write(wire, 0, wire.Length);

            byte[] back = new byte[nLength];
            Assert.Equal(nLength, reply.Read(back, 0, nLength));
            Assert.Equal(12, reply.type);
            Assert.Equal(0x55, back[4]);
            Assert.Equal(Unwritten, back[nLength - 1]);
        }

        [Fact]
        public void LiteOscAuthV2_GoesOutAsTheLiteLayout()
        {
            var auth = new LITE_OSC_AUTH { type = 13, size = 76, v2 = true, dev_id = 0x0102 };
            byte[] buffer = new byte[auth.Length + 4];

            // With v2 set, type 13 goes out at 80 bytes, with type 13 and size 76 each written as
            // two bytes, high byte first.
            Assert.Equal(80, auth.Read(buffer, 0, (int)auth.Length));
            // header 4 + sha1 20 + two resolutions 8 + three words 12
            Assert.Equal(new byte[] { 0, 13, 0, 76 }, buffer.Take(4));
            // 4 + 20 + 8 + 12 = 44, so dev_id 0x0102 starts at offset 44 and is written high byte
            // first.
            Assert.Equal(new byte[] { 1, 2 }, buffer.Skip(44).Take(2));
        }

        [Fact]
        public void LiteOscAuth_OsCredentialsFollowTheLiteLayout()
        {
            // Type 17 appends the credentials after the 80 bytes of the lite layout; the
            // assertions expect a 0 after each copied string.
            var auth = new LITE_OSC_AUTH { type = 17, dev_id = 0x0102, using_srv_res = 2, passcode = 0x01020304 };
            Array.Copy(Encoding.UTF8.GetBytes("CORP"), auth.osDomain, 4);
            Array.Copy(Encoding.UTF8.GetBytes("user"), auth.osAcct, 4);
            Array.Copy(Encoding.UTF8.GetBytes("pw"), auth.osPwd, 2);
            auth.personalCode[0] = 0x42;
            byte[] buffer = new byte[auth.Length + 4];

            // 80 + 4 + 257 + 257 + 65 + 20 = 683.
            Assert.Equal(683, auth.Read(buffer, 0, (int)auth.Length));
            // the lite layout, then passcode 4, domain 257, account 257, password 65, personal code 20
            Assert.Equal(new byte[] { 0, 17 }, buffer.Take(2));
            // dev_id at 44 comes out as 1, 2, and using_srv_res 2 follows it as 2, 0.
            Assert.Equal(new byte[] { 1, 2, 2, 0 }, buffer.Skip(44).Take(4));
            // The offsets follow from the sizes: passcode at 80, high byte first, domain at 84,
            // account at 84 + 257 = 341, password at 341 + 257 = 598, personal code at 598 + 65 =
            // 663.
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, buffer.Skip(80).Take(4));
            Assert.Equal(Encoding.UTF8.GetBytes("CORP\0"), buffer.Skip(84).Take(5));
            Assert.Equal(Encoding.UTF8.GetBytes("user\0"), buffer.Skip(341).Take(5));
            Assert.Equal(Encoding.UTF8.GetBytes("pw\0"), buffer.Skip(598).Take(3));
            Assert.Equal(0x42, buffer[663]);
        }

        [Fact]
        public void FileTransferPackage_PayloadFollowsThe64ByteHeader()
        {
            byte[] payload = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
            var sent = new FileTransferPackage { wparam = 253, dwDataSize = 10, data = payload };
            // Three leading bytes test the offset, and the rest of the buffer holds exactly the
            // header plus the payload.
            byte[] wire = new byte[3 + FileTransferHdr.SIZE + payload.Length];

            // Read returns FileTransferHdr.SIZE plus the 10 payload bytes.
            Assert.Equal(FileTransferHdr.SIZE + payload.Length, sent.Read(wire, 3, wire.Length - 3));

            // data is sized to the payload before Write, which fills it from the bytes after the
            // header; wparam and dwDataSize are read back from the header.
            var received = new FileTransferPackage { data = new byte[payload.Length] };
            received.Write(wire, 3, wire.Length - 3);
            Assert.Equal(253u, received.wparam);
            Assert.Equal(10u, received.dwDataSize);
            Assert.Equal(payload, received.data);
        }
    }
}
