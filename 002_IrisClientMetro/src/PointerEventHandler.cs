using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.Devices.Input;
using Windows.UI.Input;
using Windows.UI.Popups;
using Windows.UI.Core;
using Windows.System;

namespace IrisClientMetro
{
    /// <summary>
    /// Routes pointer events from the touch area either to a per-finger slot table (Win8 gesture
    /// mode) or to a GestureRecognizer, and forwards the outcome through the virtual Emit
    /// overloads. Mouse input always bypasses both paths and is forwarded as button, move and wheel
    /// messages.
    /// </summary>
    public class PointerEventHandler : IDisposable
    {
        /// <summary>
        /// Win8 touch screen gesture support API MT device support 20 touch
        /// points.
        /// </summary>
        private const uint MAX_POINT_COUNT = 20; // reserved pointer indexes count

        /// <summary>
        /// Slot table of MAX_POINT_COUNT entries. A slot holding 0 is free, so a pointer whose id
        /// is 0 can never be told apart from an empty slot.
        /// </summary>
        private int[] m_PointerID; // pointer-ids of active touched points
        // when true, left mouse button is considered pressed.
        private bool m_bIsLeftPressing;

        // when true, right mouse button is considered pressed.
        private bool m_bIsRightPressing;

        // when true, middle mouse button is considered pressed.
        private bool m_bIsMiddlePressing;

        protected GestureRecognizer m_gestureRgr;
        protected PointerMgrInitInfo m_pmiInfo; // initinfo
        private int m_nLastTouchCount; // number of pointers on last UIEvent
        private int m_nTouchCount; // number of pointers active in UIEvent

        private Point m_ptLastPointOnScreen; // last contact point on touch screen


        // Added for Win8 Gesture support
        private bool m_bWin8GestureEnable = false;
        private bool m_TrackpadModeEnable = false;
        public Image m_TrackpadCursor;
        public Point ImagePosition;

        protected int LastTouchCount
        {
            get
            {
                return m_nLastTouchCount;
            }
            set { m_nLastTouchCount = value; }
        }

        /// <summary>
        /// The count is clamped only on read. The stored field can go above MAX_POINT_COUNT, but
        /// callers never see more than 20.
        /// </summary>
        protected int TouchCount
        {
            get
            {
                UInt32 nPointCount = MAX_POINT_COUNT;

                if (m_nTouchCount > nPointCount)
                    return (int)nPointCount;

                return m_nTouchCount;

            }
            set { m_nTouchCount = value; }
        }

        public Point LastContact
        {
            get { return m_ptLastPointOnScreen; }
            protected set { m_ptLastPointOnScreen = value; }
        }


        public bool Win8GestureEnable
        {
            get { return m_bWin8GestureEnable; }
            set { m_bWin8GestureEnable = value; }
        }

        public virtual bool TrackpadModeEnable
        {
            get { return m_TrackpadModeEnable; }
            set { m_TrackpadModeEnable = value; }
        }

        /// <summary>
        /// The Emit overloads are hooks with empty bodies. A subclass must override them for any
        /// input to be forwarded.
        /// </summary>
        protected virtual void Emit(UInt32 nPointerId, UInt32 nMsg, double nX, double nY)
        {

        }
        protected virtual void Emit(PointerPoint pt, UInt32 nMsg)
        {


        }

        protected virtual void Emit(UInt32 nPointerId, UInt32 nMsg, ManipulationUpdatedEventArgs args)
        {

        }


