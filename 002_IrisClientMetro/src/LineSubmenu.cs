/*
 * Keeps the colour, width and dash spacing for the straight-line tool and sends them together as a
 * LINE tool when doSendCommand runs. Buttons 0 to 4 pick a pen colour, and 5 and 6 pick solid or
 * dashed by setting m_nSpacing. setSize or Size store the slider width. setIcon shows the colours
 * and the two dash styles as separate button groups and presses the ones that match the stored
 * state, so the menu reflects the last choices when it is rebuilt.
 */
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using IrisClientMetro.Annotation;
using Windows.UI;
using Windows.System;

namespace IrisClientMetro
{
    public sealed class LineSubmenu : ISubmenu
    {
        /// <summary>
        /// Slider width, divided by 100 when sent, so the default 1 becomes 0.01f.
        /// </summary>
        double m_fSize = 1;
        Windows.UI.Color m_color = DrawInfo.PEN_RED;
        /// <summary>
        /// 0 means solid and 1 is set by the dashed button. A ushort defaults to 0, so the solid
        /// button starts pressed.
        /// </summary>
        ushort m_nSpacing;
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

        /// <summary>
        /// Any value above 0 set here makes setIcon press the dashed button, and the value is
        /// passed to AnnoSetTool as is.
        /// </summary>
        public ushort Spacing
        {
            get { return m_nSpacing; }
            set { m_nSpacing = value; }
        }

        public LineSubmenu()
        {
        }

        /// <summary>
        /// Colour and spacing are independent: a click changes one and keeps the other. Indices
        /// above 6 do nothing. Nothing is sent until doSendCommand.
        /// </summary>
        public void sendButtonCommand(int nIndex)
        {
            App app = App.GetAppInstance();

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
        /// This menu uses no plain buttons, so each one is collapsed.
        /// </summary>
        public void setIcon(int nIndex, Windows.UI.Xaml.Controls.Button button)
        {
            button.Visibility = Visibility.Collapsed;   // 按钮消失
        }

        public void setIcon(int nIndex, IrisClientMetro.Common.ImageButton button)
        {
            // 设置按钮的icon
            switch (nIndex)
            {
                case 0:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_red.png", "/Images/AnnoToolBarRes/color/color_red_press.png", "/Images/AnnoToolBarRes/color/color_red_press.png");
                    // Colour buttons share group 22 and the dash buttons use group 221, so the two
                    // choices sit in separate groups.
                    button.GroupId = 22;
                    if (m_color == DrawInfo.PEN_RED)
                    {
                        button.IsPressed = true;
                    }

                    button.Visibility = Visibility.Visible;
                    break;
                case 1:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_yellow.png", "/Images/AnnoToolBarRes/color/color_yellow_press.png", "/Images/AnnoToolBarRes/color/color_yellow_press.png");
                    button.GroupId = 22;
                    if (m_color == DrawInfo.PEN_YELLOW)
                    {
                        button.IsPressed = true;
                    }
                    button.Visibility = Visibility.Visible;
                    break;
                case 2:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_blue.png", "/Images/AnnoToolBarRes/color/color_blue_press.png", "/Images/AnnoToolBarRes/color/color_blue_press.png");
                    button.GroupId = 22;
                    if (m_color == DrawInfo.PEN_BLUE)
                    {
                        button.IsPressed = true;
                    }
                    button.Visibility = Visibility.Visible;
                    break;
                case 3:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_green.png", "/Images/AnnoToolBarRes/color/color_green_press.png", "/Images/AnnoToolBarRes/color/color_green_press.png");
                    button.GroupId = 22;
                    if (m_color == DrawInfo.PEN_GREEN)
                    {
                        button.IsPressed = true;
                    }
                    button.Visibility = Visibility.Visible;
                    break;
                case 4:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_black.png", "/Images/AnnoToolBarRes/color/color_black_press.png", "/Images/AnnoToolBarRes/color/color_black_press.png");
                    button.GroupId = 22;
                    if (m_color == DrawInfo.PEN_BLACK)
                    {
                        button.IsPressed = true;
                    }
                    button.Visibility = Visibility.Visible;
                    break;
                case 5:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/Dash/linestring.png", "/Images/AnnoToolBarRes/Dash/linestring_press.png", "/Images/AnnoToolBarRes/Dash/linestring_press.png");
                    button.GroupId = 221;
                    if (m_nSpacing == 0)
                    {
                        button.IsPressed = true;
                    }
                    button.Visibility = Visibility.Visible;
                    break;
                case 6:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/Dash/linedash.png", "/Images/AnnoToolBarRes/Dash/linedash_press.png", "/Images/AnnoToolBarRes/Dash/linedash_press.png");
                    button.GroupId = 221;
                    // Tests > 0 rather than == 1, so any nonzero spacing shows as dashed.
                    if (m_nSpacing > 0)
                    {
                        button.IsPressed = true;
                    }
                    button.Visibility = Visibility.Visible;
                    break;
                // Indices above 6 get group -1 and are hidden.
                default:
                    button.GroupId = -1;
                    button.Visibility = Visibility.Collapsed;   // 按钮消失
                    break;
            }
        }

        /// <summary>
        /// Syncs the slider to m_fSize before showing it, so returning to this tool restores its
        /// width.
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

        /// <summary>
        /// Example: width 50, blue and dashed sends PEN_BLUE, 0.5f and spacing 1. The line type
        /// argument is SOLID in every case, so dashing is carried only by the spacing argument.
        /// </summary>
        public void doSendCommand()
        {
            App app = App.GetAppInstance();

            app.RemotePage.AnnoSetTool(IrisClientMetro.Annotation.ToolType.LINE, m_color, (float)m_fSize / 100, m_nSpacing,
                IrisClientMetro.Annotation.LineType.SOLID, IrisClientMetro.Annotation.StampType.CHECK);
        }

    }
}
