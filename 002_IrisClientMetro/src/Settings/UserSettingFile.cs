/*
 * Typed accessors over the two-level section and parameter store of the AppSettingFile base,
 * reached through its GetValue and SetValue calls. Per-streamer values (resolution, WOL, port,
 * stored UUID and the OSC fields) use the caller's uuid as the section name. The trackpad-hint,
 * bandwidth and offline flags each have their own fixed section. All drawing-tool preferences
 * share the Annotation section. Getters that use the out overload substitute a fixed default when
 * a value is missing. GetWOLList reads the in-memory tree directly to collect streamers that have
 * WOL entries.
 */
using IrisClientMetro.Annotation;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Windows.Networking;

namespace IrisClientMetro.Settings
{
    public class UserSettingFile : AppSettingFile
    {
        public UserSettingFile(string fileName = "")
            : base(fileName)
        {
        }
        /// <summary>
        /// Each global flag pairs a hyphenated section constant with a parameter constant. The
        /// getter and setter must pass the same pair, or the value is written to a different place
        /// than it is read from.
        /// </summary>
        public const string PARAM_SHOW_TRACKPAD_HINTS = "ShowTrackPadHints";
        public const string SHOW_TRACKPAD_HINTS = "Show-TrackPadHints";
        /// <summary>
        /// Replaces the whole in-memory tree with an empty root named "root" and drops every
        /// section held before. No defaults are added, so afterwards each getter falls back to its
        /// own default until something is set.
        /// </summary>
        public SettingItem ConstructDefaultSettings()
        {
            // build runtime file structure
            m_rootItem = new SettingItem();
            m_rootItem.Name = "root";

            return m_rootItem;
        }

        /// <summary>
        /// A missing value returns -1, so callers can tell "never set" apart from any stored value
        /// such as 0 or 1.
        /// </summary>
        public int GetTrackPadHintsDisplay()
        {
            int nInt = 0;
            // The out parameter is always assigned by the call, so the initial 0 never survives.
            // On a miss the -1 below is what is returned.
            if (!GetValue<int>(SHOW_TRACKPAD_HINTS, PARAM_SHOW_TRACKPAD_HINTS, out nInt))
            {
                nInt = -1;
            }
            return nInt;
        }

        /// <summary>
        /// The value is stored as given. Writing -1 therefore reads back the same as a value that
        /// was never set.
        /// </summary>
        public void SetTrackPadHintsDisplay(int sw)
        {
            SetValue<int>(SHOW_TRACKPAD_HINTS, PARAM_SHOW_TRACKPAD_HINTS, sw);
        }

        /// <summary>
        /// These parameters are stored in a section named by the streamer's uuid, so each streamer
        /// keeps its own copy of each.
        /// </summary>
        public const string PARAM_RESOLUTION = "Resolution";
        public const string PARAM_WOL = "WOL";
        public const string PARAM_PORT = "Port";
        public const string PARAM_UUID = "UUID";

        public const string PARAM_ADAPTIVEBANDWIDTH = "AdaptiveBandWidth";
        public const string ADAPTIVEBANDWIDTH = "Adaptive-BandWidth";
        /// <summary>
        /// Follows the same -1-when-missing rule as the trackpad-hint flag, using its own
        /// Adaptive-BandWidth section.
        /// </summary>
        public int GetAdaptiveBandWidth()
        {
            int nInt = 0;
            if (!GetValue<int>(ADAPTIVEBANDWIDTH, PARAM_ADAPTIVEBANDWIDTH, out nInt))
            {
                nInt = -1;
            }
            return nInt;
        }

        public void SetAdaptiveBandWidth(int sw)
        {
            SetValue<int>(ADAPTIVEBANDWIDTH, PARAM_ADAPTIVEBANDWIDTH, sw);
        }

