/*
 * Pen settings for the ellipse annotation tool, held by a submenu that a toolbar drives through
 * ISubmenu. Button indices 0 to 4 pick one of five pen colors, and 5 and 6 pick solid or dashed
 * spacing. setIcon draws those same indices and marks the button that matches the current state,
 * and setSlide shows the size on a slider. sendButtonCommand, setSize and the properties only
 * change fields; nothing reaches the remote page until doSendCommand sends the tool, color, scaled
 * size and spacing together.
 */
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Controls;
using IrisClientMetro.Common;
using IrisClientMetro.Annotation;

using Windows.UI;
using Windows.UI.Xaml.Media.Imaging;

namespace IrisClientMetro
{
    public sealed class CircleSubmenu : ISubmenu
    {
        /// <summary>
        /// Size in slider units; doSendCommand divides it by 100, so the default 1.0 is sent as
        /// 0.01.
        /// </summary>
        double m_fSize = 1.0;
        /// <summary>
        /// Zero means solid; setIcon treats any positive value as dashed.
        /// </summary>
        ushort m_nSpacing;
        Windows.UI.Color m_color = DrawInfo.PEN_RED;

        public CircleSubmenu()
        {
        }

        public double Size
        {
            get { return m_fSize; }
            set { m_fSize = value; }
        }

        public Windows.UI.Color DrawColor
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public ushort Spacing
        {
            get { return m_nSpacing; }
            set { m_nSpacing = value; }
        }

        #region ISubmenu
        /// <summary>
        /// Indices 0 to 4 set the color and 5 to 6 set the spacing; any other index leaves every
        /// field unchanged. Nothing is sent from here, so doSendCommand must follow for the choice
        /// to take effect.
        /// </summary>
        public void sendButtonCommand(int nIndex)
        {
            App nApp = App.GetAppInstance();

            switch (nIndex)
            {
                case 0:
                    m_color = DrawInfo.PEN_RED;
                    break;
                case 1:
                    m_color = DrawInfo.PEN_YELLOW;
                    break;
                case 2:
                    m_color = DrawInfo.PEN_BLUE;
                    break;
                case 3:
                    m_color = DrawInfo.PEN_GREEN;
                    break;
                case 4:
                    m_color = DrawInfo.PEN_BLACK;
                    break;
                case 5:
                    m_nSpacing = 0;
                    break;
                case 6:
                    m_nSpacing = 1;
                    break;
            }
        }

        /// <summary>
        /// Plain buttons have no role in this submenu, so they are hidden whatever the index.
        /// </summary>
        public void setIcon(int nIndex, Button button)
        {
            button.Visibility = Visibility.Collapsed;
        }

        public void setIcon(int nIndex, ImageButton button)
        {
            switch (nIndex)
            {
                case 0:
					button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_red.png", "/Images/AnnoToolBarRes/color/color_red_press.png", "/Images/AnnoToolBarRes/color/color_red_press.png");
                    // Color buttons share group 20 and the two spacing buttons share group 201,
                    // which keeps the color choice apart from the spacing choice.
                    button.GroupId = 20;
                    // IsPressed is only ever set to true here, so a button that does not match the
                    // current color keeps whatever pressed state it already had.
                    if (m_color == DrawInfo.PEN_RED) button.IsPressed = true;
                    button.Visibility = Visibility.Visible;
                    break;

                case 1:
					button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_yellow.png", "/Images/AnnoToolBarRes/color/color_yellow_press.png", "/Images/AnnoToolBarRes/color/color_yellow_press.png");
                    button.GroupId = 20;
                    if (m_color == DrawInfo.PEN_YELLOW) button.IsPressed = true;
                    button.Visibility = Visibility.Visible;
                    break;

                case 2:
					button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_blue.png", "/Images/AnnoToolBarRes/color/color_blue_press.png", "/Images/AnnoToolBarRes/color/color_blue_press.png");
                    button.GroupId = 20;
                    if (m_color == DrawInfo.PEN_BLUE) button.IsPressed = true;
                    button.Visibility = Visibility.Visible;
                    break;

                case 3:
					button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_green.png", "/Images/AnnoToolBarRes/color/color_green_press.png", "/Images/AnnoToolBarRes/color/color_green_press.png");
                    button.GroupId = 20;
                    if (m_color == DrawInfo.PEN_GREEN) button.IsPressed = true;
                    button.Visibility = Visibility.Visible;
                    break;

                case 4:
					button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_black.png", "/Images/AnnoToolBarRes/color/color_black_press.png", "/Images/AnnoToolBarRes/color/color_black_press.png");
                    button.GroupId = 20;
                    if (m_color == DrawInfo.PEN_BLACK) button.IsPressed = true;
                    button.Visibility = Visibility.Visible;
                    break;

                case 5:
					button.setDefaultIcon("/Images/AnnoToolBarRes/Dash/linestring.png", "/Images/AnnoToolBarRes/Dash/linestring_press.png", "/Images/AnnoToolBarRes/Dash/linestring_press.png");
                    button.GroupId = 201;
                    // Solid is pressed only for a spacing of exactly 0.
                    if (m_nSpacing == 0) button.IsPressed = true;
                    button.Visibility = Visibility.Visible;
                    break;

                case 6:
					button.setDefaultIcon("/Images/AnnoToolBarRes/Dash/linedash.png", "/Images/AnnoToolBarRes/Dash/linedash_press.png", "/Images/AnnoToolBarRes/Dash/linedash_press.png");
                    button.GroupId = 201;
                    // Any positive spacing counts as dashed, so a value of 2 set through Spacing
                    // still presses this button.
                    if (m_nSpacing > 0) button.IsPressed = true;
                    button.Visibility = Visibility.Visible;
                    break;

                // Any other index, including a negative one, gets group -1 and is hidden, so
                // unused toolbar slots do not show.
                default: 
                    button.GroupId = -1;
                    button.Visibility = Visibility.Collapsed;
                    break;
            }
        }

        /// <summary>
        /// The element is made visible even when it is not a Slider; in that case only its
        /// visibility changes.
        /// </summary>
        public void setSlide(UIElement element)
        {
            Slider slider = element as Slider;
            if (slider != null)
            {
                slider.Value = m_fSize;
            }

            element.Visibility = Visibility.Visible;
        }

        public void setSize(double fSize)
        {
            m_fSize = fSize;
        }

        public void doSendCommand()
        {
            App nApp = App.GetAppInstance();
			// The size is scaled down by 100 here, so a slider value of 50 is sent as 0.5. The
			// line type and stamp are always SOLID and CHECK, and the dash choice travels only
			// through m_nSpacing.
			nApp.RemotePage.AnnoSetTool(ToolType.ELLIPSE, this.m_color, (float)this.m_fSize/100, this.m_nSpacing, LineType.SOLID, StampType.CHECK);
        }
        #endregion
    }
}
