/*
 * Turns pointer positions on the local view into remote-desktop pixel coordinates and sends them
 * through the connection manager held by RemoteStreamerInfo. The constructor reads the remote
 * video size once and derives a single scale factor. Every positional SendMsg overload converts
 * through that factor, packs Y into the high and X into the low 16 bits of lparam, and ends in the
 * ControlMsg overload.
 */
using System;
using Windows.Foundation;
using Windows.UI.Xaml;

namespace IrisClientMetro
{
    public class CtrlMsgSender
    {
        private RemoteStreamerInfo remoteStreamerInfo;
        private Size sizeView;
        private Size sizeRemoteDesktop;
        /// <summary>
        /// Remote pixels per local screen pixel. It is the larger of the width and height ratios,
        /// so the whole remote desktop fits the screen.
        /// </summary>
        private double m_fScaleS2C;
        private Thickness m_contentMargin;
        private UIElement m_uiElement;

        public CtrlMsgSender( RemoteStreamerInfo info )
        {
            remoteStreamerInfo = info;
            InitCoordinates();
        }

        /// <summary>
        /// Example: a remote 1366x1536 desktop on a 1366x768 screen gives ratios 1 and 2. The scale
        /// is 2, the view is 683x768, and the side margins are 341.5 each with 0 top and bottom.
        /// </summary>
        private void InitCoordinates()
        {
            sizeRemoteDesktop.Width = remoteStreamerInfo.connectMgr.VideoWidth;
            sizeRemoteDesktop.Height = remoteStreamerInfo.connectMgr.VideoHeight;

            double fScaleW = sizeRemoteDesktop.Width / App.ScreenResX;
            double fScaleH = sizeRemoteDesktop.Height / App.ScreenResY;

            if( fScaleW >= fScaleH )
            {
                m_fScaleS2C = fScaleW;   // client -> server
                sizeView.Width = App.ScreenResX;
                sizeView.Height = sizeRemoteDesktop.Height / m_fScaleS2C;

            }
            else
            {
                m_fScaleS2C = fScaleH;
                sizeView.Width = sizeRemoteDesktop.Width / m_fScaleS2C;
                sizeView.Height = App.ScreenResY;
            }

            double fMarginx = (App.ScreenResX - sizeView.Width) / 2;
            double fMarginy = (App.ScreenResY - sizeView.Height) / 2;
            m_contentMargin = new Thickness( fMarginx, fMarginy, fMarginx, fMarginy );
        }

        /// <summary>
        /// Values under 1 are raised to 1 without scaling. Larger ones are multiplied by the scale
        /// and capped at the remote size, so 480 at scale 2 becomes 960.
        /// </summary>
        private Point ConvertToDesktopCoor( Point posInView )
        {
            Point posInDesktop = posInView;
            if( posInDesktop.X < 1 )  // Won't be zero, otherwise can't get the pointer data
            {
                posInDesktop.X = 1;
            }
            else
            {
                posInDesktop.X = posInDesktop.X * m_fScaleS2C;
                if( posInDesktop.X >= sizeRemoteDesktop.Width )
                {
                    posInDesktop.X = sizeRemoteDesktop.Width;
                }
            }
            if( posInDesktop.Y < 1 )
            {
                posInDesktop.Y = 1;
            }
            else
            {
                posInDesktop.Y = posInDesktop.Y * m_fScaleS2C;
                if( posInDesktop.Y >= sizeRemoteDesktop.Height )
                {
                    posInDesktop.Y = sizeRemoteDesktop.Height;
                }
            }

            return posInDesktop;
        }

        /// <summary>
        /// Only the target changes. InitCoordinates is not rerun, so the scale from the
        /// constructor's info stays in use.
        /// </summary>
        public void SetSocketManager( RemoteStreamerInfo info )
        {
            remoteStreamerInfo = info;
        }

        public void SetTouchElement( UIElement element )
        {
            m_uiElement = element;
        }

        public void SendMsg( ControlMsg msg )
        {
            // The port passes through an unsigned conversion first, so a negative value throws
            // instead of being sent.
            remoteStreamerInfo.connectMgr.SendControlMsg( msg, remoteStreamerInfo.serverIP,
                Convert.ToInt32(Convert.ToUInt32(remoteStreamerInfo.serverPort)),
                null, remoteStreamerInfo.streamerKey );
        }

        public void SendMsg( uint type, uint wparam, uint lparam )
        {
            ControlMsg msg = new ControlMsg();
            msg.type = type;
            msg.wparam = wparam;
            msg.lparam = lparam;

            SendMsg( msg );
        }

        public void SendMsg( uint type, Point posInView, uint nPointerIndex = 0 )
        {
            Point posInDesktop = ConvertToDesktopCoor( posInView );

            uint wparam = nPointerIndex;

            // Points beyond 4096 on either axis are dropped without sending anything.
            if( posInDesktop.Y <= 4096 && posInDesktop.X <= 4096 )
            {
                if( posInDesktop.Y < 0 )
                {
                    posInDesktop.Y = 0;
                }
                if( posInDesktop.X < 0 )
                {
                    posInDesktop.X = 0;
                }

                // Convert.ToUInt32 rounds each coordinate to the nearest integer, so (640, 300)
                // packs to 0x012C0280.
                uint lparam = (Convert.ToUInt32( posInDesktop.Y ) << 16) | (Convert.ToUInt32( posInDesktop.X ) & 0xffff);

                SendMsg( type, wparam, lparam );
            }
        }

        public void SendMouseWheelMsg( Point posInView, Point ptDelta )
        {
            Point posInDesktop = ConvertToDesktopCoor( posInView );

            // Unlike the pointer overload, no 4096 limit is applied here.
            uint lparam = (Convert.ToUInt32( posInDesktop.Y ) << 16) | (Convert.ToUInt32( posInDesktop.X ) & 0xffff);

            int x = Convert.ToInt32( ptDelta.X );
            int y = Convert.ToInt32( -ptDelta.Y );

            // Y is negated and sent in the high 16 bits, with X in the low 16, each as 16-bit
            // two's complement. A delta of (0, 120) gives 0xFF880000.
            uint wparam = (UInt32)((y << 16) & 0xffff0000) | (UInt32)((x) & 0xffff);

            SendMsg( 11, wparam, lparam );
        }
    }
}
