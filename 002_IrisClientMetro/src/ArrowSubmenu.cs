/*
 * Holds the pen settings for the arrow annotation tool and turns them into a command for a line
 * with an arrowhead at its end. A submenu page calls setIcon for each button slot to draw colour
 * and dash buttons that show the current state. It calls sendButtonCommand when a button is
 * tapped, to change colour or dash spacing, and setSize when its slider moves. doSendCommand then
 * pushes colour, width and spacing to the remote page. All state sits in three fields and persists
 * between calls, so the last choices show again the next time the same object is used.
 */
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using IrisClientMetro.Annotation;
using IrisClientMetro.Common;

namespace IrisClientMetro
{
    public sealed class ArrowSubmenu : ISubmenu
    {
        /// <summary>
        /// Pen width in slider units; doSendCommand divides it by 100, so the default 1.0 is sent
        /// as a width of 0.01.
        /// </summary>
        private double m_fSize = 1.0f;

        private Color m_color = DrawInfo.PEN_RED;
        /// <summary>
        /// 0 draws a solid line. The buttons here only ever set 0 or 1, while setIcon treats any
        /// value above 0 as dashed.
        /// </summary>
        private ushort m_nSpacing = 0; // space between dashes


        public ArrowSubmenu()
        {
        }


        public double Size
        {
            get
            {
                return m_fSize;
            }
            set
            {
                m_fSize = value;
            }
        }
        public Color DrawColor
        {
            get
            {
                return m_color;
            }
            set
            {
                m_color = value;
            }
        }
        /// <summary>
        /// The setter accepts any value. A nonzero value marks the dashed button pressed in setIcon
        /// and is sent unchanged in doSendCommand.
        /// </summary>
        public ushort Spacing
        {
            get
            {
                return m_nSpacing;
            }
            set
            {
                m_nSpacing = value;
            }
        }


        /// <see cref="ISubmenu.sendButtonCommand"/>
        public void sendButtonCommand(int nIndex)
        {
            App app = App.GetAppInstance();
            // Indices follow the button order of the hosting page: 0 to 4 pick a colour, and 5 and
            // 6 pick solid or dashed. Any other index leaves the state unchanged, including -1
            // from a button that is not in the page's list. Nothing is sent from here; the caller
            // decides when to refresh the preview or send the tool.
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
                default:
                    break;
            }

        }
        /// <see cref="ISubmenu.setIcon"/>
        public void setIcon(int nIndex, Button button)
        {
            // Every slot passed as a plain Button is hidden, whatever its index, so only
            // ImageButton slots appear in this menu.
            button.Visibility = Visibility.Collapsed;
        }

        /// <see cref="ISubmenu.setIcon"/>
        public void setIcon(int nIndex, ImageButton button)
        {
            // Each case loads the normal and pressed images and puts colours in the pen group and
            // line styles in the pen-style group. It marks the button pressed only when it matches
            // the current colour or spacing. Slots 7 and above get group -1 and are hidden, so
            // this menu shows seven buttons.
            switch (nIndex)
            {
                case 0:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_red.png",
                        "/Images/AnnoToolBarRes/color/color_red_press.png", 
                        "/Images/AnnoToolBarRes/color/color_red_press.png");
                    button.GroupId = (int)GroupType.GROUP_PEN;
                    if (this.m_color == Annotation.DrawInfo.PEN_RED)
                        button.IsPressed = true;
                    button.Visibility = Visibility.Visible;
                    break;
                case 1:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_yellow.png",
                        "/Images/AnnoToolBarRes/color/color_yellow_press.png",
                        "/Images/AnnoToolBarRes/color/color_yellow_press.png");
                    button.GroupId = (int)GroupType.GROUP_PEN;
                    if (this.m_color == Annotation.DrawInfo.PEN_YELLOW)
                        button.IsPressed = true;
                    button.Visibility = Visibility.Visible;
                    break;
                case 2:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_blue.png",
                        "/Images/AnnoToolBarRes/color/color_blue_press.png",
                        "/Images/AnnoToolBarRes/color/color_blue_press.png");
                    button.GroupId = (int)GroupType.GROUP_PEN;
                    if (this.m_color == Annotation.DrawInfo.PEN_BLUE)
                        button.IsPressed = true;
                    button.Visibility = Visibility.Visible;
                    break;
                case 3:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_green.png",
                        "/Images/AnnoToolBarRes/color/color_green_press.png",
                        "/Images/AnnoToolBarRes/color/color_green_press.png");
                    button.GroupId = (int)GroupType.GROUP_PEN;
                    if (this.m_color == Annotation.DrawInfo.PEN_GREEN)
                        button.IsPressed = true;
                    button.Visibility = Visibility.Visible;
                    break;
                case 4:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_black.png",
                        "/Images/AnnoToolBarRes/color/color_black_press.png",
                        "/Images/AnnoToolBarRes/color/color_black_press.png");
                    button.GroupId = (int)GroupType.GROUP_PEN;
                    if (this.m_color == Annotation.DrawInfo.PEN_BLACK)
                        button.IsPressed = true;
                    button.Visibility = Visibility.Visible;
                    break;
                case 5:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/Dash/linestring.png",
                        "/Images/AnnoToolBarRes/Dash/linestring_press.png",
                        "/Images/AnnoToolBarRes/Dash/linestring_press.png");
                    button.GroupId = (int)GroupType.GROUP_PEN_STYLE;
                    if (this.Spacing == 0)
                        button.IsPressed = true;
                    button.Visibility = Visibility.Visible;
                    break;
                case 6:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/Dash/linedash.png",
                        "/Images/AnnoToolBarRes/Dash/linedash_press.png",
                        "/Images/AnnoToolBarRes/Dash/linedash_press.png");
                    button.GroupId = (int)GroupType.GROUP_PEN_STYLE;
                    // Any positive spacing counts as dashed, so a Spacing of 3 set through the
                    // property would still light this button.
                    if (this.Spacing > 0)
                        button.IsPressed = true;
                    button.Visibility = Visibility.Visible;
                    break;
                default:
                    button.GroupId = -1;
                    button.Visibility = Visibility.Collapsed;
                    break;
            }
        }

        /// <see cref="ISubmenu.setSlide"/>
        public void setSlide(UIElement element)
        {
            // Only a Slider receives the stored size; any other element is just made visible.
            Slider slider = element as Slider;
            if (slider != null)
            {
                slider.Value = m_fSize;
            }
            element.Visibility = Visibility.Visible;
        }

        /// <see cref="ISubmenu.setSize"/>
        public void setSize(double fSize)
        {
            m_fSize = fSize;
        }


        /// <see cref="ISubmenu.doSendCommand"/>
        public void doSendCommand()
        {
            App app = App.GetAppInstance();
            // Width is scaled down from slider units, so a Size of 50 is sent as 0.5f. The tool
            // type is LINE with an end arrow, and CHECK is passed as the fixed stamp argument.
            app.RemotePage.AnnoSetTool(ToolType.LINE,
                m_color, (float)(m_fSize / 100.0), m_nSpacing, LineType.END_ARROW, StampType.CHECK);
        }
    }
}