        // Constructs pointer manager instance
        public PointerEventHandler(PointerMgrInitInfo info)
        {
            m_PointerID = new int[ MAX_POINT_COUNT ];
            ImagePosition = new Point(0, 0);
            TouchCount = 0;

            m_pmiInfo = info;
            m_TrackpadCursor = info.m_TrackPadCursor;

            // hook up ui elements in constructor.
            info.touchArea.PointerPressed += ProcessDownEvent;
            info.touchArea.PointerReleased += ProcessUpEvent;
            info.touchArea.PointerMoved += ProcessMoveEvents;
            info.touchArea.PointerWheelChanged += ProcessMouseWheelEvent;
            info.touchArea.PointerExited += ProcessPointerExited;
            info.touchArea.PointerCaptureLost += ProcessPointerCaptureLost;
            info.touchArea.PointerCanceled += ProcessPointerCanceled;

            // reset all point indexes
            for (int i = 0; i < MAX_POINT_COUNT; ++i)
            {
                m_PointerID[i] = 0;        // zero means not active.
            }

            // initialize gestures
            InitGestureEvents();
        }

        //! Release pointer capture(s).
        protected void ReleasePointerCaptures()
        {
            m_pmiInfo.touchArea.ReleasePointerCaptures();
            TouchCount = 0;
        }

        protected virtual void ProcessDownEvent(object sender, PointerRoutedEventArgs args)
        {
            // The getter never returns more than 20, so this branch never runs. A down event with
            // 20 already counted stores 21, which still reads back as 20.
            if (TouchCount > MAX_POINT_COUNT)
                TouchCount = (int)MAX_POINT_COUNT;
            else
                TouchCount += 1;


            // capture pointer activities, even if pointers leave the window area.
            m_pmiInfo.touchArea.CapturePointer(args.Pointer);

            App.logManager.LogInput(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("touch down={0}", TouchCount));
            PointerPoint currentPoint = args.GetCurrentPoint((UIElement)sender);

            if(args.Pointer.PointerDeviceType == PointerDeviceType.Mouse)
            {
                LastContact = currentPoint.Position;

                var ptPos = currentPoint.Position;
                UInt32 msgid = 0;


                // Each button sends its down message only on its first press. When several buttons
                // are newly pressed in one event, only the last one checked (middle over right
                // over left) is emitted.
                if (!m_bIsLeftPressing && currentPoint.Properties.IsLeftButtonPressed)
                {
                    m_bIsLeftPressing = true;
                    msgid = IRISPointerConstants.MSG_LB_DOWN;
                }

                if (!m_bIsRightPressing && currentPoint.Properties.IsRightButtonPressed)
                {
                    m_bIsRightPressing = true;
                    msgid = IRISPointerConstants.MSG_RB_DOWN;
                }

                if (!m_bIsMiddlePressing && currentPoint.Properties.IsMiddleButtonPressed)
                {
                    m_bIsMiddlePressing = true;
                    msgid = IRISPointerConstants.MSG_MB_DOWN;
                }

                // A down event that changes no tracked button state sends nothing.
                if(msgid !=0)
                    Emit(args.Pointer.PointerId, msgid, ptPos.X, ptPos.Y);

                args.Handled = true;
                return;
            }


            try
            {
                #region win8 changes
                // Trackpad mode takes priority. Per-finger slot messages are used only when
                // gestures are enabled and trackpad mode is off; otherwise the recognizer turns
                // contacts into taps and manipulations.
                if (!TrackpadModeEnable && Win8GestureEnable) // WIN8.0 API: touch gesture
                {
                    int index = ReservePointerIndex((int)args.Pointer.PointerId);

                    App.logManager.LogInput(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("ProcessDownEvents(): {0},pos={1},{2}", index, currentPoint.Position.X, currentPoint.Position.Y));
                    // A negative index means all slots are full, so this contact is dropped
                    // without emitting anything.
                    if (index >= 0)
                    {
                        // translate from screen resolution to definition resolution. preferred client
                        // resolution is definition.
                        Emit((UInt32)index, IRISPointerConstants.MSG_POINTER_DOWN, currentPoint.Position.X, currentPoint.Position.Y);

                    }
                }
                #endregion win8 changes
                else
                {
                    // TouchPad,Single Touch and Mouse (Ignoring wireless Mouse for now Fake mode)
                    m_gestureRgr.ProcessDownEvent(currentPoint);
                }

                args.Handled = true;
            }
            catch (Exception e)
            {
                App.logManager.LogInput(this, LogManager.LogLevel.LOG_LEVEL_TRANSITION, String.Format("Down event: PointerID={0},X={1},Y={2}", currentPoint.PointerId, currentPoint.Position.X, currentPoint.Position.Y));

                // IF an exception occured while processing any
                // touch event, clear up the state.

                TouchCount = 0;
                ReleasePointerCaptures();
                m_gestureRgr.CompleteGesture();
                // Marks the event as unhandled so it can continue routing to other handlers.
                args.Handled = false;
            }




        }

