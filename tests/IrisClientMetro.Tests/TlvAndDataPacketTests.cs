/*
 * Round-trips TLVHeader and DataPacket through byte arrays: Read serialises an object into the
 * array and Write fills one from it, and adding two DataPackets joins their payloads.
 */
using System;
using System.Linq;
using IrisClientMetro;
using Xunit;

namespace IrisClientMetro.Tests
{
    public class TlvAndDataPacketTests
    {
        [Fact]
        public void TlvHeader_RoundTrip()
        {
            var tl = new TLVHeader { tag = (byte)TLVTAG.TLV_CMD_S2C, version = 3, sequence_control = 1, len = 0x0102 };
            byte[] wire = new byte[TLVHeader.SIZE];

            Assert.Equal(4, tl.Read(wire, 0, wire.Length));
            // The second byte holds version 3 and sequence_control 1 together as 0x83.
            Assert.Equal(0x83, wire[1]);

            var back = new TLVHeader();
            back.Write(wire, 0, wire.Length);
            Assert.Equal(tl.tag, back.tag);
            Assert.Equal(3, back.version);
            Assert.Equal(1, back.sequence_control);
            Assert.Equal(0x0102, back.len);
        }

        [Fact]
        public void DataPacket_RoundTripAndJoin()
        {
            // length counts the header plus the 3 payload bytes.
            var first = new DataPacket { pluginId = 0, fmt = 1, timestamp = 7, totalpkt = 3, indexpkt = 1, length = DataMsgHdr.SIZE + 3 };
            Array.Copy(new byte[] { 1, 2, 3 }, first.data, 3);
            first.checksum = first.CheckSum();
            byte[] wire = new byte[DataMsgHdr.MAX_DATAPACKET_LEN];
            Assert.Equal(first.length, first.Read(wire, 0, first.length));

            var second = new DataPacket();
            second.Write(wire, 0, first.length);
            // The checksum survives the round trip.
            Assert.Equal(first.checksum, second.CheckSum());
            second.indexpkt = 2;
            second.data[0] = 4;
            second.length = DataMsgHdr.SIZE + 1;

            DataPacket joined = first + second;
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, joined.data.Take(4));
            // Payloads append in order, so length is the header plus 3 + 1 bytes; indexpkt comes
            // from the second packet and totalpkt stays 3.
            Assert.Equal(DataMsgHdr.SIZE + 4, joined.length);
            Assert.Equal(2u, joined.indexpkt);
            Assert.Equal(3u, joined.totalpkt);
        }
    }
}
