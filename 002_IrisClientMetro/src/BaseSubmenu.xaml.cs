/*
 * Hosts a shared annotation submenu page with nine buttons and a size slider, whose behaviour
 * comes from the ISubmenu object given to setMenuType. Pages are cached per menu level, so
 * getInstance returns the same page until resetGUI drops the cache. setMenuType has the submenu
 * lay out every button and the slider, and then sends its tool at once. Later button taps and
 * slider moves change the submenu's state and refresh the preview. The tool itself is sent again
 * only when the pointer leaves the area handled by sv_PointerExited.
 */
namespace IrisClientMetro
{
    using System;
    using System.Collections.Generic;
    using Windows.Foundation;
    using Windows.Foundation.Collections;
    using Windows.UI;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Controls.Primitives;
    using Windows.UI.Xaml.Data;
    using Windows.UI.Xaml.Input;
    using Windows.UI.Xaml.Media;
    using Windows.UI.Xaml.Media.Imaging;
    using Windows.UI.Xaml.Navigation;
    using IrisClientMetro.Common;
    using IrisClientMetro.Annotation;
    

    public partial class BaseGUISubmenu : Page
    {
        /// <summary>
        /// Number of cached page slots; levels at or above this share slot 0.
        /// </summary>
        public const int MAX_SUBMENU_LEVEL = 2;

        /// <summary>
        /// One page per level, created lazily by getInstance and cleared by resetGUI.
        /// </summary>
        private static BaseGUISubmenu[] m_submenuGUI = new BaseGUISubmenu[MAX_SUBMENU_LEVEL];

        private ISubmenu m_submenuStrategy;
        public ISubmenu MenuType
        {
            get
            {
                return m_submenuStrategy;
            }
        }

        /// <summary>
        /// Buttons in the same order as the setIcon indices, so a button's position here is the
        /// index passed to sendButtonCommand.
        /// </summary>
        List<Button> m_lstButtons = new List<Button>();

        public BaseGUISubmenu()
        {
            this.InitializeComponent();
            // btn8's label is loaded from the app's string resource WB_017 each time a page is
            // built.
            this.btn8.Content = App.GetResString("WB_017");

            // Order matters: OnbtnClick uses IndexOf on this list, so inserting or reordering
            // entries changes which command each button sends.
            AddButton(btnRed);
            AddButton(btnYellow);
            AddButton(btnBlue);
            AddButton(btnGreen);
            AddButton(btnBlack);
            AddButton(btn5);
            AddButton(btn6);
            AddButton(btn7);
            AddButton(btn8);
        }
        /// <summary>
        /// 获得实例
        /// </summary>
        /// <param name="level">菜单层级</param>
        public static BaseGUISubmenu getInstance(int level)
        {
            // Example: with two slots, level 1 gets its own page, while level 2 or 5 falls back to
            // slot 0 and shares the level-0 page.
            if (level >= MAX_SUBMENU_LEVEL)
            {
                if (m_submenuGUI[0] == null)
                {
                    m_submenuGUI[0] = new BaseGUISubmenu();
                }
                return m_submenuGUI[0];
            }
            else
            {
                if (m_submenuGUI[level] == null)
                {
                    m_submenuGUI[level] = new BaseGUISubmenu();
                }
                return m_submenuGUI[level];
            }
        }

        /// <summary>
        /// 重置界面
        /// </summary>
        public static void resetGUI()
        {
            for (int i = 0; i < MAX_SUBMENU_LEVEL; ++i)
            {
                if (m_submenuGUI[i] != null)
                {
                    // Only the references are dropped; the next getInstance for each level builds
                    // a fresh page.
                    m_submenuGUI[i] = null;
                }
            }
        }

        protected void AddButton(Button btn)
        {
            m_lstButtons.Add(btn);
        }

        /// <summary>
        /// 设置菜单类型
        /// </summary>
        public void setMenuType(ISubmenu submenu)
        {
            m_submenuStrategy = submenu;
            // Icons are set before the slider and the command so the buttons reflect the submenu's
            // state. Sending the command here makes the newly chosen tool active without waiting
            // for a tap. With null, the buttons and slider keep whatever the previous submenu set.
            setIcons();
            if (m_submenuStrategy != null)
            {
                m_submenuStrategy.setSlide(sliderSizeSelector);
                m_submenuStrategy.doSendCommand();
            }
        }

