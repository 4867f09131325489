/*
 * Keeps one group of server entries for a XAML view as three sorted observable lists: every
 * server, a shortened list that holds the first eight servers plus a "More..." entry, and a
 * filtered list that views bind to. Add, Insert and Remove change the full list, rebuild the
 * shortened list from it and refilter. ShowAll picks which of the two lists feeds the filtered
 * one, and the name and group queries, set directly or through UpdateTagsInfo, decide which items
 * pass. One mutex serialises the list changes, and because a Mutex can be re-entered by the thread
 * that owns it, the nested refresh calls made while it is held do not block. ServerItemIndex pairs
 * a group index with an item index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Windows.ApplicationModel;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Core;
using Windows.Foundation;
using Windows.Foundation.Collections;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading;


namespace IrisClientMetro.ServerData
{
    /// <summary>
    /// Keeps its items ordered by CompareTo: Add and Insert both go through InsertItem, which
    /// ignores the requested index and picks the position itself.
    /// </summary>
    public class SortedCollection<T> : ObservableCollection<T> where T : IComparable<T>
    {
        protected override void InsertItem(int index, T item)
        {
            int InsertIndex = FindSortedIndex(item);
            base.InsertItem(InsertIndex, item);
        }

        /// <summary>
        /// Returns the first position whose item compares greater than the new one, so an equal
        /// item goes after the ones already there. For example, inserting 5 into [3,5,7] gives
        /// index 2 and [3,5,5,7], and an empty list gives Count, which is 0.
        /// </summary>
        private int FindSortedIndex(T item)
        {
            for (var i = 0; i < Count; i++)
            {
                if (item.CompareTo(this[i]) < 0)
                {
                    return i;
                }
            }
            return Count;
        }
    }

    public class ServerDataCollection : ServerDataCommon
    {
        /// <summary>
        /// The shared source that owns query mode, icon size and the brushes and images this group
        /// passes on.
        /// </summary>
        ServerDataSource m_Source;
        private string _CollectionName = string.Empty;
        private Visibility _Visible;
        /// <summary>
        /// The shortened list is cleared and refilled by RefreshItemMore rather than edited one
        /// item at a time.
        /// </summary>
        private SortedCollection<ServerDataItem> _itemMoreCollection;
        private SortedCollection<ServerDataItem> _itemCollection;
        /// <summary>
        /// Views bind to this list, and it is refilled from Items, which switches with ShowAll.
        /// </summary>
        private SortedCollection<ServerDataItem> _filteredItemCollection;
        private List<string> _tags;
        /// <summary>
        /// With 10 servers, the shortened list holds 8 of them plus "More...", so 9 entries; with
        /// exactly 8 servers there is no "More..." entry.
        /// </summary>
        private int _nShowMoreThreshold = 8;
        private string _queryStreamer = "";
        private string _queryTag = "";
        private Mutex MutexLock = new Mutex();
        /// <summary>
        /// UpdateTagsInfo puts these two entries ahead of the real group names, and IsShowItem
        /// matches them by exact text, trailing space included.
        /// </summary>
        const string TAG_ALL_GROUPS = "All Groups ";
        const string TAG_NOT_IN_A_GROUP = "Not in a Group ";

        public ServerDataCollection(ServerDataSource Source)
        {
            m_Source = Source;
            _itemMoreCollection = new SortedCollection<ServerDataItem>();
            _itemCollection = new SortedCollection<ServerDataItem>();
            _filteredItemCollection = new SortedCollection<ServerDataItem>();
            _tags = new List<string>();
        }

        /// <summary>
        /// Title mirrors CollectionName, and assignments to it are dropped.
        /// </summary>
        public override string Title
        {
            get
            {
                return _CollectionName;
            }
            set { }
        }

        /// <summary>
        /// These helpers pass the call on to the source, so every group built on the same source
        /// gets its visuals from it.
        /// </summary>
        public Brush BackgroundOnLine()
        {
			return m_Source.BackgroundOnLine();
        }

        public Brush BackgroundOffLine()
        {
            return m_Source.BackgroundOffLine();
        }

        public ImageSource ImgServerOnLine(bool bIsRelay = true, DEV_TYPE type = DEV_TYPE.DEV_TYPE_WINDOWS, bool bShared = false)
        {
            return m_Source.ImgServerOnLine(bIsRelay, type, bShared);
        }

        public ImageSource ImgServerOffWoL()
        {
            return m_Source.ImgServerOffWoL();
        }

        public ImageSource ImgServerIntelWakeup()
        {
            return m_Source.ImgServerIntelWakeup();
        }

        public ImageSource ImgServerOffLine()
        {
            return m_Source.ImgServerOffLine();
        }

        public string CollectionName
        {
            get { return this._CollectionName; }
            set { this.SetProperty(ref this._CollectionName, value, "CollectionName"); }
        }

        public Visibility Visible
        {
            get { return this._Visible; }
            set { this.SetProperty(ref this._Visible, value, "Visible"); }
        }

        public SortedCollection<ServerDataItem> Items
        {
            get
            {
                // ShowAll chooses between the full list and the separate "More" list. Changing
                // ShowAll rebuilds FilteredItems, which is what bound views show.
                return ShowAll ? _itemCollection : _itemMoreCollection;
            }
        }

        public SortedCollection<ServerDataItem> FilteredItems
        {
            get { return this._filteredItemCollection; }
            set { this.SetProperty(ref this._filteredItemCollection, value, "FilteredItems"); }
        }

        /// <summary>
        /// UpdateTagsInfo replaces this list with a new sorted instance, so code that holds the old
        /// reference keeps the old names until it reads the property again.
        /// </summary>
        public List<string> Tags
        {
            get { return _tags; }
            set { _tags = value; }
        }

        /// <summary>
        /// Every assignment refilters at once through RefreshFilteredData.
        /// </summary>
        public string QueryStreamer
        {
            get { return this._queryStreamer; }
            set 
			{ 
				this.SetProperty(ref this._queryStreamer, value, "QueryStreamer");
				RefreshFilteredData();
			}
        }

        public string QueryTag
        {
            get { return this._queryTag; }
            set 
			{
				this.SetProperty(ref this._queryTag, value, "QueryTag");
				RefreshFilteredData();
			}
        }

        /// <summary>
        /// An empty query matches every item. Otherwise the query must appear, ignoring case, in
        /// the title or, when it is present, in the share owner ID; for example, "lab" matches a
        /// title of "Lab-PC".
        /// </summary>
        private bool IsFoundName(ServerDataItem sdi)
        {
            if (QueryStreamer == "")
            {
                return true;
            }

            if (sdi.Title.IndexOf(QueryStreamer, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }

            if (sdi.ShareOwnerID != null && sdi.ShareOwnerID.IndexOf(QueryStreamer, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }

            return false;
        }

        private bool IsShowItem(ServerDataItem sdi)
        {
            // When the source is not in query mode, every item counts as shown and the name and
            // group filters are ignored. The "More..." entry always shows, so the servers past the
            // first ones can still be reached while filtering.
            if (!m_Source.QueryShow || sdi.Title == ServerDataItemReal.MoreTitle)
            {
                return true;
            }

            if (!IsFoundName(sdi))
            {
                return false;
            }
   
            // With no group selected, or with "All Groups ", any item that passed the name check
            // is shown.
            if (QueryTag == null || QueryTag == "")
            {
                return true;
            }

            if (QueryTag.CompareTo(TAG_ALL_GROUPS) == 0)
            {
                return true;
            }

            // A TagID of 0 marks an item outside every group; otherwise the item needs a positive
            // TagID and a group name equal to the query.
            if (QueryTag.CompareTo(TAG_NOT_IN_A_GROUP) == 0)
            {
                return (sdi.TagID == 0);
            }
            else if (sdi.TagID > 0 && sdi.TagName.CompareTo(QueryTag) == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Rebuilds the group list and the combo box items from tagsInfo and returns the index to
        /// select. For example, names [Work, Home] with queryTag "Home" give [All Groups, Not in a
        /// Group, Home, Work] and return 2.
        /// </summary>
        public int UpdateTagsInfo(string queryTag, string queryStreamer, List<TagInfo> tagsInfo, ItemCollection cbItems)
        {
            int nSelectIdx = -1;

            // An empty queryStreamer keeps the current name filter, and a non-empty one goes
            // through the setter, which refilters.
            if (queryStreamer != "")
            {
                QueryStreamer = queryStreamer;
            }

            // An empty queryTag means the current group selection is kept.
            if (queryTag == "")
            {
                queryTag = _queryTag;
            }

            _tags.Clear();
            cbItems.Clear();

            // With no groups, the group filter is cleared and -1 is returned to mean there is
            // nothing to select; the combo box is left empty.
            if (tagsInfo.Count <= 0)
            {
                _queryTag = "";
                return nSelectIdx;
            }

            for (int i = 0; i <= tagsInfo.Count - 1; ++i)
            {
                _tags.Add(tagsInfo[i].name);
            }
            // The names are sorted first, and then the two fixed entries take positions 0 and 1 so
            // that they stay at the top.
            _tags = _tags.OrderBy(q => q).ToList<string>();
            _tags.Insert(0, TAG_ALL_GROUPS);
            _tags.Insert(1, TAG_NOT_IN_A_GROUP);

            for (var i = 0; i <= _tags.Count - 1; ++i)
            {
                cbItems.Add(_tags[i]);

                // If a name appears twice, the last match wins.
                if (queryTag.CompareTo(_tags[i]) == 0)
                {
                    nSelectIdx = i;
                }
            }

            OnPropertyChanged("Tags");

            // A group that no longer exists falls back to "All Groups " at index 0.
            if (nSelectIdx < 0)
            {
                nSelectIdx = 0;
                _queryTag = TAG_ALL_GROUPS;
            }
            else
            {
                // The field is set directly instead of through QueryTag, so no refilter runs here
                // and only the change notice goes out.
                _queryTag = queryTag;
            }

            OnPropertyChanged("QueryTag");
            return nSelectIdx;
        }

        /// <summary>
        /// In query mode, the filtered list is rebuilt from Items through IsShowItem. Otherwise it
        /// is copied from Items only when the counts differ, which is why callers clear it first to
        /// force a copy. The change notice is raised even when nothing changed.
        /// </summary>
        public void RefreshFilteredData()
        {
            if (MutexLock.WaitOne())
            {
                if (m_Source.QueryShow)
                {
                    FilteredItems.Clear();

                    for (var i = 0; i <= Items.Count - 1; ++i)
                    {
                        if (IsShowItem(Items[i]))
                        {
                            FilteredItems.Add(Items[i]);
                        }
                    }
                }
                else if (FilteredItems.Count != Items.Count)
                {
                    FilteredItems.Clear();

                    for (var i = 0; i <= Items.Count - 1; ++i)
                    {
                        FilteredItems.Add(Items[i]);
                    }
                }

                MutexLock.ReleaseMutex();
            }

            OnPropertyChanged("FilteredItems");
        }

        private bool _bShowAll = false;

        public bool ShowAll
        {
            get
            {
                return _bShowAll;
            }
            set
            {
                if (this._bShowAll != value)
                {
                    this._bShowAll = value;
                    // Clearing first makes the count differ from Items, so the non-query branch of
                    // RefreshFilteredData copies the newly chosen list.
                    FilteredItems.Clear();
                    RefreshFilteredData();
                }
            }
        }

        string _strMoreTitle = string.Empty;

        public string MoreTitle
        {
            get
            {
                return _strMoreTitle;
            }
            set
            {
                _strMoreTitle = value;
            }
        }

        /// <summary>
        /// Builds the placeholder entry with no image and this group as its owner; it lands in the
        /// shortened list wherever CompareTo places it.
        /// </summary>
        private void AddItemMore()
        {
            ServerDataItemReal newMoreItem = new ServerDataItemReal(this);
            newMoreItem.ComputerName = "More...";
            newMoreItem.IP = " ";
            newMoreItem.Image = null;

            _itemMoreCollection.Add(newMoreItem);
        }

        /// <summary>
        /// Rebuilds the "More" list from the full list: its first items up to the threshold, then
        /// the "More..." entry when there are more. While that list is the view (ShowAll false),
        /// the filtered list is rebuilt from it.
        /// </summary>
        private void RefreshItemMore()
        {
            _itemMoreCollection.Clear();
            for (var i = 0; i < _itemCollection.Count && i < _nShowMoreThreshold; ++i)
            {
                _itemMoreCollection.Add(_itemCollection[i]);
            }

            if (_itemCollection.Count > _nShowMoreThreshold)
            {
                AddItemMore();
            }

            // With ShowAll set, the filtered list follows the full list, so rebuilding the
            // shortened list does not touch it.
            if (!ShowAll)
            {
                _filteredItemCollection.Clear();
                RefreshFilteredData();
            }
        }

        public void Add(ServerDataItem item)
        {
            if (MutexLock.WaitOne())
            {
                // The item goes into the full list and the "More" list is rebuilt from it. With
                // ShowAll it enters the filtered list only if it passes the current filters.
                _itemCollection.Add(item);
                RefreshItemMore();

                if (ShowAll && IsShowItem(item))
                {
                    _filteredItemCollection.Add(item);
                }

                MutexLock.ReleaseMutex();
            }
        }

        /// <summary>
        /// Index does not choose the position, because both sorted lists place the item by
        /// CompareTo. The item joins the filtered list whenever IsShowItem passes, whichever list
        /// ShowAll selects.
        /// </summary>
        public void Insert(ServerDataItem item, int Index = 0)
        {
            if (MutexLock.WaitOne())
            {
                _itemCollection.Insert(Index, item);

                if (IsShowItem(item))
                {
                    _filteredItemCollection.Insert(0, item);
                }

                MutexLock.ReleaseMutex();
            }
        }

        /// <summary>
        /// Index refers to the full list. The item is removed from the filtered list by reference,
        /// then from the full list, and the shortened list is rebuilt, which also refilters when
        /// ShowAll is false.
        /// </summary>
        public void Remove(int Index)
        {
            if (MutexLock.WaitOne())
            {
                ServerDataItem item = _itemCollection[Index];

                if (_filteredItemCollection.IndexOf(item) >= 0)
                {
                    _filteredItemCollection.Remove(item);
                }

                _itemCollection.RemoveAt(Index);
                RefreshItemMore();
                MutexLock.ReleaseMutex();
            }
        }

        public ServerDataItem Get(int Index)
        {
            // Reads go through the full list, the one Remove indexes, whatever the ShowAll view.
            // Past the end, the method returns null instead of throwing.
            if (Index >= Count())
            {
                return null;
            }

            // A negative Index gets past the check above and throws from the collection indexer.
            return _itemCollection[Index];
        }

        public int Count()
        {
            // This is the LINQ Count over the full list, whatever ShowAll selects.
            return _itemCollection.Count();
        }

        /// <summary>
        /// Enumerates the list chosen by ShowAll, unlike Get and Count, which use the full list.
        /// </summary>
        public IEnumerator<Object> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        public bool LargeIcon
        {
            // Without a source, reads return false and writes are ignored.
            get 
            {
                if (m_Source == null)
                {
                    return false;
                }

                return m_Source.LargeIcon; 
            }
            set
            {
                if (m_Source != null)
                {
                    m_Source.LargeIcon = value;
                }
            }
        }
    }

    /// <summary>
    /// A value of -1 in either field means unset, and the default constructor gives (-1, -1).
    /// </summary>
    public class ServerItemIndex
    {
        public Int32 Collection;
        public Int32 Item;

        public ServerItemIndex()
        {
            Collection = -1;
            Item = -1;
        }

        public ServerItemIndex(int nCollection, int nItem)
        {
            Collection = nCollection;
            Item = nItem;
        }

        /// <summary>
        /// Only -1 counts as unset; for example, (2, 5) is valid and (2, -1) is not.
        /// </summary>
        public bool IsValid()
        {
            return (-1 != Collection) && (-1 != Item);
        }

        /// <summary>
        /// Lets an index be used directly as a condition, as in if (idx); converting a null
        /// reference throws because IsValid is called on it.
        /// </summary>
        public static implicit operator bool(ServerItemIndex i)
        {
            return i.IsValid();
        }
    }
}
