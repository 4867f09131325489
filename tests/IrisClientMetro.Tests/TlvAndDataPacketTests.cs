using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using IrisClientMetro;
using Xunit;

namespace IrisClientMetro.Tests
{
    public class TlvAndDataPacketTests
    {
        public TlvAndDataPacketTests()
        {
            if (App.logManager == null)
                App.logManager = new LogManager();
        }

        [Fact]
        public void TlvHeader_RoundTrip()
        {
            var tl = new TLVHeader { tag = (byte)TLVTAG.TLV_CMD_S2C, version = 3, sequence_control = 1, len = 0x0102 };
            byte[] wire = new byte[TLVHeader.SIZE];

            Assert.Equal(4, tl.Read(wire, 0, wire.Length));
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
            var first = new DataPacket { pluginId = 0, fmt = 1, timestamp = 7, totalpkt = 3, indexpkt = 1, length = DataMsgHdr.SIZE + 3 };
            Array.Copy(new byte[] { 1, 2, 3 }, first.data, 3);
            first.checksum = first.CheckSum();
            byte[] wire = new byte[DataMsgHdr.MAX_DATAPACKET_LEN];
            Assert.Equal(first.length, first.Read(wire, 0, first.length));

            var second = new DataPacket();
            second.Write(wire, 0, first.length);
            Assert.Equal(first.checksum, second.CheckSum());
            second.indexpkt = 2;
            second.data[0] = 4;
            second.length = DataMsgHdr.SIZE + 1;

            DataPacket joined = first + second;
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, joined.data.Take(4));
            Assert.Equal(DataMsgHdr.SIZE + 4, joined.length);
            Assert.Equal(2u, joined.indexpkt);
            Assert.Equal(3u, joined.totalpkt);
        }

        // Clipboard text longer than one packet goes out whole: packet 2 carries the two headers
        // and the first part, later packets the rest from where it stopped.
        [Fact]
        public async Task ClipboardText_PacksIntoPacketsWithoutLoss()
        {
            byte[] text = Enumerable.Range(0, 3000).Select(i => (byte)(i % 251)).ToArray();
            FileInfo info = FileInfo.CreateInfo((ushort)WPARAM_FILE.CLIPBOARD_FILES, (uint)text.Length, ".client_clipboard");
            typeof(FileInfo).GetField("m_file", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(info, new MemoryFile(text));

            info.StartPackingDataPackets();
            var packets = new List<DataPacket>();
            DataPacket pkt;
            while ((pkt = await info.PackNext()) != null)
                packets.Add(pkt);

            Assert.Equal(4, packets.Count);
            FileInfo unpacked;
            Assert.Equal(0, packets[0].UnpackFileInfo(out unpacked));
            Assert.Equal(".client_clipboard", unpacked.name);

            int nHeaders = FileTransferHdr.SIZE + ClipboardHeader.SIZE;
            var content = packets[1].data.Skip(nHeaders).Take(packets[1].length - DataMsgHdr.SIZE - nHeaders);
            foreach (DataPacket next in packets.Skip(2))
                content = content.Concat(next.data.Take(next.length - DataMsgHdr.SIZE));
            Assert.Equal(text, content.ToArray());
        }

        class MemoryFile : IRISStreamIO
        {
            private readonly byte[] m_content;

            public MemoryFile(byte[] content)
            {
                m_content = content;
            }

            public override Task<byte[]> Read(uint nBytesToRead, ulong nFilePos = ulong.MaxValue)
            {
                int nStart = (int)Math.Min(nFilePos, (ulong)m_content.Length);
                int nCount = Math.Min((int)nBytesToRead, m_content.Length - nStart);
                return Task.FromResult(m_content.Skip(nStart).Take(nCount).ToArray());
            }
        }
    }
}