        public const string SHOWOFFLINE = "Show-Offline";
        public const string PARAM_SHOWOFFLINE = "ShowOffline";
        /// <summary>
        /// Also returns -1 when unset. The section constant SHOWOFFLINE and the parameter
        /// PARAM_SHOWOFFLINE must stay paired with SetShowOfflineOption.
        /// </summary>
        public int GetShowOfflineOption()
        {
            int nInt = 0;
            if (!GetValue<int>(SHOWOFFLINE, PARAM_SHOWOFFLINE, out nInt))
            {
                nInt = -1;
            }
            return nInt;
        }

        public void SetShowOfflineOption(int sw)
        {
            SetValue<int>(SHOWOFFLINE, PARAM_SHOWOFFLINE, sw);
        }

        /// <summary>
        /// Uses the overload without a success flag, so what a streamer with no stored index gets
        /// back is decided by the base class, not here.
        /// </summary>
        public int GetResolutionIndex(string uuid)
        {
            return GetValue<int>(uuid, PARAM_RESOLUTION);
        }

        public void SetResolutionIndex(string uuid, int nRes)
        {
            SetValue<int>(uuid, PARAM_RESOLUTION, nRes);
        }

        /// <summary>
        /// A missing entry reads as an empty string. SetWOL stores any string, and GetWOLList later
        /// reads it back as a contact address.
        /// </summary>
        public string GetWOL(string uuid)
        {
            string strWOL = "";
            if (!GetValue<string>(uuid, PARAM_WOL, out strWOL))
            {
                strWOL = "";
            }
            return strWOL;
        }

        public void SetWOL(string uuid, string strIP)
        {
            SetValue<string>(uuid, PARAM_WOL, strIP);
        }

        /// <summary>
        /// An unset port reads as 6783. The value assigned before the call is overwritten by the
        /// out parameter, so the fallback inside the if is what applies on a miss.
        /// </summary>
        public int GetPort(string uuid)
        {
            int nPort = 6783;
            if (!GetValue<int>(uuid, PARAM_PORT, out nPort))
            {
                nPort = 6783;
            }
            return nPort;
        }

        public void SetPort(string uuid, int nPort)
        {
            SetValue<int>(uuid, PARAM_PORT, nPort);
        }

        /// <summary>
        /// Short parameter names for the per-streamer OSC values. The saved flag is kept as an int,
        /// not a bool.
        /// </summary>
        public const string PARAM_OSC_DOMAIN = "OSCD";
        public const string PARAM_OSC_USERNAME = "OSCU";
        public const string PARAM_OSC_PASSWORD = "OSCP";
        public const string PARAM_OSC_SAVED = "OSCS";
        /// <summary>
        /// Any stored nonzero int reads as true, for example 2 gives true. A missing value reads as
        /// false.
        /// </summary>
        public bool GetOSCSaved(string uuid)
        {
            int nSaved = 0;
            if (!GetValue<int>(uuid, PARAM_OSC_SAVED, out nSaved))
            {
                nSaved = 0;
            }
            return nSaved == 0 ? false : true;
        }

        /// <summary>
        /// Stores only 1 or 0, which keeps values written through this class within what
        /// GetOSCSaved expects.
        /// </summary>
        public void SetOSCSaved(string uuid, bool fSaved)
        {
            int nSaved = fSaved ? 1 : 0;
            SetValue<int>(uuid, PARAM_OSC_SAVED, nSaved);
        }

        /// <summary>
        /// Domain, username and password all read as an empty string when missing, so an empty
        /// result does not show whether a value was ever saved; GetOSCSaved is the separate flag
        /// for that.
        /// </summary>
        public string GetOSCDomain(string uuid)
        {
            string strDomain = "";
            if (!GetValue<string>(uuid, PARAM_OSC_DOMAIN, out strDomain))
            {
                strDomain = "";
            }
            return strDomain;
        }

        public void SetOSCDomain(string uuid, string strDomain)
        {
            SetValue<string>(uuid, PARAM_OSC_DOMAIN, strDomain);
        }

