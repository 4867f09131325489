using System;
using Windows.Networking.Sockets;
using Windows.Networking;
using Windows.Storage.Streams;

namespace IrisClientMetro.IrisCommon
{
    class WakeOnLAN
    {
        /// <summary>
        /// The array is sized from the buffer's Capacity rather than its Length.
        /// </summary>
        static byte[] BufferToBytes(IBuffer buf)
        {
            using (DataReader dr = DataReader.FromBuffer(buf))
            {
                byte[] data = new byte[buf.Capacity];
                dr.ReadBytes(data);
                return data;
            }
        }
        static IBuffer BytesToBuffer(byte[] bytes)
        {
            using (DataWriter dw = new DataWriter())
            {
                dw.WriteBytes(bytes);
                return dw.DetachBuffer();
            }
        }

        /// <summary>
        /// Because the method is async void, callers cannot await it, and exceptions from parsing
        /// or sending do not return to the caller.
        /// </summary>
        public async void WakeUp(string mac, string port, string address)
        {
            if (string.IsNullOrEmpty(port))
            {
                port = "6783";
            }
            if (string.IsNullOrEmpty(address))
            {
                address = "255.255.255.255";
            }
            // The subnet broadcast is sent only when the address is a dotted IPv4 address.
            string[] ip = address.Split('.');
            // Both checks must pass. The HostName has to parse as IPv4, and the text has to split
            // into exactly four parts so that ip[0..2] exist for the subnet broadcast.
            bool isIpv4 = new HostName(address).Type == HostNameType.Ipv4 && ip.Length == 4;
            var socket = new DatagramSocket();
            IOutputStream stream = await socket.GetOutputStreamAsync(new HostName(address), port);
            // The limited broadcast is always sent as well, even when the address is already
            // 255.255.255.255. In that case the same packet goes out twice.
            IOutputStream stream2 = await socket.GetOutputStreamAsync(new HostName("255.255.255.255"), port);
            IOutputStream stream3 = null;
            if (isIpv4)
            {
                stream3 = await socket.GetOutputStreamAsync(new HostName(string.Format("{0}.{1}.{2}.255", ip[0], ip[1], ip[2])), port);
            }

            // A magic packet is 6 bytes of 0xFF followed by 16 copies of the 6-byte MAC: 6 + 16 ×
            // 6 = 102.
            byte[] bytes = new byte[102];
            for (int i = 0; i < 6; i++)
            {
                bytes[i] = 0xff;
            }
            // The MAC is parsed as one base-16 number, so it must be bare hex digits such as
            // 001122AABBCC. Separators like ':' or '-' make Convert throw a FormatException.
            UInt64 iMac = Convert.ToUInt64(mac, 16);
            // Copy i starts at offset i × 6, so the copies fill bytes 6 to 101. The bytes go most
            // significant first, so 001122AABBCC is written as 00 11 22 AA BB CC.
            for (int i = 1; i <= 16; i++)
            {
                // The top byte has no 0xFF mask. A value wider than 48 bits gives a number above
                // 255 here, and Convert.ToByte then throws an OverflowException.
                bytes[i * 6] = Convert.ToByte(iMac >> 40);
                bytes[i * 6 + 1] = Convert.ToByte((iMac >> 32) & 0xFF);
                bytes[i * 6 + 2] = Convert.ToByte((iMac >> 24) & 0xFF);
                bytes[i * 6 + 3] = Convert.ToByte((iMac >> 16) & 0xFF);
                bytes[i * 6 + 4] = Convert.ToByte((iMac >> 8) & 0xFF);
                bytes[i * 6 + 5] = Convert.ToByte((iMac >> 0) & 0xFF);
            }
            IBuffer buffer = BytesToBuffer(bytes);
            await stream.WriteAsync(buffer);
            await stream2.WriteAsync(buffer);
            if (stream3 != null)
            {
                await stream3.WriteAsync(buffer);
            }
            stream.Dispose();
            stream2.Dispose();
            if (stream3 != null)
            {
                stream3.Dispose();
            }
        }
    }
}
