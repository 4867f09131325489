using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Windows.UI;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;

namespace IrisClientMetro.ServerData
{
    /// <summary>
    /// The server list: groups of servers (ItemGroups), the search and group filter applied to every
    /// group, and the images and backgrounds the items show. An index is (group, position in the
    /// group's full list).
    /// </summary>
    public sealed class ServerDataSource
    {
        private ObservableCollection<ServerDataCollection> _itemGroups = new ObservableCollection<ServerDataCollection>();
        private bool _bQueryShow = false;
        private bool _bShowIP = true;
        private bool _bLargeIcon = true;

        public ServerDataSource()
        {
            // Every server goes into group 0; further groups are made when AddServer names them.
            _itemGroups.Add(new ServerDataCollection(this));
        }

        public ObservableCollection<ServerDataCollection> ItemGroups
        {
            get { return _itemGroups; }
        }

        /// <summary>
        /// True while the search and group filter applies (the query controls are shown).
        /// </summary>
        public bool QueryShow
        {
            get { return _bQueryShow; }
        }

        /// <summary>
        /// Read from group 0 (a group may fall back to "All Groups"), written to every group.
        /// </summary>
        public string QueryTag
        {
            get { return _itemGroups[0].QueryTag; }
            set
            {
                foreach (ServerDataCollection group in _itemGroups)
                {
                    group.QueryTag = value;
                }
            }
        }

        public string QueryStreamer
        {
            get { return _itemGroups[0].QueryStreamer; }
            set
            {
                foreach (ServerDataCollection group in _itemGroups)
                {
                    group.QueryStreamer = value;
                }
            }
        }

        /// <summary>
        /// Fills the group picker from tagsInfo and applies the filter; returns the picker index to
        /// select (-1 when there are no tags).
        /// </summary>
        public int UpdateTagsInfo(bool bShowQuery, string queryTag, string queryStreamer, List<TagInfo> tagsInfo, ItemCollection cbItems)
        {
            int nSelectIdx = -1;
            _bQueryShow = bShowQuery;

            foreach (ServerDataCollection group in _itemGroups)
            {
                nSelectIdx = group.UpdateTagsInfo(queryTag, queryStreamer, tagsInfo, cbItems);
                group.RefreshFilteredData();
            }

            return nSelectIdx;
        }

        /// <summary>
        /// Turns the filter on or off; returns whether that changed anything.
        /// </summary>
        public bool ShowQuery(bool bShow)
        {
            if (_bQueryShow == bShow)
            {
                return false;
            }

            _bQueryShow = bShow;
            foreach (ServerDataCollection group in _itemGroups)
            {
                group.RefreshFilteredData();
            }
            return true;
        }

        /// <summary>
        /// The first server whose UUID or IP is strKey; an invalid index when none is.
        /// </summary>
        public ServerItemIndex GetIndex(string strKey)
        {
            if (!string.IsNullOrEmpty(strKey))
            {
                for (int c = 0; c < _itemGroups.Count; c++)
                {
                    for (int i = 0; i < _itemGroups[c].Count(); i++)
                    {
                        ServerDataItem sdi = _itemGroups[c].Get(i);
                        if (sdi.UUID == strKey || sdi.IP == strKey)
                        {
                            return new ServerItemIndex(c, i);
                        }
                    }
                }
            }
            return new ServerItemIndex();
        }

        /// <summary>
        /// The nTotal-th server counted across the groups in order.
        /// </summary>
        public ServerItemIndex GetIndex(int nTotal)
        {
            for (int c = 0; c < _itemGroups.Count && nTotal >= 0; c++)
            {
                if (nTotal < _itemGroups[c].Count())
                {
                    return new ServerItemIndex(c, nTotal);
                }
                nTotal -= _itemGroups[c].Count();
            }
            return new ServerItemIndex();
        }

