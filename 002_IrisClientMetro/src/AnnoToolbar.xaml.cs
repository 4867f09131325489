/*
 * Implements the annotation toolbar page that sits over a remote session. Button clicks either
 * forward a command straight to App.RemotePage or open a submenu. Submenus open in two rows: sv2
 * holds BaseGUISubmenu instance 0 for the first row and sv3 holds instance 1 for the second. The
 * page's Height is changed to reveal them, in multiples of HEIGHT_MAIN. In the other direction,
 * the OnAnnotation* callbacks are given session changes and update which buttons read as pressed,
 * their icons and their visibility. saveDrawSettings and restoreDrawSettings copy each tool
 * submenu's size, color and dash to and from app.UserSettingFile.
 */
using IrisClientMetro.Annotation;
using IrisClientMetro.Common;

using System;
using System.Collections.Generic;

using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Navigation;

namespace IrisClientMetro
{
    public sealed partial class AnnoToolbar : Page
    {
        /// <summary>
        /// Page heights in pixels. Each row is 65 high, so the main row alone is 65, one submenu
        /// row below it gives 130 and two rows give 195.
        /// </summary>
        public const int HEIGHT_MAIN = 65;
        public const int HEIGHT_LAYER1 = 130; 
        public const int HEIGHT_LAYER2 = 195;
        public const int HEIGHT_LAYER1_WITH_PREVIEW = 480;
        public const int HEIGHT_LAYER2_WITH_PREVIEW = 540; 

        /// <summary>
        /// Holds btnPage's pressed state as it was last seen while the previous mode was DESKTOP.
        /// OnAnnotationModeChanged uses it to put the page state back when the view returns to
        /// DESKTOP.
        /// </summary>
        bool m_bDesktopPageButtonsEnableState;

        public AnnoToolbar()
        {
            // InitializeComponent must run first because it creates the named buttons and the
            // sv2/sv3 viewers that the next lines use.
            this.InitializeComponent();
            this.setPrimaryIcons();

            // sv2 shows first-row submenu instance 0 and sv3 shows second-row instance 1. The
            // click handlers and pullDownLevel2Submenu later change what those instances show, not
            // the viewers' content.
            this.sv2.Content = BaseGUISubmenu.getInstance(0);
            this.sv3.Content = BaseGUISubmenu.getInstance(1);
        }

        /// <summary>
        /// Gives every toolbar button three icon paths and a 60 px height, which fits inside the 65
        /// px main row. The tool buttons start on their red icon variants; changeButtonIcon
        /// replaces these later once the session reports a tool and color.
        /// </summary>
        private void setPrimaryIcons()
        {
            // 60 leaves 5 px of the 65 px HEIGHT_MAIN row free.
            double height = 60;

            // The exit, close-gallery, gallery-snapshot and effects buttons pass the same image
            // for all three states. The other buttons use a _d image first and a _p image for the
            // second and third.
            this.btnAnnoSwitch.setDefaultIcon("/Images/AnnoToolBarRes/exitWB_p.png", "/Images/AnnoToolBarRes/exitWB_p.png", "/Images/AnnoToolBarRes/exitWB_p.png");
            this.btnAnnoSwitch.Height = height;

            this.btnFlipchart.setDefaultIcon("/Images/AnnoToolBarRes/flipchart_d.png", "/Images/AnnoToolBarRes/flipchart_p.png", "/Images/AnnoToolBarRes/flipchart_p.png");
            this.btnFlipchart.Height = height;

            this.btnCloseGallery.setDefaultIcon("/Images/AnnoToolBarRes/closess_d.png", "/Images/AnnoToolBarRes/closess_d.png", "/Images/AnnoToolBarRes/closess_d.png");
            this.btnCloseGallery.Height = height;

            this.btnSnapshot.setDefaultIcon("/Images/AnnoToolBarRes/snapshot_d.png", "/Images/AnnoToolBarRes/snapshot_p.png", "/Images/AnnoToolBarRes/snapshot_p.png");
            this.btnSnapshot.Height = height;

            this.btnGallerySnapshot.setDefaultIcon("/Images/AnnoToolBarRes/savess_d.png", "/Images/AnnoToolBarRes/savess_d.png", "/Images/AnnoToolBarRes/savess_d.png");
            this.btnGallerySnapshot.Height = height;

            this.btnGallery.setDefaultIcon("/Images/AnnoToolBarRes/gallery_d.png", "/Images/AnnoToolBarRes/gallery_p.png", "/Images/AnnoToolBarRes/gallery_p.png");
            this.btnGallery.Height = height;

            this.btnRecording.setDefaultIcon("/Images/AnnoToolBarRes/rec_d.png", "/Images/AnnoToolBarRes/rec_p.png", "/Images/AnnoToolBarRes/rec_p.png");
            this.btnRecording.Height = height;

            this.btnPencil.setDefaultIcon("/Images/AnnoToolBarRes/Pen/pen_red_d.png", "/Images/AnnoToolBarRes/Pen/pen_red_p.png", "/Images/AnnoToolBarRes/Pen/pen_red_p.png");
            this.btnPencil.Height = height;
            // Pencil, highlighter, shapes, text, eraser and laser pointer all get GroupId 0,
            // putting the six drawing tools in one group. No other button gets a GroupId here.
            this.btnPencil.GroupId = 0;

            this.btnHighLighter.setDefaultIcon("/Images/AnnoToolBarRes/Highlighter/highlighter_red_d.png", "/Images/AnnoToolBarRes/Highlighter/highlighter_red_p.png", "/Images/AnnoToolBarRes/Highlighter/highlighter_red_p.png");
            this.btnHighLighter.Height = height;
            this.btnHighLighter.GroupId = 0;

            this.btnLinesAndShapes.setDefaultIcon("/Images/AnnoToolBarRes/Shapes/circle_red_d.png", "/Images/AnnoToolBarRes/Shapes/circle_red_p.png", "/Images/AnnoToolBarRes/Shapes/circle_red_p.png");
            this.btnLinesAndShapes.Height = height;
            this.btnLinesAndShapes.GroupId = 0;

            this.btnText.setDefaultIcon("/Images/AnnoToolBarRes/Text/text_red_d.png", "/Images/AnnoToolBarRes/Text/text_red_p.png", "/Images/AnnoToolBarRes/Text/text_red_p.png");
            this.btnText.Height = height;
            this.btnText.GroupId = 0;

            this.btnEraser.setDefaultIcon("/Images/AnnoToolBarRes/Eraser/eraser_d.png", "/Images/AnnoToolBarRes/Eraser/eraser_p.png", "/Images/AnnoToolBarRes/Eraser/eraser_p.png");
            this.btnEraser.Height = height;
            this.btnEraser.GroupId = 0;

            this.btnLaserPointer.setDefaultIcon("/Images/AnnoToolBarRes/laser_d.png", "/Images/AnnoToolBarRes/laser_p.png", "/Images/AnnoToolBarRes/laser_p.png");
            this.btnLaserPointer.Height = height;
            this.btnLaserPointer.GroupId = 0;

            this.btnUndo.setDefaultIcon("/Images/AnnoToolBarRes/RedoUndo/undo_d.png", "/Images/AnnoToolBarRes/RedoUndo/undo_p.png", "/Images/AnnoToolBarRes/RedoUndo/undo_p.png");
            this.btnUndo.Height = height;

            this.btnRedo.setDefaultIcon("/Images/AnnoToolBarRes/RedoUndo/redo_d.png", "/Images/AnnoToolBarRes/RedoUndo/redo_p.png", "/Images/AnnoToolBarRes/RedoUndo/redo_p.png");
            this.btnRedo.Height = height;

            this.btnPage.setDefaultIcon("/Images/AnnoToolBarRes/pageNav_d.png", "/Images/AnnoToolBarRes/pageNav_p.png", "/Images/AnnoToolBarRes/pageNav_p.png");
            this.btnPage.Height = height;

            this.btnEffect.setDefaultIcon("/Images/AnnoToolBarRes/screenEffects_d.png", "/Images/AnnoToolBarRes/screenEffects_d.png", "/Images/AnnoToolBarRes/screenEffects_d.png");
            this.btnEffect.Height = height;

            this.btnConfig.setDefaultIcon("/Images/AnnoToolBarRes/settings_d.png", "/Images/AnnoToolBarRes/settings_p.png", "/Images/AnnoToolBarRes/settings_p.png");
            this.btnConfig.Height = height;
        }