        protected virtual void ProcessUpEvent(object sender, PointerRoutedEventArgs args)
        {
            // Never lets the count go negative when an up event arrives with no matching down, for
            // example after a reset has cleared the count.
            if (TouchCount <= 0)
                TouchCount = 0;
            else
                TouchCount--;

            App.logManager.LogInput(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("touch up={0}", TouchCount));
            PointerPoint currentPoint = args.GetCurrentPoint((UIElement)sender);

            // Mouse input for fine tuning backward compatibility with Silverlight and its input model.
            if (args.Pointer.PointerDeviceType == PointerDeviceType.Mouse)
            {
                LastContact = currentPoint.Position;

                var ptPos = currentPoint.Position;
                UInt32 msgid = 0;


                // Same precedence as the down path. Unlike the down path, Emit is called even when
                // msgid stays 0.
                if (m_bIsLeftPressing && !currentPoint.Properties.IsLeftButtonPressed)
                {
                    m_bIsLeftPressing = false;
                    msgid = IRISPointerConstants.MSG_LB_UP;
                }

                if (m_bIsRightPressing && !currentPoint.Properties.IsRightButtonPressed)
                {
                    m_bIsRightPressing = false;
                    msgid = IRISPointerConstants.MSG_RB_UP;
                }

                if (m_bIsMiddlePressing && !currentPoint.Properties.IsMiddleButtonPressed)
                {
                    m_bIsMiddlePressing = false;
                    msgid = IRISPointerConstants.MSG_MB_UP;
                }

                Emit(args.Pointer.PointerId, msgid, ptPos.X, ptPos.Y);

                args.Handled = true;
                return;
            }

            try
            {

                if (!TrackpadModeEnable && Win8GestureEnable) // WIN8.0 API: touch gesture
                {
                    // translate from screen resolution to definition resolution. preferred client
                    // resolution is definition.
                    int index = ReleasePointerIndex((int)args.Pointer.PointerId);
                    App.logManager.LogInput(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("ProcessUpEvents(): {0},pos={1},{2}", index, currentPoint.Position.X, currentPoint.Position.Y));

                    LastContact = currentPoint.Position;
                    Emit((UInt32)index, IRISPointerConstants.MSG_POINTER_UP, currentPoint.Position.X, currentPoint.Position.Y);

                }
                else
                {
                    // TouchPad,Single Touch and Mouse (Ignoring wireless Mouse for now Fake mode)
                    m_gestureRgr.ProcessUpEvent(currentPoint);
                }

                args.Handled = true;
            }
            catch (Exception e)
            {
                App.logManager.LogInput(this, LogManager.LogLevel.LOG_LEVEL_TRANSITION, String.Format("Up event: PointerID={0},X={1},Y={2}", currentPoint.PointerId, currentPoint.Position.X, currentPoint.Position.Y));
                TouchCount = 0;
                ReleasePointerCaptures();
                m_gestureRgr.CompleteGesture();
                args.Handled = false;
            }




        }

