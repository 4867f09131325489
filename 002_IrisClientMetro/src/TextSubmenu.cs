/*
 * Keeps the text tool's choices for the toolbar submenu: one of five colors, and a size. A toolbar
 * calls setIcon for each slot index to set up the color buttons, and sendButtonCommand with a
 * pressed slot index to store its color. It calls setSlide and setSize to show and read back the
 * size slider, and doSendCommand to pass the color and scaled size to the remote page's
 * AnnoSetTool. Slots 0–4 map to red, yellow, blue, green and black in both switches.
 */
using Windows.UI;
using IrisClientMetro.Common;
using IrisClientMetro.Annotation;


namespace IrisClientMetro
{
    public sealed class TextSubmenu : ISubmenu
    {
        /// <summary>
        /// Raw slider value; only doSendCommand scales it by 1/100, so the default 1.0 is sent as
        /// 0.01.
        /// </summary>
        private double m_fSize = 1.0;
        public double Size
        {
            get { return m_fSize; }
            set { m_fSize = value; }
        }

        /// <summary>
        /// Red by default, which makes slot 0 the pressed button until another color is chosen.
        /// </summary>
        private Windows.UI.Color m_color = DrawInfo.PEN_RED;
        public Windows.UI.Color DrawColor
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public TextSubmenu()
        {

        }

        /// <summary>
        /// Stores the color only; the remote side sees it after doSendCommand runs. Indexes other
        /// than 0–4 change nothing.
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
                default:
                    break;
            }
        }

        /// <summary>
        /// Plain buttons are always hidden for this submenu.
        /// </summary>
        public void setIcon(int nIndex, Windows.UI.Xaml.Controls.Button button)
        {
            button.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
        }

        /// <summary>
        /// Each color slot gets its image paths and is shown pressed when its color equals the
        /// stored one. All five join GROUPID_TEXT_COLOR, so the color buttons form one group. Any
        /// other index gets group -1 and is hidden, which leaves five visible slots.
        /// </summary>
        public void setIcon(int nIndex, ImageButton button)
        {
            switch (nIndex)
            {
                case 0:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_red.png", "/Images/AnnoToolBarRes/color/color_red_press.png", "/Images/AnnoToolBarRes/color/color_red_press.png");
                    if (this.DrawColor == DrawInfo.PEN_RED)
                        button.IsPressed = true;
                    button.GroupId = (int)EnumGroupID.GROUPID_TEXT_COLOR;
                    button.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    break;
                case 1:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_yellow.png", "/Images/AnnoToolBarRes/color/color_yellow_press.png", "/Images/AnnoToolBarRes/color/color_yellow_press.png");
                    if (this.DrawColor == DrawInfo.PEN_YELLOW)
                        button.IsPressed = true;
                    button.GroupId = (int)EnumGroupID.GROUPID_TEXT_COLOR;

                    button.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    break;
                case 2:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_blue.png", "/Images/AnnoToolBarRes/color/color_blue_press.png", "/Images/AnnoToolBarRes/color/color_blue_press.png");
                    if (this.DrawColor == DrawInfo.PEN_BLUE)
                        button.IsPressed = true;
                    button.GroupId = (int)EnumGroupID.GROUPID_TEXT_COLOR;

                    button.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    break;
                case 3:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_green.png", "/Images/AnnoToolBarRes/color/color_green_press.png", "/Images/AnnoToolBarRes/color/color_green_press.png");
                    if (this.DrawColor == DrawInfo.PEN_GREEN)
                        button.IsPressed = true;
                    button.GroupId = (int)EnumGroupID.GROUPID_TEXT_COLOR;

                    button.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    break;
                case 4:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_black.png", "/Images/AnnoToolBarRes/color/color_black_press.png", "/Images/AnnoToolBarRes/color/color_black_press.png");

                    if (this.DrawColor == DrawInfo.PEN_BLACK)
                        button.IsPressed = true;
                    button.GroupId = (int)EnumGroupID.GROUPID_TEXT_COLOR;

                    button.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    break;
                default:
                    button.GroupId = -1;
                    button.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                    break;
            }
        }

        /// <summary>
        /// Shows the element whatever its type, and copies the stored size onto it only when it is
        /// a Slider.
        /// </summary>
        public void setSlide(Windows.UI.Xaml.UIElement element)
        {
            var slider = element as Windows.UI.Xaml.Controls.Slider;
            if (slider != null)
                slider.Value = this.Size;

            element.Visibility = Windows.UI.Xaml.Visibility.Visible;
        }

        /// <summary>
        /// Stored unscaled; doSendCommand divides it by 100.
        /// </summary>
        public void setSize(double fSize)
        {
            this.Size = fSize;
        }

        /// <summary>
        /// Sends the text tool with the stored color and the size scaled by 1/100, so 20 becomes
        /// 0.2f. Spacing 0, the solid line type and the CHECK stamp are fixed arguments.
        /// </summary>
        public void doSendCommand()
        {
            App app = App.GetAppInstance();
            app.RemotePage.AnnoSetTool(ToolType.TEXT, this.DrawColor, (float)Size / 100, 0, LineType.SOLID, StampType.CHECK);
        }

    }
}