        /// <summary>
        /// Sends annotation-off to the remote page. This button can be disabled through enableExit.
        /// </summary>
        private void OnbtnAnnoSwitchClick(object sender, RoutedEventArgs args)
        {
            App app = App.GetAppInstance();
            app.RemotePage.AnnoOnOff(false);
        }

        /// <summary>
        /// Uses the button's IsPressed value as the new state: pressed selects FLIPCHART and not
        /// pressed goes back to DESKTOP. Either way any open submenu rows are closed.
        /// </summary>
        private void OnbtnFlipchartClick(object sender, RoutedEventArgs args)
        {
            App app = App.GetAppInstance();
            if (this.btnFlipchart.IsPressed)
            {
                app.RemotePage.AnnoSetViewMode(ViewMode.FLIPCHART);
            }
            else
            {
                app.RemotePage.AnnoSetViewMode(ViewMode.DESKTOP);
            }
            // 65 is the same value as HEIGHT_MAIN, so the page collapses to the single button row.
            this.Height = 65;
        }

        /// <summary>
        /// Leaves the gallery by switching to DESKTOP and collapses the submenu rows. This button
        /// is only visible in GALLERY_MODIFY mode (see showGalleryModifyButtons).
        /// </summary>
        private void OnbtnCloseGalleryClick(object sender, RoutedEventArgs args)
        {
            App app = App.GetAppInstance();
            app.RemotePage.AnnoSetViewMode(ViewMode.DESKTOP);

            this.Height = 65;
        }

        private void OnbtnGalleryClick(object sender, RoutedEventArgs args)
        {
            App app = App.GetAppInstance();
            app.RemotePage.AnnoSetViewMode(ViewMode.GALLERY);
        }

        /// <summary>
        /// Toggles the pen submenu. If the toolbar is expanded and row one already shows a
        /// PenSubmenu, it collapses and hides the preview. Otherwise it puts a PenSubmenu into row
        /// one, hides row two and shows the preview. For example, the first click grows the page
        /// from 65 to 130, and a second click sees 130 &gt; 65 with a PenSubmenu and shrinks it
        /// back to 65.
        /// </summary>
        private void OnbtnPencilClick(object sender, RoutedEventArgs args)
        {
            BaseGUISubmenu baseSubmenu = BaseGUISubmenu.getInstance(0);
            ISubmenu submenu = baseSubmenu.MenuType;
            // Both tests are needed. If only the height were checked, clicking another tool while
            // a submenu is open would close it instead of switching to that tool.
            if (this.Height > HEIGHT_MAIN && (submenu is PenSubmenu))
            {
                this.Height = HEIGHT_MAIN;
                this.hidePreview();
                return;
            }
            else
            {
                this.sv2.Visibility = Visibility.Visible;
                // Collapsing sv3 removes a second row that a shapes submenu may have left open, so
                // only one row shows at HEIGHT_LAYER1.
                this.sv3.Visibility = Visibility.Collapsed;
                submenu = SubmenuFactory.submenuInstance(typeof(PenSubmenu), null);
                BaseGUISubmenu.getInstance(0).setMenuType(submenu);

                this.displayPreview(submenu);
                this.Height = HEIGHT_LAYER1;
            }
        }

