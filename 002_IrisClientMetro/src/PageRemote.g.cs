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
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid LayoutRoot;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid gridRender;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid gridTouch;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Shapes.Rectangle TouchRect;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.MediaElement meVideo;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.MediaElement meAudio;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock InfoText;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock TextBlockServerName;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button ButtonFakeFocus;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid Grid_TrackpadCursor;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Image TrackPadCursor;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button TrackPadLeftButtom;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Button TrackPadRightButtom;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid ArrowKey;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Slider ScrollBar;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid ShowKbSet;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid PanelTextBuffer;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Primitives.Popup PopupTextBuffer;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.NoSoundTextBox InputTB;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.NoSoundTextBox TextBoxBuffer;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid GridFTUE;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid GridFTUE1;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.StackPanel PanelFTUE;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.StackPanel RemoteErrorScroll;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock ScrollHelp;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock TapStart;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Pivot MainPivot;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private new global::Windows.UI.Xaml.Controls.Grid ManipulationDelta;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid GridFTWB;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.Common.SlideScrollViewer ssvFTWB;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid GridWBSessionHint;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock txtWBSessionHint;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Media.Animation.Storyboard sbWBSessionHint;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid GridAnnotationStatusIcon;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Image btnAnnoStatus;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid GridPageButtons;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid GridFlipchartSwitch;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Grid GridWBPreview;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Media.Animation.Storyboard sbWBPreviewFadeout;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.Image imgPreview;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Shapes.Ellipse dotPreview;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Shapes.Ellipse ellipsePreview;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Shapes.Rectangle rctPreview;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Shapes.Line linePreview;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Shapes.Polygon arrowPreview;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.TextBlock txtPreview;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.CommandBar m_AppBar;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::Windows.UI.Xaml.Controls.AppBar m_AppBarTop;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        private global::IrisClientMetro.AppBarRemoteTop m_AppBarRemoteTop;

        /// <summary>
        /// Set once content is loaded so InitializeComponent never loads the XAML or looks up the
        /// named fields a second time.
        /// </summary>
        private bool _contentLoaded;

        /// <summary>
        /// InitializeComponent()
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks"," 4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///src/PageRemote.xaml"), global::Windows.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);

            LayoutRoot = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("LayoutRoot");
            gridRender = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("gridRender");
            gridTouch = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("gridTouch");
            TouchRect = (global::Windows.UI.Xaml.Shapes.Rectangle)this.FindName("TouchRect");
            meVideo = (global::Windows.UI.Xaml.Controls.MediaElement)this.FindName("meVideo");
            meAudio = (global::Windows.UI.Xaml.Controls.MediaElement)this.FindName("meAudio");
            InfoText = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("InfoText");
            TextBlockServerName = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("TextBlockServerName");
            ButtonFakeFocus = (global::Windows.UI.Xaml.Controls.Button)this.FindName("ButtonFakeFocus");
            Grid_TrackpadCursor = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("Grid_TrackpadCursor");
            TrackPadCursor = (global::Windows.UI.Xaml.Controls.Image)this.FindName("TrackPadCursor");
            TrackPadLeftButtom = (global::Windows.UI.Xaml.Controls.Button)this.FindName("TrackPadLeftButtom");
            TrackPadRightButtom = (global::Windows.UI.Xaml.Controls.Button)this.FindName("TrackPadRightButtom");
            ArrowKey = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("ArrowKey");
            ScrollBar = (global::Windows.UI.Xaml.Controls.Slider)this.FindName("ScrollBar");
            ShowKbSet = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("ShowKbSet");
            PanelTextBuffer = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("PanelTextBuffer");
            PopupTextBuffer = (global::Windows.UI.Xaml.Controls.Primitives.Popup)this.FindName("PopupTextBuffer");
            InputTB = (global::IrisClientMetro.NoSoundTextBox)this.FindName("InputTB");
            TextBoxBuffer = (global::IrisClientMetro.NoSoundTextBox)this.FindName("TextBoxBuffer");
            GridFTUE = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("GridFTUE");
            GridFTUE1 = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("GridFTUE1");
            PanelFTUE = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("PanelFTUE");
            RemoteErrorScroll = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("RemoteErrorScroll");
            ScrollHelp = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("ScrollHelp");
            TapStart = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("TapStart");
            MainPivot = (global::Windows.UI.Xaml.Controls.Pivot)this.FindName("MainPivot");
            ManipulationDelta = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("ManipulationDelta");
            GridFTWB = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("GridFTWB");
            ssvFTWB = (global::IrisClientMetro.Common.SlideScrollViewer)this.FindName("ssvFTWB");
            GridWBSessionHint = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("GridWBSessionHint");
            txtWBSessionHint = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("txtWBSessionHint");
            sbWBSessionHint = (global::Windows.UI.Xaml.Media.Animation.Storyboard)this.FindName("sbWBSessionHint");
            GridAnnotationStatusIcon = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("GridAnnotationStatusIcon");
            btnAnnoStatus = (global::Windows.UI.Xaml.Controls.Image)this.FindName("btnAnnoStatus");
            GridPageButtons = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("GridPageButtons");
            GridFlipchartSwitch = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("GridFlipchartSwitch");
            GridWBPreview = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("GridWBPreview");
            sbWBPreviewFadeout = (global::Windows.UI.Xaml.Media.Animation.Storyboard)this.FindName("sbWBPreviewFadeout");
            imgPreview = (global::Windows.UI.Xaml.Controls.Image)this.FindName("imgPreview");
            dotPreview = (global::Windows.UI.Xaml.Shapes.Ellipse)this.FindName("dotPreview");
            ellipsePreview = (global::Windows.UI.Xaml.Shapes.Ellipse)this.FindName("ellipsePreview");
            rctPreview = (global::Windows.UI.Xaml.Shapes.Rectangle)this.FindName("rctPreview");
            linePreview = (global::Windows.UI.Xaml.Shapes.Line)this.FindName("linePreview");
            arrowPreview = (global::Windows.UI.Xaml.Shapes.Polygon)this.FindName("arrowPreview");
            txtPreview = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("txtPreview");
            m_AppBar = (global::Windows.UI.Xaml.Controls.CommandBar)this.FindName("m_AppBar");
            m_AppBarTop = (global::Windows.UI.Xaml.Controls.AppBar)this.FindName("m_AppBarTop");
            m_AppBarRemoteTop = (global::IrisClientMetro.AppBarRemoteTop)this.FindName("m_AppBarRemoteTop");
        }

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
