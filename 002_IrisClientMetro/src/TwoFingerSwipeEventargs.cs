/*
 * Event data carrying the SwipeDirection of a detected two-finger swipe, set by the constructor.
 */
using System;

namespace IrisClientMetro
{
    public class TwoFingerSwipeEventArgs : EventArgs
    {
        public SwipeDirection Direction
        {
            get;
            set;
        }

        public TwoFingerSwipeEventArgs(SwipeDirection dir)
        {
            Direction = dir;
        }
    }
}
