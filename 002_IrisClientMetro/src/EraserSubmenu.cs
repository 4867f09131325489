/*
 * Holds the eraser width and a pending clear-all request, and turns them into a single remote call
 * when doSendCommand runs. Button 8 only sets m_bClearAll. The next doSendCommand then clears
 * every annotation and resets the flag instead of selecting the eraser. Width arrives through
 * setSize or Size, and setSlide puts it back on the slider.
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

namespace IrisClientMetro
{
    public sealed class EraserSubmenu : ISubmenu
    {
        double m_fSize = 1;
        /// <summary>
        /// Set by button 8 and consumed by the next doSendCommand, so one click yields one
        /// AnnoClearAll.
        /// </summary>
        bool m_bClearAll = false;
        public double Size
        {
            get { return m_fSize; }
            set { m_fSize = value; }
        }

        public EraserSubmenu()
        {
        }

        public void sendButtonCommand(int nIndex)
        {
            App app = App.GetAppInstance();

            switch (nIndex)
            {
                case 8: //清除
                    m_bClearAll = true;
                    break;

            }
        }

        /// <summary>
        /// Only index 8 is made visible. There is no default case, so other plain buttons keep
        /// their current visibility.
        /// </summary>
        public void setIcon(int nIndex, Windows.UI.Xaml.Controls.Button button)
        {
            switch (nIndex)
            {
                case 8:
                    button.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Index 8 is shown with no icon or group set here; every other index is hidden.
        /// </summary>
        public void setIcon(int nIndex, IrisClientMetro.Common.ImageButton button)
        {
            switch (nIndex)
            {
                case 8:
                    button.Visibility = Visibility.Visible;  
                    break;
                default:
                    button.Visibility = Visibility.Collapsed;   // 按钮消失
                    break;
            }
        }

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
        /// Either clears everything once or selects the eraser. For example, width 25 sends 25 /
        /// 100 = 0.25f. The float cast happens before the division, so it is not integer division.
        /// </summary>
        public void doSendCommand()
        {
            App app = App.GetAppInstance();

            if (m_bClearAll)
            {
                // Reset first, so the following doSendCommand goes back to selecting the eraser.
                m_bClearAll = false;
                app.RemotePage.AnnoClearAll();
            }
            else
            {
                app.RemotePage.AnnoSetTool(IrisClientMetro.Annotation.ToolType.ERASER, IrisClientMetro.Annotation.DrawInfo.PEN_BLACK, (float)m_fSize / 100, 0,
                            IrisClientMetro.Annotation.LineType.SOLID, IrisClientMetro.Annotation.StampType.CHECK);
            }
        }

    }
}