        /// <summary>
        /// Same toggle as the pencil handler, but for HighlighterSubmenu.
        /// </summary>
        private void OnbtnHighLighterClick(object sender, RoutedEventArgs args)
        {
            BaseGUISubmenu baseSubmenu = BaseGUISubmenu.getInstance(0);
            ISubmenu submenu = baseSubmenu.MenuType;
            if (this.Height > HEIGHT_MAIN && (submenu is HighlighterSubmenu))
            {
                this.Height = HEIGHT_MAIN;
                this.hidePreview();
                return;
            }
            else
            {
                this.sv2.Visibility = Visibility.Visible;
                this.sv3.Visibility = Visibility.Collapsed;
                submenu = SubmenuFactory.submenuInstance(typeof(HighlighterSubmenu), null);
                BaseGUISubmenu.getInstance(0).setMenuType(submenu);

                this.displayPreview(submenu);
                this.Height = HEIGHT_LAYER1;
            }
        }

        /// <summary>
        /// Toggle for the lines-and-shapes submenu. This handler differs from the others: it passes
        /// this toolbar to the factory and does not collapse sv3. When the factory gives back a
        /// DrawToolSubmenu, it selects the default drawing tool and opens straight to two rows
        /// (195). Otherwise it opens one row with no preview.
        /// </summary>
        private void OnbtnLinesAndShapesClick(object sender, RoutedEventArgs args)
        {
            BaseGUISubmenu baseSubmenu = BaseGUISubmenu.getInstance(0);
            ISubmenu submenu = baseSubmenu.MenuType;
            if (this.Height > HEIGHT_MAIN && (submenu is DrawToolSubmenu))
            {
                this.Height = HEIGHT_MAIN;
                this.hidePreview();
                return;
            }
            else
            {
                this.sv2.Visibility = Visibility.Visible;
                submenu = SubmenuFactory.submenuInstance(typeof(DrawToolSubmenu), this);
                BaseGUISubmenu.getInstance(0).setMenuType(submenu);
                DrawToolSubmenu drawtool = submenu as DrawToolSubmenu;
                if (drawtool != null)
                {
                    // The argument here is true. doSyncCommand passes false when it only needs to
                    // resend the settings.
                    drawtool.setDefaultTool(true);
                    this.displayPreview(submenu);
                    this.Height = HEIGHT_LAYER2;
                }
                else
                {
                    this.Height = HEIGHT_LAYER1;
                }
            }
        }

        /// <summary>
        /// Same toggle as the pencil handler, but for TextSubmenu.
        /// </summary>
        private void OnbtnTextClick(object sender, RoutedEventArgs args)
        {
            BaseGUISubmenu baseSubmenu = BaseGUISubmenu.getInstance(0);
            ISubmenu submenu = baseSubmenu.MenuType;
            if (this.Height > HEIGHT_MAIN && (submenu is TextSubmenu))
            {
                this.Height = HEIGHT_MAIN;
                this.hidePreview();
                return;
            }
            else
            {
                this.sv2.Visibility = Visibility.Visible;
                this.sv3.Visibility = Visibility.Collapsed;
                submenu = SubmenuFactory.submenuInstance(typeof(TextSubmenu), null);
                BaseGUISubmenu.getInstance(0).setMenuType(submenu);

                this.displayPreview(submenu);
                this.Height = HEIGHT_LAYER1;
            }
        }

        /// <summary>
        /// Same toggle as the pencil handler, but for EraserSubmenu.
        /// </summary>
        private void OnbtnEraserClick(object sender, RoutedEventArgs args)
        {
            BaseGUISubmenu baseSubmenu = BaseGUISubmenu.getInstance(0);
            ISubmenu submenu = baseSubmenu.MenuType;
            if (this.Height > HEIGHT_MAIN && (submenu is EraserSubmenu))
            {
                this.Height = HEIGHT_MAIN;
                this.hidePreview();
                return;
            }
            else
            {
                this.sv2.Visibility = Visibility.Visible;
                this.sv3.Visibility = Visibility.Collapsed;
                submenu = SubmenuFactory.submenuInstance(typeof(EraserSubmenu), null);
                BaseGUISubmenu.getInstance(0).setMenuType(submenu);

                this.displayPreview(submenu);
                this.Height = HEIGHT_LAYER1;
            }
        }

        /// <summary>
        /// The laser pointer has no submenu. It sends the tool at once with fixed settings (yellow,
        /// size 0.1, solid line, CHECK stamp) and closes any open rows. The same call appears in
        /// doSyncCommand.
        /// </summary>
        private void OnbtnLaserPointerClick(object sender, RoutedEventArgs args)
        {
            App app = App.GetAppInstance();
            app.RemotePage.AnnoSetTool(ToolType.LASERPOINT, Colors.Yellow, 0.1f, 0, LineType.SOLID, StampType.CHECK);
            this.Height = HEIGHT_MAIN;
        }


        /// <summary>
        /// Only forwards the request; the button's pressed look is driven by
        /// OnAnnotationUndoChanged.
        /// </summary>
        private void OnbtnUndoClick(object sender, RoutedEventArgs args)
        {
            App app = App.GetAppInstance();
            app.RemotePage.AnnoUndo();
        }

        /// <summary>
        /// Only forwards the request; the button's pressed look is driven by
        /// OnAnnotationRedoChanged.
        /// </summary>
        private void OnbtnRedoClick(object sender, RoutedEventArgs args)
        {
            App app = App.GetAppInstance();
            app.RemotePage.AnnoRedo();
        }

        /// <summary>
        /// Flips PageEnabled in the session data instead of the button. The button follows later
        /// through OnAnnotationPageChanged. OnAnnotationModeChanged calls this method itself to
        /// turn page mode on or off.
        /// </summary>
        private void OnbtnPageClick(object sender, RoutedEventArgs args)
        {
            App app = App.GetAppInstance();
            app.RemoteSessionData.AnnotationInfo.PageEnabled = !app.RemoteSessionData.AnnotationInfo.PageEnabled;
        }

