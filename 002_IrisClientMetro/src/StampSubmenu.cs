/*
 * Keeps the stamp tool's choices for the toolbar submenu: which of six stamp shapes to place, and
 * a size. A toolbar calls setIcon for each slot index to set up the shape buttons, and
 * sendButtonCommand with a pressed slot index to store its shape. It calls setSlide and setSize to
 * show and read back the size slider, and doSendCommand to pass the shape and scaled size to the
 * remote page's AnnoSetTool. Slot indexes 0–5 map to the same shapes in both setIcon and
 * sendButtonCommand, so the two switches must change together.
 */
using IrisClientMetro.Annotation;
using IrisClientMetro.Common;

namespace IrisClientMetro
{
    public sealed class StampSubmenu : ISubmenu
    {
        /// <summary>
        /// Raw slider value, divided by 100 only when sent; the default 1.0 goes out as 0.01.
        /// </summary>
        private double m_fSize = 1.0;
        public double Size
        {
            get { return m_fSize; }
            set { m_fSize = value; }
        }

        /// <summary>
        /// Starts as HEART, so slot 0 shows pressed before any shape is chosen.
        /// </summary>
        private StampType m_stamp = StampType.HEART;
        public StampType Stamp
        {
            get { return m_stamp; }
            set { m_stamp = value; }
        }

        public StampSubmenu()
        {

        }
        /// <summary>
        /// Only stores the shape; nothing is sent until doSendCommand runs. Indexes outside 0–5
        /// leave the current stamp as it is.
        /// </summary>
        public void sendButtonCommand(int nIndex)
        {
            App app = App.GetAppInstance();
            switch (nIndex)
            {
                case 0:
                    this.Stamp = StampType.HEART;
                    break;
                case 1:
                    this.Stamp = StampType.STAR;
                    break;
                case 2:
                    this.Stamp = StampType.CHECK;
                    break;
                case 3:
                    this.Stamp = StampType.X;
                    break;
                case 4:
                    this.Stamp = StampType.SMILE;
                    break;
                case 5:
                    this.Stamp = StampType.POINTER;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Plain buttons are not used by this submenu and are always hidden.
        /// </summary>
        public void setIcon(int nIndex, Windows.UI.Xaml.Controls.Button button)
        {
            button.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
        }

        /// <summary>
        /// All six shape slots share GROUPID_PAINT_SHAPE, so they form one group. The slot whose
        /// shape equals the stored stamp is shown pressed. Each slot passes its pressed image as
        /// both the second and the third path. Any other index gets group -1 and is hidden.
        /// </summary>
        public void setIcon(int nIndex, ImageButton button)
        {
            switch (nIndex)
            {
                case 0:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/Shapes/shape_heart_d.png", "/Images/AnnoToolBarRes/Shapes/shape_heart_p.png", "/Images/AnnoToolBarRes/Shapes/shape_heart_p.png");
                    button.GroupId = (int)EnumGroupID.GROUPID_PAINT_SHAPE;

                    if (this.Stamp == StampType.HEART)
                        button.IsPressed = true;
                    button.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    break;
                case 1:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/Shapes/shape_star_d.png", "/Images/AnnoToolBarRes/Shapes/shape_star_p.png", "/Images/AnnoToolBarRes/Shapes/shape_star_p.png");
                    button.GroupId = (int)EnumGroupID.GROUPID_PAINT_SHAPE;

                    if (this.Stamp == StampType.STAR)
                        button.IsPressed = true;
                    button.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    break;
                case 2:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/Shapes/shape_check_d.png", "/Images/AnnoToolBarRes/Shapes/shape_check_p.png", "/Images/AnnoToolBarRes/Shapes/shape_check_p.png");
                    button.GroupId = (int)EnumGroupID.GROUPID_PAINT_SHAPE;

                    if (this.Stamp == StampType.CHECK)
                        button.IsPressed = true;
                    button.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    break;
                case 3:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/Shapes/shape_x_d.png", "/Images/AnnoToolBarRes/Shapes/shape_x_p.png", "/Images/AnnoToolBarRes/Shapes/shape_x_p.png");
                    button.GroupId = (int)EnumGroupID.GROUPID_PAINT_SHAPE;

                    if (this.Stamp == StampType.X)
                        button.IsPressed = true;
                    button.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    break;
                case 4:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/Shapes/shape_smile_d.png", "/Images/AnnoToolBarRes/Shapes/shape_smile_p.png", "/Images/AnnoToolBarRes/Shapes/shape_smile_p.png");
                    button.GroupId = (int)EnumGroupID.GROUPID_PAINT_SHAPE;

                    if (this.Stamp == StampType.SMILE)
                        button.IsPressed = true;
                    button.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    break;
                case 5:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/Shapes/shape_pointer_d.png", "/Images/AnnoToolBarRes/Shapes/shape_pointer_p.png", "/Images/AnnoToolBarRes/Shapes/shape_pointer_p.png");
                    button.GroupId = (int)EnumGroupID.GROUPID_PAINT_SHAPE;

                    if (this.Stamp == StampType.POINTER)
                        button.IsPressed = true;
                    button.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    break;
                default:
                    button.GroupId = -1;
                    button.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    break;
            }
        }

        /// <summary>
        /// Shows the element in every case, but copies the stored size onto it only when it is a
        /// Slider.
        /// </summary>
        public void setSlide(Windows.UI.Xaml.UIElement element)
        {
            var slider = element as Windows.UI.Xaml.Controls.Slider;
            if (slider != null)
                slider.Value = this.Size;

            element.Visibility = Windows.UI.Xaml.Visibility.Visible;
        }

        /// <summary>
        /// Keeps the value unscaled; doSendCommand divides it by 100.
        /// </summary>
        public void setSize(double fSize)
        {
            this.Size = fSize;
        }

        /// <summary>
        /// Color is fixed to black and spacing to 0 here because this submenu stores neither; only
        /// the stamp and the size come from the user. A size of 25 is sent as 0.25f.
        /// </summary>
        public void doSendCommand()
        {
            App app = App.GetAppInstance();
            app.RemotePage.AnnoSetTool(ToolType.STAMP, Windows.UI.Colors.Black, (float)Size / 100, 0, LineType.SOLID, this.Stamp);
        }
    }
}
