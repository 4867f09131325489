/*
 * Pairs two 32-bit values, wparam and lparam, as one event's parameters.
 */
using System;

namespace IrisClientMetro
{
    public class EVENT_PARAM
    {
	    public UInt32 wparam;
        public UInt32 lparam;
    }

}