        public string GetOSCUsername(string uuid)
        {
            string strUsername = "";
            if (!GetValue<string>(uuid, PARAM_OSC_USERNAME, out strUsername))
            {
                strUsername = "";
            }
            return strUsername;
        }

        public void SetOSCUsername(string uuid, string strUsername)
        {
            SetValue<string>(uuid, PARAM_OSC_USERNAME, strUsername);
        }

        public string GetOSCPassword(string uuid)
        {
            string strPassword = "";
            if (!GetValue<string>(uuid, PARAM_OSC_PASSWORD, out strPassword))
            {
                strPassword = "";
            }
            return strPassword;
        }

        public void SetOSCPassword(string uuid, string strPassword)
        {
            SetValue<string>(uuid, PARAM_OSC_PASSWORD, strPassword);
        }

        /// <summary>
        /// Reads the UUID value stored inside the section named by uuid. GetWOLList uses this
        /// stored value, not the section name, to identify each streamer.
        /// </summary>
        public string GetUUID(string uuid)
        {
            return GetValue<string>(uuid, PARAM_UUID);
        }
        public void SetUUID(string uuid, string strUUID)
        {
            SetValue<string>(uuid, PARAM_UUID, strUUID);
        }

        /// <summary>
        /// Scans every top-level section of the in-memory tree, including fixed ones such as
        /// Annotation. It keeps only sections holding UUID, WOL and Port together. An empty tree,
        /// or a root whose value is not a collection, yields an empty list rather than null.
        /// </summary>
        public List<StreamerInfo> GetWOLList()
        {
            List<StreamerInfo> streamerList = new List<StreamerInfo>();
            if (m_rootItem != null &&
                m_rootItem.Value is Collection<SettingItem>)
            {
                Collection<SettingItem> contactList = m_rootItem.Value as Collection<SettingItem>;
                for (int i = 0; i < contactList.Count; i++)
                {
                    SettingItem ItemUUID = contactList[i].Find(PARAM_UUID);
                    SettingItem ItemWOL = contactList[i].Find(PARAM_WOL);
                    SettingItem ItemPort = contactList[i].Find(PARAM_PORT);
                    // A section with only some of the three is skipped, for example a streamer
                    // whose port was set but whose WOL never was.
                    if (ItemUUID != null && ItemWOL != null && ItemPort != null)
                    {
                        // Each match becomes one StreamerInfo with a single contact, and that
                        // contact is always flagged IsP2P.
                        StreamerInfo streamerInfo = new StreamerInfo();
                        streamerInfo.uuid = ItemUUID.Value as string;
                        ContactInfo cntInfo = new ContactInfo();
                        cntInfo.address = ItemWOL.Value as string;
                        cntInfo.port = ItemPort.Value as string;
                        cntInfo.IsP2P = true;
                        streamerInfo.contactLists.Add(cntInfo);
                        streamerList.Add(streamerInfo);
                    }
                }
            }

            return streamerList;
        }

//------------------------------------------------------------------------
// annotation section
//------------------------------------------------------------------------
        public const string SECTION_ANNOTATION = "Annotation";
        /// <summary>
        /// All drawing-tool preferences below share the single Annotation section and are not keyed
        /// by uuid, so every streamer sees the same values.
        /// </summary>
        public const string PARAM_2FINGER_SWIPE = "2-FingerSwipe";
        public const string PARAM_AUTO_CLEAR = "AutoClear";
        public const string PARAM_PEN_SIZE = "PenSize";
        public const string PARAM_PEN_COLOR = "PenColor";
        public const string PARAM_HIGHLIGHTER_SIZE = "HighlighterSize";
        public const string PARAM_HIGHLIGHTER_COLOR = "HighlighterColor";
        public const string PARAM_ELLIPSE_SIZE = "EllipseSize";
        public const string PARAM_ELLIPSE_COLOR = "EllipseColor";
        public const string PARAM_ELLIPSE_DASH = "EllipseDash";
        public const string PARAM_RECTANGLE_SIZE = "RectangleSize";
        public const string PARAM_RECTANGLE_COLOR = "RectangleColor";
        public const string PARAM_RECTANGLE_DASH = "RectangleDash";
        public const string PARAM_LINE_SIZE = "LineSize";
        public const string PARAM_LINE_COLOR = "LineColor";
        public const string PARAM_LINE_DASH = "LineDash";
        public const string PARAM_ARROW_SIZE = "ArrowSize";
        public const string PARAM_ARROW_COLOR = "ArrowColor";
        public const string PARAM_ARROW_DASH = "ArrowDash";
        public const string PARAM_STAMP_SIZE = "StampSize";
        public const string PARAM_STAMP_ICON = "StampIcon";
        public const string PARAM_TEXT_SIZE = "TextSize";
        public const string PARAM_TEXT_COLOR = "TextColor";

