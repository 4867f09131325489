/*
 * Returns one shared ISubmenu per submenu class, creating it on first request and caching it by
 * the class's simple name. Because the same object comes back on every call, colour, size and
 * other choices persist between openings of the menu. A DrawToolSubmenu is built with the toolbar
 * passed in and is handed the current toolbar again on each later request.
 */
using System;
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using IrisClientMetro.Annotation;
using IrisClientMetro.Common;
using Windows.UI.Xaml.Media;

namespace IrisClientMetro
{
    public class SubmenuFactory
    {
        /// <summary>
        /// Keyed by Type.Name; entries are only added, never removed.
        /// </summary>
        private static Dictionary<string, ISubmenu> m_dicSubmenu = new Dictionary<string,ISubmenu>();

        public static ISubmenu submenuInstance(Type type, AnnoToolbar toolbar = null)
        {
            ISubmenu submenu = null;
            bool bKnown = m_dicSubmenu.TryGetValue(type.Name, out submenu);
            // On a cache hit the stored object is returned. Only DrawToolSubmenu is updated, and
            // with the default argument its toolbar is set to null.
            if (bKnown && submenu != null)
            {
                if (type == typeof(DrawToolSubmenu))
                {
                    DrawToolSubmenu drawToolsubmenu = submenu as DrawToolSubmenu;
                    if (drawToolsubmenu != null)
                    {
                        drawToolsubmenu.setAnnoToolBar(toolbar);
                    }
                }
            }
            else if (type == typeof(PenSubmenu))
            {
                // First request for a known class: it is built and stored, so Add never meets an
                // existing key here.
                submenu = new PenSubmenu();
                m_dicSubmenu.Add(type.Name, submenu);
            }
            else if (type == typeof(HighlighterSubmenu))
            {
                submenu = new HighlighterSubmenu();
                m_dicSubmenu.Add(type.Name, submenu);
            }
            else if (type == typeof(TextSubmenu))
            {
                submenu = new TextSubmenu();
                m_dicSubmenu.Add(type.Name, submenu);
            }
            else if (type == typeof(EraserSubmenu))
            {
                submenu = new EraserSubmenu();
                m_dicSubmenu.Add(type.Name, submenu);
            }
            else if (type == typeof(EffectSubmenu))
            {
                submenu = new EffectSubmenu();
                m_dicSubmenu.Add(type.Name, submenu);
            }
            else if (type == typeof(DrawToolSubmenu))
            {
                submenu = new DrawToolSubmenu(toolbar);
                m_dicSubmenu.Add(type.Name, submenu);
            }
            else if (type == typeof(CircleSubmenu))
            {
                submenu = new CircleSubmenu();
                m_dicSubmenu.Add(type.Name, submenu);
            }
            else if (type == typeof(RectangleSubmenu))
            {
                submenu = new RectangleSubmenu();
                m_dicSubmenu.Add(type.Name, submenu);
            }
            else if (type == typeof(LineSubmenu))
            {
                submenu = new LineSubmenu();
                m_dicSubmenu.Add(type.Name, submenu);
            }
            else if (type == typeof(ArrowSubmenu))
            {
                submenu = new ArrowSubmenu();
                m_dicSubmenu.Add(type.Name, submenu);
            }
            else if (type == typeof(StampSubmenu))
            {
                submenu = new StampSubmenu();
                m_dicSubmenu.Add(type.Name, submenu);
            }

            // Null for any class not listed above; nothing is cached in that case.
            return submenu;
        }
    }
}
