/*
 * Exercises ServerDataSource through the group a new source starts with, ItemGroups[0]: names stay
 * sorted in Items and FilteredItems, ShowQuery with QueryStreamer and QueryTag narrows
 * FilteredItems, and lookups by UUID, address or position give ServerItemIndex values that
 * GetServer and RemoveServer accept. The nested Server supplies fixed property values, SourceWith
 * fills a source from names, and Names lists titles for comparison.
 */
using System.Linq;
using IrisClientMetro.ServerData;
using Xunit;

namespace IrisClientMetro.Tests
{
    public class ServerListTests
    {
        // A server entry made without the WinRT images and brushes the list's own items load.
        class Server : ServerDataItem
        {
            string _name, _ip, _uuid, _tagName;
            int _tagID;

            public Server(ServerDataCollection group, string name, string ip = "", string uuid = "", int tagID = 0, string tagName = "")
                : base(group)
            {
                _name = name; _ip = ip; _uuid = uuid; _tagID = tagID; _tagName = tagName;
            }

            /// <summary>
            /// Setters drop any value, so each entry keeps what the constructor gave; as the
            /// asserts show, Title comes out equal to this name.
            /// </summary>
            public override string ComputerName { get { return _name; } set { } }
            public override string IP { get { return _ip; } set { } }
            public override string UUID { get { return _uuid; } set { } }
            public override int TagID { get { return _tagID; } set { } }
            public override string TagName { get { return _tagName; } set { } }
        }

        static ServerDataSource SourceWith(params string[] names)
        {
            ServerDataSource source = new ServerDataSource();
            foreach (string name in names)
            {
                source.ItemGroups[0].Add(new Server(source.ItemGroups[0], name));
            }
            return source;
        }

        static string[] Names(System.Collections.Generic.IEnumerable<ServerDataItem> items)
        {
            return items.Select(i => i.Title).ToArray();
        }

        [Fact]
        public void ServersAreSortedByNameIgnoringCaseAndTiesKeepArrivalOrder()
        {
            ServerDataSource source = SourceWith("beta", "Alpha", "gamma", "ALPHA");

            // Sorting ignores case and is stable: "Alpha" and "ALPHA" compare equal, so the
            // earlier arrival stays first.
            Assert.Equal(new[] { "Alpha", "ALPHA", "beta", "gamma" }, Names(source.ItemGroups[0].Items));
            Assert.Equal(new[] { "Alpha", "ALPHA", "beta", "gamma" }, Names(source.ItemGroups[0].FilteredItems));
            // Collection 0, item 2 counts positions in sorted order, so it is "beta", the third
            // name, not "gamma", the third one added.
            Assert.Equal("beta", source.GetServer(new ServerItemIndex(0, 2)).Title);
        }

        [Theory]
        [InlineData("alp", "", new[] { "Alpha", "alpine" })]
        [InlineData("", "Work", new[] { "Alpha", "alpine" })]
        [InlineData("", "Not in a Group ", new[] { "Beta" })]
        [InlineData("", "All Groups ", new[] { "Alpha", "alpine", "Beta", "Omega" })]
        [InlineData("A", "Home", new[] { "Omega" })]
        [InlineData("zzz", "", new string[0])]
        public void QueryFiltersByNameAndGroup(string queryStreamer, string queryTag, string[] expected)
        {
            ServerDataSource source = new ServerDataSource();
            ServerDataCollection group = source.ItemGroups[0];
            group.Add(new Server(group, "Omega", tagID: 2, tagName: "Home"));
            group.Add(new Server(group, "Alpha", tagID: 1, tagName: "Work"));
            group.Add(new Server(group, "Beta"));
            group.Add(new Server(group, "alpine", tagID: 1, tagName: "Work"));

            Assert.True(source.ShowQuery(true));
            // ShowQuery reports whether query mode changed; asking again for the mode already on
            // gives false.
            Assert.False(source.ShowQuery(true));
            source.QueryStreamer = queryStreamer;
            // Name matching is a case-insensitive substring test: "A" finds "Omega" within tag
            // "Home". An empty tag filters nothing, "Not in a Group " (trailing space included)
            // keeps untagged servers, and "All Groups " keeps every server.
            source.QueryTag = queryTag;
            Assert.Equal(expected, Names(group.FilteredItems));

            // Out of query mode every server shows again.
            Assert.True(source.ShowQuery(false));
            Assert.Equal(4, group.FilteredItems.Count);
        }

        [Fact]
        public void IndexesFindServersByUuidOrAddressAcrossGroups()
        {
            ServerDataSource source = new ServerDataSource();
            ServerDataCollection group = source.ItemGroups[0];
            group.Add(new Server(group, "b", "addr-1", "uuid-b"));
            group.Add(new Server(group, "a", "addr-2", "uuid-a"));
            group.Add(new Server(group, "c", "addr-1", "uuid-c"));

            ServerItemIndex byUuid = source.GetIndex("uuid-b");
            // "uuid-b" belongs to "b", which sits at item 1 once "a" is sorted ahead of it.
            Assert.Equal(new[] { 0, 1 }, new[] { byUuid.Collection, byUuid.Item });
            Assert.Equal("a", source.GetServer(source.GetIndex("addr-2")).Title);
            // A ServerItemIndex converts to false when nothing was found, an empty key included.
            Assert.False(source.GetIndex("missing"));
            Assert.False(source.GetIndex(""));
            // GetIndex with an int takes a sorted position: 2 is "c", and 3 is past the three
            // entries.
            Assert.Equal("c", source.GetServer(source.GetIndex(2)).Title);
            Assert.False(source.GetIndex(3));
            // A default index finds no server and gives null.
            Assert.Null(source.GetServer(new ServerItemIndex()));

            // Last position first, so removing in this order removes every match.
            ServerItemIndex[] all = source.GetAllIndex("addr-1");
            // Removing item 1 first would move "c" from 2 to 1, leaving the stored index 2 past
            // the end.
            Assert.Equal(new[] { 2, 1 }, all.Select(i => i.Item).ToArray());
            foreach (ServerItemIndex index in all)
            {
                source.RemoveServer(index);
            }
            Assert.Equal(new[] { "a" }, Names(group.Items));
            Assert.Equal(1, source.GetServerCount(0));
            // A group number with no group counts 0.
            Assert.Equal(0, source.GetServerCount(5));

            source.RemoveAllServer();
            Assert.Equal(0, source.GetServerCount(0));
            // RemoveAllServer empties FilteredItems as well as Items.
            Assert.Empty(group.FilteredItems);
        }
    }
}