        /// <summary>
        /// Returns -1 when unset, like the global flags, so 0 remains a real stored choice.
        /// </summary>
        public int TwoFingerSwipe
        {
            get
            {
                int nSwipe = 0;
                if (!GetValue<int>(SECTION_ANNOTATION, PARAM_2FINGER_SWIPE, out nSwipe))
                {
                    nSwipe = -1;
                }
                return nSwipe;
            }
            set
            {
                SetValue<int>(SECTION_ANNOTATION, PARAM_2FINGER_SWIPE, value);
            }
        }

        /// <summary>
        /// Same -1-when-unset rule as TwoFingerSwipe. The local nSwipe here holds the auto-clear
        /// value.
        /// </summary>
        public int AutoClear
        {
            get
            {
                int nSwipe = 0;
                if (!GetValue<int>(SECTION_ANNOTATION, PARAM_AUTO_CLEAR, out nSwipe))
                {
                    nSwipe = -1;
                }
                return nSwipe;
            }
            set
            {
                SetValue<int>(SECTION_ANNOTATION, PARAM_AUTO_CLEAR, value);
            }
        }

        // pen ------------------------------------------
        public int PenSize
        {
            get
            {
                // Every tool size below defaults to 1 when missing. The setters store any int as
                // given, without range checks.
                int nSize = 1;
                if (!GetValue<int>(SECTION_ANNOTATION, PARAM_PEN_SIZE, out nSize))
                {
                    nSize = 1;
                }
                return nSize;
            }
            set
            {
                SetValue<int>(SECTION_ANNOTATION, PARAM_PEN_SIZE, value);
            }
        }

        public string PenColor
        {
            // Colors are stored as strings. An unset pen color reads as the ToString text of
            // DrawInfo.PEN_RED.
            get
            {
                string strColor = "";
                if (!GetValue<string>(SECTION_ANNOTATION, PARAM_PEN_COLOR, out strColor))
                {
                    strColor = DrawInfo.PEN_RED.ToString();
                }
                return strColor;
            }
            set
            {
                SetValue<string>(SECTION_ANNOTATION, PARAM_PEN_COLOR, value);
            }
        }

        // highlighter -----------------------------------------
        public int HighlighterSize
        {
            get
            {
                int nSize = 1;
                if (!GetValue<int>(SECTION_ANNOTATION, PARAM_HIGHLIGHTER_SIZE, out nSize))
                {
                    nSize = 1;
                }
                return nSize;
            }
            set
            {
                SetValue<int>(SECTION_ANNOTATION, PARAM_HIGHLIGHTER_SIZE, value);
            }
        }

        public string HighlighterColor
        {
            // Unlike every other tool, an unset highlighter color falls back to
            // DrawInfo.HIGHLIGHTER_RED instead of PEN_RED.
            get
            {
                string strColor = "";
                if (!GetValue<string>(SECTION_ANNOTATION, PARAM_HIGHLIGHTER_COLOR, out strColor))
                {
                    strColor = DrawInfo.HIGHLIGHTER_RED.ToString();
                }
                return strColor;
            }
            set
            {
                SetValue<string>(SECTION_ANNOTATION, PARAM_HIGHLIGHTER_COLOR, value);
            }
        }

