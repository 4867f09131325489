/*
 * Stores the freehand pen colour and width and sends them to the remote page as a PENCIL tool when
 * doSendCommand runs. Buttons 0 to 4 set m_color from the DrawInfo pen colours, and the width
 * comes in through setSize or Size. setIcon and setSlide read the same fields back, so the menu
 * shows the current choice. A click sends nothing on its own; doSendCommand must run after colour
 * or width change for the remote tool to follow.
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
    public sealed class PenSubmenu : ISubmenu
    {
        /// <summary>
        /// Width as held on the slider, default 1. It is divided by 100 when sent, giving 0.01f by
        /// default.
        /// </summary>
        double m_fSize = 1;
        /// <summary>
        /// Red by default, so colour button 0 starts pressed.
        /// </summary>
        Windows.UI.Color m_color = DrawInfo.PEN_RED;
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

        public PenSubmenu()
        {
        }

        /// <summary>
        /// Only records the colour; indices outside 0 to 4 are ignored.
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
            }
        }

        /// <summary>
        /// This menu uses no plain buttons, so each one is collapsed.
        /// </summary>
        public void setIcon(int nIndex, Windows.UI.Xaml.Controls.Button button)
        {
            button.Visibility = Visibility.Collapsed;   // 按钮消失
        }

        /// <summary>
        /// Same colours and icons as the line menu but in group 1. A button is pressed only when
        /// its colour equals m_color and is never unpressed here. Other indices get group -1 and
        /// are hidden.
        /// </summary>
        public void setIcon(int nIndex, IrisClientMetro.Common.ImageButton button)
        {
            // 设置按钮的icon
            switch (nIndex)
            {
                case 0:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_red.png", "/Images/AnnoToolBarRes/color/color_red_press.png", "/Images/AnnoToolBarRes/color/color_red_press.png");
                    if (m_color == DrawInfo.PEN_RED)
                    {
                        button.IsPressed = true;
                    }
                    button.GroupId = 1;
                    button.Visibility = Visibility.Visible;
                    break;
                case 1:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_yellow.png", "/Images/AnnoToolBarRes/color/color_yellow_press.png", "/Images/AnnoToolBarRes/color/color_yellow_press.png");
                    if (m_color == DrawInfo.PEN_YELLOW)
                    {
                        button.IsPressed = true;
                    }
                    button.GroupId = 1;
                    button.Visibility = Visibility.Visible;
                    break;
                case 2:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_blue.png", "/Images/AnnoToolBarRes/color/color_blue_press.png", "/Images/AnnoToolBarRes/color/color_blue_press.png");
                    if (m_color == DrawInfo.PEN_BLUE)
                    {
                        button.IsPressed = true;
                    }
                    button.GroupId = 1;
                    button.Visibility = Visibility.Visible;
                    break;
                case 3:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_green.png", "/Images/AnnoToolBarRes/color/color_green_press.png", "/Images/AnnoToolBarRes/color/color_green_press.png");
                    if (m_color == DrawInfo.PEN_GREEN)
                    {
                        button.IsPressed = true;
                    }
                    button.GroupId = 1;
                    button.Visibility = Visibility.Visible;
                    break;
                case 4:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_black.png", "/Images/AnnoToolBarRes/color/color_black_press.png", "/Images/AnnoToolBarRes/color/color_black_press.png");
                    if (m_color == DrawInfo.PEN_BLACK)
                    {
                        button.IsPressed = true;
                    }
                    button.GroupId = 1;
                    button.Visibility = Visibility.Visible;
                    break;
                default:
                    button.GroupId = -1;
                    button.Visibility = Visibility.Collapsed;   // 按钮消失
                    break;
            }
        }

        /// <summary>
        /// Syncs the slider to m_fSize before showing it, so switching back to the pen restores its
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

        /// <summary>
        /// Stores the width only; the remote tool changes on the next doSendCommand.
        /// </summary>
        public void setSize(double fSize)
        {
            m_fSize = fSize;
        }

        /// <summary>
        /// Example: width 20 with green sends PEN_GREEN with 20 / 100 = 0.2f, spacing 0, SOLID and
        /// CHECK.
        /// </summary>
        public void doSendCommand()
        {
            App app = App.GetAppInstance();
            app.RemotePage.AnnoSetTool(IrisClientMetro.Annotation.ToolType.PENCIL, m_color, (float)m_fSize / 100, 0,
                IrisClientMetro.Annotation.LineType.SOLID, IrisClientMetro.Annotation.StampType.CHECK);
        }

    }
}
