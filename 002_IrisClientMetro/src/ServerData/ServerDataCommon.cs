/*
 * Models the server entries shown in bindable lists. ServerDataItem gives every property a fixed
 * default and discards writes, so each subclass decides which values it keeps. ServerDataItemReal
 * stores values and raises change notifications through BindableBase.SetProperty. It also asks the
 * shared ServerDataCollection for the background brush and icon that match its online state,
 * device type, relay flag and sharing flag. ServerDataItemCommon reuses that storage but shows an
 * empty subtitle and platform, while ServerDataItemFake keeps only an image and a background.
 * Items sort by title, which is the computer name, ignoring case.
 */
using System;
using IrisClientMetro.Common;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Media;
using Windows.UI.ViewManagement;
using Windows.UI.Xaml;

namespace IrisClientMetro.ServerData
{
    [Windows.Foundation.Metadata.WebHostHidden]
    public abstract class ServerDataCommon : BindableBase
    {
        public abstract string Title { get; set; }
        public virtual string Subtitle { get; set; }
    }

    /// <summary>
    /// Every virtual property here returns a constant and ignores assignments. A subclass has to
    /// override a property for a value to stick or for its change to reach bindings.
    /// </summary>
    public abstract class ServerDataItem : ServerDataCommon, IComparable<ServerDataItem>
    {
        /// <summary>
        /// Compares upper-cased titles, so "alpha" and "Beta" compare as "ALPHA" and "BETA", giving
        /// a negative result. A null argument returns -1, so this item sorts ahead of null.
        /// </summary>
        public int CompareTo(ServerDataItem comparePart)
        {
            if (comparePart == null)
                return -1;
            else
                return this.Title.ToUpper().CompareTo(comparePart.Title.ToUpper());
        }
        /// <summary>
        /// The title always mirrors ComputerName and the setter does nothing. To change a title,
        /// set ComputerName.
        /// </summary>
        public override string Title
        {
            get { return ComputerName; }
            set { }
        }
        public string Title2 { get; set; }
        public override string Subtitle { get; set; }
        public virtual string ComputerName { get { return string.Empty; } set { } }
        public virtual string PlatformOS { get { return string.Empty; } set { } }
        public virtual string IP { get { return string.Empty; } set { } }
        public virtual string Key { get { return string.Empty; } set { } }
        public virtual string UUID { get { return string.Empty; } set { } }
        public virtual byte[] Password { get { return null; } set { } }
        public virtual int Port { get { return 6783; } set { } }
        /// <summary>
        /// Follows Port, which is 6783 by default and gives 6784. ServerDataItemReal overrides Port
        /// but not ControlPort, so a stored Port of 7000 gives 7001.
        /// </summary>
        public virtual int ControlPort { get { return Port + 1; } set { } }
        public virtual bool IsOnLine { get { return false; } set { } }
        public virtual bool IsRelayType { get { return false; } set { } }
        public virtual CONNECT_TYPE ConnectType { get { return CONNECT_TYPE.ctDirect; } set { } }
        public virtual bool IsReal { get { return false; } }
        public virtual int ResolutionIndex { get { return 0; } set { } }
        public virtual string MacAddress { get { return string.Empty; } set { } }
        public virtual int ForceAuth { get { return 0; } set { } }
        public virtual bool SupportIntelWakeup { get { return false; } set { } }
        public virtual bool SupportWoL { get { return false; } set { } }
        public virtual bool Shared { get { return false; } set { } }
        public virtual string ShareToken { get { return ""; } set { } }
        public virtual string ShareKey { get { return ""; } set { } }
        public virtual string ShareOwnerID { get { return ""; } set { } }

        public virtual int TagID { get { return 0; } set { } }
        public virtual string TagName { get { return ""; } set { } }

        /// <summary>
        /// Supplies the brushes, icons and LargeIcon setting. ServerDataItemReal dereferences it in
        /// its constructor, so real items need a non-null collection.
        /// </summary>
        protected ServerDataCollection _collection;