        /// <summary>
        /// Looks in what each group shows (Items), so it also finds a group's "More..." entry; the
        /// Item part is the position there.
        /// </summary>
        public ServerItemIndex GetIndexByHash(int nHash)
        {
            for (int c = 0; c < _itemGroups.Count; c++)
            {
                SortedCollection<ServerDataItem> items = _itemGroups[c].Items;
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i].GetHashCode() == nHash)
                    {
                        return new ServerItemIndex(c, i);
                    }
                }
            }
            return new ServerItemIndex();
        }

        /// <summary>
        /// Every server with this IP, last position first within each group, so removing them in
        /// the returned order leaves the remaining indexes valid.
        /// </summary>
        public ServerItemIndex[] GetAllIndex(string strIP)
        {
            List<ServerItemIndex> indexList = new List<ServerItemIndex>();
            for (int c = 0; c < _itemGroups.Count; c++)
            {
                for (int i = _itemGroups[c].Count() - 1; i >= 0; i--)
                {
                    if (_itemGroups[c].Get(i).IP == strIP)
                    {
                        indexList.Add(new ServerItemIndex(c, i));
                    }
                }
            }
            return indexList.ToArray();
        }

        /// <summary>
        /// Adds a server to group nGroup, where it takes its place by name. bShowDetail false makes
        /// an item that hides its address and platform. The caller sets its connect type.
        /// </summary>
        public void AddServer(int nGroup, string strComputerName, string strIP, byte[] password, int nPort, int nResolutionIndex, int forceAuth, bool bOnLine, bool bShowDetail, string key, string uuid, string macAddr, string os, bool bSupportIntelWakeUp, bool bSupportWoL, bool bShared, string s_spid, string s_token, int tag_id, string tag_name)
        {
            while (_itemGroups.Count <= nGroup)
            {
                _itemGroups.Add(new ServerDataCollection(this));
            }

            ServerDataCollection group = _itemGroups[nGroup];
            ServerDataItem sdi = bShowDetail ? new ServerDataItemReal(group) : new ServerDataItemCommon(group);
            sdi.ComputerName = strComputerName;
            sdi.IP = strIP;
            sdi.Subtitle = _bShowIP ? strIP : "";
            sdi.Password = password;
            sdi.Port = nPort;
            sdi.ResolutionIndex = nResolutionIndex;
            sdi.ForceAuth = forceAuth;
            sdi.UUID = uuid;
            sdi.MacAddress = macAddr;
            sdi.PlatformOS = os;
            sdi.Key = key;
            sdi.SupportIntelWakeup = bSupportIntelWakeUp;
            sdi.SupportWoL = bSupportWoL;
            sdi.Shared = bShared;
            sdi.ShareOwnerID = s_spid;
            sdi.ShareToken = s_token;
            sdi.TagID = tag_id;
            sdi.TagName = tag_name;
            sdi.IsOnLine = bOnLine;
            sdi.UpdateImage();

            group.Add(sdi);
        }

        /// <summary>
        /// Null for an index that is unset or out of range.
        /// </summary>
        public ServerDataItem GetServer(ServerItemIndex index)
        {
            if (!IsInRange(index.Collection, index.Item))
            {
                return null;
            }
            return _itemGroups[index.Collection].Get(index.Item);
        }

        public void RemoveServer(ServerItemIndex index)
        {
            RemoveServer(index.Collection, index.Item);
        }

        public void RemoveServer(int nCollection, int nItem)
        {
            if (IsInRange(nCollection, nItem))
            {
                _itemGroups[nCollection].Remove(nItem);
            }
        }

        public void RemoveAllServer()
        {
            foreach (ServerDataCollection group in _itemGroups)
            {
                for (int i = group.Count() - 1; i >= 0; i--)
                {
                    group.Remove(i);
                }
            }
        }

        public int GetServerCount(int nCollection)
        {
            if (nCollection < 0 || nCollection >= _itemGroups.Count)
            {
                return 0;
            }
            return _itemGroups[nCollection].Count();
        }

        private bool IsInRange(int nCollection, int nItem)
        {
            return nCollection >= 0 && nCollection < _itemGroups.Count && nItem >= 0 && nItem < _itemGroups[nCollection].Count();
        }

        /// <summary>
        /// Shows or hides each server's IP as its subtitle.
        /// </summary>
        public bool ShowIP
        {
            set
            {
                _bShowIP = value;
                foreach (ServerDataCollection group in _itemGroups)
                {
                    for (int i = 0; i < group.Count(); i++)
                    {
                        ServerDataItem sdi = group.Get(i);
                        sdi.Subtitle = _bShowIP ? sdi.IP : "";
                    }
                }
            }
        }

        /// <summary>
        /// Large or small server images; setting it redraws every item's image.
        /// </summary>
        public bool LargeIcon
        {
            get { return _bLargeIcon; }
            set
            {
                _bLargeIcon = value;
                foreach (ServerDataCollection group in _itemGroups)
                {
                    for (int i = 0; i < group.Count(); i++)
                    {
                        group.Get(i).LargeIcon = value;
                    }
                }
            }
        }

        public Brush BackgroundOnLine()
        {
            return new SolidColorBrush(Color.FromArgb(0xFF, 0x1E, 0x6E, 0xB4));
        }

        public Brush BackgroundOffLine()
        {
            return new SolidColorBrush(Color.FromArgb(0xFF, 0x5A, 0x5A, 0x5A));
        }

        /// <summary>
        /// The online image by platform, relay or direct, and shared, e.g.
        /// Images/Server_DEV_TYPE_WINDOWS_Relay_Shared_L.png.
        /// </summary>
        public ImageSource ImgServerOnLine(bool bIsRelay, DEV_TYPE type, bool bShared)
        {
            return ServerImage(string.Format("{0}{1}{2}", type, bIsRelay ? "_Relay" : "", bShared ? "_Shared" : ""));
        }

        public ImageSource ImgServerOffWoL()
        {
            return ServerImage("OffLine_WoL");
        }

        public ImageSource ImgServerIntelWakeup()
        {
            return ServerImage("OffLine_IntelWakeup");
        }

        public ImageSource ImgServerOffLine()
        {
            return ServerImage("OffLine");
        }

        private ImageSource ServerImage(string strName)
        {
            return new BitmapImage(new Uri(string.Format("ms-appx:/Images/Server_{0}{1}.png", strName, _bLargeIcon ? "_L" : "_S")));
        }
    }
}