        // ellipse ---------------------------------------------
        public int EllipseSize
        {
            get
            {
                int nSize = 1;
                if (!GetValue<int>(SECTION_ANNOTATION, PARAM_ELLIPSE_SIZE, out nSize))
                {
                    nSize = 1;
                }
                return nSize;
            }
            set
            {
                SetValue<int>(SECTION_ANNOTATION, PARAM_ELLIPSE_SIZE, value);
            }
        }

        public string EllipseColor
        {
            // The ellipse, rectangle, line, arrow and text colors all fall back to the same
            // PEN_RED text as the pen.
            get
            {
                string strColor = "";
                if (!GetValue<string>(SECTION_ANNOTATION, PARAM_ELLIPSE_COLOR, out strColor))
                {
                    strColor = DrawInfo.PEN_RED.ToString();
                }
                return strColor;
            }
            set
            {
                SetValue<string>(SECTION_ANNOTATION, PARAM_ELLIPSE_COLOR, value);
            }
        }

        public int EllipseDash
        {
            // Dash settings default to 0 when missing. RectangleDash, LineDash and ArrowDash below
            // follow the same rule.
            get
            {
                int nDash = 0;
                if (!GetValue<int>(SECTION_ANNOTATION, PARAM_ELLIPSE_DASH, out nDash))
                {
                    nDash = 0;
                }
                return nDash;
            }
            set
            {
                SetValue<int>(SECTION_ANNOTATION, PARAM_ELLIPSE_DASH, value);
            }
        }

        // rectangle ---------------------------------------------
        public int RectangleSize
        {
            get
            {
                int nSize = 1;
                if (!GetValue<int>(SECTION_ANNOTATION, PARAM_RECTANGLE_SIZE, out nSize))
                {
                    nSize = 1;
                }
                return nSize;
            }
            set
            {
                SetValue<int>(SECTION_ANNOTATION, PARAM_RECTANGLE_SIZE, value);
            }
        }

        /// <summary>
        /// Rectangle settings mirror the ellipse ones: size 1, PEN_RED color text and dash 0 when
        /// unset.
        /// </summary>
        public string RectangleColor
        {
            get
            {
                string strColor = "";
                if (!GetValue<string>(SECTION_ANNOTATION, PARAM_RECTANGLE_COLOR, out strColor))
                {
                    strColor = DrawInfo.PEN_RED.ToString();
                }
                return strColor;
            }
            set
            {
                SetValue<string>(SECTION_ANNOTATION, PARAM_RECTANGLE_COLOR, value);
            }
        }

        public int RectangleDash
        {
            get
            {
                int nDash = 0;
                if (!GetValue<int>(SECTION_ANNOTATION, PARAM_RECTANGLE_DASH, out nDash))
                {
                    nDash = 0;
                }
                return nDash;
            }
            set
            {
                SetValue<int>(SECTION_ANNOTATION, PARAM_RECTANGLE_DASH, value);
            }
        }

        // line -------------------------------------------------
        public int LineSize
        {
            get
            {
                int nSize = 1;
                if (!GetValue<int>(SECTION_ANNOTATION, PARAM_LINE_SIZE, out nSize))
                {
                    nSize = 1;
                }
                return nSize;
            }
            set
            {
                SetValue<int>(SECTION_ANNOTATION, PARAM_LINE_SIZE, value);
            }
        }

        /// <summary>
        /// Line settings use the same three defaults as the ellipse and rectangle, under their own
        /// parameter names.
        /// </summary>
        public string LineColor
        {
            get
            {
                string strColor = "";
                if (!GetValue<string>(SECTION_ANNOTATION, PARAM_LINE_COLOR, out strColor))
                {
                    strColor = DrawInfo.PEN_RED.ToString();
                }
                return strColor;
            }
            set
            {
                SetValue<string>(SECTION_ANNOTATION, PARAM_LINE_COLOR, value);
            }
        }