        /// <summary>
        /// Toggle for the effects submenu. Unlike the drawing-tool handlers, it shows no preview,
        /// so its collapse path has no hidePreview call. It also leaves sv3 as it is.
        /// </summary>
        private void OnbtnEffectClick(object sender, RoutedEventArgs args)
        {
            BaseGUISubmenu baseSubmenu = BaseGUISubmenu.getInstance(0);
            ISubmenu submenu = baseSubmenu.MenuType;
            if (this.Height > HEIGHT_MAIN && (submenu is EffectSubmenu))
            {
                this.Height = HEIGHT_MAIN;
                return;
            }
            else
            {
                this.sv2.Visibility = Visibility.Visible;
                submenu = SubmenuFactory.submenuInstance(typeof(EffectSubmenu), null);
                BaseGUISubmenu.getInstance(0).setMenuType(submenu);
                this.Height = HEIGHT_LAYER1;
            }
        }

        /// <summary>
        /// Sends the COVER tool with black and the same fixed size, line and stamp values as the
        /// laser pointer.
        /// </summary>
        private void OnbtnConfigClick(object sender, RoutedEventArgs args)
        {
            App app = App.GetAppInstance();
            app.RemotePage.AnnoSetTool(ToolType.COVER, Colors.Black, 0.1f, 0, LineType.SOLID, StampType.CHECK);
        }

        /// <summary>
        /// Passes the button's current pressed state as the recording on/off flag.
        /// OnAnnotationVideoRecordingChanged sets the state again from the session.
        /// </summary>
        private void OnbtnRecordingClick(object sender, RoutedEventArgs args)
        {
            App app = App.GetAppInstance();
            app.RemotePage.AnnoRecording(this.btnRecording.IsPressed);
        }

        /// <summary>
        /// Takes a snapshot, then clears IsPressed so the button acts as a one-shot action instead
        /// of a toggle.
        /// </summary>
        private void OnbtnSnapshotClick(object sender, RoutedEventArgs args)
        {
            App app = App.GetAppInstance();
            app.RemotePage.AnnoSnapshot();
            this.btnSnapshot.IsPressed = false;
        }

        /// <summary>
        /// Runs the click handler of the first pressed tool button, checked in the order shown.
        /// Because those handlers toggle, this closes the tool's submenu if it is already open and
        /// opens it otherwise. A pressed laser pointer resends its tool and collapses the toolbar.
        /// If no tool button is pressed, nothing happens.
        /// </summary>
        public void pullDownCurrentSubmenu()
        {
            if (this.btnPencil.IsPressed)
                this.OnbtnPencilClick(this, new RoutedEventArgs());
            else if (this.btnHighLighter.IsPressed)
                this.OnbtnHighLighterClick(this, new RoutedEventArgs());
            else if (this.btnLinesAndShapes.IsPressed)
                this.OnbtnLinesAndShapesClick(this, new RoutedEventArgs());
            else if (this.btnText.IsPressed)
                this.OnbtnTextClick(this, new RoutedEventArgs());
            else if (this.btnEraser.IsPressed)
                this.OnbtnEraserClick(this, new RoutedEventArgs());
            else if (this.btnLaserPointer.IsPressed)
                this.OnbtnLaserPointerClick(this, new RoutedEventArgs());
        }

        /// <summary>
        /// Opens the second submenu row. A non-null submenu replaces the content of instance 1 and
        /// its preview is shown. With null, sv3 keeps its current content. The height becomes 195
        /// (three rows) in both cases.
        /// </summary>
        public void pullDownLevel2Submenu(ISubmenu submenu=null)
        {
            this.sv3.Visibility = Visibility.Visible;
            if (submenu != null)
            {
                BaseGUISubmenu.getInstance(1).setMenuType(submenu);
                this.displayPreview(submenu);
            }
            this.Height = HEIGHT_LAYER2;
        }

        /// <summary>
        /// Resends tool settings to the remote page. With bSyncAll true (the default), every tool
        /// is sent in this order: highlighter, shapes, text, eraser, laser pointer, pencil. With
        /// false, only the tools whose buttons read as pressed are sent, in the same order.
        /// </summary>
        public void doSyncCommand(bool bSyncAll=true)
        {
            ISubmenu submenu = null;
            if (this.btnHighLighter.IsPressed || bSyncAll)
            {
                submenu = SubmenuFactory.submenuInstance(typeof(HighlighterSubmenu), null);
                submenu.doSendCommand();
            }
            if (this.btnLinesAndShapes.IsPressed || bSyncAll)
            {
                // setDefaultTool(false) is used here, where the click handler and the
                // GALLERY_MODIFY path pass true.
                submenu = SubmenuFactory.submenuInstance(typeof(DrawToolSubmenu), this);
                DrawToolSubmenu drawtool = submenu as DrawToolSubmenu;
                if (drawtool != null)
                {
                    drawtool.setDefaultTool(false);
                }
            }
            if (this.btnText.IsPressed || bSyncAll)
            {
                submenu = SubmenuFactory.submenuInstance(typeof(TextSubmenu), null);
                submenu.doSendCommand();
            }
            if (this.btnEraser.IsPressed || bSyncAll)
            {
                submenu = SubmenuFactory.submenuInstance(typeof(EraserSubmenu), null);
                submenu.doSendCommand();
            }
            if (this.btnLaserPointer.IsPressed || bSyncAll)
            {
                App app = App.GetAppInstance();
                app.RemotePage.AnnoSetTool(ToolType.LASERPOINT, Colors.Yellow, 0.1f, 0, LineType.SOLID, StampType.CHECK);
            }
            if (this.btnPencil.IsPressed || bSyncAll)
            {
                submenu = SubmenuFactory.submenuInstance(typeof(PenSubmenu), null);
                submenu.doSendCommand();
            }
        }

