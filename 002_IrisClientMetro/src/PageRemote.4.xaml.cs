using Windows.Networking.Connectivity;
using Windows.ApplicationModel.Core;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using Windows.UI.Popups;
using Windows.UI.ViewManagement;
using Windows.UI.Input;
using IrisClientMetro.Common;

namespace IrisClientMetro
{
    public sealed partial class PageRemote : LayoutAwarePage, IComponentConnector
    {
        /// <summary>
        /// Called by the XAML loader once per element that declares an event handler in the page
        /// markup. The connectionId values are the numbers the markup compiler gave those elements,
        /// so the cases must stay in step with the markup.
        /// </summary>
        public void Connect(int connectionId, object target)
        {
            // Ids with no case fall through with nothing attached, yet _contentLoaded is still set
            // below.
            switch (connectionId)
            {
                // The touch area needs both focus and pointer-enter handlers, so it can react
                // whether it gains input by focus or by the pointer.
                case 1:
                    ((UIElement)target).GotFocus += OngridTouchGotFocus;
                    ((UIElement)target).PointerEntered += OngridTouchPointerEntered;
                    break;
                case 2:
                    ((UIElement)target).PointerPressed += GridFTUE_PointerPressed;
                    break;
                case 3:
                    ((UIElement)target).PointerPressed += OnbtnAnnoStatusPointerPressed;
                    ((UIElement)target).PointerMoved += OnbtnAnnoStatusPointerMoved;
                    ((UIElement)target).PointerReleased += OnbtnAnnoStatusPointerReleased;
                    break;
                case 4:
                    ((ButtonBase)target).Click += OnbtnPageUpClick;
                    break;
                case 5:
                    ((ButtonBase)target).Click += OnbtnPageDownClick;
                    break;
                case 6:
                    ((ButtonBase)target).Click += OnbtnFlipchartSwitchClick;
                    break;
                // These four effect buttons share one Click handler, so BtnFx_Click must tell them
                // apart from the sender.
                case 7:
                case 8:
                case 9:
                case 10:
                    ((ButtonBase)target).Click += BtnFx_Click;
                    break;
                case 11:
                    ((UIElement)target).PointerCaptureLost += ScrollBar_PointerCaptureLost;
                    ((UIElement)target).PointerExited += ScrollBar_PointerExited;
                    break;
                case 12:
                    ((UIElement)target).DoubleTapped += TrackPadLeftButtom_DoubleTapped;
                    ((UIElement)target).PointerEntered += TrackpadLeftButton_pointerEntered;
                    ((UIElement)target).PointerExited += TrackpadLeftButton_pointerExiteded;
                    break;
                case 13:
                    ((ButtonBase)target).Click += TrackPadRightButtom_Click;
                    break;
                case 14:
                    ((ButtonBase)target).Click += BtnSendText_Click;
                    break;
                case 15:
                    ((ButtonBase)target).Click += BtnCloseFTUE_Click;
                    break;
                case 16:
                    ((UIElement)target).PointerEntered += OnTouchRectPointerEntered;
                    break;
                case 17:
                    ((AppBar)target).Opened += AppBar_Opened;
                    ((AppBar)target).Closed += AppBar_Closed;
                    break;
                case 18:
                    ((ButtonBase)target).Click += BtnDisconnect_Click;
                    break;
                case 19:
                case 20:
                case 21:
                case 22:
                case 23:
                    ((ButtonBase)target).Click += BtnWin8Button_Click;
                    break;
                case 24:
                    ((ButtonBase)target).Click += BtnSharpSmooth_Click;
                    break;
                case 25:
                    ((ButtonBase)target).Click += BtnArrowKeys_Click;
                    break;
                case 26:
                    ((ButtonBase)target).Click += BtnSwitchDisplay_Click;
                    break;
                case 27:
                    ((ButtonBase)target).Click += BtnCtrlAltDel_Click;
                    break;
                case 28:
                    ((ButtonBase)target).Click += BtnScrollbar_Click;
                    break;
                case 29:
                    ((ButtonBase)target).Click += BtnTrackPad_Click;
                    break;
                case 30:
                case 31:
                case 32:
                case 33:
                case 34:
                    ((MenuFlyoutItem)target).Click += MenuFlyoutItemWin8_Click;
                    break;
                case 35:
                    ((AppBar)target).Opened += AppBar_Opened;
                    ((AppBar)target).Closed += AppBar_Closed;
                    ((UIElement)target).LostFocus += Onm_AppBarTopLostFocus;
                    ((UIElement)target).PointerEntered += OnAppBarTopPointerEntered;
                    ((UIElement)target).PointerExited += OnAppBarTopPointerExited;
                    break;
            }
            _contentLoaded = true;
        }
    }
}