        protected virtual void ProcessMoveEvents(object sender, PointerRoutedEventArgs args)
        {
            PointerPoint currentPoint = args.GetCurrentPoint((UIElement)sender);


            // Mouse input for fine tuning backward compatibility with Silverlight and its input model.
            if (args.Pointer.PointerDeviceType == PointerDeviceType.Mouse)
            {
                LastContact = currentPoint.Position;

                var ptPos = currentPoint.Position;
                UInt32 msgid = 0;



                msgid = IRISPointerConstants.MSG_MV_MOVE;

                Emit(args.Pointer.PointerId, msgid, ptPos.X, ptPos.Y);

                args.Handled = true;
                return;
            }

            // Intermediate points carry the coalesced samples since the last event, which the
            // recognizer needs for smooth manipulation tracking.
            IList<PointerPoint> points = args.GetIntermediatePoints((UIElement)sender);

            try
            {
                if(!TrackpadModeEnable &&  Win8GestureEnable) // WIN8.0 API: touch gesture
                {
                    int index = GetPointerIndex((int)args.Pointer.PointerId);

                    App.logManager.LogInput(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("ProcessMoveEvents(): {0},pos={1},{2}", index, currentPoint.Position.X, currentPoint.Position.Y));
                    if (index >= 0) 
                    {
                        // translate from screen resolution to definition resolution. preferred client
                        // resolution is definition.
                        Emit((UInt32)index, IRISPointerConstants.MSG_POINTER_MOVE, currentPoint.Position.X, currentPoint.Position.Y);

                    }
                }

                else
                {
                    // TouchPad,Single Touch and Mouse (Ignoring wireless Mouse for now Fake mode)
                    m_gestureRgr.ProcessMoveEvents(points);
                }

                args.Handled = true;
            }
            catch (Exception e)
            {
                App.logManager.LogInput(this, LogManager.LogLevel.LOG_LEVEL_TRANSITION, String.Format("Move event: PointerID={0},X={1},Y={2}", currentPoint.PointerId, currentPoint.Position.X, currentPoint.Position.Y));

                // IF an exception occured while processing any
                // touch event, clear up the state.

                TouchCount = 0;
                ReleasePointerCaptures();
                m_gestureRgr.CompleteGesture();
                args.Handled = false;
            }

        }

        protected virtual void ProcessMouseWheelEvent(object sender, PointerRoutedEventArgs args)
        {
            PointerPoint currentPoint = args.GetCurrentPoint((UIElement)sender);
            // Mouse input for fine tuning backward compatibility with Silverlight and its input model.
            if (args.Pointer.PointerDeviceType == PointerDeviceType.Mouse)
            {
                LastContact = currentPoint.Position;
                UInt32 msgid = IRISPointerConstants.MSG_MV_MOUSEWHEEL;
                // The X argument is unused for wheel messages. The wheel delta is carried in the Y
                // argument instead.
                Emit(args.Pointer.PointerId, msgid, 0 /* reserved */, currentPoint.Properties.MouseWheelDelta);

                args.Handled = true;
                return;
            }

            // For non-mouse wheel input, the Shift and Control state are passed along so the
            // recognizer can pick scroll direction or zoom.
            m_gestureRgr.ProcessMouseWheelEvent(currentPoint, args.KeyModifiers.HasFlag(VirtualKeyModifiers.Shift), args.KeyModifiers.HasFlag(VirtualKeyModifiers.Control));
        }

        protected virtual void ProcessPointerEntered(object sender, PointerRoutedEventArgs args)
        {

        }

        protected virtual void ProcessPointerExited(object sender, PointerRoutedEventArgs args)
        {

        }
        protected virtual void ProcessPointerCaptureLost(object sender, PointerRoutedEventArgs args)
        {
        }
        protected virtual void ProcessPointerCanceled(object sender, PointerRoutedEventArgs args)
        {
        }

