/*
 * Holds two flag bytes and a four-element array of 32-bit values named ipad.
 */
using System;

namespace IrisClientMetro
{
    public class FOR_JINGLE_AUTH
    {
        public byte bsrconn;
        public byte bhasauth;
        public UInt32[] ipad;

        public FOR_JINGLE_AUTH()
        {
            ipad = new uint[4];
        }
    }
}