        /// <summary>
        /// Backing field for subclasses that override Image. The base Image getter ignores it and
        /// returns null.
        /// </summary>
        protected ImageSource _Image = null;
        public virtual ImageSource Image { get { return null; } set { } }

        protected Brush _Background = null;
        /// <summary>
        /// Unlike the other base properties, Background really stores its value and raises a change
        /// notification.
        /// </summary>
        public virtual Brush Background { get { return _Background; } set { SetProperty<Brush>(ref this._Background, value, "Background"); } }

        public ServerDataItem(ServerDataCollection Collection)
        {
            _collection = Collection;
        }

        /// <summary>
        /// Does nothing in the base class. ServerDataItemReal re-picks its icon here.
        /// </summary>
        public virtual void UpdateImage()
        {

        }
        public virtual bool LargeIcon { get { return true; } set { } }
    }

    class ServerDataItemReal : ServerDataItem
    {
        public const string MoreTitle = "More...";
        private string _computerName = string.Empty;
        public override string ComputerName
        {
            get { return _computerName; }
            // Raises "Title" rather than "ComputerName" because Title reads this value.
            set { this.SetProperty<string>(ref this._computerName, value, "Title"); }
        }

        private string _ip = string.Empty;
        public override string IP
        {
            get { return _ip; }
            set { this.SetProperty<string>(ref this._ip, value, "Subtitle"); }
        }

        private bool _IsRelayType = false;
        public override bool IsRelayType
        {
            get { return _IsRelayType; }
            set { this.SetProperty<bool>(ref this._IsRelayType, value, "IsRelayType"); }
        }

        private CONNECT_TYPE _connectType;
        /// <summary>
        /// Acts only when the value changes, and sets IsRelayType to true exactly for ctRelay. No
        /// notification is raised for ConnectType itself, so bindings see the change through
        /// IsRelayType.
        /// </summary>
        public override CONNECT_TYPE ConnectType
        {
            get { return _connectType; }
            set
            {
                if (value != _connectType)
                {
                    if (value == CONNECT_TYPE.ctRelay)
                    {
                        IsRelayType = true;
                    }
                    else
                    {
                        IsRelayType = false;
                    }
                    _connectType = value;
                }
            }
        }

        private string _key = string.Empty;
        public override string Key
        {
            get { return _key; }
            set
            {
                this.SetProperty<string>(ref this._key, value, "Key");
                // An empty key gives an online server the non-relay online image; an offline one
                // keeps its image. A non-numeric _os falls back to 5; a null _os converts to 0.
                if (string.IsNullOrEmpty(value))
                {
                    int devtype = 5;
                    try
                    {
                        devtype = Convert.ToInt32(_os);
                    }
                    catch (Exception)
                    {
                        devtype = 5;
                    }
                    if (_isOnLine) Image = _collection.ImgServerOnLine(false, (DEV_TYPE)devtype, _shared);
                    // Clearing the key also clears IsRelayType but leaves _connectType as it was.
                    IsRelayType = false;
                }
            }
        }

