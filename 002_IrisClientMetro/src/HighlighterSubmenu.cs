/*
 * Keeps the highlighter colour and width chosen in the toolbar and sends them to the remote page
 * as a HIGHLIGHTER tool. Buttons 0 to 4 change only m_color, and setSize or Size change only
 * m_fSize. Nothing reaches the remote page until doSendCommand is called. setIcon draws the five
 * colour buttons as one group and presses the one that matches m_color. setSlide puts m_fSize back
 * on the slider so it shows the stored width.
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
    public sealed class HighlighterSubmenu : ISubmenu
    {
        /// <summary>
        /// Width as held on the slider. doSendCommand divides it by 100, so the default 1 is sent
        /// as 0.01f.
        /// </summary>
        double m_fSize = 1;
        /// <summary>
        /// Default colour, so button 0 starts pressed before any click.
        /// </summary>
        Windows.UI.Color m_color = DrawInfo.HIGHLIGHTER_RED;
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

        public HighlighterSubmenu()
        {
        }

        /// <summary>
        /// Indices outside 0 to 4 leave the colour unchanged. The choice takes effect only on the
        /// next doSendCommand.
        /// </summary>
        public void sendButtonCommand(int nIndex)
        {
            App app = App.GetAppInstance();

            switch (nIndex)
            {
                case 0:
                    m_color = DrawInfo.HIGHLIGHTER_RED;
                    break;
                case 1:
                    m_color = DrawInfo.HIGHLIGHTER_YELLOW;
                    break;
                case 2:
                    m_color = DrawInfo.HIGHLIGHTER_BLUE;
                    break;
                case 3:
                    m_color = DrawInfo.HIGHLIGHTER_GREEN;
                    break;
                case 4:
                    m_color = DrawInfo.HIGHLIGHTER_PINK;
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
        /// Each colour button gets group 1 and is pressed when its DrawInfo colour equals m_color.
        /// IsPressed is never set to false here. Indices outside 0 to 4 get group -1 and are
        /// hidden.
        /// </summary>
        public void setIcon(int nIndex, IrisClientMetro.Common.ImageButton button)
        {
            // 设置按钮的icon
            switch (nIndex)
            {
                case 0:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_lightpink.png", "/Images/AnnoToolBarRes/color/color_lightpink_press.png", "/Images/AnnoToolBarRes/color/color_lightpink_press.png");
                    if (m_color == DrawInfo.HIGHLIGHTER_RED)
                    {
                        button.IsPressed = true;
                    }
                    button.GroupId = 1;
                    button.Visibility = Visibility.Visible;
                    break;
                case 1:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_lightyellow.png", "/Images/AnnoToolBarRes/color/color_lightyellow_press.png", "/Images/AnnoToolBarRes/color/color_lightyellow_press.png");
                    if (m_color == DrawInfo.HIGHLIGHTER_YELLOW)
                    {
                        button.IsPressed = true;
                    }
                    button.GroupId = 1;
                    button.Visibility = Visibility.Visible;
                    break;
                case 2:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_lightblue.png", "/Images/AnnoToolBarRes/color/color_lightblue_press.png", "/Images/AnnoToolBarRes/color/color_lightblue_press.png");
                    if (m_color == DrawInfo.HIGHLIGHTER_BLUE)
                    {
                        button.IsPressed = true;
                    }
                    button.GroupId = 1;
                    button.Visibility = Visibility.Visible;
                    break;
                case 3:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_lightgreen.png", "/Images/AnnoToolBarRes/color/color_lightgreen_press.png", "/Images/AnnoToolBarRes/color/color_lightgreen_press.png");
                    if (m_color == DrawInfo.HIGHLIGHTER_GREEN)
                    {
                        button.IsPressed = true;
                    }
                    button.GroupId = 1;
                    button.Visibility = Visibility.Visible;
                    break;
                case 4:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/color/color_lightpurple.png", "/Images/AnnoToolBarRes/color/color_lightpurple_press.png", "/Images/AnnoToolBarRes/color/color_lightpurple_press.png");
                    if (m_color == DrawInfo.HIGHLIGHTER_PINK)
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
        /// Accepts any UIElement. Only a Slider gets its Value synced, but the element is shown
        /// either way.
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
        /// Example: width 40 with yellow sends HIGHLIGHTER_YELLOW with 40 / 100 = 0.4f, spacing 0,
        /// SOLID and CHECK.
        /// </summary>
        public void doSendCommand()
        {
            App app = App.GetAppInstance();
            app.RemotePage.AnnoSetTool(IrisClientMetro.Annotation.ToolType.HIGHLIGHTER, m_color, (float)m_fSize / 100, 0,
                IrisClientMetro.Annotation.LineType.SOLID, IrisClientMetro.Annotation.StampType.CHECK);
        }

    }
}
