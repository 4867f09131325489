/*
 * Shows the current annotation state on the remote page in two ways: a small status icon, and a
 * short-lived preview of the tool that a submenu is set to. The status icon picks one image URI
 * from the shared `AnnotationInfo` (mode, toolbar, tool, colour, line type, stamp and spacing),
 * and shows the icon only for some modes and tools. The preview reads size, colour and spacing
 * from a submenu, scales the size into the tool's range from `DrawInfo`, and shows one matching
 * shape in `GridWBPreview`. Fading of the preview grid relies on the `m_bIsFadeoutCountdown` flag
 * and the lazily created `m_tmrFadeoutPreview` timer. `ShowAnnotationStatusIcon` always hides the
 * preview first, which clears that flag.
 */
using IrisClientMetro.Annotation;

using Windows.Foundation;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace IrisClientMetro
{
    public sealed partial class PageRemote
    {
        #region Auxiliary Methods

        private void changeAnnotationStatusButtonIcon(Image img)
        {
            App app = App.GetAppInstance();

            ToolType eTool = app.RemoteSessionData.AnnotationInfo.CurrentTool;
            Color drawColor = app.RemoteSessionData.AnnotationInfo.CurrentColor;

            // An empty string means "no icon for this state". The check before the image is
            // created relies on it.
            string imgSrc = "";
            // Mode is tested before the tool, so in NORMAL mode the selected tool has no effect on
            // the icon.
            if (app.RemoteSessionData.AnnotationInfo.Mode == ViewMode.NORMAL)
            {
                imgSrc = "ms-appx:///Images/AnnoToolBarRes/rec_p.png";
            }
            else if (app.RemoteSessionData.AnnotationInfo.Toolbar == ToolbarType.GALLERYOTHERUSERS)
            {
                imgSrc = "ms-appx:///Images/AnnoToolBarRes/gallery_p.png";
            }
            else if (eTool == ToolType.PENCIL)
            {
                imgSrc = "ms-appx:///Images/AnnoToolBarRes/Pen/pen_";

                // The "red" default keeps the path pointing at an existing colour name when the
                // current colour is not one of the five compared below.
                string colorName = "red";
                if (drawColor == DrawInfo.PEN_RED)
                {
                    colorName = "red";
                }
                else if (drawColor == DrawInfo.PEN_YELLOW)
                {
                    colorName = "yellow";
                }
                else if (drawColor == DrawInfo.PEN_BLUE)
                {
                    colorName = "blue";
                }
                else if (drawColor == DrawInfo.PEN_GREEN)
                {
                    colorName = "green";
                }
                else if (drawColor == DrawInfo.PEN_BLACK)
                {
                    colorName = "black";
                }
                imgSrc += colorName;

                imgSrc += "_p.png";
            }
            else if (eTool == ToolType.HIGHLIGHTER)
            {
                // Highlighter colours are compared against the `HIGHLIGHTER_*` constants, not the
                // `PEN_*` ones used by every other tool here.
                imgSrc = "ms-appx:///Images/AnnoToolBarRes/Highlighter/highlighter_";

                string colorName = "red";
                if (drawColor == DrawInfo.HIGHLIGHTER_RED)
                {
                    colorName = "red";
                }
                else if (drawColor == DrawInfo.HIGHLIGHTER_YELLOW)
                {
                    colorName = "yellow";
                }
                else if (drawColor == DrawInfo.HIGHLIGHTER_BLUE)
                {
                    colorName = "blue";
                }
                else if (drawColor == DrawInfo.HIGHLIGHTER_GREEN)
                {
                    colorName = "green";
                }
                else if (drawColor == DrawInfo.HIGHLIGHTER_PINK)
                {
                    // The `HIGHLIGHTER_PINK` constant maps to the image name "purple".
                    colorName = "purple";
                }
                imgSrc += colorName;

                imgSrc += "_p.png";
            }
            else if (eTool == ToolType.ELLIPSE
                || eTool == ToolType.RECTANGLE
                || eTool == ToolType.LINE
                || eTool == ToolType.STAMP)
            {
                // The shape path is built in three parts. First comes a tool-specific prefix
                // ending in "_". Non-stamp tools then add an optional "dash_" and a colour name.
                // Every shape ends with "_p.png".
                imgSrc = "ms-appx:///Images/AnnoToolBarRes/Shapes";

                switch (eTool)
                {
                    case ToolType.ELLIPSE:
                        imgSrc += "/circle_";
                        break;
                    case ToolType.RECTANGLE:
                        imgSrc += "/rectangle_";
                        break;
                    case ToolType.LINE:
                        // Any line type other than SOLID uses the arrow image.
                        if (app.RemoteSessionData.AnnotationInfo.Line != LineType.SOLID)
                        {
                            imgSrc += "/line_arrow_";
                        }
                        else
                        {
                            imgSrc += "/line_";
                        }
                        break;
                    case ToolType.STAMP:
                        // A stamp's file name carries the stamp kind and no colour. For example,
                        // STAR gives ".../Shapes/shape_star_p.png".
                        imgSrc += "/shape_";
                        switch (app.RemoteSessionData.AnnotationInfo.Stamp)
                        {
                            case StampType.CHECK:
                                imgSrc += "check";
                                break;
                            case StampType.HEART:
                                imgSrc += "heart";
                                break;
                            case StampType.POINTER:
                                imgSrc += "star_point";
                                break;
                            case StampType.SMILE:
                                imgSrc += "smile";
                                break;
                            case StampType.STAR:
                                imgSrc += "star";
                                break;
                            case StampType.X:
                                imgSrc += "x";
                                break;
                        }
                        break;
                }

                // Stamps skip both the dash marker and the colour name.
                if (eTool != ToolType.STAMP)
                {
                    // A positive spacing marks a dashed stroke. For example, a dashed green
                    // rectangle gives ".../Shapes/rectangle_dash_green_p.png", and a solid one
                    // gives ".../Shapes/rectangle_green_p.png".
                    if (app.RemoteSessionData.AnnotationInfo.Spacing > 0)
                    {
                        imgSrc += "dash_";
                    }

                    string colorName = "red";
                    if (drawColor == DrawInfo.PEN_RED)
                    {
                        colorName = "red";
                    }
                    else if (drawColor == DrawInfo.PEN_YELLOW)
                    {
                        colorName = "yellow";
                    }
                    else if (drawColor == DrawInfo.PEN_BLUE)
                    {
                        colorName = "blue";
                    }
                    else if (drawColor == DrawInfo.PEN_GREEN)
                    {
                        colorName = "green";
                    }
                    else if (drawColor == DrawInfo.PEN_BLACK)
                    {
                        colorName = "black";
                    }
                    imgSrc += colorName;
                }

                imgSrc += "_p.png";
            }
            else if (eTool == ToolType.TEXT)
            {
                // The text tool uses the pen colour constants for its icon name.
                imgSrc = "ms-appx:///Images/AnnoToolBarRes/Text/text_";

                string colorName = "red";
                if (drawColor == DrawInfo.PEN_RED)
                {
                    colorName = "red";
                }
                else if (drawColor == DrawInfo.PEN_YELLOW)
                {
                    colorName = "yellow";
                }
                else if (drawColor == DrawInfo.PEN_BLUE)
                {
                    colorName = "blue";
                }
                else if (drawColor == DrawInfo.PEN_GREEN)
                {
                    colorName = "green";
                }
                else if (drawColor == DrawInfo.PEN_BLACK)
                {
                    colorName = "black";
                }
                imgSrc += colorName;

                imgSrc += "_p.png";
            }
            else if (eTool == ToolType.ERASER)
            {
                imgSrc = "ms-appx:///Images/AnnoToolBarRes/Eraser/eraser_p.png";
            }
            else if (eTool == ToolType.LASERPOINT)
            {
                imgSrc = "ms-appx:///Images/AnnoToolBarRes/laser_p.png";
            }

            // The image source is replaced only when one of the branches above produced a path.
            if (!string.IsNullOrEmpty(imgSrc))
            {
                Windows.UI.Xaml.Media.Imaging.BitmapImage bmp = new Windows.UI.Xaml.Media.Imaging.BitmapImage();
                bmp.UriSource = new System.Uri(imgSrc);
                img.Source = bmp;
            }
        }

        /// <summary>
        /// Refreshes the status icon grid. The preview is hidden first, which also cancels its fade
        /// countdown. In NORMAL mode the icon shows only when video recording is enabled, and it
        /// shows the recording image. In other modes it is hidden for the flip-chart list, gallery
        /// and message-box views and for the cover and spotlight tools. Otherwise it shows the tool
        /// icon and logs the mode and tool.
        /// </summary>
        private void ShowAnnotationStatusIcon()
        {
            App app = App.GetAppInstance();
            ViewMode eMode = app.RemoteSessionData.AnnotationInfo.Mode;
            ToolType eTool = app.RemoteSessionData.AnnotationInfo.CurrentTool;

            // `hidePreviewGrid` clears `m_bIsFadeoutCountdown`, so a fade timer still running from
            // an earlier preview only stops itself when it ticks.
            hidePreviewGrid();

            if (eMode == ViewMode.NORMAL)
            {
                if (app.RemoteSessionData.AnnotationInfo.VideoRecordingEnabled)
                {
                    changeAnnotationStatusButtonIcon(btnAnnoStatus);
                    GridAnnotationStatusIcon.Visibility = Windows.UI.Xaml.Visibility.Visible;
                }
                else
                {
                    GridAnnotationStatusIcon.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                }
            }
            else
            {
                // COVER and SPOTLIGHT have no branch in `changeAnnotationStatusButtonIcon`, so no
                // icon image would be built for them. The grid is collapsed instead.
                if (eMode == ViewMode.FLIPCHART_LISTVIEW
                    || eMode == ViewMode.GALLERY
                    || eMode == ViewMode.MSGBOX
                    || eTool == ToolType.COVER
                    || eTool == ToolType.SPOTLIGHT)
                {
                    GridAnnotationStatusIcon.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                }
                else
                {
                    changeAnnotationStatusButtonIcon(btnAnnoStatus);
                    GridAnnotationStatusIcon.Visibility = Windows.UI.Xaml.Visibility.Visible;

                    // Logged only when the icon is shown in a non-normal mode.
                    App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("ShowAnnotationStatusIcon():mode={0},tool={1}", eMode, eTool));
                }
            }
        }

        #endregion

        #region Auxiliary UI

        /// <summary>
        /// Stops the timer on its first tick, so each start gives at most one hide. The grid is
        /// hidden only if the countdown flag is still set. If `hidePreviewGrid` ran in between, the
        /// tick only stops the timer.
        /// </summary>
        private void Onm_tmrFadeoutPreview_Tick(object sender, object args)
        {
            m_tmrFadeoutPreview.Stop();

            if (m_bIsFadeoutCountdown)
            {
                hidePreviewGrid();
            }
        }

        /// <summary>
        /// Starts a timed display of the preview. The storyboard is stopped before it begins so it
        /// restarts from the start, and opacity is reset to 0.8 first. The flag is set before the
        /// timer starts so that the tick about 4 seconds later hides the grid.
        /// </summary>
        public void showPreviewGrid()
        {
            sbWBPreviewFadeout.Stop();
            GridWBPreview.Visibility = Windows.UI.Xaml.Visibility.Visible;
            GridWBPreview.Opacity = 0.8;

            sbWBPreviewFadeout.Begin();

            m_bIsFadeoutCountdown = true;
            // Creates the timer on first use. It must run before `Start`, because the field is
            // null until then.
            initPreviewTimer();
            m_tmrFadeoutPreview.Start();
        }

        /// <summary>
        /// Hides the preview at once. The flag is cleared before anything else so that a pending
        /// timer tick does nothing. The timer itself is not stopped here; it stops itself on its
        /// next tick.
        /// </summary>
        public void hidePreviewGrid()
        {
            m_bIsFadeoutCountdown = false;
            sbWBPreviewFadeout.Stop();
            GridWBPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
        }

        /// <summary>
        /// Idempotent: the timer is created, given a 4-second interval and subscribed to `Tick`
        /// only once, so repeated calls add no extra handlers.
        /// </summary>
        public void initPreviewTimer()
        {
            if (m_tmrFadeoutPreview == null)
            {
                m_tmrFadeoutPreview = new Windows.UI.Xaml.DispatcherTimer();
                m_tmrFadeoutPreview.Interval = System.TimeSpan.FromSeconds(4);
                m_tmrFadeoutPreview.Tick += Onm_tmrFadeoutPreview_Tick;
            }
        }

        /// <summary>
        /// Shows a live preview of the tool configured in `submenu`. It returns without change when
        /// annotation is not working, for a `DrawToolSubmenu`, or for any submenu type not listed.
        /// Otherwise it reads size, colour and spacing, scales the size into the tool's range, and
        /// shows one preview element (plus the arrow head for arrows) while collapsing the others.
        /// Unlike `showPreviewGrid`, it neither starts the fade storyboard nor the timer.
        /// </summary>
        public void displayAnnotationPreview(ISubmenu submenu)
        {
            App app = App.GetAppInstance();

            if (!app.RemoteSessionData.AnnotationInfo.IsWorking)
            {
                // Zero Stage, Do Not Need To Display Anything

                return;
            }

            // This check comes before the type chain, so a `DrawToolSubmenu` returns here and
            // never falls into the final `else`.
            if (submenu is DrawToolSubmenu)
            {
                return;
            }

            // These defaults cover fields that a branch does not set. For example, stamp never
            // sets a colour and eraser never sets spacing.
            ToolType eTool = ToolType.PENCIL;

            LineType eLineType = LineType.SOLID;

            double dSize = 1;
            // The stamp branch leaves this default colour, and the stamp display never reads
            // `drawColor`.
            Color drawColor = new Color();
            bool bDasharray = false;

            StampType stampType = StampType.CHECK;

            if (submenu is PenSubmenu)
            {
                eTool = ToolType.PENCIL;
                PenSubmenu pSubmenu = submenu as PenSubmenu;
                if (pSubmenu != null)
                {
                    dSize = pSubmenu.Size;
                    drawColor = pSubmenu.DrawColor;
                }
            }
            else if (submenu is HighlighterSubmenu)
            {
                eTool = ToolType.HIGHLIGHTER;
                HighlighterSubmenu hSubmenu = submenu as HighlighterSubmenu;
                if (hSubmenu != null)
                {
                    dSize = hSubmenu.Size;
                    drawColor = hSubmenu.DrawColor;
                }
            }
            else if (submenu is CircleSubmenu)
            {
                eTool = ToolType.ELLIPSE;
                CircleSubmenu cSubmenu = submenu as CircleSubmenu;
                if (cSubmenu != null)
                {
                    dSize = cSubmenu.Size;
                    drawColor = cSubmenu.DrawColor;
                    // Only the shape submenus carry spacing. It becomes a yes/no dash flag,
                    // applied at the end of the method.
                    bDasharray = (cSubmenu.Spacing > 0);
                }
            }
            else if (submenu is RectangleSubmenu)
            {
                eTool = ToolType.RECTANGLE;
                RectangleSubmenu rSubmenu = submenu as RectangleSubmenu;
                if (rSubmenu != null)
                {
                    dSize = rSubmenu.Size;
                    drawColor = rSubmenu.DrawColor;
                    bDasharray = (rSubmenu.Spacing > 0);
                }
            }
            else if (submenu is LineSubmenu)
            {
                eTool = ToolType.LINE;
                LineSubmenu lSubmenu = submenu as LineSubmenu;
                if (lSubmenu != null)
                {
                    dSize = lSubmenu.Size;
                    drawColor = lSubmenu.DrawColor;
                    bDasharray = (lSubmenu.Spacing > 0);
                }
            }
            else if (submenu is ArrowSubmenu)
            {
                // An arrow is shown as a LINE with `END_ARROW`, so the LINE display case below
                // draws the extra arrow head.
                eTool = ToolType.LINE;
                eLineType = LineType.END_ARROW;
                ArrowSubmenu aSubmenu = submenu as ArrowSubmenu;
                if (aSubmenu != null)
                {
                    dSize = aSubmenu.Size;
                    drawColor = aSubmenu.DrawColor;
                    bDasharray = (aSubmenu.Spacing > 0);
                }
            }
            else if (submenu is StampSubmenu)
            {
                eTool = ToolType.STAMP;
                StampSubmenu sSubmenu = submenu as StampSubmenu;
                if (sSubmenu != null)
                {
                    dSize = sSubmenu.Size;
                    stampType = sSubmenu.Stamp;
                }
            }
            else if (submenu is TextSubmenu)
            {
                eTool = ToolType.TEXT;
                TextSubmenu tSubmenu = submenu as TextSubmenu;
                if (tSubmenu != null)
                {
                    dSize = tSubmenu.Size;
                    drawColor = tSubmenu.DrawColor;
                }
            }
            else if (submenu is EraserSubmenu)
            {
                eTool = ToolType.ERASER;
                // The eraser preview draws with a fixed purple stroke, so this white colour is not
                // used for display.
                drawColor = Windows.UI.Colors.White;
                EraserSubmenu eSubmenu = submenu as EraserSubmenu;
                if (eSubmenu != null)
                {
                    dSize = eSubmenu.Size;
                }
            }
            else
            {
                return;
            }

            // Opacity is reset only when the grid was collapsed. A grid that is already visible
            // keeps its current opacity.
            if (GridWBPreview.Visibility == Windows.UI.Xaml.Visibility.Collapsed)
            {
                GridWBPreview.Visibility = Windows.UI.Xaml.Visibility.Visible;
                GridWBPreview.Opacity = 0.8;
            }

            // 
            // Set Preview Icon
            // Calculate The Icon Size According To dSize
            //
            double dMinSize = 0, dMaxSize = 0;
            // Picks the vertical offset of the preview (130 for pen, highlighter, eraser and text;
            // 195 for shapes and stamps) and the size range for that tool family. Every tool set
            // above has a case, so the range is always filled in.
            switch (eTool)
            {
                case ToolType.PENCIL:
                case ToolType.HIGHLIGHTER:
                    GridWBPreview.Margin = new Thickness(0, 130, 0, 0);
                    DrawInfo.getPenSizeRange(ref dMinSize, ref dMaxSize);
                    break;
                case ToolType.RECTANGLE:
                case ToolType.ELLIPSE:
                case ToolType.LINE:
                    GridWBPreview.Margin = new Thickness(0, 195, 0, 0);
                    DrawInfo.getShapeSizeRange(ref dMinSize, ref dMaxSize);
                    break;
                case ToolType.STAMP:
                    GridWBPreview.Margin = new Thickness(0, 195, 0, 0);
                    DrawInfo.getStampSizeRange(ref dMinSize, ref dMaxSize);
                    break;
                case ToolType.ERASER:
                case ToolType.TEXT:
                    GridWBPreview.Margin = new Thickness(0, 130, 0, 0);
                    DrawInfo.getTextSizeRange(ref dMinSize, ref dMaxSize);
                    break;
                default:
                    break;
            }
            // Linear mapping: `dSize` 0 gives the minimum and 100 gives the maximum. Example: with
            // a range of 2 to 20 and `dSize` 50, (20 − 2) × 50 / 100 + 2 = 11.
            double dIconSize = (dMaxSize - dMinSize) * dSize / 100f + dMinSize;
            //
            // Display The Icon
            //
            switch (eTool)
            {
                case ToolType.PENCIL:
                case ToolType.HIGHLIGHTER:
                    // `StrokeThickness` equals the width, so the stroke fills the ellipse and it
                    // shows as a solid dot of diameter `dIconSize`.
                    dotPreview.Stroke = new SolidColorBrush(drawColor);
                    dotPreview.Width = dIconSize;
                    dotPreview.Height = dIconSize;
                    dotPreview.StrokeThickness = dIconSize;
                    dotPreview.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    ellipsePreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    rctPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    linePreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    arrowPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    imgPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    txtPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    break;

                case ToolType.ELLIPSE:
                    ellipsePreview.Stroke = new SolidColorBrush(drawColor);
                    ellipsePreview.StrokeThickness = dIconSize;
                    // The circle preview has a fixed 120×120 size. The chosen size shows only as
                    // stroke thickness.
                    ellipsePreview.Width = 120;
                    ellipsePreview.Height = 120;
                    ellipsePreview.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    dotPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    rctPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    linePreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    arrowPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    imgPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    txtPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    break;

                case ToolType.RECTANGLE:
                    rctPreview.Stroke = new SolidColorBrush(drawColor);
                    // The rectangle keeps its layout size, and only its stroke thickness follows
                    // the chosen size.
                    rctPreview.StrokeThickness = dIconSize;
                    rctPreview.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    dotPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    ellipsePreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    linePreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    arrowPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    imgPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    txtPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    break;

                case ToolType.LINE:
                    linePreview.Stroke = new SolidColorBrush(drawColor);
                    linePreview.StrokeThickness = dIconSize;

                    // `ptStart` is the line's start and, for arrows, the arrow tip. The line's
                    // other end keeps the values set in XAML.
                    Point ptStart = new Point(10, 170);
                    if (eLineType == LineType.END_ARROW)
                    {
                        arrowPreview.Stroke = new SolidColorBrush(drawColor);
                        arrowPreview.Fill = new SolidColorBrush(drawColor);

                        // The head length grows with stroke thickness. The +2 keeps a visible head
                        // when `dIconSize` is 0.
                        double dArrowSize = dIconSize * 4 + 2;

                        // The triangle runs from the tip to two points a head-length away.
                        // Example: `dIconSize` 2 gives a head length of 10 and points (10,170),
                        // (20,166.67) and (13.33,160).
                        arrowPreview.Points = new PointCollection() {ptStart,
                                                    new Point(ptStart.X + dArrowSize, ptStart.Y - dArrowSize / 3),
                                                    new Point(ptStart.X + dArrowSize / 3, ptStart.Y - dArrowSize)
                                                    };

                        // The line start moves two thirds of the way into the head, to
                        // (16.67,163.33) in the same example. The thick stroke then starts inside
                        // the triangle instead of poking past the tip.
                        linePreview.X1 = ptStart.X + dArrowSize * 2 / 3;
                        linePreview.Y1 = ptStart.Y - dArrowSize * 2 / 3;

                        linePreview.Visibility = Windows.UI.Xaml.Visibility.Visible;
                        arrowPreview.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    }
                    else
                    {
                        // Resets the start to the tip, undoing the offset left by an earlier arrow
                        // preview.
                        linePreview.X1 = ptStart.X;
                        linePreview.Y1 = ptStart.Y;
                        linePreview.Visibility = Windows.UI.Xaml.Visibility.Visible;
                        arrowPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    }

                    dotPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    ellipsePreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    rctPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    imgPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    txtPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    break;

                case ToolType.STAMP:
                    // Stamp previews use the submenu image set. Any stamp value not listed falls
                    // to the heart image through `default`.
                    string imgSrcURI = "ms-appx:///Images/AnnoToolBarRes/Shapes" + "/submenu";
                    switch (stampType)
                    {
                        case StampType.CHECK:
                            imgSrcURI += "/stamp_check.png";
                            break;
                        case StampType.HEART:
                        default:
                            imgSrcURI += "/stamp_heart.png";
                            break;
                        case StampType.POINTER:
                            imgSrcURI += "/stamp_pointer.png";
                            break;
                        case StampType.SMILE:
                            imgSrcURI += "/stamp_smile.png";
                            break;
                        case StampType.STAR:
                            imgSrcURI += "/stamp_star.png";
                            break;
                        case StampType.X:
                            imgSrcURI += "/stamp_x.png";
                            break;
                    }
                    imgPreview.Source = new Windows.UI.Xaml.Media.Imaging.BitmapImage(new System.Uri(imgSrcURI));

                    // For stamps, the scaled size becomes the image's width and height.
                    imgPreview.Width = dIconSize;
                    imgPreview.Height = dIconSize;
                    imgPreview.Visibility = Windows.UI.Xaml.Visibility.Visible;

                    dotPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    ellipsePreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    rctPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    linePreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    arrowPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    txtPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;

                    break;

                case ToolType.TEXT:
                    // For text, the scaled size becomes the font size.
                    txtPreview.FontSize = dIconSize;
                    txtPreview.Foreground = new SolidColorBrush(drawColor);
                    txtPreview.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    imgPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    dotPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    ellipsePreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    rctPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    linePreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    arrowPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    break;

                case ToolType.ERASER:
                    // The eraser is drawn as a purple ring with a fixed 5-pixel stroke, and the
                    // scaled size becomes its diameter.
                    ellipsePreview.Stroke = new SolidColorBrush(Colors.Purple);
                    ellipsePreview.StrokeThickness = 5;
                    ellipsePreview.Width = dIconSize;
                    ellipsePreview.Height = dIconSize;
                    ellipsePreview.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    dotPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    rctPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    linePreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    arrowPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    imgPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    txtPreview.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    break;

                default:
                    break;
            }

            // A 2-on, 1-off dash pattern. XAML measures these values in multiples of the stroke
            // thickness, so thicker strokes get longer dashes. An empty collection draws a solid
            // stroke.
            DoubleCollection doubleCol = new DoubleCollection();
            doubleCol.Add(2); doubleCol.Add(1);
            DoubleCollection playDoubleCol = doubleCol;

            DoubleCollection noneDoubleCol = new DoubleCollection();

            // Only the three shape previews get a dash setting. For the others, `bDasharray` is
            // never set.
            switch (eTool)
            {
                case ToolType.ELLIPSE:
                    ellipsePreview.StrokeDashArray = bDasharray ? playDoubleCol : noneDoubleCol;
                    break;
                case ToolType.RECTANGLE:
                    rctPreview.StrokeDashArray = bDasharray ? playDoubleCol : noneDoubleCol;
                    break;
                case ToolType.LINE:
                    linePreview.StrokeDashArray = bDasharray ? playDoubleCol : noneDoubleCol;
                    break;
                default:
                    break; ;
            }
        }
        #endregion

        /// <summary>
        /// Pointer-enter handler on the touch rectangle. It does nothing.
        /// </summary>
        private void OnTouchRectPointerEntered(object sender, PointerRoutedEventArgs args)
        {
        }
    }
}