        private bool _isOnLine = false;
        public override bool IsOnLine
        {
            get { return _isOnLine; }
            set
            {
                // On a real change with a collection present, the background and icon switch
                // before the IsOnLine notification is raised. Without a collection, only the flag
                // changes.
                if (_isOnLine != value)
                {
                    if (_collection != null)
                    {
                        if (value == false)
                        {
                            Background = _collection.BackgroundOffLine();
                            Image = _collection.ImgServerOffLine();
                        }
                        else
                        {
                            Background = _collection.BackgroundOnLine();
                            // The relay flag for the icon comes from ConnectType here, and an
                            // empty _os gives device type 5.
                            Image = _collection.ImgServerOnLine(ConnectType == CONNECT_TYPE.ctRelay
                                , (DEV_TYPE)(string.IsNullOrEmpty(_os) ? 5 : Convert.ToInt32(_os))
                                , _shared);
                        }
                    }

                    this.SetProperty<bool>(ref this._isOnLine, value, "IsOnLine");
                }
            }
        }
        /// <summary>
        /// Holds the device type as a number in text form, not the name that PlatformOS returns.
        /// Reading PlatformOS back does not return what was written.
        /// </summary>
        private string _os = "5"; // default value
        public override string PlatformOS
        {
            // Converts _os to DEV_TYPE and drops the first nine characters of the member name, and
            // the result "WINDOWS" becomes "PC". An undefined number converts to digits, such as
            // "42", which are shorter than nine characters, so Substring throws.
            get
            {
                int devtype = 5;
                if (!string.IsNullOrEmpty(_os))
                {
                    devtype = Convert.ToInt32(_os);
                }
                DEV_TYPE type = (DEV_TYPE)devtype;
                string postFix = type.ToString().Substring(9);
                if (postFix.ToUpperInvariant() == "WINDOWS")
                    postFix = "PC";
                return postFix;
            }
            set
            {
                // Skips SetProperty when the text is unchanged.
                if (value != _os)
                {
                    this.SetProperty<string>(ref this._os, value, "PlatformOS");
                }
            }
        }

        private string _uuid = string.Empty;
        public override string UUID
        {
            get { return _uuid; }
            set { this.SetProperty<string>(ref this._uuid, value, "UUID"); }
        }

        private byte[] _password;
        public override byte[] Password
        {
            get { return _password; }
            set { this.SetProperty<byte[]>(ref this._password, value, "Password"); }
        }
        private int _Port = 6783;
        public override int Port
        {
            get { return _Port; }
            set
            {
                // Zero and negative ports are ignored, and the previous port stays in place.
                if (0 < value)
                {
                    this.SetProperty<int>(ref this._Port, value, "Port");
                }
            }
        }

        private int _ResIdx = 0;
        public override int ResolutionIndex
        {
            get { return _ResIdx; }
            set
            {
                // Negative indexes are ignored. Zero is allowed.
                if (0 <= value)
                {
                    this.SetProperty<int>(ref this._ResIdx, value, "ResolutionIndex");
                }
            }
        }

        private int _ForceAuth = 0;
        public override int ForceAuth
        {
            get { return _ForceAuth; }
            set
            {
                // Negative values are ignored, and the previous value is kept.
                if (0 <= value)
                {
                    this.SetProperty<int>(ref this._ForceAuth, value, "ForceAuth");
                }
            }
        }
        private string _macAddr = "";
        public override string MacAddress
        {
            get { return _macAddr; }
            set { this.SetProperty<string>(ref this._macAddr, value, "MacAddress"); }
        }

        /// <summary>
        /// Always true here, while ServerDataItem returns false. This tells stored entries apart
        /// from placeholders such as ServerDataItemFake.
        /// </summary>
        public override bool IsReal
        {
            get
            {
                return true;
            }
        }


        private bool _supportIntelWakeup = false;
        public override bool SupportIntelWakeup
        {
            get { return _supportIntelWakeup; }
            set
            {
                this.SetProperty<bool>(ref this._supportIntelWakeup, value, "SupportIntelWakeup");
            }
        }
        private bool _supportWoL = false;
        public override bool SupportWoL
        {
            get { return _supportWoL; }
            set
            {
                this.SetProperty<bool>(ref this._supportWoL, value, "SupportWoL");
            }
        }
        private bool _shared = false;
        public override bool Shared
        {
            get { return _shared; }
            set
            {
                this.SetProperty<bool>(ref this._shared, value, "Shared");
            }
        }
        private string _s_token = "";
        public override string ShareToken
        {
            get { return _s_token; }
            set
            {
                this.SetProperty<string>(ref this._s_token, value, "ShareToken");
            }
        }
        private string _s_key = "";
        public override string ShareKey
        {
            get { return _s_key; }
            set
            {
                this.SetProperty<string>(ref this._s_key, value, "ShareKey");
            }
        }
        private string _s_spid = "";
        public override string ShareOwnerID
        {
            get { return _s_spid; }
            set
            {
                this.SetProperty<string>(ref this._s_spid, value, "ShareOwnerID");
            }
        }
        private int _tag_id = 0;
        public override int TagID
        {
            get { return _tag_id; }
            set
            {
                this.SetProperty<int>(ref this._tag_id, value, "TagID");
            }
        }
        private string _tag_name = "";
        public override string TagName
        {
            get { return _tag_name; }
            set
            {
                this.SetProperty<string>(ref this._tag_name, value, "TagName");
            }
        }

