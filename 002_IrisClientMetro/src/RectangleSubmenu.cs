/*
 * Keeps the rectangle tool's choices for the toolbar submenu: an outline color, a spacing value
 * and a size. A toolbar calls setIcon for each slot index to set up its buttons, and
 * sendButtonCommand with the index of a pressed button to store the matching choice. It calls
 * setSlide and setSize to show and read back the size slider, and doSendCommand to pass the
 * current values to the remote page's AnnoSetTool. Slots 0–4 are colors and slots 5–6 are spacing,
 * and this index mapping must stay the same in setIcon and sendButtonCommand.
 */
using Windows.UI;
using IrisClientMetro.Annotation;
using IrisClientMetro.Common;

namespace IrisClientMetro
{
    public sealed class RectangleSubmenu : ISubmenu
    {
        /// <summary>
        /// Raw slider value; it is divided by 100 only when sent, so the default 1.0 goes out as
        /// 0.01.
        /// </summary>
        private double m_fSize = 1.0;
        public double Size
        {
            get { return m_fSize; }
            set { m_fSize = value; }
        }

        /// <summary>
        /// Starts as red, so slot 0 is shown pressed before any color is chosen.
        /// </summary>
        private Windows.UI.Color m_color = DrawInfo.PEN_RED;
        public Windows.UI.Color DrawColor
        {
            get { return m_color; }
            set { m_color = value; }
        }

        /// <summary>
        /// Zero selects the slot 5 style and any value above zero the slot 6 style;
        /// sendButtonCommand only ever stores 0 or 1. Defaults to 0.
        /// </summary>
        private ushort m_nSpacing;
        public ushort Spacing
        {
            get { return m_nSpacing; }
            set { m_nSpacing = value; }
        }

        public RectangleSubmenu()
        {

        }

        /// <summary>
        /// Maps a slot index to a stored choice without sending anything; the new values reach the
        /// remote side only when doSendCommand runs. Indexes outside 0–6 change nothing.
        /// </summary>
        public void sendButtonCommand(int nIndex)
        {
            App app = App.GetAppInstance();
            switch (nIndex)
            {
                case 0:
                    this.DrawColor = DrawInfo.PEN_RED;
                    break;
                case 1:
                    this.DrawColor = DrawInfo.PEN_YELLOW;
                    break;
                case 2:
                    this.DrawColor = DrawInfo.PEN_BLUE;
                    break;
                case 3:
                    this.DrawColor = DrawInfo.PEN_GREEN;
                    break;
                case 4:
                    this.DrawColor = DrawInfo.PEN_BLACK;
                    break;
                case 5:
                    this.m_nSpacing = 0;
                    break;
                case 6:
                    this.m_nSpacing = 1;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Plain buttons get no content from this submenu and are always hidden.
        /// </summary>
        public void setIcon(int nIndex, Windows.UI.Xaml.Controls.Button button)
        {
            button.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
        }

        /// <summary>
        /// Each slot gets its normal and pressed image paths, plus a group id that ties it to the
        /// other slots of the same kind. A slot is shown pressed when it matches the stored choice.
        /// Colors 0–4 share GROUPID_RECT_COLOR and spacing slots 5–6 share GROUPID_RECT_THICKNESS.
        /// Any other index gets group -1 and is hidden, so a toolbar with more slots shows only
        /// seven.
        /// </summary>
        public void setIcon(int nIndex, ImageButton button)
        {
            switch (nIndex)
            {
                case 0:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_red.png", "/Images/AnnoToolBarRes/color/color_red_press.png", "/Images/AnnoToolBarRes/color/color_red_press.png");
                    button.GroupId = (int)EnumGroupID.GROUPID_RECT_COLOR;

                    if (this.DrawColor == DrawInfo.PEN_RED)
                        button.IsPressed = true;
                    button.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    break;
                case 1:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_yellow.png", "/Images/AnnoToolBarRes/color/color_yellow_press.png", "/Images/AnnoToolBarRes/color/color_yellow_press.png");

                    button.GroupId = (int)EnumGroupID.GROUPID_RECT_COLOR;

                    if (this.DrawColor == DrawInfo.PEN_YELLOW)
                        button.IsPressed = true;
                    button.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    break;
                case 2:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_blue.png", "/Images/AnnoToolBarRes/color/color_blue_press.png", "/Images/AnnoToolBarRes/color/color_blue_press.png");

                    button.GroupId = (int)EnumGroupID.GROUPID_RECT_COLOR;

                    if (this.DrawColor == DrawInfo.PEN_BLUE)
                        button.IsPressed = true;
                    button.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    break;
                case 3:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_green.png", "/Images/AnnoToolBarRes/color/color_green_press.png", "/Images/AnnoToolBarRes/color/color_green_press.png");

                    button.GroupId = (int)EnumGroupID.GROUPID_RECT_COLOR;

                    if (this.DrawColor == DrawInfo.PEN_GREEN)
                        button.IsPressed = true;
                    button.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    break;
                case 4:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_black.png", "/Images/AnnoToolBarRes/color/color_black_press.png", "/Images/AnnoToolBarRes/color/color_black_press.png");

                    button.GroupId = (int)EnumGroupID.GROUPID_RECT_COLOR;

                    if (this.DrawColor == DrawInfo.PEN_BLACK)
                        button.IsPressed = true;

                    button.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    break;
                case 5:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/Dash/linestring.png", "/Images/AnnoToolBarRes/Dash/linestring_press.png", "/Images/AnnoToolBarRes/Dash/linestring_press.png");

                    button.GroupId = (int)EnumGroupID.GROUPID_RECT_THICKNESS;

                    if (this.m_nSpacing == 0)
                        button.IsPressed = true;
                    button.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    break;
                case 6:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/Dash/linedash.png", "/Images/AnnoToolBarRes/Dash/linedash_press.png", "/Images/AnnoToolBarRes/Dash/linedash_press.png");

                    button.GroupId = (int)EnumGroupID.GROUPID_RECT_THICKNESS;

                    // Tests > 0 rather than == 1, so any nonzero spacing set through the Spacing
                    // property still marks this slot.
                    if (this.m_nSpacing > 0)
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
        /// Copies the stored size onto the element only when it is a Slider, then shows the element
        /// whatever its type.
        /// </summary>
        public void setSlide(Windows.UI.Xaml.UIElement element)
        {
            var slider = element as Windows.UI.Xaml.Controls.Slider;
            if (slider != null)
                slider.Value = this.Size;

            element.Visibility = Windows.UI.Xaml.Visibility.Visible;
        }

        /// <summary>
        /// Stores the size as given; the scaling happens in doSendCommand.
        /// </summary>
        public void setSize(double fSize)
        {
            this.Size = fSize;
        }

        /// <summary>
        /// Sends the rectangle tool with the stored color and spacing. The size is scaled by 1/100,
        /// so a slider value of 50 is sent as 0.5f. The solid line type and the CHECK stamp are
        /// passed as fixed values.
        /// </summary>
        public void doSendCommand()
        {
            App app = App.GetAppInstance();
            app.RemotePage.AnnoSetTool(ToolType.RECTANGLE, this.DrawColor, (float)Size / 100, this.Spacing, LineType.SOLID, StampType.CHECK);
        }
    }
}