        /// <summary>
        /// Copies the current size, color and dash spacing from each tool submenu the factory
        /// returns into app.UserSettingFile. Each cast result is used without a null check, so the
        /// factory must return an instance of the requested type.
        /// </summary>
        public void saveDrawSettings()
        {
            App app = App.GetAppInstance();
            ISubmenu submenu = SubmenuFactory.submenuInstance(typeof(PenSubmenu), null);
            PenSubmenu pen = submenu as PenSubmenu;
            // The (int) cast drops any fractional part, so a size of 3.7 is stored as 3.
            app.UserSettingFile.PenSize = (int)pen.Size;
            // Color.ToString() gives the "#AARRGGBB" form. restoreDrawSettings removes the leading
            // '#' before it parses the value.
            app.UserSettingFile.PenColor = pen.DrawColor.ToString();

            submenu = SubmenuFactory.submenuInstance(typeof(HighlighterSubmenu), null);
            HighlighterSubmenu hl = submenu as HighlighterSubmenu;
            app.UserSettingFile.HighlighterSize = (int)hl.Size;
            app.UserSettingFile.HighlighterColor = hl.DrawColor.ToString();

            submenu = SubmenuFactory.submenuInstance(typeof(CircleSubmenu), null);
            CircleSubmenu crcSub = submenu as CircleSubmenu;
            app.UserSettingFile.EllipseSize = (int)crcSub.Size;
            app.UserSettingFile.EllipseColor = crcSub.DrawColor.ToString();
            // Spacing is the dash setting. restoreDrawSettings casts it back to ushort, and
            // changeButtonIcon treats any value above 0 as dashed.
            app.UserSettingFile.EllipseDash = crcSub.Spacing;

            submenu = SubmenuFactory.submenuInstance(typeof(RectangleSubmenu), null);
            RectangleSubmenu rctSub = submenu as RectangleSubmenu;
            app.UserSettingFile.RectangleSize = (int)rctSub.Size;
            app.UserSettingFile.RectangleColor = rctSub.DrawColor.ToString();
            app.UserSettingFile.RectangleDash = rctSub.Spacing;

            submenu = SubmenuFactory.submenuInstance(typeof(LineSubmenu), null);
            LineSubmenu lnSub = submenu as LineSubmenu;
            app.UserSettingFile.LineSize = (int)lnSub.Size;
            app.UserSettingFile.LineColor = lnSub.DrawColor.ToString();
            app.UserSettingFile.LineDash = lnSub.Spacing;

            submenu = SubmenuFactory.submenuInstance(typeof(ArrowSubmenu), null);
            ArrowSubmenu arSub = submenu as ArrowSubmenu;
            app.UserSettingFile.ArrowSize = (int)arSub.Size;
            app.UserSettingFile.ArrowColor = arSub.DrawColor.ToString();
            app.UserSettingFile.ArrowDash = arSub.Spacing;

            submenu = SubmenuFactory.submenuInstance(typeof(StampSubmenu), null);
            StampSubmenu stmSub = submenu as StampSubmenu;
            app.UserSettingFile.StampSize = (int)stmSub.Size;
            // The stamp is stored as its enum's integer value and cast back to StampType on
            // restore.
            app.UserSettingFile.StampIcon = (int)stmSub.Stamp;

            submenu = SubmenuFactory.submenuInstance(typeof(TextSubmenu), null);
            TextSubmenu txtSub = submenu as TextSubmenu;
            app.UserSettingFile.TextSize = (int)txtSub.Size;
            app.UserSettingFile.TextColor = txtSub.DrawColor.ToString();
        }

        /// <summary>
        /// Reverse of saveDrawSettings: writes the stored sizes, colors, dashes and stamp back into
        /// each tool submenu. Call it only after UserSettingFile holds values. An empty color
        /// string makes Substring(1) throw, and a null one fails before it.
        /// </summary>
        public void restoreDrawSettings()
        {
            App app = App.GetAppInstance();
            ISubmenu submenu = SubmenuFactory.submenuInstance(typeof(PenSubmenu), null);
            PenSubmenu pen = submenu as PenSubmenu;
            pen.Size = app.UserSettingFile.PenSize;
            // Substring(1) removes the first character, the '#' that Color.ToString() put in front
            // when saving, so hexStr2Color gets only the hex digits.
            pen.DrawColor = IRISUtil.hexStr2Color(app.UserSettingFile.PenColor.Substring(1));

            submenu = SubmenuFactory.submenuInstance(typeof(HighlighterSubmenu), null);
            HighlighterSubmenu hl = submenu as HighlighterSubmenu;
            hl.Size = app.UserSettingFile.HighlighterSize;
            hl.DrawColor = IRISUtil.hexStr2Color(app.UserSettingFile.HighlighterColor.Substring(1));

            submenu = SubmenuFactory.submenuInstance(typeof(CircleSubmenu), null);
            CircleSubmenu crcSub = submenu as CircleSubmenu;
            crcSub.Size = app.UserSettingFile.EllipseSize;
            crcSub.DrawColor = IRISUtil.hexStr2Color(app.UserSettingFile.EllipseColor.Substring(1));
            // The ushort cast keeps only the low 16 bits, so a stored dash outside 0–65535 wraps.
            crcSub.Spacing = (ushort)app.UserSettingFile.EllipseDash;

            submenu = SubmenuFactory.submenuInstance(typeof(RectangleSubmenu), null);
            RectangleSubmenu rctSub = submenu as RectangleSubmenu;
            rctSub.Size = app.UserSettingFile.RectangleSize;
            rctSub.DrawColor = IRISUtil.hexStr2Color(app.UserSettingFile.RectangleColor.Substring(1));
            rctSub.Spacing = (ushort)app.UserSettingFile.RectangleDash;

            submenu = SubmenuFactory.submenuInstance(typeof(LineSubmenu), null);
            LineSubmenu lnSub = submenu as LineSubmenu;
            lnSub.Size = app.UserSettingFile.LineSize;
            lnSub.DrawColor = IRISUtil.hexStr2Color(app.UserSettingFile.LineColor.Substring(1));
            lnSub.Spacing = (ushort)app.UserSettingFile.LineDash;

            submenu = SubmenuFactory.submenuInstance(typeof(ArrowSubmenu), null);
            ArrowSubmenu arSub = submenu as ArrowSubmenu;
            arSub.Size = app.UserSettingFile.ArrowSize;
            arSub.DrawColor = IRISUtil.hexStr2Color(app.UserSettingFile.ArrowColor.Substring(1));
            arSub.Spacing = (ushort)app.UserSettingFile.ArrowDash;

            submenu = SubmenuFactory.submenuInstance(typeof(StampSubmenu), null);
            StampSubmenu stmSub = submenu as StampSubmenu;
            stmSub.Size = app.UserSettingFile.StampSize;
            stmSub.Stamp = (StampType)app.UserSettingFile.StampIcon;

            submenu = SubmenuFactory.submenuInstance(typeof(TextSubmenu), null);
            TextSubmenu txtSub = submenu as TextSubmenu;
            txtSub.Size = app.UserSettingFile.TextSize;
            txtSub.DrawColor = IRISUtil.hexStr2Color(app.UserSettingFile.TextColor.Substring(1));

        }

