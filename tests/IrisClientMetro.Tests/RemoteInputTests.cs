using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using IrisClientMetro;
using Windows.Foundation;
using Xunit;

namespace IrisClientMetro.Tests
{
    public class RemoteInputTests
    {
        public RemoteInputTests()
        {
            if (App.logManager == null)
                App.logManager = new LogManager();
        }

        // The accumulated zoom stays above 0.5 and at most 2.
        [Theory]
        [InlineData(1.0, 2.0, true)]
        [InlineData(1.0, 2.1, false)]
        [InlineData(1.0, 0.5, false)]
        [InlineData(1.5, 0.4, true)]
        [InlineData(1.5, 1.5, false)]
        public void ZoomLimits(double fScale, double fDelta, bool bValid)
        {
            var transformer = new Transformer(null, null) { TotalScale = fScale };

            Assert.Equal(bValid, transformer.IsScaleValid(fDelta));
        }

        // On a 1920x1080 screen the cursor moves over the letterboxed content, not the margins.
        [Theory]
        [InlineData(3840, 1080, 0, 270, 1920, 540)]
        [InlineData(1920, 2160, 480, 0, 960, 1080)]
        [InlineData(3840, 2160, 0, 0, 1920, 1080)]
        public void CursorRegion_IsTheContentRectangle(double fVideoW, double fVideoH, double x, double y, double w, double h)
        {
            SetScreen(1920, 1080);
            var transformer = new Transformer(null, null);

            transformer.InitContentMargin(fVideoW, fVideoH);

            Assert.Equal(new Rect(x, y, w, h), transformer.CursorRegion);
        }

        // Points are scaled to the remote desktop (here 2x) and packed Y << 16 | X; a point past
        // 4096 after scaling is not sent.
        [Theory]
        [InlineData(3840, 2160, 100.4, 50, 0x006400C9u)]
        [InlineData(3840, 2160, 0.5, 0, 0x00010001u)]
        [InlineData(3840, 2160, 1919, 1079, 0x086E0EFEu)]
        [InlineData(5120, 2880, 1900, 10, null)]
        public void CtrlMsgSender_ScalesAndPacksThePoint(double fVideoW, double fVideoH, double x, double y, uint? lparam)
        {
            SetScreen(1920, 1080);
            var sender = new CtrlMsgSender(Remote(fVideoW, fVideoH));

            sender.SendMsg(IRISPointerConstants.MSG_LB_DOWN, new Point(x, y), 3);

            if (lparam == null)
            {
                Assert.Empty(Sent);
                return;
            }
            ControlMsg msg = Assert.Single(Sent);
            Assert.Equal(IRISPointerConstants.MSG_LB_DOWN, msg.type);
            Assert.Equal(3u, msg.wparam);
            Assert.Equal(lparam.Value, msg.lparam);
        }

        [Fact]
        public void CtrlMsgSender_PacksTheWheelDeltas()
        {
            SetScreen(1920, 1080);
            var sender = new CtrlMsgSender(Remote(3840, 2160));

            sender.SendMouseWheelMsg(new Point(10, 20), new Point(-1, 120));

            ControlMsg msg = Assert.Single(Sent);
            Assert.Equal(IRISControl.CONTROL_MSG_WHEELMOVE, msg.type);
            Assert.Equal(0xFF88FFFFu, msg.wparam);
            Assert.Equal(0x00280014u, msg.lparam);
        }

        static List<ControlMsg> Sent;

        static RemoteStreamerInfo Remote(double fVideoW, double fVideoH)
        {
            Sent = new List<ControlMsg>();
            // The manager's constructor needs the network; the sender only reads its video size.
            var manager = (RecordingManager)RuntimeHelpers.GetUninitializedObject(typeof(RecordingManager));
            manager.SetVideoSize((uint)fVideoW, (uint)fVideoH);
            return new RemoteStreamerInfo(manager, "127.0.0.1", "0", DEV_TYPE.DEV_TYPE_WINDOWS);
        }

        class RecordingManager : ST2ConnectManager
        {
            public void SetVideoSize(uint nWidth, uint nHeight)
            {
                videoWidth = nWidth;
                videoHeight = nHeight;
            }

            public override void SendControlMsg(ControlMsg msg, string strAddress, int nPort = 0, CommunicatingCompletedHandler handler = null, object objParam = null)
            {
                Sent.Add(msg);
            }
        }

        static void SetScreen(uint nWidth, uint nHeight)
        {
            typeof(App).GetField("m_ScreenResX", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, nWidth);
            typeof(App).GetField("m_ScreenResY", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, nHeight);
        }
    }
}
