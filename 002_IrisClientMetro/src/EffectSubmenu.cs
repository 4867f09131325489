/*
 * Offers two effect buttons, cover and spotlight, each of which sets the remote page's annotation
 * tool as soon as it is clicked. Unlike the drawing submenus it keeps no state: setSlide hides the
 * element it is given, and setSize and doSendCommand do nothing.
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

namespace IrisClientMetro
{
    public sealed class EffectSubmenu : ISubmenu
    {
        public EffectSubmenu()
        {}
        /// <summary>
        /// Each click calls AnnoSetTool at once with black, width 0.1f, spacing 0, SOLID and CHECK,
        /// so no later doSendCommand is needed. Indices other than 0 and 1 do nothing.
        /// </summary>
        public void sendButtonCommand(int nIndex)
        {	
			App app = App.GetAppInstance();
            switch (nIndex)
            {
                case 0: // 遮罩
                    app.RemotePage.AnnoSetTool(ToolType.COVER, Colors.Black, 0.1f,
                        0, IrisClientMetro.Annotation.LineType.SOLID, IrisClientMetro.Annotation.StampType.CHECK);
                    break;
                case 1: // 聚光灯
                    app.RemotePage.AnnoSetTool(ToolType.SPOTLIGHT, Colors.Black, 0.1f,
                        0, IrisClientMetro.Annotation.LineType.SOLID, IrisClientMetro.Annotation.StampType.CHECK);
                    break;
            }
        }

        public void setIcon(int nIndex, Windows.UI.Xaml.Controls.Button button)
        {
            button.Visibility = Visibility.Collapsed;   // 按钮消失
        }

        /// <summary>
        /// Both visible buttons use one image for all three icon states and get no GroupId or
        /// pressed state. Other indices are hidden.
        /// </summary>
        public void setIcon(int nIndex, IrisClientMetro.Common.ImageButton button)
        {
            // 设置按钮的icon
            switch (nIndex)
            {
                case 0:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/More/mask.png", "/Images/AnnoToolBarRes/More/mask.png", "/Images/AnnoToolBarRes/More/mask.png");
                    button.Visibility = Visibility.Visible;
                    break;
                case 1:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/More/spotlight.png", "/Images/AnnoToolBarRes/More/spotlight.png", "/Images/AnnoToolBarRes/More/spotlight.png");
                    button.Visibility = Visibility.Visible;
                    break;
                default:
                    button.Visibility = Visibility.Collapsed;   // 按钮消失
                    break;
            }
        }

        public void setSlide(UIElement element)
        {
            // Effects take no width, so the slider is hidden.
            element.Visibility = Visibility.Collapsed;
        }

        public void setSize(double fSize)
        {
        }

        public void doSendCommand()
        {
        }

    }
}