        /// <summary>
        /// 设置菜单界面图标
        /// </summary>
        private void setIcons()
        {
            
            // Each slot is given a height of 58 after setIcon, including slots the submenu hides.
            double height = 58.0f;
            if (m_submenuStrategy != null)
            {
                m_submenuStrategy.setIcon(0, this.btnRed);
                btnRed.Height = height;
                m_submenuStrategy.setIcon(1, this.btnYellow);
                btnYellow.Height = height;
                m_submenuStrategy.setIcon(2, btnBlue);
                btnBlue.Height = height;
                m_submenuStrategy.setIcon(3, btnGreen);
                btnGreen.Height = height;
                m_submenuStrategy.setIcon(4, btnBlack);
                btnBlack.Height = height;
                m_submenuStrategy.setIcon(5, btn5);
                btn5.Height = height;
                m_submenuStrategy.setIcon(6, btn6);
                btn6.Height = height;
                m_submenuStrategy.setIcon(7, btn7);
                btn7.Height = height;
                m_submenuStrategy.setIcon(8, btn8);
                btn8.Height = height;
            }
        }

        /// <summary>
        /// 按钮响应
        /// </summary>
        public void OnbtnClick(object sender, RoutedEventArgs args)
        {

            Button button = sender as Button;
            if (button != null)
            {
                App.GetAppInstance().RemotePage.showPreviewGrid();
                if (m_submenuStrategy != null)
                {
                    // IndexOf returns -1 for a button not in the list, and the submenu then
                    // receives an index outside its cases. The tool is only previewed here, not
                    // sent.
                    m_submenuStrategy.sendButtonCommand(m_lstButtons.IndexOf(button));
                }

                // 修改画图工具
                App.GetAppInstance().RemotePage.displayAnnotationPreview(m_submenuStrategy);
            }

        }

        /// <summary>
        /// 界面滑块值改变响应
        /// </summary>
        private void OnsliderSizeSelectorValueChanged(object sender, RangeBaseValueChangedEventArgs args)
        {

            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG,
                string.Format("slide={0}, source={1}", args.NewValue, args.OriginalSource));
            if (m_submenuStrategy != null)
            {
                // The raw slider value goes to the submenu unscaled, and the submenu scales it
                // when sending; ArrowSubmenu, for example, divides it by 100.
                m_submenuStrategy.setSize(args.NewValue);
            }

            // 修改画图工具
            App.GetAppInstance().RemotePage.showPreviewGrid();
            App.GetAppInstance().RemotePage.displayAnnotationPreview(m_submenuStrategy);
        }

        /// <summary>
        /// 滑块按下响应
        /// </summary>
        private void sv_PointerPressed(object sender, PointerRoutedEventArgs args)
        {
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG, 
                string.Format("*****pointer pressed {0}", args.OriginalSource.ToString()));
            // Capturing keeps later pointer events on the slider while a drag moves outside its
            // bounds; sv_PointerReleased releases the capture.
            sliderSizeSelector.CapturePointer(args.Pointer);
        }

        /// <summary>
        /// 滑块放开响应
        /// </summary>
        private void sv_PointerReleased(object sender, PointerRoutedEventArgs args)
        {
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG,
                string.Format("*****pointer released {0}", args.OriginalSource.ToString()));
            sliderSizeSelector.ReleasePointerCaptures();
        }

        /// <summary>
        /// 指针进入滑块区域
        /// </summary>
        private void sv_PointerEntered(object sender, PointerRoutedEventArgs args)
        {
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG,
                string.Format("*****pointer entered {0}", args.OriginalSource.ToString()));
        }

        /// <summary>
        /// 指针离开滑块区域
        /// </summary>
        private void sv_PointerExited(object sender, PointerRoutedEventArgs args)
        {
            App.logManager.Log(this, LogManager.LogLevel.LOG_LEVEL_DEBUG,
                string.Format("*****pointer exited {0}", args.OriginalSource.ToString()));
            if (m_submenuStrategy != null)
            {
                // Sending on exit commits the size chosen by dragging, since value changes on
                // their own only update the preview.
                m_submenuStrategy.doSendCommand();
            }
        }
    }
}