        public int LineDash
        {
            get
            {
                int nDash = 0;
                if (!GetValue<int>(SECTION_ANNOTATION, PARAM_LINE_DASH, out nDash))
                {
                    nDash = 0;
                }
                return nDash;
            }
            set
            {
                SetValue<int>(SECTION_ANNOTATION, PARAM_LINE_DASH, value);
            }
        }

        // arrow -------------------------------------------
        public int ArrowSize
        {
            get
            {
                int nSize = 1;
                if (!GetValue<int>(SECTION_ANNOTATION, PARAM_ARROW_SIZE, out nSize))
                {
                    nSize = 1;
                }
                return nSize;
            }
            set
            {
                SetValue<int>(SECTION_ANNOTATION, PARAM_ARROW_SIZE, value);
            }
        }

        /// <summary>
        /// Arrow color is read and written with PARAM_ARROW_COLOR. Its getter and setter must keep
        /// using the same constant, or saved values are not found.
        /// </summary>
        public string ArrowColor
        {
            get
            {
                string strColor = "";
                if (!GetValue<string>(SECTION_ANNOTATION, PARAM_ARROW_COLOR, out strColor))
                {
                    strColor = DrawInfo.PEN_RED.ToString();
                }
                return strColor;
            }
            set
            {
                SetValue<string>(SECTION_ANNOTATION, PARAM_ARROW_COLOR, value);
            }
        }

        public int ArrowDash
        {
            get
            {
                int nDash = 0;
                if (!GetValue<int>(SECTION_ANNOTATION, PARAM_ARROW_DASH, out nDash))
                {
                    nDash = 0;
                }
                return nDash;
            }
            set
            {
                SetValue<int>(SECTION_ANNOTATION, PARAM_ARROW_DASH, value);
            }
        }

        // stamp -------------------------------------------
        public int StampSize
        {
            get
            {
                int nSize = 1;
                if (!GetValue<int>(SECTION_ANNOTATION, PARAM_STAMP_SIZE, out nSize))
                {
                    nSize = 1;
                }
                return nSize;
            }
            set
            {
                SetValue<int>(SECTION_ANNOTATION, PARAM_STAMP_SIZE, value);
            }
        }

        public int StampIcon
        {
            // An unset icon reads as 0, the same as a stored 0, so the two cannot be told apart
            // through this property.
            get
            {
                int nIcon = 0;
                if (!GetValue<int>(SECTION_ANNOTATION, PARAM_STAMP_ICON, out nIcon))
                {
                    nIcon = 0;
                }
                return nIcon;
            }
            set
            {
                SetValue<int>(SECTION_ANNOTATION, PARAM_STAMP_ICON, value);
            }
        }

        // text -------------------------------------------
        public int TextSize
        {
            get
            {
                // Text size follows the tool-size default of 1.
                int nSize = 1;
                if (!GetValue<int>(SECTION_ANNOTATION, PARAM_TEXT_SIZE, out nSize))
                {
                    nSize = 1;
                }
                return nSize;
            }
            set
            {
                SetValue<int>(SECTION_ANNOTATION, PARAM_TEXT_SIZE, value);
            }
        }

        public string TextColor
        {
            // Text color falls back to the PEN_RED text like the shape tools, and the setter
            // stores the string unchanged under PARAM_TEXT_COLOR.
            get
            {
                string strColor = "";
                if (!GetValue<string>(SECTION_ANNOTATION, PARAM_TEXT_COLOR, out strColor))
                {
                    strColor = DrawInfo.PEN_RED.ToString();
                }
                return strColor;
            }
            set
            {
                SetValue<string>(SECTION_ANNOTATION, PARAM_TEXT_COLOR, value);
            }
        }
    }
}
