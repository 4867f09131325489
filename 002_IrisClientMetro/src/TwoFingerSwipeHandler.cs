using System;
using System.Diagnostics;

using Windows.Devices.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Controls;
using Windows.Foundation;

namespace IrisClientMetro
{
    /// <summary>
    /// Adds two-finger horizontal swipe detection. The base handling always runs after the swipe
    /// bookkeeping for each down and up.
    /// </summary>
    public class TwoFingerSwipeHandler : IRISInputEventHandler
    {
        public delegate void TwoFingerSwipeEventHandler(object sender, TwoFingerSwipeEventArgs args);

        public bool Enable2FingerSwipe
        {
            get;
            set;
        }

        /// <summary>
        /// Counts every down of any device type; only touch fingers are recorded in the two slots.
        /// </summary>
        int m_nContacts; //<! Finger counter
        int m_nSwipeDirection;//<!Direction of swipe
        int[] m_pointerId = new int[2];//<!PointerId of two fingers
        DateTime m_dtStartSwipe;//<!Swipe starting time
        Point[] m_ptStartPosition = new Point[2];//<! Both fingers start position
        int m_nMinSwipeDistance = 70; //<!Minimum swipe distance in pixels
        int m_nMaxSwipeDistance = 500; //<!Maximum swipe distance in pixels
        TimeSpan m_tsMaxSwipeDuration = TimeSpan.FromMilliseconds(500); //<!Maximum swipe duration

        public TwoFingerSwipeEventHandler On2FingerSwipe; //<!For two finger swipe event

        public TwoFingerSwipeHandler(PointerMgrInitInfo info)
            : base(info) { }

        /// <summary>
        /// Process down event while resolving two-finger swipe event
        /// </summary>
        /// <param name="sender">object sending event</param>
        /// <param name="args">touch event args</param>
        protected override void ProcessDownEvent(object sender, PointerRoutedEventArgs args)
        {
          
            // Incrementing first means the first finger fills slot 0 and the second fills slot 1.
            // A third or later finger is never recorded.
            m_nContacts++; //<!Counting fingers
            
            if (Enable2FingerSwipe &&
                args.Pointer.PointerDeviceType == PointerDeviceType.Touch && 
                m_nContacts <= 2) 
            {
                // The start time is reset on each recorded finger, so the 500 ms limit counts from
                // the second finger down.
                m_dtStartSwipe = DateTime.Now; //<!Get current time
                int nIndex = m_nContacts - 1;
                // Record the pointerID on fingers down
                m_pointerId[nIndex] = (int)args.Pointer.PointerId;
                // Record the start position of two fingers
                m_ptStartPosition[nIndex] = args.GetCurrentPoint(Window.Current.Content).Position;
            }
             Point p=args.GetCurrentPoint(Window.Current.Content).Position;
                 App.logManager.LogInput(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, 
                    string.Format("down x,y={0},{1},ID={2}",
                        p.X,
                        p.Y,
                        args.Pointer.PointerId));
            
            base.ProcessDownEvent(sender, args);
        }

        /// <summary>
        /// Process up event while resolving two-finger swipe event
        /// </summary>
        /// <param name="sender">object sending event</param>
        /// <param name="args">touch event args</param>
        protected override void ProcessUpEvent(object sender, PointerRoutedEventArgs args)
        {
           Point p=args.GetCurrentPoint(Window.Current.Content).Position;
                 App.logManager.LogInput(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, 
                    string.Format("up x,y={0},{1},ID={2},b4 contacts={3}",
                        p.X,
                        p.Y,
                        args.Pointer.PointerId,
                        m_nContacts));
            
            // An up without a matching counted down leaves the counter at zero instead of going
            // negative.
            if (m_nContacts <= 0)
            {
                //Only count if current fingers greater than 0
                m_nContacts = 0; 
            }
            else
            {
                m_nContacts--; //<!Remove  touch finger from its count

                if (Enable2FingerSwipe &&
                    args.Pointer.PointerDeviceType == PointerDeviceType.Touch)
                {
                    int nIndex; //<!Index for pointer position and ID
                    // Only ups from a recorded pointer id take part in the swipe check.
                    for (nIndex = 0; nIndex < m_pointerId.Length; nIndex++)
                    {
                        //Check if both fingers leave the screen
                        if (m_pointerId[nIndex] == args.Pointer.PointerId)
                        {
                            //Make sure swipe has happen within specific swipe duration
                            if (DateTime.Now - m_dtStartSwipe > m_tsMaxSwipeDuration)
                            { //<!Don't care about slow swipe
                                m_nSwipeDirection = 0;
                                break; 
                            }

                            App.logManager.LogInput(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, 
                                string.Format("within time, contacts={0}",
                                    m_nContacts));

                            //Both finger swipe have move horizontal and vertical, so minus lately to get rid off vertical movement
                            double fTemp;
                            Point pos = args.GetCurrentPoint(Window.Current.Content).Position;
                            // The first finger to lift sets the direction, and only if it moved
                            // more than 70 and less than 500 px in X. A move of -120 stores -120
                            // (left); a move of 40 stores 0, so no swipe can follow.
                            fTemp = pos.X - m_ptStartPosition[nIndex].X;

                            //When one finger is up, take the horizontal movement
                            if (m_nContacts == 1)
                            {

                                double fAbsTemp = Math.Abs(fTemp);
                                if(fAbsTemp > m_nMinSwipeDistance &&
                                    fAbsTemp < m_nMaxSwipeDistance)
                                {
                                    m_nSwipeDirection = (int)fTemp;
                                }
                                else
                                {
                                    m_nSwipeDirection = 0;
                                }
                                App.logManager.LogInput(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, 
                                    string.Format("distance={0}, m_nSwipeDirection={1}",
                                        fTemp, m_nSwipeDirection));
                            }
                            else if (m_nContacts == 0)//When two fingers leave
                            {
                                // To make sure the two finger swip moves only horizontally, minus both coordinate the make sure if the swipe move to the correct direction
                                if (m_nSwipeDirection < 0 && fTemp < 0)
                                {
                                    // Reached when the second finger to lift moved the same way as
                                    // the first. This finger needs only the sign, not the
                                    // distance.
                                    if (On2FingerSwipe != null)
                                    {
                                        // The event's sender is the touch area, not this handler.
                                        On2FingerSwipe(m_pmiInfo.touchArea, new TwoFingerSwipeEventArgs(SwipeDirection.Left));
                                    }
                                    App.logManager.LogInput(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, 
                                        string.Format("left swipe"));
                                }
                                else if (m_nSwipeDirection > 0 && fTemp > 0)
                                {
                                    if (On2FingerSwipe != null)
                                    {
                                        On2FingerSwipe(m_pmiInfo.touchArea, new TwoFingerSwipeEventArgs(SwipeDirection.Right));
                                    }
                                    App.logManager.LogInput(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, 
                                        string.Format("right swipe"));
                                }
                                else
                                {
                                    App.logManager.LogInput(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, 
                                        string.Format("m_nSwipeDirection={0}, fTemp={1}",
                                            m_nSwipeDirection, fTemp));
                                }
                                // Cleared after every two-finger lift, so a stale direction never
                                // carries into the next swipe.
                                m_nSwipeDirection = 0;
                            }

                            // Clearing the slot stops a later up with the same id from matching
                            // again.
                            m_pointerId[nIndex] = -1;
                            break;
                        }
                    }

                }
            }
            base.ProcessUpEvent(sender, args);

        }

    }
}
