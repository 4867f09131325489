/*
 * Turns pointer and touch events reported by the base PointerEventHandler into control messages
 * for a remote session, sent through a CtrlMsgSender, and drives a local Transformer that moves a
 * trackpad cursor and scales or pans the rendered content. The two Emit overrides do most of the
 * work: the coordinate overload handles button, wheel, pointer-down and pointer-up messages, and
 * the manipulation overload handles pointer moves. The manipulation overload compares TouchCount
 * with LastTouchCount, so a change in finger count ends one gesture and starts the next. Trackpad
 * mode, Win8 gesture mode and the default mode each take their own path, and pinches go to a
 * custom IPinchHandler when setCustomScale has supplied one, otherwise to the transformer's scale
 * functions. Keyboard features are handed to a KeyboardControlManager created by
 * InitKeyboardEventHandler, and the toolbar helpers build clicks, key chords and pointer paths
 * from the cursor position or the window size.
 */
using System;
using Windows.Foundation;
using Windows.UI.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace IrisClientMetro
{
    public class IRISInputEventHandler : PointerEventHandler
    {
        /// <summary>
        /// Created in the constructor from info.connectInfo; every message to the remote side goes
        /// through it. Dispose sets it to null, so it is only usable between construction and
        /// Dispose.
        /// </summary>
        private CtrlMsgSender m_ctrlMsgSender;

        /// <summary>
        /// Stays null until the first InitKeyboardEventHandler call. Until then the keyboard
        /// members below return false or do nothing instead of delegating.
        /// </summary>
        private KeyboardControlManager m_kbCtrlMgr;

        // this handler is also in charge of below three property: 
        //trackpadModeEnable, VirtualKeyboardVisible, TextBufferEnabled.
        // those three features are such kind of inseparable compared to other property.

        public override bool TrackpadModeEnable
        {
            get { return base.TrackpadModeEnable; }
            // Transforms are reset on every assignment, even when the value does not change, so no
            // translate or scale state from the old mode carries over. The cursor is centred only
            // when trackpad mode ends up switched on.
            set
            {
                // reset all transformers when the mode changed.
                m_transformer.ResetTransforms();

                base.TrackpadModeEnable = value;
                // Reads the value back through the base property, so the check sees what the base
                // class actually stored.
                if (TrackpadModeEnable)
                {
                    m_transformer.MoveCursorToWindowCenter();
                }
            }
        }

        public bool TextBufferEnabled { 
            get 
            {
                // Reports false and ignores writes until a keyboard manager exists; after that,
                // both directions are passed straight to the manager.
                return m_kbCtrlMgr == null ? false : m_kbCtrlMgr.TextBufferEnabled; 
            }
            set 
            {
                if (m_kbCtrlMgr != null)
                {
                    m_kbCtrlMgr.TextBufferEnabled = value;
                }
            }
        }

        public bool VirtualKeyboardVisible
        { 
            get 
            {
                // Same delegation rule as TextBufferEnabled: false and a no-op until
                // InitKeyboardEventHandler has created the manager.
                return m_kbCtrlMgr == null ? false : m_kbCtrlMgr.VirtualKeyboardVisible; 
            }
            set 
            {
                if (m_kbCtrlMgr != null)
                {
                    m_kbCtrlMgr.VirtualKeyboardVisible = value;
                }
            }
        }

        /// <summary>
        /// Holds the trackpad cursor position and the content transforms. Its CursorPosition is the
        /// target for every click sent in trackpad mode and by the toolbar helpers.
        /// </summary>
        private Transformer m_transformer;

        // whether or not the pinch is handled by someone who inherits this class.
        // if this handler is null, the transformer's scale function is used.
        private IPinchHandler m_customPinchHandler;

        #region constructor
        public IRISInputEventHandler(PointerMgrInitInfo info)
            : base(info)
        {
            // The sender is bound to the main render grid before the transformer is built. The
            // transformer's content margin is sized from the connection's video width and height,
            // and it then starts from a reset state.
            m_ctrlMsgSender = new CtrlMsgSender(info.connectInfo);
            m_ctrlMsgSender.SetTouchElement(info.m_MainGridRender);

            m_transformer = new Transformer(info.m_MainGridRender, info.m_TrackPadCursor);
            m_transformer.InitContentMargin(
                info.connectInfo.connectMgr.VideoWidth, 
                info.connectInfo.connectMgr.VideoHeight);
            m_transformer.ResetTransforms();
        }
        #endregion

        // Send event
        #region emit callbacks
        protected override void Emit(uint nPointerId, uint nMsg, double nX, double nY)
        {
            // Message kinds not listed in this switch are dropped without being sent.
            switch (nMsg)
            {
                // left button down/up
                case IRISPointerConstants.MSG_LB_DOWN:
                case IRISPointerConstants.MSG_LB_UP:
                    // Left and right button messages are forwarded as they are, at the emitted
                    // coordinates, with pointer id 0.
                    m_ctrlMsgSender.SendMsg(nMsg, new Point(nX, nY), 0);
                    break;
                // right button down/up
                case IRISPointerConstants.MSG_RB_DOWN:
                case IRISPointerConstants.MSG_RB_UP:
                    m_ctrlMsgSender.SendMsg(nMsg, new Point(nX, nY), 0);
                    break;
                // cusor move
                case IRISPointerConstants.MSG_MV_MOVE:
                    // In trackpad mode the finger's own position is not forwarded, because the
                    // remote cursor follows the transformer instead.
                    if (TrackpadModeEnable)
                    {
                        return;
                    }

                    m_ctrlMsgSender.SendMsg(nMsg, new Point(nX, nY), 0);
                    break;
                // mouse wheel up/down
                case IRISPointerConstants.MSG_MV_MOUSEWHEEL:
                    // The anchor is LastContact, and the emitted coordinates fill the second
                    // argument, the same slot ScrollRemoteScreen fills with its scroll delta.
                    m_ctrlMsgSender.SendMouseWheelMsg(LastContact, new Point(nX, nY));
                    break;
                // pointer down, transform, converted mouse down message.
                case IRISPointerConstants.MSG_POINTER_DOWN:
                    // Trackpad pointer-down: with one finger a cursor translate starts, and with
                    // two fingers a pinch starts. With zero fingers, or three or more, nothing
                    // happens.
                    if (TrackpadModeEnable)
                    {
                        if (TouchCount == 0)
                        {
                            return;
                        }

                        if (TouchCount == 1)
                        {
                            m_transformer.StartTranslate(new Point(nX, nY), Transformer.TranslateType.ttCursor);
                        }
                        else if (TouchCount == 2)
                        {
                            if (m_customPinchHandler != null)
                            {
                                m_customPinchHandler.StartPinch();
                            }
                            else
                            {
                                m_transformer.StartScale(new Point(nX, nY));
                            }
                        }
                        else /* TouchCount >= 3 */
                        {
                            // do nothing, to make gui easy to use.
                        }
                    }
                    else
                    {
                        if(Win8GestureEnable)
                        {
                            // Win8 gesture mode forwards the raw pointer-down with its real
                            // pointer id and skips all local gesture handling.
                            m_ctrlMsgSender.SendMsg(nMsg, new Point(nX, nY), nPointerId);
                            break;
                        }

                        // Default mode: two fingers start a pinch, three or more start a content
                        // pan, and any other count sends a left-button down at the touch point.
                        // For example, a one-finger tap sends LB_DOWN here and LB_UP on release,
                        // which makes a remote click.
                        if (TouchCount == 2)
                        {
                            if (m_customPinchHandler != null)
                            {
                                m_customPinchHandler.StartPinch();
                            }
                            else
                            {
                                m_transformer.StartScale(new Point(nX, nY));
                            }
                        }
                        else if (TouchCount >= 3)
                        {
                            m_transformer.StartTranslate(new Point(nX, nY), Transformer.TranslateType.ttContent);
                        }
                        else
                        {
                            m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_LB_DOWN, new Point(nX, nY), 0);
                        }
                    }
                    break;
                // pointer up, once send DOWN to server.
                case IRISPointerConstants.MSG_POINTER_UP:
                    // Trackpad pointer-up: once the last finger has lifted (TouchCount 0), any
                    // open pinch or scale is completed.
                    if (TrackpadModeEnable)
                    {
                        if (TouchCount == 0)
                        {
                            if (m_customPinchHandler != null)
                            {
                                m_customPinchHandler.CompletePinch();
                            }
                            else
                            {
                                m_transformer.CompleteScale(true);
                            }
                        }

                        // send UP event to the client for complete left-click, 
                        // only if the emitted event's position matches the touch-down position.
                        if (nX == LastContact.X && nY == LastContact.Y)
                        {
                            // A release at exactly the touch-down coordinates counts as a tap, and
                            // it sends a full left click at the cursor, not at the finger. For
                            // example, down and up both at (100,200) click at CursorPosition,
                            // while an up at (101,200) sends nothing.
                            m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_LB_DOWN, m_transformer.CursorPosition, 0);
                            m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_LB_UP, m_transformer.CursorPosition, 0);
                        }
                    }
                    else
                    {
                        // In default mode every release closes any pinch or scale and any content
                        // translate, whatever the remaining finger count, before the up message is
                        // sent.
                        if (m_customPinchHandler != null)
                        {
                            m_customPinchHandler.CompletePinch();
                        }
                        else
                        {
                            m_transformer.CompleteScale(true);
                        }
                        m_transformer.CompleteTranslate();

                        if(Win8GestureEnable)
                        {
                            m_ctrlMsgSender.SendMsg(nMsg, new Point(nX, nY), nPointerId);
                            break;
                        }
                        // Pairs with the LB_DOWN sent from the single-finger pointer-down branch.
                        m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_LB_UP, new Point(nX, nY), 0);
                    }
                    break;
            }
        }

        protected override void Emit(uint nPointerId, uint nMsg, ManipulationUpdatedEventArgs args)
        {
            // Only pointer moves are handled here. Below, TouchCount selects the branch and
            // LastTouchCount tells whether the finger count has just changed, which decides
            // whether a gesture is started, updated or completed.
            if (nMsg != IRISPointerConstants.MSG_POINTER_MOVE)
            {
                return;
            }

            // 1 touch
            if (TouchCount == 1)
            {
                if (TrackpadModeEnable)
                {
                    // When fingers drop from two or more to one, the pinch is closed and a new
                    // cursor translate begins at the current position, so later updates are
                    // measured from here.
                    if (LastTouchCount >= 2)
                    {
                        if (m_customPinchHandler != null)
                        {
                            m_customPinchHandler.CompletePinch();
                        }
                        else
                        {
                            m_transformer.CompleteScale(true);
                        }
                        m_transformer.StartTranslate(args.Position, Transformer.TranslateType.ttCursor);
                    }
                    else
                    {
                        // The cursor is moved from the linear velocity and the position, and the
                        // remote side then receives a left-button move at the new cursor position.
                        m_transformer.UpdateTranslate(args.Velocities.Linear, args.Position);
                        m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_LB_MOVE, m_transformer.CursorPosition, 0);
                    }
                }
                else
                {
                    if (Win8GestureEnable)
                    {
                        // In Win8 gesture mode the raw move is forwarded with its pointer id, and
                        // no local gesture runs.
                        m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_POINTER_MOVE, args.Position, nPointerId);
                        return;
                    }

                    // Any gesture left over from three or more fingers, or from two, is closed
                    // before a plain mouse move is sent at the finger position.
                    if (LastTouchCount >= 3)
                    {
                        m_transformer.CompleteTranslate();
                    }
                    else if (LastTouchCount == 2)
                    {
                        if (m_customPinchHandler != null)
                        {
                            m_customPinchHandler.CompletePinch();
                        }
                        else
                        {
                            m_transformer.CompleteScale(true);
                        }
                    }

                    m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_MV_MOVE, args.Position, 0);

                }
            }
            // 2 touch
            else if (TouchCount == 2)
            {
                if (TrackpadModeEnable)
                {
                    // Trackpad mode, moving from one finger to two: the cursor translate ends and
                    // a pinch begins. Later moves with two fingers update the scale, passing false
                    // as the third argument, where the default mode passes true.
                    if (LastTouchCount == 1)
                    {
                        m_transformer.CompleteTranslate();
                        if (m_customPinchHandler != null)
                        {
                            m_customPinchHandler.StartPinch();
                        }
                        else
                        {
                            m_transformer.StartScale(args.Position);
                        }
                    }
                    else
                    {
                        // Logs the per-event and cumulative scale values reported by the
                        // manipulation.
                        App.logManager.LogInput(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Emit(): 2. scale delta={0},cumulative={1},cumulative expansion={2}",args.Delta.Scale,args.Cumulative.Scale,args.Cumulative.Expansion));
                        if (m_customPinchHandler != null)
                        {
                            m_customPinchHandler.UpdatePinch(args);
                        }
                        else
                        {
                            m_transformer.UpdateScale(args.Delta.Scale, args.Position, false);
                        }
                    }
                }
                else
                {
                    if (Win8GestureEnable)
                    {
                        m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_POINTER_MOVE, args.Position, nPointerId);
                        return;
                    }

                    // app and desktop, if zoom increased and decreased, send a background gesture msg to mouse IO server.
                    if (LastTouchCount == 1)
                    {
                        // Default mode, moving from one finger to two, starts a pinch.
                        if (m_customPinchHandler != null)
                        {
                            m_customPinchHandler.StartPinch();
                        }
                        else
                        {
                            m_transformer.StartScale(args.Position);
                        }
                    }
                    else if (LastTouchCount == 3)
                    {
                        // Moving from three fingers back to two ends the content pan before the
                        // pinch starts, so only one gesture is ever active.
                        m_transformer.CompleteTranslate();
                        if (m_customPinchHandler != null)
                        {
                            m_customPinchHandler.StartPinch();
                        }
                        else
                        {
                            m_transformer.StartScale(args.Position);
                        }
                    }
                    else
                    {
                        // Any other previous count, including a steady two fingers, continues the
                        // current pinch.
                        if (m_customPinchHandler != null)
                        {
                            m_customPinchHandler.UpdatePinch(args);
                        }
                        else
                        {
                            m_transformer.UpdateScale(args.Delta.Scale, args.Position, true);
                        }
                    }
                }
            }
            // 3 , 4 , 5 touch
            else if (TouchCount >= 3)
            {
                if (TrackpadModeEnable)
                {
                    // Trackpad mode with three or more fingers only continues the gesture already
                    // running (cursor translate or scale) and never starts a new one.
                    if (LastTouchCount == 1)
                    {
                        m_transformer.UpdateTranslate(args.Velocities.Linear, args.Position);
                    }
                    else if (LastTouchCount >= 2)
                    {
                        if (m_customPinchHandler != null)
                        {
                            m_customPinchHandler.UpdatePinch(args);
                        }
                        else
                        {
                            m_transformer.UpdateScale(args.Delta.Scale, args.Position, false);
                        }
                    }
                }
                else
                {
                    if (Win8GestureEnable)
                    {
                        m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_POINTER_MOVE, args.Position, nPointerId);
                        return;
                    }

                    // app and desktop, move one three points to translate.
                    if (LastTouchCount == 1)
                    {
                        // Default mode, three or more fingers: coming from one finger starts a
                        // content pan; coming from two closes the pinch with CompleteScale(false),
                        // unlike the true used elsewhere, and then starts the pan; a steady count
                        // updates the pan.
                        m_transformer.StartTranslate(args.Position, Transformer.TranslateType.ttContent);
                    }
                    else if (LastTouchCount == 2)
                    {
                        if (m_customPinchHandler != null)
                        {
                            m_customPinchHandler.CompletePinch();
                        }
                        else
                        {
                            m_transformer.CompleteScale(false);
                        }
                        m_transformer.StartTranslate(args.Position, Transformer.TranslateType.ttContent);
                    }
                    else if (LastTouchCount >= 3)
                    {
                        m_transformer.UpdateTranslate(args.Velocities.Linear, args.Position);
                    }
                }
            }
        }

        public override void OnRightTapped(GestureRecognizer gestRgr, RightTappedEventArgs args)
        {
            // In trackpad mode a right tap becomes right down and up at the cursor, routed back
            // through Emit to the button case. Otherwise the base handling applies.
            if (TrackpadModeEnable)
            {
                Emit(0, IRISPointerConstants.MSG_RB_DOWN, m_transformer.CursorPosition.X, m_transformer.CursorPosition.Y);
                Emit(0, IRISPointerConstants.MSG_RB_UP, m_transformer.CursorPosition.X, m_transformer.CursorPosition.Y);
            }
            else
            {
                base.OnRightTapped(gestRgr, args);
            }
        }
        #endregion

        #region Keyboard related handlers

        /// <summary>
        /// The showing and hiding handlers both just move the element to the given point. The null
        /// check covers calls made after Dispose.
        /// </summary>
        public void keyboardShowingHandle(Point pt)
        {
            if (m_transformer != null)
            {
                m_transformer.MoveElement(pt);
            }
        }

        public void keyboardHidingHandle(Point pt)
        {
            if (m_transformer != null)
            {
                m_transformer.MoveElement(pt);
            }
        }

        public void InitKeyboardEventHandler(NoSoundTextBox input, NoSoundTextBox TBBuffer, UIElement showKb,
            Windows.Foundation.TypedEventHandler<Windows.UI.ViewManagement.InputPane, Windows.UI.ViewManagement.InputPaneVisibilityEventArgs> keyboardShowingHandler = null,
            Windows.Foundation.TypedEventHandler<Windows.UI.ViewManagement.InputPane, Windows.UI.ViewManagement.InputPaneVisibilityEventArgs> keyboardHidingHandler = null)
        {
            // Only the first call creates the manager. Later calls are ignored, including any new
            // showing or hiding handlers they pass. The base m_pmiInfo supplies the connection
            // info and the touch area.
            if (m_kbCtrlMgr == null)
            {
                KeyboardMgrInitInfo kbMgrInitInfo = new KeyboardMgrInitInfo(m_pmiInfo.connectInfo, input, TBBuffer, showKb, m_pmiInfo.touchArea);
                m_kbCtrlMgr = KeyboardControlManager.createControlManager(kbMgrInitInfo, m_ctrlMsgSender);
                m_kbCtrlMgr.keyboardShowingEventHandler = keyboardShowingHandler;
                m_kbCtrlMgr.keyboardHidingEventHandler = keyboardHidingHandler;
            }
        }
        #endregion

        #region Screen configure or layout event handler
        
        public void OnWindowSizeChanged(Size sizeNew)
        {
            // Pointer captures are released before the transformer adapts to the new window size.
            ReleasePointerCaptures();

            if (m_transformer != null)
            {
                m_transformer.OnWindowSizeChanged(sizeNew);
            }
        }

        #endregion

        public void Dispose()
        {
            // The keyboard manager is disposed and dropped first; the sender and transformer
            // references are then cleared before the base class is disposed.
            if (m_kbCtrlMgr != null)
            {
                m_kbCtrlMgr.Dispose();
                m_kbCtrlMgr = null;
            }

            m_ctrlMsgSender = null;
            m_transformer = null;

            base.Dispose();
        }

        #region Functions of handling toolbar command
        // for all
        public void ResetTransforms()
        {
            // Captures are released first, so a touch still in progress does not keep feeding the
            // transforms that are about to be reset.
            ReleasePointerCaptures();

            m_transformer.ResetTransforms();
        }
        // for all
        public void TrackPadLeftDownHandle()
        {
            // Sends at the transformer's cursor rather than at a finger. Paired with
            // TrackPadLeftUpHandle, it allows a press-and-hold drag.
            m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_LB_DOWN, m_transformer.CursorPosition, 0);
        }
        // for all
        public void TrackPadLeftUpHandle()
        {
            m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_LB_UP, m_transformer.CursorPosition, 0);
        }
        // track pad context menu
        public void TrackpadLeftDoubleTapEvent()
        {
            // A double click is sent as two full down/up pairs at the same cursor position.
            m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_LB_DOWN, m_transformer.CursorPosition, 0);
            m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_LB_UP, m_transformer.CursorPosition, 0);
            m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_LB_DOWN, m_transformer.CursorPosition, 0);
            m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_LB_UP, m_transformer.CursorPosition, 0);
        }
        // win tab and touch screen context menu
        public void TrackPadRightClickHandle()
        {
            // Right down then right up at the cursor position.
            m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_RB_DOWN, m_transformer.CursorPosition, 0);
            m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_RB_UP, m_transformer.CursorPosition, 0);
        }

        // key down , up, or stroke
        public void SendKeyEvent(KeyInfo keyInfo)
        {
            // send win key
            if (m_kbCtrlMgr != null)
            {
                // Key events are dropped until InitKeyboardEventHandler has created the keyboard
                // manager.
                m_kbCtrlMgr.SendKeyEvent(keyInfo);
            }
        }

        public void SendCtrlAltDelEvent()
        {
            if (m_kbCtrlMgr != null)
            {
                m_kbCtrlMgr.SendCtrlAltDelEvent();
            }
        }

        /// <summary>
        /// Simulate win charm
        /// </summary>
        public void InvokeRemoteCharm()
        {
            // The chord is ordered LWIN down, C down, C up, LWIN up, so the modifier is held
            // across the letter.
            SendKeyEvent(new KeyInfo(IRISPointerConstants.HSTOUCH_EVENTTYPE.EVENT_TYPE_KEYDOWN, KeyCodeConversion.VirtualKey.LWIN));
            SendKeyEvent(new KeyInfo(IRISPointerConstants.HSTOUCH_EVENTTYPE.EVENT_TYPE_KEYDOWN, KeyCodeConversion.VirtualKey.c));
            SendKeyEvent(new KeyInfo(IRISPointerConstants.HSTOUCH_EVENTTYPE.EVENT_TYPE_KEYUP, KeyCodeConversion.VirtualKey.c));
            SendKeyEvent(new KeyInfo(IRISPointerConstants.HSTOUCH_EVENTTYPE.EVENT_TYPE_KEYUP, KeyCodeConversion.VirtualKey.LWIN));

        }

        /// <summary>
        /// Simulate app bar. FnTask18.
        /// </summary>
        public void InvokeRemoteAppBar()
        {
            // Same chord order as InvokeRemoteCharm, with Z as the letter.
            SendKeyEvent(new KeyInfo(IRISPointerConstants.HSTOUCH_EVENTTYPE.EVENT_TYPE_KEYDOWN, KeyCodeConversion.VirtualKey.LWIN));
            SendKeyEvent(new KeyInfo(IRISPointerConstants.HSTOUCH_EVENTTYPE.EVENT_TYPE_KEYDOWN, KeyCodeConversion.VirtualKey.z));
            SendKeyEvent(new KeyInfo(IRISPointerConstants.HSTOUCH_EVENTTYPE.EVENT_TYPE_KEYUP, KeyCodeConversion.VirtualKey.z));
            SendKeyEvent(new KeyInfo(IRISPointerConstants.HSTOUCH_EVENTTYPE.EVENT_TYPE_KEYUP, KeyCodeConversion.VirtualKey.LWIN));
        }

        /// <summary>
        /// Simulate from left to mid screen gesture
        /// </summary>
        public void InvokeRemoteNavBar()
        {
            // Window bounds are cut to ushort, and the halving and quartering use integer
            // division. For a 1366x768 window, Y = 384; moves go out along X = 0, 3, …, 339
            // (stopping below 341), come back along X = 342, 339, …, 3, and the pointer-up is sent
            // at X = 3, the last value assigned.
            ushort winWidth = (ushort)Windows.UI.Xaml.Window.Current.Bounds.Width;
            ushort winHeight = (ushort)Windows.UI.Xaml.Window.Current.Bounds.Height;
            Point pos = new Point();
            pos.Y = winHeight / 2;
            double i;
            for (i = 0; i < winWidth / 4; i += 3)
            {
                pos.X = i;
                m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_POINTER_MOVE, pos, 0);
            }

            for (; i > 0; i -= 3)
            {
                pos.X = i;
                m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_POINTER_MOVE, pos, 0);
            }

            m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_POINTER_UP, pos, 0);
        }

        /// <summary>
        /// Simulate from top to mid screen gesture
        /// </summary>
        public void InvokeRemoteSnappedView()
        {
            // Moves run down the vertical midline to half the height, then left from the centre
            // toward a quarter of the width. For a width of 1366 that is X = 683 down to 344, and
            // the pointer-up is sent there.
            ushort winWidth = (ushort)Windows.UI.Xaml.Window.Current.Bounds.Width;
            ushort winHeight = (ushort)Windows.UI.Xaml.Window.Current.Bounds.Height;
            Point pos = new Point();
            pos.X = winWidth / 2;
            for (double i = 0; i < winHeight / 2; i += 3)
            {
                pos.Y = i;
                m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_POINTER_MOVE, pos, 0);
            }

            for (double i = winWidth / 2; i > winWidth / 4; i -= 3)
            {
                pos.X = i;
                m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_POINTER_MOVE, pos, 0);
            }

            m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_POINTER_UP, pos, 0);
        }

        /// <summary>
        /// Simulate from top to bottom move event. Split two remote windows.
        /// </summary>
        public void InvokeSplitWindow()
        {
            // Same first leg as InvokeRemoteSnappedView, then a move right from the centre until
            // just below four fifths of the width. For a width of 1366 that is X = 683, 686, …,
            // 1091.
            ushort winWidth = (ushort)Windows.UI.Xaml.Window.Current.Bounds.Width;
            ushort winHeight = (ushort)Windows.UI.Xaml.Window.Current.Bounds.Height;
            Point pos = new Point();
            pos.X = winWidth / 2;
            for (double i = 0; i < winHeight / 2; i += 3)
            {
                pos.Y = i;
                m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_POINTER_MOVE, pos, 0);
            }

            for (double i = winWidth / 2; i < 4 * winWidth / 5; i += 3)
            {
                pos.X = i;
                m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_POINTER_MOVE, pos, 0);
            }

            double i2 = 0;
            // The timer requests a 1 ms interval and resends the final position on each tick. The
            // counter passes 20 on the 21st tick, so 21 repeated moves go out before the timer
            // stops and the pointer-up is sent. The lambda reads the captured local pos, which
            // holds the last point from the loops.
            DispatcherTimer delayTimer = new Windows.UI.Xaml.DispatcherTimer();
            delayTimer.Interval = new TimeSpan(0, 0, 0, 0, 1);//设置为1ms
            delayTimer.Tick += (object argA, object argB) =>
            {
                m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_POINTER_MOVE, pos, 0);
                i2++;

                if (i2 > 20)
                {
                    delayTimer.Stop();
                    m_ctrlMsgSender.SendMsg(IRISPointerConstants.MSG_POINTER_UP, pos, 0);
                }
            };
            delayTimer.Start();

        }
        #endregion

        /// <summary>
        /// scroll remote screen automatically.
        /// </summary>
        public void ScrollRemoteScreen(Point ptDelta)
        {
            // The wheel message is anchored at LastContact, with the given point passed as the
            // scroll delta.
            m_ctrlMsgSender.SendMouseWheelMsg(LastContact, ptDelta);
        }

        public void setCustomScale(IPinchHandler pinchHandler)
        { 
            // Passing null restores the transformer's scale functions. Replacing the handler
            // mid-pinch sends the remaining update and complete calls to the new handler.
            this.m_customPinchHandler=pinchHandler;
        }
    }
}