        /// <summary>
        /// Writes the backing fields directly, so no change notifications fire. Every new real item
        /// starts with the offline background and icon.
        /// </summary>
        public ServerDataItemReal(ServerDataCollection Collection)
            : base(Collection)
        {
            _Background = Collection.BackgroundOffLine();
            _Image = _collection.ImgServerOffLine();
        }

        public override ImageSource Image
        {
            get
            {
                return _Image;
            }
            set
            {
                this.SetProperty<ImageSource>(ref this._Image, value, "Image");
            }
        }

        /// <summary>
        /// The getter reads the collection's shared setting. The setter ignores the value it is
        /// given: any assignment re-picks the icon and raises "Image" so bindings fetch it again.
        /// </summary>
        public override bool LargeIcon
        {
            get
            {
                return _collection.LargeIcon;
            }
            set
            {
                UpdateImage();
                OnPropertyChanged("Image");
            }
        }
        /// <summary>
        /// Writes _Image without raising a notification, so the caller must raise "Image". Online
        /// items use a non-empty key as the relay flag. Offline items check SupportWoL first, then
        /// SupportIntelWakeup, then fall back to the plain offline icon.
        /// </summary>
        public override void UpdateImage()
        {
            if (IsOnLine)
            {
                _Image = _collection.ImgServerOnLine(!string.IsNullOrEmpty(_key), (DEV_TYPE)(string.IsNullOrEmpty(_os) ? 5 : Convert.ToInt32(_os)), _shared);
            }
            else
            {
                if (SupportWoL)
                {
                    _Image = _collection.ImgServerOffWoL();
                }
                else if (SupportIntelWakeup)
                {
                    _Image = _collection.ImgServerIntelWakeup();
                }
                else
                {
                    _Image = _collection.ImgServerOffLine();
                }
            }
        }

    }

    /// <summary>
    /// Keeps everything ServerDataItemReal stores but hides the subtitle and platform text.
    /// </summary>
    class ServerDataItemCommon : ServerDataItemReal
    {
        public override string Subtitle
        {
            get
            {
                return "";
            }
        }
        /// <summary>
        /// Only the displayed text is blanked. The setter still stores into _os, so the online icon
        /// keeps using the device type.
        /// </summary>
        public override string PlatformOS
        {
            get
            {
                return "";
            }
            set
            {
                base.PlatformOS = value;
            }
        }

        public ServerDataItemCommon(ServerDataCollection Collection)
            : base(Collection)
        {
        }
    }

    /// <summary>
    /// Keeps no server data. Title, IP and the other values are the base defaults, so Title is
    /// empty.
    /// </summary>
    class ServerDataItemFake : ServerDataItem
    {
        public ServerDataItemFake(ServerDataCollection Collection, Brush BackgroundBrush = null)
            : base(Collection)
        {
            // Background may stay null when no brush is passed.
            _Background = BackgroundBrush;
        }

        /// <summary>
        /// Unlike the base, this stores the image and notifies bindings, so callers can assign any
        /// icon directly.
        /// </summary>
        public override ImageSource Image
        {
            get
            {
                return _Image;
            }
            set
            {
                this.SetProperty<ImageSource>(ref this._Image, value, "Image");
            }
        }
    }
}
