/*
 * Keeps the client's copy of annotation state for a remote streamer and turns UI requests into
 * command-channel messages. A caller first registers a ConnectManager and sets address,
 * portCommand and streamerKey; the set* methods then scale UI sizes into wire values and send them
 * through the manager. Replies come back through commandHandler, which decodes them by wparam and
 * updates Mode, CurrentTool, Toolbar, the undo/redo counts, the page and recording flags and the
 * per-tool penInfo cache, raising the delegates as values change. When streamerOS is "MAC", each
 * draw-type or switch-mode send is followed by a locally built reply passed straight into
 * commandHandler. Read-only properties such as Stamp, PenSize and CurrentColor read from the
 * cached entry of the current tool.
 */
using System;
using Windows.UI;
using Windows.System.Threading;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using Windows.Networking;

namespace IrisClientMetro.Annotation
{
    //
    // Summary:
    //     Annotation draw info
    //
    public class DrawInfo
    {
        /// <summary>
        /// Every outgoing command goes through this manager. While it is null, before
        /// registerConnectManager is called, each sending method returns without doing anything.
        /// </summary>
        private ConnectManager connectManager;

        public delegate void OnModeChangedHandler(ViewMode mode);
        public delegate void OnToolChangedHandler(ToolType tool);
        public delegate void OnValueChangedHandler(int nValue);
        public delegate void OnEnableChangedHandler(bool bEnable);
        public delegate void OnToolbarChangedHandler(ToolbarType toolbar);
        /// <summary>
        /// The notifications are plain delegate fields rather than events. Each one is invoked only
        /// after a null check, so a notification with no subscriber is skipped. They run on
        /// whatever thread runs the setter or commandHandler.
        /// </summary>
        public OnModeChangedHandler OnModeChanged;
        public OnEnableChangedHandler OnPageChanged;
        public OnEnableChangedHandler OnVideoRecordingChanged;
        public OnToolChangedHandler OnToolChanged;
        public OnValueChangedHandler OnRedoChanged;
        public OnValueChangedHandler OnUndoChanged;
        public OnValueChangedHandler OnPageFlipped;
        public OnToolbarChangedHandler OnToolbarChanged;

        // Worker
        private int m_nWorking = 0;
        /// <summary>
        /// Counts nested working requests in m_nWorking. Setting true adds one, but setting false
        /// resets the count to zero whatever its depth. Only the step to exactly 1 starts
        /// annotation: it schedules setAnnotationMode one second later and sends a blend-cursor on
        /// message. Example: setting true twice leaves the count at 2, and the second call sends
        /// nothing; one false then drops it to 0 and sends blend-cursor off. Setting false while
        /// already at 0 sends off again.
        /// </summary>
        public bool IsWorking
        {
            set
            {
                if (value)
                {
                    m_nWorking++;
                }
                else
                {
                    m_nWorking = 0;
                }

                if (m_nWorking == 1)
                {
                    // The ThreadPoolTimer callback runs on a thread-pool thread, so the
                    // switch-mode message is sent off the caller's thread, one second after the
                    // blend-cursor message below.
                    ThreadPoolTimer.CreateTimer((timer) =>
                    {
                        setAnnotationMode();
                    }, TimeSpan.FromSeconds(1));

                    if (connectManager != null)
                    {
                        connectManager.SendBlendCursorCommandChannelMessage(true, address, portCommand, null, streamerKey);
                    }
                }
                else if (m_nWorking == 0)
                {
                    if (connectManager != null)
                    {
                        connectManager.SendBlendCursorCommandChannelMessage(false, address, portCommand, null, streamerKey);
                    }
                }
            }

            get
            {
                return m_nWorking > 0;
            }
        }

        /// <summary>
        /// address, portCommand and streamerKey go with every message this class sends, so they
        /// must be set before any set* call for the message to reach the streamer.
        /// </summary>
        public string address { get; set; }

        public int portCommand { get; set; }

        public string streamerKey { get; set; }

        /// <summary>
        /// Compared with "MAC" after each draw-type and switch-mode send to decide whether to feed
        /// a locally built reply into commandHandler.
        /// </summary>
        public string streamerOS { get; set; }

        private ViewMode m_lastMode = ViewMode.NONE;
        private ViewMode m_viewMode = ViewMode.NONE;
        public ViewMode LastMode { get { return m_lastMode; } }
        /// <summary>
        /// The setter is private and is reached only from commandHandler and stopService, so Mode
        /// follows what the streamer acknowledged, not what was requested. The previous value moves
        /// to m_lastMode only on a real change, so assigning the same mode keeps the history
        /// intact; restoring after MSGBOX depends on this.
        /// </summary>
        public ViewMode Mode
        {
            get
            {
                return m_viewMode;
            }
            private set
            {
                if (m_viewMode != value)
                {
                    m_lastMode = m_viewMode;
                    m_viewMode = value;

                    if (OnModeChanged != null)
                    {
                        OnModeChanged(value);
                    }
                }
            }
        }


        private ToolType m_lastTool = ToolType.PENCIL;
        private ToolType m_ToolType = ToolType.PENCIL;
        public ToolType LastTool { get { return m_lastTool; } }
        /// <summary>
        /// The setter is private and is driven by replies in commandHandler. A real change saves
        /// the old tool in m_lastTool, which commandHandler restores when spotlight or cover is
        /// switched off.
        /// </summary>
        public ToolType CurrentTool
        {
            get
            {
                return m_ToolType;
            }

            private set
            {
                if (m_ToolType != value)
                {
                    m_lastTool = m_ToolType;
                    m_ToolType = value;

                    if (OnToolChanged != null)
                    {
                        OnToolChanged(value);
                    }
                }
            }
        }

        /// <summary>
        /// Maps the cached subtype of the current tool's entry: 1 to 6 give CHECK, HEART, POINTER,
        /// SMILE, STAR and X, and any other subtype or a missing entry gives CHECK. It reads the
        /// entry of CurrentTool, so it describes a stamp only while STAMP is the current tool.
        /// </summary>
        public StampType Stamp
        {
            get
            {
                StampType stamp = StampType.CHECK;
                var pDrawInfo = getDrawInfo(CurrentTool);
                if (pDrawInfo != null)
                {
                    uint nSubType = pDrawInfo.SubType;
                    switch (nSubType)
                    {
                        case 1:
                            stamp = StampType.CHECK;
                            break;
                        case 2:
                            stamp = StampType.HEART;
                            break;
                        case 3:
                            stamp = StampType.POINTER;
                            break;
                        case 4:
                            stamp = StampType.SMILE;
                            break;
                        case 5:
                            stamp = StampType.STAR;
                            break;
                        case 6:
                            stamp = StampType.X;
                            break;
                    }
                }


                return stamp;
            }
        }