        //We have a static pointer index in the range of [0-MAX_POINT_COUNT].
        // This function returns the pointer index of the currently active pointer,
        // -1 if the pointer is inactive.
        protected int GetPointerIndex(int nPointerID)
        {
            // Linear search over all slots. A lookup for id 0 matches the first free slot rather
            // than failing.
            for (int i = 0; i < MAX_POINT_COUNT; ++i)
            {
                if (m_PointerID[i] == nPointerID)
                    return i;
            }

            return -1;
        }

        //We have a static pointer index in the range of [0-MAX_POINT_COUNT].
        // This function reserves a free pointer index for a
        //new incoming pointer. -1 if we're out of pointers.
        protected int ReservePointerIndex(int nPointerID)
        {
            // First-fit scan, so the lowest free slot is reused. If two fingers are down in slots
            // 0 and 1 and the first lifts, the next finger gets slot 0 again.
            for (int i = 0; i < MAX_POINT_COUNT; ++i)
            {
                if (m_PointerID[i] == 0)
                {
                    m_PointerID[i] = nPointerID;
                    return i;
                }
            }

            // All twenty slots are taken. The caller then emits nothing for this pointer.
            return -1;
        }

        //We have a static pointer index in the range of [0-MAX_POINT_COUNT].
        // This function releases the pointer index of the given
        // pointer. -1 if the pointer is not active.
        protected int ReleasePointerIndex(int nPointerID)
        {
            for (int i = 0; i < MAX_POINT_COUNT; ++i)
            {
                if (m_PointerID[i] == nPointerID)
                {
                    // Writing 0 returns the slot to the free pool that ReservePointerIndex scans
                    // for.
                    m_PointerID[i] = 0; // fake pointer id.
                    return i;
                }
            }

            // pointer not found
            return -1;
        }

        /// <summary>
        /// The ManipulationTranslate, Rotate and Scale settings make the recognizer raise the
        /// Manipulation* events, which are forwarded below as touch index 1. Tap and RightTap raise
        /// OnTapped and OnRightTapped.
        /// </summary>
        private void InitGestureEvents()
        {
            if(m_gestureRgr == null)
            m_gestureRgr = new GestureRecognizer();

            
            // DoubleTap is enabled, but no handler is attached for it here.
            m_gestureRgr.GestureSettings = GestureSettings.ManipulationRotate |
                                           GestureSettings.ManipulationScale |
                                           GestureSettings.ManipulationTranslateY |
                                           GestureSettings.ManipulationTranslateX |
                                           GestureSettings.DoubleTap |
                                           GestureSettings.Hold |
                                           GestureSettings.RightTap |
                                           GestureSettings.Tap;
                                               
            m_gestureRgr.Tapped += OnTapped;
            m_gestureRgr.RightTapped += OnRightTapped;
            m_gestureRgr.Holding += OnHolding;
            m_gestureRgr.ManipulationStarted += OnManipulationStarted;
            m_gestureRgr.ManipulationCompleted += OnManipulationCompleted;
            m_gestureRgr.ManipulationUpdated += OnManipulationUpdated;
        }

 

        public virtual void OnTapped(GestureRecognizer gestRgr, TappedEventArgs args)
        {
            Point logPos = args.Position;

            App.logManager.LogInput(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, String.Format("OnTapped :X={0},Y={1}", logPos.X, logPos.Y));

            LastContact = args.Position;
            // generate left mouse click via two messages

            Point ptPos = args.Position;

            // a multi touch down/up pair is sent instead of left mouse down/up.
             Emit(1, IRISPointerConstants.MSG_POINTER_DOWN, ptPos.X, ptPos.Y);
             Emit(1, IRISPointerConstants.MSG_POINTER_UP, ptPos.X, ptPos.Y);


        }