        /// <summary>
        /// Rebuilds a tool button's icon from the session's current tool and color. The path is a
        /// folder and name prefix, then an optional shape/dash part, then a color word, then _d.png
        /// or _p.png. Any color that matches none of the listed DrawInfo constants falls back to
        /// "red". A button other than these four is left unchanged.
        /// </summary>
        private void changeButtonIcon(ImageButton button)
        {
            App app = App.GetAppInstance();
            ToolType tool = app.RemoteSessionData.AnnotationInfo.CurrentTool;
            Color colr = app.RemoteSessionData.AnnotationInfo.CurrentColor;
            // Stays empty if the shapes branch gets a tool other than ELLIPSE, RECTANGLE, LINE or
            // STAMP. OnAnnotationToolChanged only sends those four to btnLinesAndShapes.
            String imgPath = "";

            if (button == this.btnPencil)
            {
                imgPath = "/Images/AnnoToolBarRes/Pen/pen_";
                String color = "red";
                if (colr == DrawInfo.PEN_RED) color = "red";
                else if (colr == DrawInfo.PEN_YELLOW) color = "yellow";
                else if (colr == DrawInfo.PEN_BLUE) color = "blue";
                else if (colr == DrawInfo.PEN_GREEN) color = "green";
                else if (colr == DrawInfo.PEN_BLACK) color = "black";

                imgPath += color;

                button.setDefaultIcon(String.Format("{0}_d.png", imgPath),
                                            String.Format("{0}_p.png", imgPath),
                                            String.Format("{0}_p.png", imgPath));

            }
            else if (button == this.btnHighLighter)
            {
                imgPath = "/Images/AnnoToolBarRes/Highlighter/highlighter_";
                String color = "red";
                if (colr == DrawInfo.HIGHLIGHTER_RED) color = "red";
                else if (colr == DrawInfo.HIGHLIGHTER_YELLOW) color = "yellow";
                else if (colr == DrawInfo.HIGHLIGHTER_BLUE) color = "blue";
                else if (colr == DrawInfo.HIGHLIGHTER_GREEN) color = "green";
                else if (colr == DrawInfo.HIGHLIGHTER_PINK) color = "purple";

                imgPath += color;
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("{0}_d.png", imgPath));

                button.setDefaultIcon(
                                            String.Format("{0}_d.png", imgPath),
                                            String.Format("{0}_p.png", imgPath),
                                            String.Format("{0}_p.png", imgPath));
            }
            else if (button == this.btnLinesAndShapes)
            {
                // Chooses the shape prefix. Stamps then add a stamp name, and the other shapes add
                // dash and color below. For example, RECTANGLE with Spacing 2 and PEN_BLUE builds
                // "/Images/AnnoToolBarRes/Shapes/rectangle_dash_blue_d.png".
                switch (tool)
                {
                    case ToolType.ELLIPSE:
                        imgPath = "/Images/AnnoToolBarRes/Shapes/circle_";
                        break;
                    case ToolType.RECTANGLE:
                        imgPath = "/Images/AnnoToolBarRes/Shapes/rectangle_";
                        break;
                    case ToolType.LINE:
                        // A line with any LineType other than SOLID gets the arrow icon.
                        if (app.RemoteSessionData.AnnotationInfo.Line == LineType.SOLID)
                            imgPath = "/Images/AnnoToolBarRes/Shapes/line_";
                        else
                            imgPath = "/Images/AnnoToolBarRes/Shapes/line_arrow_";
                        break;
                    case ToolType.STAMP:
                        imgPath = "/Images/AnnoToolBarRes/Shapes/shape_";
                        switch (app.RemoteSessionData.AnnotationInfo.Stamp)
                        {
                            case StampType.CHECK:
                                imgPath += "check";
                                break;
                            case StampType.HEART:
                                imgPath += "heart";
                                break;
                            case StampType.POINTER:
                                // The POINTER stamp uses the "star_point" image name.
                                imgPath += "star_point";
                                break;
                            case StampType.SMILE:
                                imgPath += "smile";
                                break;
                            case StampType.STAR:
                                imgPath += "star";
                                break;
                            case StampType.X:
                                imgPath += "x";
                                break;
                        }
                        break;
                }
                // Stamp icons carry no dash or color part, so the path ends with the stamp name,
                // as in ".../shape_heart_d.png".
                if (tool != ToolType.STAMP)
                {
                    if (app.RemoteSessionData.AnnotationInfo.Spacing > 0)
                    {
                        imgPath += "dash_";
                    }
                    String color = "red";
                    // Shapes are matched against the PEN_* color constants, the same set the
                    // pencil and text use.
                    if (colr == DrawInfo.PEN_RED) color = "red";
                    else if (colr == DrawInfo.PEN_YELLOW) color = "yellow";
                    else if (colr == DrawInfo.PEN_BLUE) color = "blue";
                    else if (colr == DrawInfo.PEN_GREEN) color = "green";
                    else if (colr == DrawInfo.PEN_BLACK) color = "black";

                    imgPath += color;

                }

                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("{0}_d.png", imgPath));
                button.setDefaultIcon(
                                            String.Format("{0}_d.png", imgPath),
                                            String.Format("{0}_p.png", imgPath),
                                            String.Format("{0}_p.png", imgPath));
            }
            else if (button == this.btnText)
            {
                imgPath = "/Images/AnnoToolBarRes/Text/text_";
                String color = "red";
                if (colr == DrawInfo.PEN_RED) color = "red";
                else if (colr == DrawInfo.PEN_YELLOW) color = "yellow";
                else if (colr == DrawInfo.PEN_BLUE) color = "blue";
                else if (colr == DrawInfo.PEN_GREEN) color = "green";
                else if (colr == DrawInfo.PEN_BLACK) color = "black";

                imgPath += color;
                App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, String.Format("{0}_d.png", imgPath));
                button.setDefaultIcon(
                                            String.Format("{0}_d.png", imgPath),
                                            String.Format("{0}_p.png", imgPath),
                                            String.Format("{0}_p.png", imgPath));
            }
        }

        /// <summary>
        /// Swaps two pairs of buttons: gallery-modify mode shows close-gallery in place of
        /// flipchart and the gallery snapshot in place of the normal snapshot, and leaving it swaps
        /// them back.
        /// </summary>
        private void showGalleryModifyButtons(bool bShow)
        {
            if (bShow)
            {
                this.btnCloseGallery.Visibility = Visibility.Visible;
                this.btnFlipchart.Visibility = Visibility.Collapsed;
                this.btnGallerySnapshot.Visibility = Visibility.Visible;
                this.btnSnapshot.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.btnCloseGallery.Visibility = Visibility.Collapsed;
                this.btnFlipchart.Visibility = Visibility.Visible;
                this.btnGallerySnapshot.Visibility = Visibility.Collapsed;
                this.btnSnapshot.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Updates the toolbar when the session's view mode changes. LastMode is read as the mode
        /// being left. The page-mode logic relies on btnPage's pressed state matching PageEnabled,
        /// since OnbtnPageClick flips the session flag and not the button. For example: on DESKTOP
        /// with page off, moving to FLIPCHART stores false and turns page on. Returning to DESKTOP
        /// sees the button true against the stored false and turns it off again.
        /// </summary>
        public void OnAnnotationModeChanged(ViewMode mode)
        {
            App app = App.GetAppInstance();
            bool newPageBtnState = this.btnPage.IsPressed;
            // The state is saved only while leaving DESKTOP, so changes made in other modes do not
            // overwrite the desktop value.
            if (app.RemoteSessionData.AnnotationInfo.LastMode == ViewMode.DESKTOP)
            {
                // Store state of page buttons when in DESKTOP mode
                this.m_bDesktopPageButtonsEnableState = newPageBtnState;
            }

            // returning to DESKTOP mode, restore page buttons state
            if (mode == ViewMode.DESKTOP && app.RemoteSessionData.AnnotationInfo.LastMode != ViewMode.DESKTOP)
            {
                if (newPageBtnState != this.m_bDesktopPageButtonsEnableState)
                {
                    this.OnbtnPageClick(this, new RoutedEventArgs());
                }
            }

            // Flipchart and gallery-modify both force page mode on, flipping it only when the
            // button reads as off.
            if (mode == ViewMode.FLIPCHART)
            {
                this.btnFlipchart.IsPressed = true;
                this.btnGallery.IsPressed = false;
                this.showGalleryModifyButtons(false);
                if (!newPageBtnState)
                {
                    this.OnbtnPageClick(this, new RoutedEventArgs());
                }
            }
            else if (mode == ViewMode.FLIPCHART_LISTVIEW)
            {
                // The list view only marks flipchart as pressed. It leaves the gallery button, the
                // swapped buttons and page mode unchanged.
                this.btnFlipchart.IsPressed = true;
            }
            else if (mode == ViewMode.GALLERY_MODIFY)
            {
                this.btnGallery.IsPressed = true;
                this.showGalleryModifyButtons(true);

                // Resends the pressed tool's settings so drawing in the gallery uses the same
                // tool. Only the first pressed tool in this order is sent, and the laser pointer
                // is not included. The factory gets null here for the shapes submenu, where the
                // click handler passes this.
                if (this.btnPencil.IsPressed)
                {
                    ISubmenu submenu = SubmenuFactory.submenuInstance(typeof(PenSubmenu), null);
                    submenu.doSendCommand();
                }
                else if (this.btnHighLighter.IsPressed)
                {
                    ISubmenu submenu = SubmenuFactory.submenuInstance(typeof(HighlighterSubmenu), null);
                    submenu.doSendCommand();
                }
                else if (this.btnLinesAndShapes.IsPressed)
                {
                    ISubmenu submenu = SubmenuFactory.submenuInstance(typeof(DrawToolSubmenu), null);
                    DrawToolSubmenu drawtool = submenu as DrawToolSubmenu;
                    if (drawtool != null)
                    {
                        drawtool.setDefaultTool(true);
                    }
                }
                else if (this.btnText.IsPressed)
                {
                    ISubmenu submenu = SubmenuFactory.submenuInstance(typeof(TextSubmenu), null);
                    submenu.doSendCommand();
                }
                else if (this.btnEraser.IsPressed)
                {
                    ISubmenu submenu = SubmenuFactory.submenuInstance(typeof(EraserSubmenu), null);
                    submenu.doSendCommand();
                }

                if (!newPageBtnState)
                {
                    this.OnbtnPageClick(this, new RoutedEventArgs());
                }
                this.btnFlipchart.IsPressed = false;
            }
            else
            {
                // Any other mode, including DESKTOP and GALLERY, clears both the flipchart and
                // gallery pressed states and brings back the normal buttons.
                this.btnGallery.IsPressed = false;
                this.showGalleryModifyButtons(false);
                this.btnFlipchart.IsPressed = false;
            }
        }

        /// <summary>
        /// Finds the button for the tool the session reports, updates its icon for the current
        /// color and shape, and marks it pressed. COVER and SPOTLIGHT leave every button as it is.
        /// </summary>
        public void OnAnnotationToolChanged(ToolType tool)
        {
            ImageButton button = null;
            App app = App.GetAppInstance();
            switch (tool)
            {
                case ToolType.PENCIL: button = this.btnPencil; break;
                case ToolType.HIGHLIGHTER: button = this.btnHighLighter; break;
                case ToolType.RECTANGLE: 
                case ToolType.ELLIPSE: 
                case ToolType.STAMP: 
                case ToolType.LINE: button = this.btnLinesAndShapes; break;
                case ToolType.TEXT: button = this.btnText; break;
                case ToolType.ERASER: button = this.btnEraser; break;
                case ToolType.LASERPOINT: button = this.btnLaserPointer; break;
                case ToolType.COVER:
                case ToolType.SPOTLIGHT: return;
            }

            changeButtonIcon(button);
            button.IsPressed = true;
        }

        public void OnAnnotationPageChanged(bool bEnable)
        {
            this.btnPage.IsPressed = bEnable;
        }

        public void OnAnnotationVideoRecordingChanged(bool bEnable)
        {
            this.btnRecording.IsPressed = bEnable;
        }

        /// <summary>
        /// The redo button shows as pressed while at least one redo is available (nRedo &gt; 0) and
        /// unpressed at 0 or below.
        /// </summary>
        public void OnAnnotationRedoChanged(int nRedo)
        {
            if (nRedo > 0)
            {
                this.btnRedo.IsPressed = true;
            }
            else
            {
                this.btnRedo.IsPressed = false;
            }
        }

        /// <summary>
        /// The undo button shows as pressed while at least one undo is available (nUndo &gt; 0) and
        /// unpressed at 0 or below.
        /// </summary>
        public void OnAnnotationUndoChanged(int nUndo)
        {
            if (nUndo > 0)
            {
                this.btnUndo.IsPressed = true;
            } else
            {
                this.btnUndo.IsPressed = false;
            }
        }

        /// <summary>
        /// Sets button visibility for the toolbar type the session reports. GALLERYOTHERUSERS hides
        /// every listed button and both dividers, leaving the normal snapshot button visible.
        /// Moving away from GALLERYOTHERUSERS (judged by LastToolbar) makes them visible again. Any
        /// other transition changes nothing.
        /// </summary>
        public void OnAnnotationToolbarChanged(ToolbarType toolbar)
        {
            // The list is only used to set Visibility; IsEnabled is not touched.
            List<ImageButton> btnListToDisable = new List<ImageButton>();

            if (toolbar == ToolbarType.GALLERYOTHERUSERS)
            {
                btnListToDisable.Add(this.btnFlipchart);
                btnListToDisable.Add(this.btnGallerySnapshot);
                btnListToDisable.Add(this.btnRecording);
                btnListToDisable.Add(this.btnPencil);
                btnListToDisable.Add(this.btnHighLighter);
                btnListToDisable.Add(this.btnLinesAndShapes);
                btnListToDisable.Add(this.btnText);
                btnListToDisable.Add(this.btnEraser);
                btnListToDisable.Add(this.btnLaserPointer);
                btnListToDisable.Add(this.btnUndo);
                btnListToDisable.Add(this.btnRedo);
                btnListToDisable.Add(this.btnPage);
                btnListToDisable.Add(this.btnEffect);
                btnListToDisable.Add(this.btnAnnoSwitch);

                foreach (ImageButton button in btnListToDisable)
                {
                    button.Visibility = Visibility.Collapsed;
                }
                this.divide1.Visibility = Visibility.Collapsed;
                this.divide2.Visibility = Visibility.Collapsed;
                this.btnSnapshot.Visibility = Visibility.Visible;
            }
            else if (App.GetAppInstance().RemoteSessionData.AnnotationInfo.LastToolbar == ToolbarType.GALLERYOTHERUSERS)
            {
                // This restore list has btnSnapshot where the hide list had btnGallerySnapshot.
                // btnCloseGallery is in neither list, so showGalleryModifyButtons still controls
                // that pair.
                btnListToDisable.Add(this.btnFlipchart);
                btnListToDisable.Add(this.btnSnapshot);
                btnListToDisable.Add(this.btnRecording);
                btnListToDisable.Add(this.btnPencil);
                btnListToDisable.Add(this.btnHighLighter);
                btnListToDisable.Add(this.btnLinesAndShapes);
                btnListToDisable.Add(this.btnText);
                btnListToDisable.Add(this.btnEraser);
                btnListToDisable.Add(this.btnLaserPointer);
                btnListToDisable.Add(this.btnUndo);
                btnListToDisable.Add(this.btnRedo);
                btnListToDisable.Add(this.btnPage);
                btnListToDisable.Add(this.btnEffect);
                btnListToDisable.Add(this.btnAnnoSwitch);

                foreach (ImageButton button in btnListToDisable)
                {
                    button.Visibility = Visibility.Visible;
                }
                this.divide1.Visibility = Visibility.Visible;
                this.divide2.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Only shrinks the page to the main row. sv2, sv3 and the preview grid keep their
        /// visibility.
        /// </summary>
        public void OnLostFocus()
        {
            this.Height = HEIGHT_MAIN;
        }

        /// <summary>
        /// The grid is shown before the submenu is drawn into it, so the preview appears in a
        /// visible area.
        /// </summary>
        public void displayPreview(ISubmenu submenu)
        {
            App.GetAppInstance().RemotePage.showPreviewGrid();
            App.GetAppInstance().RemotePage.displayAnnotationPreview(submenu);
        }

        public void hidePreview()
        {
            App.GetAppInstance().RemotePage.hidePreviewGrid();
        }

        /// <summary>
        /// Turns the annotation exit button on or off. No other line in this file changes
        /// btnAnnoSwitch.IsEnabled.
        /// </summary>
        public void enableExit(bool bEnable)
        {
            btnAnnoSwitch.IsEnabled = bEnable;
        }

    }
}
