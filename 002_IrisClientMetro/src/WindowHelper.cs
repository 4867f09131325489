using System.Collections.Generic;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace IrisClientMetro
{
    /// <summary>
    /// Puts the page in the visual state of the first of States whose MatchCriterium(width,
    /// height) holds for the window, when the page loads and whenever the window is resized.
    /// </summary>
    public class WindowHelper
    {
        private Page m_page;

        public List<WindowState> States { get; set; }

        public WindowHelper(Page page)
        {
            m_page = page;
            States = new List<WindowState>();
            m_page.Loaded += OnPageLoaded;
            m_page.Unloaded += OnPageUnloaded;
        }

        private void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            Window.Current.SizeChanged += OnWindowSizeChanged;
            UpdateState(Window.Current.Bounds.Width, Window.Current.Bounds.Height);
        }

        private void OnPageUnloaded(object sender, RoutedEventArgs e)
        {
            Window.Current.SizeChanged -= OnWindowSizeChanged;
        }

        private void OnWindowSizeChanged(object sender, WindowSizeChangedEventArgs e)
        {
            UpdateState(e.Size.Width, e.Size.Height);
        }

        private void UpdateState(double width, double height)
        {
            foreach (WindowState state in States)
            {
                if (state.MatchCriterium(width, height))
                {
                    VisualStateManager.GoToState(m_page, state.State, false);
                    return;
                }
            }
        }
    }
}
