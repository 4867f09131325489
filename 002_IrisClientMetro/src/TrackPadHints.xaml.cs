/*
 * Provides a full-window trackpad hints overlay that is hosted in a popup and sized from the
 * current window bounds. The constructor builds a three-row grid with a fixed 567-pixel middle row
 * and positions the two trackpad buttons proportionally. It also subscribes to window size
 * changes, which redo the sizing and margins. Closing the overlay and the "show every time"
 * checkbox both go through the page in the root frame, which must be a PageRemote.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.Foundation;
using Windows.UI.Xaml.Input;
using Windows.UI.Core;

namespace IrisClientMetro
{
    public sealed partial class TrackPadHints : UserControl
    {
        public TrackPadHints()
        {
            this.InitializeComponent();

            // Bounds are truncated to whole pixels, so all later layout uses integer sizes.
            uint Current_Width = (uint)Window.Current.Bounds.Width;
            uint Current_Height = (uint)Window.Current.Bounds.Height;

            // Gird Main

            GridTrackPadHintsMain.Width = gridMain.Width = Current_Width;
            GridTrackPadHintsMain.Height = gridMain.Height = Current_Height;

            Thickness ThicknessMargin = new Thickness();

            ThicknessMargin.Top = 0;
            ThicknessMargin.Bottom = 0;
            // A 1024-wide window uses a left offset of 1024 × 0.210 = 215.04. Any other width uses
            // 0.281, so a 1366-wide window gives 383.846.
            if (Current_Width == 1024) ThicknessMargin.Left = Current_Width * 0.210;
            else ThicknessMargin.Left = Current_Width * 0.281;
            ThicknessMargin.Right = 0;

            TrackPadLeftButtom.Margin = ThicknessMargin;
            gridTrackpadHint.Margin = ThicknessMargin;

            // The right button reuses the same margin, shifted past the left button's width plus a
            // 2-pixel gap.
            ThicknessMargin.Left = ThicknessMargin.Left + TrackPadLeftButtom.Width + 2.0;
            TrackPadRightButtom.Margin = ThicknessMargin;

            gridMain.RowDefinitions.Clear();
            RowDefinition r1 = new RowDefinition();
            // The top and bottom rows split the leftover height equally in unsigned integer
            // arithmetic. For a height of 768 this is (768 − 567) / 2 = 100, and the odd pixel is
            // dropped.
            GridLength r1_Height = new GridLength((Current_Height - 567) / 2);
            r1.Height = r1_Height;
            gridMain.RowDefinitions.Add(r1);

            RowDefinition r2 = new RowDefinition();
            GridLength r2_Height = new GridLength(567);
            r2.Height = r2_Height;
            gridMain.RowDefinitions.Add(r2);

            RowDefinition r3 = new RowDefinition();
            GridLength r3_Height = new GridLength((Current_Height - 567) / 2);
            r3.Height = r3_Height;
            gridMain.RowDefinitions.Add(r3);

            Window.Current.SizeChanged += new WindowSizeChangedEventHandler(OnWindowSizeChanged);
        }

        private void ButtonClose_Clicked(object sender, RoutedEventArgs e)
        {

            // The control closes its popup only when it actually has a Popup parent.
            if (this.Parent != null && this.Parent.GetType() == typeof(Popup)) ((Popup)this.Parent).IsOpen = false;

            var content = Window.Current.Content as Frame;
            var pg = content.Content as PageRemote;

            // The app bar and trackpad button are restored only when the frame's current page is a
            // PageRemote.
            if (null != pg)
            {
                pg.AppBar(true);
                pg.TrackpadButton(true);
            }
        }

        private void ClickButton_ShowhintsEveryTime_click(object sender, RoutedEventArgs e)
        {

            var content = Window.Current.Content as Frame;
            var pg      = content.Content as PageRemote;

            pg.SaveShowHintsEveryTime((bool)this.CheckEverytimeShowHints.IsChecked);
        }

        public void ChangeCheckButton_EverytimeShowHints(int sw)
        {

            // The values -1 and 1 check the box and open the popup. Any other value unchecks it
            // and closes the popup.
            if (sw == -1 || sw == 1)  // Show Hits
            {
                this.CheckEverytimeShowHints.IsChecked = true;

                ((Popup)this.Parent).IsOpen = true;
            }
            else
            {
                this.CheckEverytimeShowHints.IsChecked = false;
                ((Popup)this.Parent).IsOpen = false;
            }
        }

        private void OnWindowSizeChanged(object sender, WindowSizeChangedEventArgs args)
        {
            App appInstance = App.GetAppInstance();
            // Resizing is ignored when no App instance is available.
            if (appInstance == null)
            {
                return;
            }
            uint Current_Width = (uint)Window.Current.Bounds.Width;
            uint Current_Height = (uint)Window.Current.Bounds.Height;
            this.GridTrackPadHintsMain.Width = this.gridMain.Width = Current_Width;
            this.GridTrackPadHintsMain.Height = this.gridMain.Height = Current_Height;
            Thickness margin = default(Thickness);
            // Unlike the constructor, the top margin here is 10 and the row definitions are left
            // unchanged. The left offset uses the same width rule as the constructor.
            margin.Top = 10.0;
            margin.Bottom = 0.0;
            if (Current_Width == 1024u)
            {
                margin.Left = Current_Width * 0.210;
            }
            else
            {
                margin.Left = Current_Width * 0.28099999999999997;
            }
            margin.Right = 0.0;
            this.TrackPadLeftButtom.Margin = margin;
            this.gridTrackpadHint.Margin = margin;
            margin.Left = margin.Left + this.TrackPadLeftButtom.Width + 2.0;
            this.TrackPadRightButtom.Margin = margin;
            // After a resize, both the grid and the trackpad button are made visible.
            this.gridMain.Visibility = Windows.UI.Xaml.Visibility.Visible;
            this.TrackpadButton.Visibility = Windows.UI.Xaml.Visibility.Visible;
        }
    }
}