        public virtual void OnRightTapped(GestureRecognizer gestRgr, RightTappedEventArgs args)
        {
            Point logPos = args.Position;


            App.logManager.LogInput(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, String.Format("OnRightTapped: X={0},Y={1}", logPos.X, logPos.Y));

            Point ptPos = args.Position;

            if (Win8GestureEnable) // WIN8.0 API: touch gesture
            {
                            // In gesture mode a right-tap is sent on index 0 as two downs followed
                            // by one up. The non-gesture branch sends a right mouse click instead.
                            Emit(0, IRISPointerConstants.MSG_POINTER_DOWN, ptPos.X, ptPos.Y);
                            Emit(0, IRISPointerConstants.MSG_POINTER_DOWN, ptPos.X, ptPos.Y);
                            Emit(0, IRISPointerConstants.MSG_POINTER_UP, ptPos.X, ptPos.Y);

            }
            else  // wn7 single touch 
            {
                // generate right mouse click via two messages
                Emit(1, IRISPointerConstants.MSG_RB_DOWN, ptPos.X, ptPos.Y);
                Emit(1, IRISPointerConstants.MSG_RB_UP, ptPos.X, ptPos.Y);
            }
            LastContact = args.Position;

        }

        public virtual void OnHolding(GestureRecognizer gestRgr, HoldingEventArgs args)
        {
            Point logPos = args.Position;

            App.logManager.LogInput(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("OnHolding: X={0},Y={1}", logPos.X, logPos.Y));

        }
        public virtual void OnManipulationStarted(GestureRecognizer gestRgr, ManipulationStartedEventArgs args)
        {
            Point logPos = args.Position;

            App.logManager.LogInput(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("OnManipulationStarted: touch={2},X={0},Y={1}", logPos.X, logPos.Y, TouchCount));

            // Recognizer manipulations always use index 1, the same index taps use, so the
            // receiver sees a single contact regardless of how many fingers are down.
            Emit(1, IRISPointerConstants.MSG_POINTER_DOWN, args.Position.X, args.Position.Y);

            // Records how many fingers were down at this step, so later steps can tell whether
            // fingers were added or lifted.
            LastTouchCount = TouchCount;
        }
        public virtual void OnManipulationCompleted(GestureRecognizer gestRgr, ManipulationCompletedEventArgs args)
        {
            Point logPos = args.Position;

            App.logManager.LogInput(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("OnManipulationCompleted: touch={2},X={0},Y={1}", logPos.X, logPos.Y, TouchCount));

            Emit(1, IRISPointerConstants.MSG_POINTER_UP, args.Position.X, args.Position.Y);

            LastContact = logPos;
            LastTouchCount = TouchCount;
        }
        public virtual void OnManipulationUpdated(GestureRecognizer gestRgr, ManipulationUpdatedEventArgs args)
        {
            Point aPos = args.Position;

            App.logManager.LogInput(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("OnManipulationUpdated(): touch={2},X={0},Y={1}", aPos.X, aPos.Y, TouchCount));

            // Pass the updated manipulation event arguments on.
            Emit(1, IRISPointerConstants.MSG_POINTER_MOVE, args);

            LastTouchCount = TouchCount;

        }

        /// <summary>
        /// Detaches the handlers from touchArea and drops the recognizer reference, so no pointer
        /// events reach this object after disposal.
        /// </summary>
        public void Dispose()
        {
            m_pmiInfo.touchArea.PointerPressed -= ProcessDownEvent;
            m_pmiInfo.touchArea.PointerReleased -= ProcessUpEvent;
            m_pmiInfo.touchArea.PointerMoved -= ProcessMoveEvents;
            m_pmiInfo.touchArea.PointerWheelChanged -= ProcessMouseWheelEvent;
            m_pmiInfo.touchArea.PointerExited -= ProcessPointerExited;
            m_pmiInfo.touchArea.PointerCaptureLost -= ProcessPointerCaptureLost;
            m_pmiInfo.touchArea.PointerCanceled -= ProcessPointerCanceled;
            // After this, any handler that reaches the recognizer, including a catch block calling
            // CompleteGesture, throws NullReferenceException.
            m_gestureRgr = null;
        }
    }
}