        /// <summary>
        /// Subtype 2 gives END_ARROW, and anything else or no cached entry gives SOLID. setLineInfo
        /// sends the reverse mapping.
        /// </summary>
        public LineType Line
        {
            get
            {
                LineType line = LineType.SOLID;
                var pDrawInfo = getDrawInfo(CurrentTool);
                if (pDrawInfo != null)
                {
                    uint nSubType = pDrawInfo.SubType;
                    switch (nSubType)
                    {
                        case 1: line = LineType.SOLID; break;
                        case 2: line = LineType.END_ARROW; break;
                    }
                }

                return line;
            }
        }

        /// <summary>
        /// Returns the spacing from the current tool's last acknowledged draw type, or 0 before any
        /// reply for that tool.
        /// </summary>
        public ushort Spacing
        {
            get
            {
                var pDrawInfo = getDrawInfo(CurrentTool);
                if (pDrawInfo != null)
                {
                    return pDrawInfo.Spacing;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Divides the cached wire size by 40, so a stored Size of 20 reads as 0.5, and no entry
        /// reads as 0. It is a plain division, so it does not undo the per-tool scaling that the
        /// calc*SizeParam helpers apply before sending.
        /// </summary>
        public float PenSize
        {
            get
            {
                var pDrawInfo = getDrawInfo(CurrentTool);
                if (pDrawInfo != null)
                {
                    return pDrawInfo.Size / 40.0f;
                }
                else
                {
                    return 0.0f;
                }
            }
        }

        /// <summary>
        /// The cached color bytes are in A, R, G, B order, as filled in by fakeSetDrawTypeResponse.
        /// With no entry for the current tool the result is Transparent.
        /// </summary>
        public Color CurrentColor
        {
            get
            {
                var pDrawInfo = getDrawInfo(CurrentTool);
                if (pDrawInfo != null)
                {
                    return Color.FromArgb(pDrawInfo.Color[0], pDrawInfo.Color[1], pDrawInfo.Color[2], pDrawInfo.Color[3]);
                }
                else
                {
                    return Colors.Transparent;
                }
            }
        }

        public ToolbarType LastToolbar { get { return m_lastToolbar; } }
        /// <summary>
        /// The setter is private and is set only from switch-mode replies. A real change saves the
        /// old value in m_lastToolbar and raises OnToolbarChanged.
        /// </summary>
        public ToolbarType Toolbar
        {
            get
            {
                return m_toolBar;
            }
            private set
            {
                if (m_toolBar != value)
                {
                    m_lastToolbar = m_toolBar;
                    m_toolBar = value;

                    if (OnToolbarChanged != null)
                    {
                        OnToolbarChanged(value);
                    }
                }
            }
        }

        private uint m_nUndo = 0;
        /// <summary>
        /// Changes only when the new count differs. OnUndoChanged runs before m_nUndo is stored, so
        /// a handler that reads UndoRemain still sees the previous count. The uint is cast to int
        /// for the delegate.
        /// </summary>
        public uint UndoRemain
        {
            get
            {
                return m_nUndo;
            }

            private set
            {
                if (value != m_nUndo)
                {
                    if (OnUndoChanged != null)
                    {
                        OnUndoChanged((int)value);
                    }

                    m_nUndo = value;
                }
            }
        }

        private uint m_nRedo = 0;
        /// <summary>
        /// Unlike UndoRemain, this raises OnRedoChanged on every assignment, even an unchanged one,
        /// and also before the new value is stored.
        /// </summary>
        public uint RedoRemain
        {
            get
            {
                return m_nRedo;
            }

            private set
            {
                if (OnRedoChanged != null)
                {
                    OnRedoChanged((int)value);
                }

                m_nRedo = value;
            }
        }

        private bool m_bPageEnabled = false;
        /// <summary>
        /// Raises OnPageChanged on every assignment, before storing, so a repeated reply with the
        /// same state still notifies the handler.
        /// </summary>
        public bool PageEnabled
        {
            get
            {
                return m_bPageEnabled;
            }
            set
            {
                if (OnPageChanged != null)
                {
                    OnPageChanged(value);
                }

                m_bPageEnabled = value;
            }
        }

        private bool m_bAutoClear = false;
        /// <summary>
        /// Stores the flag first, then sends it. With no manager registered, only the local value
        /// changes.
        /// </summary>
        public bool AutoClear
        {
            get
            {
                return m_bAutoClear;
            }
            set
            {
                m_bAutoClear = value;
                setAutoClear(m_bAutoClear);
            }
        }

        // Whether video recording on annotation is supported by the target computer
        private bool m_bVideoRecordingEnabled = false;
        /// <summary>
        /// Raises OnVideoRecordingChanged only on a real change, and after storing, so the handler
        /// sees the new value through the getter.
        /// </summary>
        public bool VideoRecordingEnabled
        {
            get
            {
                return m_bVideoRecordingEnabled;
            }
            set
            {
                if (value != m_bVideoRecordingEnabled)
                {
                    m_bVideoRecordingEnabled = value;

                    if (OnVideoRecordingChanged != null)
                    {
                        OnVideoRecordingChanged(value);
                    }
                }
            }
        }

        /// <summary>
        /// Cache of acknowledged draw types, keyed by the tool code used on the wire (0 for pencil
        /// up to 9 for laser pointer). commandHandler creates an entry on the first draw-type reply
        /// for a tool and updates it in place afterward. Nothing removes entries.
        /// </summary>
        private Dictionary<uint, ST_RESANN2_DRAWTYPE> penInfo = new Dictionary<uint, ST_RESANN2_DRAWTYPE>();


        // Toolbar Type for gallery mode
        private ToolbarType m_toolBar = ToolbarType.MAINTOOLBAR;
        /// <summary>
        /// Holds the default ToolbarType value until the Toolbar setter first records a real
        /// change.
        /// </summary>
        private ToolbarType m_lastToolbar;

        public DrawInfo()
        {
        }

        private void Log(LogManager.LogLevel level, string msg)
        {
        }

        public void setDefaultSize(float _width)
        {
        }

        /// <summary>
        /// Turns a tool into its wire code using the same table that LPARAM2ToolType reads in
        /// reverse, then looks it up in penInfo. Tools with no code here, such as SPOTLIGHT or
        /// COVER, keep code 0 and so return the pencil entry. The result is null until a reply for
        /// that code has been cached.
        /// </summary>
        private ST_RESANN2_DRAWTYPE getDrawInfo(ToolType pen)
        {
            uint nPenType = 0;
            switch (pen)
            {
                case ToolType.PENCIL:
                    nPenType = 0;
                    break;
                case ToolType.HIGHLIGHTER:
                    nPenType = 1;
                    break;
                case ToolType.ERASER:
                    nPenType = 2;
                    break;
                case ToolType.RECTANGLE:
                    nPenType = 3;
                    break;
                case ToolType.ELLIPSE:
                    nPenType = 4;
                    break;
                case ToolType.TEXT:
                    nPenType = 5;
                    break;
                case ToolType.STAMP:
                    nPenType = 6;
                    break;
                case ToolType.LINE:
                    nPenType = 7;
                    break;
                case ToolType.OTHERS:
                    nPenType = 8;
                    break;
                case ToolType.LASERPOINT:
                    nPenType = 9;
                    break;
                default:
                    break;
            }

            ST_RESANN2_DRAWTYPE val = null;
            if (penInfo.TryGetValue(nPenType, out val))
            {
                return val;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Reverse of the table in getDrawInfo: 0 through 9 map to the ten drawing tools, and any
        /// other value falls back to PENCIL.
        /// </summary>
        private ToolType LPARAM2ToolType(uint lparam)
        {
            ToolType toolType = ToolType.PENCIL;
            switch (lparam)
            {
                case 0:
                    toolType = ToolType.PENCIL;
                    break;
                case 1:
                    toolType = ToolType.HIGHLIGHTER;
                    break;
                case 2:
                    toolType = ToolType.ERASER;
                    break;
                case 3:
                    toolType = ToolType.RECTANGLE;
                    break;
                case 4:
                    toolType = ToolType.ELLIPSE;
                    break;
                case 5:
                    toolType = ToolType.TEXT;
                    break;
                case 6:
                    toolType = ToolType.STAMP;
                    break;
                case 7:
                    toolType = ToolType.LINE;
                    break;
                case 8:
                    toolType = ToolType.OTHERS;
                    break;
                case 9:
                    toolType = ToolType.LASERPOINT;
                    break;
            }

            return toolType;
        }

        /// <summary>
        /// The subtype is the enum's position plus one, so (StampType)2 gives 3. A position at or
        /// past the number of StampType values falls back to position 0, which gives 1.
        /// </summary>
        private uint Stamp2SubType(StampType stamp)
        {
            uint[] subTypes = { 1, 2, 3, 4, 5, 6 };

            int index = (int)stamp;
            if (index >= Enum.GetValues(typeof(StampType)).Length)
            {
                index = 0;
            }

            return subTypes[index];
        }

        /// <summary>
        /// Finds the position of subtype in the table and casts it back to StampType. Subtype 4
        /// gives (StampType)3, and an unmatched subtype such as 9 leaves the loop at the end of the
        /// table and falls back to (StampType)0.
        /// </summary>
        private StampType SubType2Stamp(uint subtype)
        {
            uint[] subTypes = { 1, 2, 3, 4, 5, 6 };
            int index = 0;
            for (; index < subTypes.Length; index++)
            {
                if (subTypes[index] == subtype)
                {
                    break;
                }
            }
            if (index >= subTypes.Length)
            {
                index = 0;
            }

            return (StampType)index;
        }

        /// <summary>
        /// Only subtype 2 means END_ARROW. Every other value, including 0 and 1, is SOLID.
        /// </summary>
        private LineType SubType2LineType(uint subtype)
        {
            LineType line = LineType.SOLID;
            if (subtype == 2)
            {
                line = LineType.END_ARROW;
            }

            return line;
        }

        /// <summary>
        /// Sends switch-mode with mode 0, state 1 to show or 0 to hide, and zero submode and
        /// toolbar. The IsWorking timer calls it with true and stopService calls it with false. No
        /// local reply is built here, even for a MAC streamer.
        /// </summary>
        private void setAnnotationMode(bool bShow = true)
        {
            if (connectManager != null)
            {
                connectManager.AnnotationSendSwitchModeCommandChannelMessage(0, (byte)(bShow ? 1 : 0), 0, 0, address, portCommand, null, streamerKey);
            }
        }
        
        /// <summary>
        /// Pencil is tool code 0 with subtype and spacing 0. The 0..1 slider value is scaled by
        /// calcPenSizeParam and then cut to a ushort, so 0.5 at a video width of 1920 becomes
        /// 49.875 and is sent as 49. For a MAC streamer, the same values are fed back as a reply so
        /// penInfo and CurrentTool update without a separate response.
        /// </summary>
        private void setPenInfo(Color _color, double _size)
        {
            if (connectManager != null)
            {
                _size = calcPenSizeParam(_size);
                Log(LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("pen size={0},{1}", _size, (ushort)_size));
                connectManager.AnnotationSendDrawTypeCommandChannelMessage(0, 0, 0, (ushort)_size, _color, address, portCommand, null, streamerKey);
                if (streamerOS == "MAC")
                {
                    fakeSetDrawTypeResponse(0, 0, 0, (uint)_size, _color);
                }
            }
        }

        /// <summary>
        /// Highlighter is tool code 1. It uses the pen scaling, so its wire size also grows with
        /// the video width.
        /// </summary>
        private void setHighLighterInfo(Color _color, double _size)
        {
            if (connectManager != null)
            {
                _size = calcPenSizeParam(_size);
                connectManager.AnnotationSendDrawTypeCommandChannelMessage(1, 0, 0, (ushort)_size, _color, address, portCommand, null, streamerKey);
                if (streamerOS == "MAC")
                {
                    fakeSetDrawTypeResponse(1, 0, 0, (uint)_size, _color);
                }
            }
        }

        /// <summary>
        /// Text is tool code 5, sent with subtype 1. calcTextSizeParam maps the slider onto about
        /// 28.4 to 68 before it is cut to a ushort.
        /// </summary>
        private void setTEXTInfo(Color _color, double _size)
        {
            if (connectManager != null)
            {
                _size = calcTextSizeParam(_size);
                connectManager.AnnotationSendDrawTypeCommandChannelMessage(5, 1, 0, (ushort)_size, _color, address, portCommand, null, streamerKey);
                if (streamerOS == "MAC")
                {
                    fakeSetDrawTypeResponse(5, 1, 0, (uint)_size, _color);
                }
            }
        }

        /// <summary>
        /// Eraser is tool code 2. It uses the text size scaling rather than the pen scaling, and
        /// passes the color through unchanged.
        /// </summary>
        private void setEraseInfo(Color _color, double _size)
        {
            if (connectManager != null)
            {
                _size = calcTextSizeParam(_size);
                connectManager.AnnotationSendDrawTypeCommandChannelMessage(2, 0, 0, (ushort)_size, _color, address, portCommand, null, streamerKey);
                if (streamerOS == "MAC")
                {
                    fakeSetDrawTypeResponse(2, 0, 0, (uint)_size, _color);
                }
            }
        }

        /// <summary>
        /// Ellipse is tool code 4. Spacing is passed through as given, and calcShapeSizeParam keeps
        /// the size between 1 and 40.
        /// </summary>
        private void setCircleInfo(Color _color, double _size, ushort _spacing = 0)
        {
            if (connectManager != null)
            {
                _size = calcShapeSizeParam(_size);
                connectManager.AnnotationSendDrawTypeCommandChannelMessage(4, 0, _spacing, (ushort)_size, _color, address, portCommand, null, streamerKey);
                if (streamerOS == "MAC")
                {
                    fakeSetDrawTypeResponse(4, 0, _spacing, (uint)_size, _color);
                }
            }
        }

        /// <summary>
        /// Rectangle is tool code 3, with the same spacing and shape scaling as the ellipse.
        /// </summary>
        private void setRectangleInfo(Color _color, double _size, ushort _spacing = 0)
        {
            if (connectManager != null)
            {
                _size = calcShapeSizeParam(_size);
                connectManager.AnnotationSendDrawTypeCommandChannelMessage(3, 0, _spacing, (ushort)_size, _color, address, portCommand, null, streamerKey);
                if (streamerOS == "MAC")
                {
                    fakeSetDrawTypeResponse(3, 0, _spacing, (uint)_size, _color);
                }
            }
        }

        /// <summary>
        /// Line is tool code 7. END_ARROW is sent as subtype 2 and every other LineType as 1, which
        /// is the pairing the Line getter and SubType2LineType read back.
        /// </summary>
        private void setLineInfo(Color _color, double _size, ushort _spacing, LineType line)
        {
            if (connectManager != null)
            {
                uint _subtype = 1;
                if (line == LineType.END_ARROW)
                {
                    _subtype = 2;
                }
                _size = calcShapeSizeParam(_size);
                connectManager.AnnotationSendDrawTypeCommandChannelMessage(7, (ushort)_subtype, _spacing, (ushort)_size, _color, address, portCommand, null, streamerKey);
                if (streamerOS == "MAC")
                {
                    fakeSetDrawTypeResponse(7, _subtype, _spacing, (uint)_size, _color);
                }
            }
        }

        /// <summary>
        /// Sends the same message that setLineInfo sends for END_ARROW: tool code 7, subtype 2 and
        /// shape scaling.
        /// </summary>
        private void setArrowInfo(Color _color, double _size, ushort _spacing)
        {
            if (connectManager != null)
            {
                _size = calcShapeSizeParam(_size);
                connectManager.AnnotationSendDrawTypeCommandChannelMessage(7, 2, _spacing, (ushort)_size, _color, address, portCommand, null, streamerKey);
                if (streamerOS == "MAC")
                {
                    fakeSetDrawTypeResponse(7, 2, _spacing, (uint)_size, _color);
                }
            }
        }

        /// <summary>
        /// Stamp is tool code 6. Each StampType maps to subtype 1 to 6, and an unmatched value
        /// stays 0. Spacing is 0 and the color is always white. calcStampSizeParam maps the slider
        /// onto 40.6 to 100.
        /// </summary>
        private void setStampInfo(StampType _subType, double _size)
        {
            if (connectManager != null)
            {
                uint _subtype = 0;

                switch (_subType)
                {
                    case StampType.CHECK:
                        _subtype = 1;
                        break;
                    case StampType.HEART:
                        _subtype = 2;
                        break;
                    case StampType.POINTER:
                        _subtype = 3;
                        break;
                    case StampType.SMILE:
                        _subtype = 4;
                        break;
                    case StampType.STAR:
                        _subtype = 5;
                        break;
                    case StampType.X:
                        _subtype = 6;
                        break;
                }
                _size = calcStampSizeParam(_size);
                connectManager.AnnotationSendDrawTypeCommandChannelMessage(6, (ushort)_subtype, 0, (ushort)(_size), Colors.White, address, portCommand, null, streamerKey);
                if (streamerOS == "MAC")
                {
                    fakeSetDrawTypeResponse(6, _subtype, 0, (uint)_size, Colors.White);
                }
            }
        }

        /// <summary>
        /// Switch-mode 2 is the gallery. The action byte is the state (setViewMode passes 1 to
        /// enter and 0 to leave), the submode is 1 only for GALLERY_MODIFY, and the toolbar is 1.
        /// The switch-mode reply for lparam 2 then sets Mode to GALLERY or GALLERY_MODIFY from the
        /// same submode.
        /// </summary>
        private void setGalleryInfo(uint action, ViewMode mode = ViewMode.GALLERY)
        {
            if (connectManager == null)
            {

            }
            else
            {
                byte submode = 0;
                switch (mode)
                {
                    case ViewMode.GALLERY_MODIFY:
                        submode = 1;
                        break;
                    case ViewMode.GALLERY:
                    default:
                        submode = 0;
                        break;
                }
                connectManager.AnnotationSendSwitchModeCommandChannelMessage(2, (byte)action, submode, 1, address, portCommand, null, streamerKey);
                if (streamerOS == "MAC")
                {
                    fakeSwitchModeResponse(2, action, submode, 1);
                }
            }
        }

        /// <summary>
        /// Switch-mode 3 with state 1 turns the spotlight on. commandHandler sets CurrentTool to
        /// SPOTLIGHT on an acknowledged state 1, and restores the previous tool when state 0 comes
        /// back.
        /// </summary>
        private void setSpotLightInfo()
        {
            if (connectManager != null)
            {
                connectManager.AnnotationSendSwitchModeCommandChannelMessage(3, 1, 0, 1, address, portCommand, null, streamerKey);
                if (streamerOS == "MAC")
                {
                    fakeSwitchModeResponse(3, 1, 0, 1);
                }
            }
        }

        /// <summary>
        /// Switch-mode 4 with state 1 turns the cover on, and its reply is handled the same way as
        /// the spotlight's.
        /// </summary>
        private void setCoverInfo()
        {
            if (connectManager != null)
            {
                connectManager.AnnotationSendSwitchModeCommandChannelMessage(4, 1, 0, 1, address, portCommand, null, streamerKey);
                if (streamerOS == "MAC")
                {
                    fakeSwitchModeResponse(4, 1, 0, 1);
                }
            }
        }

        /// <summary>
        /// Laser pointer is tool code 9, sent with zero size and spacing and an all-zero ARGB
        /// color, so no scaling helper is used.
        /// </summary>
        private void setLaserPointerInfo()
        {
            if (connectManager != null)
            {
                connectManager.AnnotationSendDrawTypeCommandChannelMessage(9, 0, 0, 0, Color.FromArgb(0, 0, 0, 0), address, portCommand, null, streamerKey);
                if (streamerOS == "MAC")
                {
                    fakeSetDrawTypeResponse(9, 0, 0, 0, Color.FromArgb(0, 0, 0, 0));
                }
            }
        }

        /// <summary>
        /// Switch-mode 1 is the flipchart. The action becomes the state byte, the submode is 1 only
        /// for FLIPCHART_LISTVIEW, and the toolbar is 1. This is the public counterpart of
        /// setGalleryInfo.
        /// </summary>
        public void setFlipchartInfo(uint action, ViewMode mode = ViewMode.FLIPCHART)
        {
            if (connectManager == null)
            {

            }
            else
            {
                byte submode = 0;
                switch (mode)
                {
                    case ViewMode.FLIPCHART_LISTVIEW:
                        submode = 1;
                        break;
                    case ViewMode.FLIPCHART:
                    default:
                        submode = 0;
                        break;
                }
                connectManager.AnnotationSendSwitchModeCommandChannelMessage(1, (byte)action, submode, 1, address, portCommand, null, streamerKey);
                if (streamerOS == "MAC")
                {
                    fakeSwitchModeResponse(1, action, submode, 1);
                }
            }
        }

        // External interface
        public void startService()
        {
        }

        /// <summary>
        /// Hides annotation on the streamer and clears Mode to NONE locally. Both steps run only
        /// when a manager is registered, and the local change does not wait for the streamer's
        /// reply.
        /// </summary>
        public void stopService()
        {
            // force the viewer window to move backward always
            if (connectManager != null)
            {
                setAnnotationMode(false);
                Mode = ViewMode.NONE;
            }
        }

        /// <summary>
        /// DESKTOP is treated as leaving the current mode: the action becomes 0 and the
        /// acknowledged Mode is used instead. Example: with Mode at FLIPCHART, setViewMode(DESKTOP)
        /// sends setFlipchartInfo(0, FLIPCHART). Any other mode, including DESKTOP while Mode is
        /// NONE, sends nothing.
        /// </summary>
        public void setViewMode(ViewMode mode)
        {
            uint action = 1;
            if (mode == ViewMode.DESKTOP)
            {
                action = 0;
                mode = Mode;
            }

            switch (mode)
            {
                case ViewMode.FLIPCHART:
                case ViewMode.FLIPCHART_LISTVIEW:
                    setFlipchartInfo(action, mode);
                    break;
                case ViewMode.GALLERY:
                case ViewMode.GALLERY_MODIFY:
                    setGalleryInfo(action, mode);
                    break;
            }
        }

        /// <summary>
        /// Sends one tool choice to the streamer by calling the matching per-tool sender. _size is
        /// the 0..1 UI value, and each sender scales it. _spacing, line and stamp matter only to
        /// the tools that use them. OTHERS and any tool not listed send nothing. The local tool
        /// state changes only when the reply reaches commandHandler.
        /// </summary>
        public void setToolInfo(ToolType tool, Color _color, float _size, ushort _spacing = 0, LineType line = LineType.SOLID, StampType stamp = StampType.CHECK)
        {
            if (connectManager == null)
            {
                return;
            }

            switch (tool)
            {
                case ToolType.HIGHLIGHTER:
                    setHighLighterInfo(_color, _size);
                    break;
                case ToolType.ERASER:
                    setEraseInfo(_color, _size);
                    break;
                case ToolType.RECTANGLE:
                    setRectangleInfo(_color, _size, _spacing);
                    break;
                case ToolType.ELLIPSE:
                    setCircleInfo(_color, _size, _spacing);
                    break;
                case ToolType.TEXT:
                    setTEXTInfo(_color, _size);
                    break;
                case ToolType.STAMP:
                    setStampInfo(stamp, _size);
                    break;
                case ToolType.LINE:
                    setLineInfo(_color, _size, _spacing, line);
                    break;
                case ToolType.LASERPOINT:
                    setLaserPointerInfo();
                    break;
                case ToolType.SPOTLIGHT:
                    setSpotLightInfo();
                    break;
                case ToolType.COVER:
                    setCoverInfo();
                    break;
                case ToolType.PENCIL:
                    setPenInfo(_color, _size);
                    break;
                case ToolType.OTHERS:
                default:
                    break;
            }
        }

        /// <summary>
        /// In either gallery mode the save type is 2, unless the toolbar is GALLERYOTHERUSERS.
        /// Every other mode, and the other-users toolbar, uses 0.
        /// </summary>
        public void setSaveResult()
        {
            if (connectManager != null)
            {
                uint saveType = 0;
                switch (Mode)
                {
                    case ViewMode.GALLERY:
                    case ViewMode.GALLERY_MODIFY:
                        if (Toolbar == ToolbarType.GALLERYOTHERUSERS)
                        {
                            saveType = 0;
                        }
                        else
                        {
                            saveType = 2;
                        }
                        break;
                    default:
                        saveType = 0;
                        break;
                }
                connectManager.AnnotationSendSaveResultCommandChannelMessage(saveType, address, portCommand, null, streamerKey);
            }
        }

        /// <summary>
        /// Page command 2 is page up. The page reply with lparam 2 raises OnPageFlipped(-1).
        /// </summary>
        public void setPageUpInfo()
        {
            if (connectManager != null)
            {
                connectManager.AnnotationSendPageCommandChannelMessage(2, address, portCommand, null, streamerKey);
            }
        }

        /// <summary>
        /// Page command 3 is page down. Its reply, lparam 3, raises OnPageFlipped(1).
        /// </summary>
        public void setPageDownInfo()
        {
            if (connectManager != null)
            {
                connectManager.AnnotationSendPageCommandChannelMessage(3, address, portCommand, null, streamerKey);
            }
        }

        /// <summary>
        /// Redo is code 2 and undo is code 1. The remaining counts come back through the undo/redo
        /// reply in commandHandler.
        /// </summary>
        public void setRedoInfo()
        {
            if (connectManager != null)
            {
                connectManager.AnnotationSendRedoUndoCommandChannelMessage(2, address, portCommand, null, streamerKey);
            }
        }

        public void setUndoInfo()
        {
            if (connectManager != null)
            {
                connectManager.AnnotationSendRedoUndoCommandChannelMessage(1, address, portCommand, null, streamerKey);
            }
        }

        /// <summary>
        /// Forwards the recording flag. Whether the streamer supports recording arrives separately
        /// as the 0x0015/0x8015 reply.
        /// </summary>
        public void setRecording(bool bEnable)
        {
            if (connectManager != null)
            {
                connectManager.AnnotationSendRecordingCommandChannelMessage(bEnable, address, portCommand, null, streamerKey);
            }
        }

        public void clearAll()
        {
            if (connectManager != null)
            {
                connectManager.AnnotationSendClearAllCommandChannelMessage(address, portCommand, null, streamerKey);
            }
        }

        /// <summary>
        /// Sends the flag without updating m_bAutoClear. The AutoClear property calls this after
        /// storing the value.
        /// </summary>
        public void setAutoClear(bool bEnable)
        {
            if (connectManager != null)
            {
                connectManager.AnnotationSendAutoClearCommandChannelMessage(bEnable, address, portCommand, null, streamerKey);
            }
        }

        public bool TwoFingerSwipe { get; set; }

        /// <summary>
        /// Forwards the pinch action and distance as given, with no scaling or range check here.
        /// </summary>
        public void setSpotlightPinch(SpotlightPinchAction action, long nDistance)
        {
            if (connectManager != null)
            {
                connectManager.AnnotationSendSpotlightPinchCommandChannelMessage(action, nDistance, address, portCommand, null, streamerKey);
            }
        }

        /// <summary>
        /// Clamps the slider to [0.01, 1], then scales by 38 * (0.2 + size) * (VideoWidth / 1024).
        /// Example: 0.5 at a video width of 1920 gives 38 * 0.7 * 1.875 = 49.875. With no manager
        /// the zoom factor is 1024 instead of a width ratio, but every caller checks the manager
        /// first.
        /// </summary>
        private double calcPenSizeParam(double _size)
        {
            if (_size < 0.01)
            {
                _size = 0.01;
            }
            else if (_size > 1.0)
            {
                _size = 1.0;
            }

            double zoomLevel = 1024;
            if (connectManager != null)
            {
                zoomLevel = connectManager.VideoWidth / 1024.0;
            }

            _size = 38 * (0.2 + _size) * zoomLevel;

            return _size;
        }

        /// <summary>
        /// Clamps the slider to [0.01, 1], then maps it linearly to 40 * size + 0.4 and clamps that
        /// to [1, 40]. Example: 0.01 gives 0.8 and is raised to 1, 0.5 gives 20.4 (sent as 20), and
        /// 1 gives 40.4 and is lowered to 40.
        /// </summary>
        private double calcShapeSizeParam(double _size)
        {
            if (_size < 0.01)
            {
                _size = 0.01;
            }
            else if (_size > 1.0)
            {
                _size = 1.0;
            }
            _size = 40 * _size + 0.4;
            if (_size < 1)
            {
                _size = 1;
            }
            else if (_size > 40)
            {
                _size = 40;
            }
            return _size;
        }

        /// <summary>
        /// Clamps the slider to [0.01, 1], then maps it to 40 + 60 * size. 0.01 gives 40.6, 0.5
        /// gives 70 and 1 gives 100.
        /// </summary>
        private double calcStampSizeParam(double _size)
        {
            if (_size < 0.01)
            {
                _size = 0.01;
            }
            else if (_size > 1.0)
            {
                _size = 1.0;
            }

            _size = 40 + 60 * _size;
            return _size;
        }

        /// <summary>
        /// Clamps the slider to [0.01, 1], then computes (0.7 + size) * 40. 0.01 gives 28.4, 0.5
        /// gives 48 and 1 gives 68, which is the text range that getTextSizeRange reports.
        /// </summary>
        private double calcTextSizeParam(double _size)
        {
            if (_size < 0.01)
            {
                _size = 0.01;
            }
            else if (_size > 1.0)
            {
                _size = 1.0;
            }
            _size = (0.2 + _size + 0.5) * 40;
            return _size;
        }

        /// <summary>
        /// The range depends only on the requested video width: 1920 or less gives 7 to 45, and
        /// anything wider gives 14 to 85. It reads App.m_ReqVideoWidth, not the manager's
        /// VideoWidth used by calcPenSizeParam.
        /// </summary>
        public static void getPenSizeRange(ref double fMin, ref double fMax)
        {
            uint _width = App.m_ReqVideoWidth;
            if (_width <= 1920)
            {
                fMin = 7;
                fMax = 45;
            }
            else
            {
                fMin = 14;
                fMax = 85;
            }
        }

        /// <summary>
        /// Fixed range of 1 to 40, the same bounds that calcShapeSizeParam clamps to.
        /// </summary>
        public static void getShapeSizeRange(ref double fMin, ref double fMax)
        {
            fMin = 1;
            fMax = 40;
        }

        /// <summary>
        /// Fixed range of 60 to 150 for stamp sizes.
        /// </summary>
        public static void getStampSizeRange(ref double fMin, ref double fMax)
        {
            fMin = 60;
            fMax = 150;
        }

        /// <summary>
        /// Fixed range of 28 to 68 for text sizes.
        /// </summary>
        public static void getTextSizeRange(ref double fMin, ref double fMax)
        {
            fMin = 28;
            fMax = 68;
        }



        /// <summary>
        /// Builds a switch-mode reply locally and runs it through commandHandler, so Mode,
        /// CurrentTool and Toolbar update at once. pluginId 0 with msgType 1 passes the filter in
        /// commandHandler only because of the msgType.
        /// </summary>
        private void fakeSwitchModeResponse(uint nMode, uint nState, uint nSubMode, uint nToolbar)
        {
            // Fake the response of switchmode command
            CommandMsg cmdMsg = new CommandMsg();
            cmdMsg.pluginId = 0;
            cmdMsg.msgType = 1;
            // 0x8000 selects the set-mode case in commandHandler, and lparam carries the mode
            // number that the case switches on.
            cmdMsg.wparam = 0x8000;
            cmdMsg.lparam = nMode;
            ST_RESANN2_MODE mode = new ST_RESANN2_MODE();
            mode.State = (byte)nState;
            mode.SubMode = (byte)nSubMode;
            mode.ToolBar = (byte)nToolbar;
            // The fields are set first and then Read is called with cmdMsg.res. commandHandler
            // later builds a new ST_RESANN2_MODE from that same buffer with Write.
            mode.Read(cmdMsg.res, 0, cmdMsg.res.Length);
            commandHandler(cmdMsg);
        }

        /// <summary>
        /// Builds a draw-type reply locally for the tool code nTool and runs it through
        /// commandHandler, which caches it in penInfo and may change CurrentTool. The values are
        /// narrowed: the subtype to a byte, and the spacing and size to ushort.
        /// </summary>
        private void fakeSetDrawTypeResponse(uint nTool, uint nSubtype, uint nSpacing, uint nSize, Windows.UI.Color color)
        {
            // Fake the response of set draw type command
            CommandMsg cmdMsg = new CommandMsg();
            cmdMsg.pluginId = 0;
            cmdMsg.msgType = 1;
            cmdMsg.wparam = 0x8001;
            cmdMsg.lparam = nTool;
            ST_RESANN2_DRAWTYPE drawtype = new ST_RESANN2_DRAWTYPE();
            drawtype.SubType = (byte)nSubtype;
            drawtype.Spacing = (ushort)nSpacing;
            drawtype.Size = (ushort)nSize;
            // The color goes into the array in A, R, G, B order, which is the order CurrentColor
            // and commandHandler use to rebuild it.
            drawtype.Color[0] = color.A;
            drawtype.Color[1] = color.R;
            drawtype.Color[2] = color.G;
            drawtype.Color[3] = color.B;
            // commandHandler ignores draw-type replies whose Ext[0] is not 1, so without this the
            // local reply would be dropped.
            drawtype.Ext[0] = 1;
            drawtype.Read(cmdMsg.res, 0, cmdMsg.res.Length);
            commandHandler(cmdMsg);
        }

        /// <summary>
        /// Preset colors for the UI. The pen colors are fully opaque.
        /// </summary>
        public static Color PEN_RED = Color.FromArgb(255, 227, 0, 0);
        public static Color PEN_YELLOW = Color.FromArgb(255, 255, 198, 000);
        public static Color PEN_BLUE = Color.FromArgb(255, 0, 144, 255);
        public static Color PEN_GREEN = Color.FromArgb(255, 124, 230, 0);
        public static Color PEN_BLACK = Color.FromArgb(255, 0, 0, 0);
        /// <summary>
        /// The highlighter presets use alpha 96 of 255, about 38 percent opacity, so strokes stay
        /// see-through.
        /// </summary>
        public static Color HIGHLIGHTER_RED = Color.FromArgb(96, 255, 0, 78);
        public static Color HIGHLIGHTER_YELLOW = Color.FromArgb(96, 255, 246, 000);
        public static Color HIGHLIGHTER_BLUE = Color.FromArgb(96, 0, 228, 255);
        public static Color HIGHLIGHTER_GREEN = Color.FromArgb(96, 92, 255, 35);
        public static Color HIGHLIGHTER_PINK = Color.FromArgb(96, 252, 0, 255);

        /// <summary>
        /// Must be called before any command can be sent. Until then every set* method, clearAll
        /// and stopService return without sending.
        /// </summary>
        public void registerConnectManager(ConnectManager mgr)
        {
            connectManager = mgr;
        }

        /// <summary>
        /// Single entry point for replies, whether from the streamer or from the fake*Response
        /// helpers. wparam picks the reply kind, with both the plain and the 0x8000-flagged codes
        /// handled the same way, and lparam and msg.res carry the details. It updates properties
        /// through their setters, so the matching delegates fire from here.
        /// </summary>
        public void commandHandler(CommandMsg msg)
        {
            if (msg == null)
            {
                Log(LogManager.LogLevel.LOG_LEVEL_ERROR, "Annotation: command is null");
                return;
            }

            Log(LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("Annotation command 0x{0:X8},0x{1:X8},0x{2:X8},0x{3:X8}", msg.pluginId, msg.msgType, msg.wparam, msg.lparam));

            // Returns only when neither the plugin id is 0x10 nor the message type is 1. A message
            // that matches either one is processed.
            if (msg.pluginId != 0x10 &&
                msg.msgType != 1)
            {
                return;
            }

            switch (msg.wparam)
            {
                case 0x0001:
                case 0x8001:                     // outcome of set brush/pen type
                    {
                        ST_RESANN2_DRAWTYPE info = new ST_RESANN2_DRAWTYPE();
                        info.Write(msg.res, 0, msg.res.Length);
                        // Only a reply whose extension byte is 1 is applied. Any other reply
                        // leaves the cache and tool unchanged.
                        if (info.Ext[0] != 1)
                        {
                            break;
                        }

                        // bNotExisted stays true when penInfo already held an entry for this tool,
                        // and is cleared when a new one is created. So the comparison below runs
                        // only against values received earlier.
                        bool bToolChanged = false;
                        bool bNotExisted = true;
                        ToolType _toolType = LPARAM2ToolType(msg.lparam);
                        Color _pencolor = Color.FromArgb(info.Color[0], info.Color[1], info.Color[2], info.Color[3]);

                        // A tool seen for the first time gets an empty entry keyed by the raw
                        // lparam. For codes 0 to 9 this is the same key that getDrawInfo looks up.
                        ST_RESANN2_DRAWTYPE pInfo = getDrawInfo(_toolType);
                        if (pInfo == null)
                        {
                            pInfo = new ST_RESANN2_DRAWTYPE();
                            penInfo.Add(msg.lparam, pInfo);
                            bNotExisted = false;
                        }

                        // Decides whether the tool's settings changed. Pencil, highlighter and
                        // text compare color; ellipse and rectangle also compare spacing; line
                        // also compares subtype; stamp compares only subtype. Size is never
                        // compared, so a size-only change does not mark the tool changed.
                        if (bNotExisted)
                        {
                            Color existedColor = Color.FromArgb(pInfo.Color[0], pInfo.Color[1], pInfo.Color[2], pInfo.Color[3]);
                            switch (_toolType)
                            {
                                case ToolType.PENCIL:
                                case ToolType.HIGHLIGHTER:
                                case ToolType.TEXT:
                                    if (existedColor != _pencolor)
                                    {
                                        bToolChanged = true;
                                    }
                                    break;
                                case ToolType.ELLIPSE:
                                case ToolType.RECTANGLE:
                                    if (existedColor != _pencolor ||
                                        pInfo.Spacing != info.Spacing)
                                    {
                                        bToolChanged = true;
                                    }
                                    break;
                                case ToolType.LINE:
                                    if (existedColor != _pencolor ||
                                        pInfo.SubType != info.SubType ||
                                        pInfo.Spacing != info.Spacing)
                                    {
                                        bToolChanged = true;
                                    }
                                    break;
                                case ToolType.STAMP:
                                    if (pInfo.SubType != info.SubType)
                                    {
                                        bToolChanged = true;
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                        // The cached entry is overwritten on every accepted reply, whether or not
                        // anything was flagged as changed.
                        pInfo.SubType = info.SubType;
                        pInfo.Spacing = info.Spacing;
                        pInfo.Size = info.Size;
                        // The color array reference is taken from info, not copied byte by byte.
                        pInfo.Color = info.Color;

                        // When the tool itself switches, the CurrentTool setter already raises
                        // OnToolChanged, so the extra call is dropped to avoid a second
                        // notification. When the tool stays the same but its settings changed, the
                        // setter is silent and the explicit call below gives the only
                        // notification.
                        if (CurrentTool != _toolType)
                        {
                            bToolChanged = false;
                        }
                        CurrentTool = LPARAM2ToolType(msg.lparam);
                        if (bToolChanged)
                        {
                            if (OnToolChanged != null)
                            {
                                OnToolChanged(CurrentTool);
                            }
                        }

                        Log(LogManager.LogLevel.LOG_LEVEL_NORMAL, "Succeed to set draw type");
                    }
                    break;
                case 0x0000:
                case 0x8000:                         // outcome of set mode
                    {
                        ST_RESANN2_MODE info = new ST_RESANN2_MODE();
                        info.Write(msg.res, 0, msg.res.Length);
                        Log(LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("state:{0},submode:{1},toolbar:{2}", info.State, info.SubMode, info.ToolBar));
                        // State 1 means the mode was switched on. lparam 0 to 5 pick desktop,
                        // flipchart, gallery, spotlight, cover and message box, and submode 1
                        // picks the list or modify view. Spotlight and cover change the tool
                        // rather than Mode.
                        if (info.State == 0x1)
                        {
                            switch (msg.lparam)
                            {
                                case 0:
                                    Mode = ViewMode.DESKTOP;
                                    break;
                                case 1:
                                    if (info.SubMode == 1)
                                    {
                                        Mode = ViewMode.FLIPCHART_LISTVIEW;
                                    }
                                    else
                                    {
                                        Mode = ViewMode.FLIPCHART;
                                    }
                                    break;
                                case 2:
                                    if (info.SubMode == 1)
                                    {
                                        Mode = ViewMode.GALLERY_MODIFY;
                                    }
                                    else
                                    {
                                        Mode = ViewMode.GALLERY;
                                    }
                                    break;
                                case 3:
                                    CurrentTool = ToolType.SPOTLIGHT;
                                    break;
                                case 4:
                                    CurrentTool = ToolType.COVER;
                                    break;
                                case 5:
                                    Mode = ViewMode.MSGBOX;
                                    break;
                                default:
                                    Log(LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Unknown mode:{0}. Something's wrong.", msg.lparam));
                                    break;
                            }
                            // Toolbar codes 0 to 3 map to hidden, main, gallery and
                            // gallery-other-users. Any other code leaves Toolbar unchanged.
                            switch (info.ToolBar)
                            {
                                case 0:
                                    Toolbar = ToolbarType.HIDEBAR;
                                    break;
                                case 1:
                                    Toolbar = ToolbarType.MAINTOOLBAR;
                                    break;
                                case 2:
                                    Toolbar = ToolbarType.GALLERYTOOLBAR;
                                    break;
                                case 3:
                                    Toolbar = ToolbarType.GALLERYOTHERUSERS;
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // Any state other than 1 means the mode was switched off. Desktop off
                            // clears Mode and the working count. Spotlight or cover off restores
                            // the tool saved in m_lastTool, for example PENCIL, then SPOTLIGHT,
                            // then off, leaves PENCIL. A message box off returns to the mode saved
                            // before it.
                            switch (msg.lparam)
                            {
                                case 0:
                                    Mode = ViewMode.NONE;
                                    // Setting IsWorking to false resets the counter to zero and
                                    // sends blend-cursor off when a manager is registered.
                                    IsWorking = false;
                                    break;
                                case 3: // force back to CurrentTool after spotlight and cover
                                case 4:
                                    CurrentTool = m_lastTool;
                                    break;
                                case 5:     // recover to the latest mode after msgbox
                                    if (Mode == ViewMode.MSGBOX)
                                    {
                                        Mode = m_lastMode;
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    break;
                case 0x0011:
                case 0x8011:              // outcome of undo/redo remain
                    {
                        ST_RESANN2_UNDOREDOREMAIN info = new ST_RESANN2_UNDOREDOREMAIN();
                        info.Write(msg.res, 0, msg.res.Length);
                        // lparam 1 updates only the undo count, 2 only the redo count, and 0 both.
                        // Any other value is only logged.
                        if (msg.lparam == 1)
                        {
                            // undo
                            UndoRemain = info.UndoRemain;
                        }
                        else if (msg.lparam == 2)
                        {
                            // redo
                            RedoRemain = info.RedoRemain;
                        }
                        else if (msg.lparam == 0)
                        {
                            // undo & redo
                            UndoRemain = info.UndoRemain;
                            RedoRemain = info.RedoRemain;
                            Log(LogManager.LogLevel.LOG_LEVEL_NORMAL, String.Format("Undo:{0}, Redo:{1}", UndoRemain, RedoRemain));
                        }
                        else
                        {
                            Log(LogManager.LogLevel.LOG_LEVEL_WARNING, string.Format("Unhandled lparam:{0}. Something's wrong.", msg.lparam));
                        }
                    }
                    break;
                case 0x0010:
                case 0x8010:
                    {
                        // lparam 0 and 1 set whether paging is possible. 2 and 3 report a page
                        // flip as -1 or +1, matching the page up and page down commands. Other
                        // values are ignored.
                        switch (msg.lparam)
                        {
                            case 0:                 // Page is disabled
                                PageEnabled = false;
                                break;
                            case 1:                 // Page is enabled
                                PageEnabled = true;
                                break;
                            case 2:
                                if (OnPageFlipped != null)
                                {
                                    OnPageFlipped(-1);
                                }
                                break;
                            case 3:
                                if (OnPageFlipped != null)
                                {
                                    OnPageFlipped(1);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                case 0x0015:
                case 0x8015:
                    {
                        // Only lparam 0 or 1 changes the support flag. Any other value leaves it
                        // as it was.
                        if (msg.lparam == 0)
                        {
                            // not supported
                            VideoRecordingEnabled = false;
                        }
                        else if (msg.lparam == 1)
                        {
                            // supported
                            VideoRecordingEnabled = true;
                        }
                    }
                    break;
                // These reply codes are accepted and need no state change.
                case 0x0012:
                case 0x8012:
                case 0x8013:
                    break;
                // Any other reply code is logged and ignored, so no state changes.
                default:
                    Log(LogManager.LogLevel.LOG_LEVEL_WARNING, "Unhandled annotation command");
                    break;
            }
        }

        
    }
}
