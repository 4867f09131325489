/*
 * Feeds DrawInfo.commandHandler CommandMsg replies built by Reply and then checks the state
 * DrawInfo exposes afterward. The wparam picks the reply kind, going by the body each test
 * attaches: 0x8001 draw type, 0x8000 mode, 0x11 undo and redo counts, 0x8010 page flip. The lparam
 * picks a case within that kind. The pen size test writes the static App.m_ReqVideoWidth, which
 * any other reader of that field sees.
 */
using System.IO;
using IrisClientMetro.Annotation;
using Xunit;

namespace IrisClientMetro.Tests
{
    // DrawInfo sends through a registered connect manager, which can't be made here (its statics
    // and NetworkBroker are WinRT classes), so the tests go through the replies commandHandler
    // applies and the pen size range that the preview takes from the requested video width.
    public class DrawInfoTests
    {
        /// <summary>
        /// The body's bytes, as its Read produces them, are copied into msg.res; a null body leaves
        /// res as a new CommandMsg holds it, which is how the page flip test sends its reply.
        /// </summary>
        static CommandMsg Reply(uint wparam, uint lparam, Stream body = null)
        {
            CommandMsg msg = new CommandMsg();
            msg.pluginId = 0x10;
            msg.msgType = 1;
            msg.wparam = wparam;
            msg.lparam = lparam;
            if (body != null)
            {
                body.Read(msg.res, 0, msg.res.Length);
            }
            return msg;
        }

        /// <summary>
        /// lparam 1 with Ext[0] set gives HIGHLIGHTER and 7 gives LINE, while lparam 1 with Ext[0]
        /// at 0 leaves PENCIL, the tool a new DrawInfo reports, so the tool changes only when the
        /// reply accepts it.
        /// </summary>
        [Theory]
        [InlineData(1u, 1, ToolType.HIGHLIGHTER)]
        [InlineData(7u, 1, ToolType.LINE)]
        [InlineData(1u, 0, ToolType.PENCIL)]
        public void DrawTypeReplySetsTheToolOnlyWhenAccepted(uint lparam, byte accepted, ToolType expected)
        {
            DrawInfo info = new DrawInfo();
            ST_RESANN2_DRAWTYPE body = new ST_RESANN2_DRAWTYPE();
            body.Ext[0] = accepted;

            info.commandHandler(Reply(0x8001, lparam, body));

            Assert.Equal(expected, info.CurrentTool);
        }

        static ST_RESANN2_MODE Mode(byte state, byte subMode, byte toolBar)
        {
            ST_RESANN2_MODE body = new ST_RESANN2_MODE();
            body.State = state;
            body.SubMode = subMode;
            body.ToolBar = toolBar;
            return body;
        }

        /// <summary>
        /// lparam 1 with SubMode 0 or 1 gives the flip chart or its list view, lparam 2 with
        /// SubMode 1 the gallery modify mode, and ToolBar 3 maps to GALLERYOTHERUSERS in every row.
        /// </summary>
        [Theory]
        [InlineData(1u, 0, ViewMode.FLIPCHART)]
        [InlineData(1u, 1, ViewMode.FLIPCHART_LISTVIEW)]
        [InlineData(2u, 1, ViewMode.GALLERY_MODIFY)]
        public void ModeReplySetsModeAndToolbarAndLeavingTheMessageBoxRestoresIt(uint lparam, byte subMode, ViewMode expected)
        {
            DrawInfo info = new DrawInfo();

            info.commandHandler(Reply(0x8000, lparam, Mode(1, subMode, 3)));
            Assert.Equal(expected, info.Mode);
            Assert.Equal(ToolbarType.GALLERYOTHERUSERS, info.Toolbar);

            // Mode lparam 5 sent with State 1 and then State 0 enters and leaves another mode;
            // Mode must afterward equal the one set before, so DrawInfo keeps the prior mode
            // across it.
            info.commandHandler(Reply(0x8000, 5, Mode(1, 0, 1)));
            info.commandHandler(Reply(0x8000, 5, Mode(0, 0, 1)));
            Assert.Equal(expected, info.Mode);
        }

        [Fact]
        public void LeavingSpotlightRestoresTheToolBeforeIt()
        {
            DrawInfo info = new DrawInfo();
            ST_RESANN2_DRAWTYPE highlighter = new ST_RESANN2_DRAWTYPE();
            highlighter.Ext[0] = 1;
            info.commandHandler(Reply(0x8001, 1, highlighter));

            // lparam 3 with State 1 switches the tool to SPOTLIGHT; the State 0 reply that follows
            // must bring back the highlighter chosen first, not the default pencil.
            info.commandHandler(Reply(0x8000, 3, Mode(1, 0, 1)));
            Assert.Equal(ToolType.SPOTLIGHT, info.CurrentTool);

            info.commandHandler(Reply(0x8000, 3, Mode(0, 0, 1)));
            Assert.Equal(ToolType.HIGHLIGHTER, info.CurrentTool);
        }

        /// <summary>
        /// The body always holds 3 undo and 4 redo; lparam 1 applies only the undo count, 2 only
        /// the redo count and 0 both, and the counter left out stays at 0.
        /// </summary>
        [Theory]
        [InlineData(1u, 3u, 0u)]
        [InlineData(2u, 0u, 4u)]
        [InlineData(0u, 3u, 4u)]
        public void UndoRedoReplySetsTheCountersItCarries(uint lparam, uint undo, uint redo)
        {
            DrawInfo info = new DrawInfo();
            ST_RESANN2_UNDOREDOREMAIN body = new ST_RESANN2_UNDOREDOREMAIN();
            body.UndoRemain = 3;
            body.RedoRemain = 4;

            info.commandHandler(Reply(0x11, lparam, body));

            Assert.Equal(undo, info.UndoRemain);
            Assert.Equal(redo, info.RedoRemain);
        }

        /// <summary>
        /// The page reply carries no body; lparam 2 reports -1 through OnPageFlipped and 3 reports
        /// +1.
        /// </summary>
        [Theory]
        [InlineData(2u, -1)]
        [InlineData(3u, 1)]
        public void PageReplyFlipsOnePage(uint lparam, int step)
        {
            DrawInfo info = new DrawInfo();
            int flipped = 0;
            info.OnPageFlipped = n => flipped = n;

            info.commandHandler(Reply(0x8010, lparam));

            Assert.Equal(step, flipped);
        }

        /// <summary>
        /// A requested width of 1280 gives a range of 7 to 45 and 2560 gives 14 to 85;
        /// m_ReqVideoWidth is static, so each row sets it right before the call.
        /// </summary>
        [Theory]
        [InlineData(1280u, 7, 45)]
        [InlineData(2560u, 14, 85)]
        public void PenSizeRangeFollowsTheVideoWidth(uint width, double min, double max)
        {
            double fMin = 0, fMax = 0;
            App.m_ReqVideoWidth = width;

            DrawInfo.getPenSizeRange(ref fMin, ref fMax);

            Assert.Equal(min, fMin);
            Assert.Equal(max, fMax);
        }
    }
}
