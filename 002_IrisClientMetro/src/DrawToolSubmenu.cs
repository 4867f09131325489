/*
 * Remembers which shape tool the user last picked (ellipse, rectangle, line, arrow or stamp) and
 * steers the annotation toolbar to the matching second-level submenu. sendButtonCommand records
 * each click in m_toolType and m_lineType and pulls that submenu down. If the same submenu is
 * already open, the click folds the toolbar back instead. setIcon reads the same two fields to
 * mark the pressed button. setSlide hides the element it is given and calls setDefaultTool, which
 * rebuilds the remembered submenu through SubmenuFactory and hands it to
 * BaseGUISubmenu.getInstance(1). This menu sends no drawing command of its own, so setSize and
 * doSendCommand are empty.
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
using Windows.Storage;
using Windows.Storage.Streams;

namespace IrisClientMetro
{
    public sealed class DrawToolSubmenu : ISubmenu
    {
        //保存一级菜单中Tool类型
        private IrisClientMetro.Annotation.ToolType m_toolType
            = IrisClientMetro.Annotation.ToolType.ELLIPSE;
        //保存画线工具的类型
        private IrisClientMetro.Annotation.LineType m_lineType;
        /// <summary>
        /// May be null; then setDefaultTool only sets the menu type and sendButtonCommand returns
        /// at once. setAnnoToolBar can replace it after construction.
        /// </summary>
        private AnnoToolbar m_annoToolbar;

        public DrawToolSubmenu(AnnoToolbar toolbar)
        {
            m_annoToolbar = toolbar;
        }

        /// <summary>
        /// Rebuilds the submenu for the remembered tool and always records it as the menu type of
        /// BaseGUISubmenu.getInstance(1). It is pulled down only when a toolbar is set and
        /// bPullDownMenu is true; passing false just records the type.
        /// </summary>
        public void setDefaultTool(bool bPullDownMenu = true)
        {
            // Starts as a CircleSubmenu, so a ToolType outside the four handled cases still yields
            // the circle submenu.
            ISubmenu submenu = SubmenuFactory.submenuInstance(typeof(CircleSubmenu));
            switch (m_toolType)
            {
                case IrisClientMetro.Annotation.ToolType.ELLIPSE:
                    submenu = SubmenuFactory.submenuInstance(typeof(CircleSubmenu));
                    break;
                case IrisClientMetro.Annotation.ToolType.RECTANGLE:
                    submenu = SubmenuFactory.submenuInstance(typeof(RectangleSubmenu));
                    break;
                case IrisClientMetro.Annotation.ToolType.LINE:
                    // Any line type other than END_ARROW, including the SOLID that button 2 sets,
                    // opens the plain LineSubmenu.
                    if (m_lineType == IrisClientMetro.Annotation.LineType.END_ARROW)
                    {
                        submenu = SubmenuFactory.submenuInstance(typeof(ArrowSubmenu));
                    }
                    else
                    {
                        submenu = SubmenuFactory.submenuInstance(typeof(LineSubmenu));
                    }
                    break;
                case IrisClientMetro.Annotation.ToolType.STAMP:
                    submenu = SubmenuFactory.submenuInstance(typeof(StampSubmenu));
                    break;
            }

            //设置SecondLevel的menuType
            BaseGUISubmenu.getInstance(1).setMenuType(submenu);
            //下拉菜单
            if (m_annoToolbar != null)
            {
                if (bPullDownMenu == true)
                {
                    m_annoToolbar.pullDownLevel2Submenu(submenu);
                }
            }
        }

        public void setAnnoToolBar(AnnoToolbar toolbar)
        {
            m_annoToolbar = toolbar;
        }

        /// <summary>
        /// Handles buttons 0 to 4. Each case reads the menu type that BaseGUISubmenu.getInstance(1)
        /// currently holds. If the toolbar is taller than 130 and already shows that tool's
        /// submenu, the click folds it back. Otherwise it pulls the tool's submenu down and
        /// remembers the tool. Other indices do nothing.
        /// </summary>
        public void sendButtonCommand(int nIndex)
        {
            App app = App.GetAppInstance();
            if (m_annoToolbar == null)
            {
                return;
            }
            BaseGUISubmenu parent = BaseGUISubmenu.getInstance(1);
            ISubmenu menuType = parent.MenuType;
            switch (nIndex)
            {
                case 0://椭圆工具
                    // Second click on the open tool: the toolbar is set to 130 and the preview is
                    // hidden. m_toolType is not touched, so setDefaultTool later reopens the same
                    // tool.
                    if (m_annoToolbar.Height > 130 && menuType is CircleSubmenu)
                    {
                        m_annoToolbar.Height = 130;
                        m_annoToolbar.hidePreview();
                    }
                    else
                    {
                        ISubmenu submenu = SubmenuFactory.submenuInstance(typeof(CircleSubmenu));
                        m_annoToolbar.pullDownLevel2Submenu(submenu);
                        // Recording the tool here is what setDefaultTool and setIcon later rely on
                        // to restore this choice.
                        m_toolType = IrisClientMetro.Annotation.ToolType.ELLIPSE;
                    }
                    break;
                case 1://矩形工具
                    if (m_annoToolbar.Height > 130 && menuType is RectangleSubmenu)
                    {
                        m_annoToolbar.Height = 130;
                        m_annoToolbar.hidePreview();
                    }
                    else
                    {
                        ISubmenu submenu = SubmenuFactory.submenuInstance(typeof(RectangleSubmenu));
                        m_annoToolbar.pullDownLevel2Submenu(submenu);
                        m_toolType = IrisClientMetro.Annotation.ToolType.RECTANGLE;
                    }
                    break;
                case 2://直线
                    if (m_annoToolbar.Height > 130 && menuType is LineSubmenu)
                    {
                        m_annoToolbar.Height = 130;
                        m_annoToolbar.hidePreview();
                    }
                    else
                    {
                        ISubmenu submenu = SubmenuFactory.submenuInstance(typeof(LineSubmenu));
                        m_annoToolbar.pullDownLevel2Submenu(submenu);
                        m_toolType = IrisClientMetro.Annotation.ToolType.LINE;
                        // Setting SOLID is what makes setIcon press button 2 rather than 3, and
                        // makes setDefaultTool reopen LineSubmenu rather than ArrowSubmenu.
                        m_lineType = IrisClientMetro.Annotation.LineType.SOLID;
                    }
                    break;
                // Arrow is a LINE tool told apart only by m_lineType. For example, after a click
                // on 3, setDefaultTool picks ArrowSubmenu and setIcon presses button 3 but not
                // button 2.
                case 3:
                    if (m_annoToolbar.Height > 130 && menuType is ArrowSubmenu)
                    {
                        m_annoToolbar.Height = 130;
                        m_annoToolbar.hidePreview();
                    }
                    else
                    {
                        ISubmenu submenu = SubmenuFactory.submenuInstance(typeof(ArrowSubmenu));
                        m_annoToolbar.pullDownLevel2Submenu(submenu);
                        m_toolType = IrisClientMetro.Annotation.ToolType.LINE;
                        m_lineType = IrisClientMetro.Annotation.LineType.END_ARROW;
                    }
                    break;
                case 4://图形工具
                    if (m_annoToolbar.Height > 130 && menuType is StampSubmenu)
                    {
                        m_annoToolbar.Height = 130;
                        m_annoToolbar.hidePreview();
                    }
                    else
                    {
                        ISubmenu submenu = SubmenuFactory.submenuInstance(typeof(StampSubmenu));
                        m_annoToolbar.pullDownLevel2Submenu(submenu);
                        m_toolType = IrisClientMetro.Annotation.ToolType.STAMP;
                    }
                    break;
            }
        }

        /// <summary>
        /// This menu uses no plain buttons, so every one is collapsed, whatever its index.
        /// </summary>
        public void setIcon(int nIndex, Windows.UI.Xaml.Controls.Button button)
        {
            button.Visibility = Visibility.Collapsed;   // 按钮消失
        }

        /// <summary>
        /// Indices 0 to 4 get icons, group 1 and visibility; any other index gets group -1 and is
        /// hidden. IsPressed is only ever set to true here, so a button whose tool is not current
        /// keeps whatever pressed state it already had.
        /// </summary>
        public void setIcon(int nIndex, IrisClientMetro.Common.ImageButton button)
        {
            // 设置按钮的icon
            switch (nIndex)
            {
                case 0:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/Shapes/submenu/circle_d.png", "/Images/AnnoToolBarRes/Shapes/submenu/circle_p.png", "/Images/AnnoToolBarRes/Shapes/submenu/circle_p.png");
                    if (m_toolType == ToolType.ELLIPSE)
                    {
                        button.IsPressed = true;
                    }
                    button.GroupId = 1;
                    button.Visibility = Visibility.Visible;
                    break;
                case 1:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/Shapes/submenu/rectangle_d.png", "/Images/AnnoToolBarRes/Shapes/submenu/rectangle_p.png", "/Images/AnnoToolBarRes/Shapes/submenu/rectangle_p.png");
                    if (m_toolType == ToolType.RECTANGLE)
                    {
                        button.IsPressed = true;
                    }
                    button.GroupId = 1;
                    button.Visibility = Visibility.Visible;
                    break;
                case 2:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/Shapes/submenu/line_d.png", "/Images/AnnoToolBarRes/Shapes/submenu/line_p.png", "/Images/AnnoToolBarRes/Shapes/submenu/line_p.png");
                    // Both conditions are needed because buttons 2 and 3 share ToolType.LINE and
                    // differ only in m_lineType.
                    if (m_toolType == ToolType.LINE && m_lineType == LineType.SOLID)
                    {
                        button.IsPressed = true;
                    }
                    button.GroupId = 1;
                    button.Visibility = Visibility.Visible;
                    break;
                case 3:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/Shapes/submenu/arrow_d.png", "/Images/AnnoToolBarRes/Shapes/submenu/arrow_p.png", "/Images/AnnoToolBarRes/Shapes/submenu/arrow_p.png");
                    if (m_toolType == ToolType.LINE && m_lineType == LineType.END_ARROW)
                    {
                        button.IsPressed = true;
                    }
                    button.GroupId = 1;
                    button.Visibility = Visibility.Visible;
                    break;
                case 4:
                    button.setDefaultIcon("/Images/AnnoToolBarRes/Shapes/submenu/stamp_d.png", "/Images/AnnoToolBarRes/Shapes/submenu/stamp_p.png", "/Images/AnnoToolBarRes/Shapes/submenu/stamp_p.png");
                    if (m_toolType == ToolType.STAMP)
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
        /// Hides the element, then reopens the remembered tool's submenu with the default
        /// pull-down.
        /// </summary>
        public void setSlide(UIElement element)
        {
            element.Visibility = Visibility.Collapsed;
            //显示默认的Tool菜单
            setDefaultTool();
        }

        /// <summary>
        /// No-op: this menu keeps no size of its own.
        /// </summary>
        public void setSize(double fSize)
        {
        }

        /// <summary>
        /// No-op: nothing is sent from this menu.
        /// </summary>
        public void doSendCommand()
        {
        }

    }
}
