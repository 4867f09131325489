namespace IrisClientMetro
{
    public enum TLVTAG
    {
        TLV_NONE = 0,		// tag is reserved
        /// <summary>
        /// Values from 32 upward are assigned implicitly in declaration order, so TLV_CONTROL is 33
        /// and TLV_MAX is 42; inserting a member shifts every later wire tag.
        /// </summary>
        TLV_IRISMSG = 32,	// tag is ply 
        TLV_CONTROL,		// control  packet
        TLV_VIDEO1,		    // video packet
        TLV_VIDEO2,		    // video packet
        TLV_AUDIO,			// audio packet
        TLV_CMD_C2S,		// cmd channel client to server packet
        TLV_CMD_S2C,		// cmd channel server to client packet
        TLV_DATA_C2S,		// data channel client to server packet
        TLV_DATA_S2C,		// data channel server to client packet
        /// <summary>
        /// Stays last so it marks one past the highest valid tag.
        /// </summary>
        TLV_MAX,
    }
}

struct ABCDStruct
{
    public uint A;
    public uint B;
    public uint C;
    public uint D;
}
