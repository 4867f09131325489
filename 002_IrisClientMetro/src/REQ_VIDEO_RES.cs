/*
 * Holds a width and height as 16-bit values, each serialized as two bytes.
 */
namespace IrisClientMetro
{
    public class REQ_VIDEO_RES
    {
        public ushort w;
        public ushort h;
    }
}
