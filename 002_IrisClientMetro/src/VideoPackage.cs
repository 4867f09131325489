/*
 * Holds one video packet: its size, timestamp and data, which start zeroed, with data null.
 */
namespace IrisClientMetro
{
    public class VideoPackage
    {
        public uint size;
        public uint timestamp;
        public byte[] data;

        public VideoPackage()
        {
            size = 0;
            timestamp = 0;
            data = null;
        }
    }
}
