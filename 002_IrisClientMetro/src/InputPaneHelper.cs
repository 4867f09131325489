/*
 * Sends the on-screen keyboard's Showing event to the handler registered for the element that last
 * got focus, and its Hiding event to one shared handler. AddShowingHandler hooks an element's
 * focus events, and those events keep m_focusedElement current. The constructor subscribes to the
 * input pane of the view that is current when it runs.
 */
using System.Collections.Generic;
using Windows.UI.ViewManagement;
using Windows.UI.Xaml;

namespace IrisClientMetro
{
    /// <summary>
    /// Tells the element that has focus when the on-screen keyboard shows, so it can move out of
    /// the keyboard's way; the hiding handler is told when it goes away.
    /// </summary>
    public class InputPaneHelper
    {
        private Dictionary<UIElement, InputPaneShowingHandler> m_showingHandlers = new Dictionary<UIElement, InputPaneShowingHandler>();
        private InputPaneHidingHandler m_hidingHandler;
        private UIElement m_focusedElement;

        public InputPaneHelper()
        {
            InputPane inputPane = InputPane.GetForCurrentView();
            inputPane.Showing += OnShowing;
            inputPane.Hiding += OnHiding;
        }

        /// <summary>
        /// Registering an element again replaces its handler.
        /// </summary>
        public void AddShowingHandler(UIElement element, InputPaneShowingHandler handler)
        {
            // Focus events are hooked only on first registration, so registering an element again
            // does not make OnGotFocus run twice for it.
            if (!m_showingHandlers.ContainsKey(element))
            {
                element.GotFocus += OnGotFocus;
                element.LostFocus += OnLostFocus;
            }
            m_showingHandlers[element] = handler;
        }

        public void SetHidingHandler(InputPaneHidingHandler handler)
        {
            m_hidingHandler = handler;
        }

        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            m_focusedElement = sender as UIElement;
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            // Clear only when the sender still holds the record, so a LostFocus from an element
            // focus has already left does not erase a newer focus.
            if (m_focusedElement == sender)
            {
                m_focusedElement = null;
            }
        }

        private void OnShowing(InputPane sender, InputPaneVisibilityEventArgs e)
        {
            InputPaneShowingHandler handler;
            // No handler runs when focus is on an unregistered element or on nothing.
            if (m_focusedElement != null && m_showingHandlers.TryGetValue(m_focusedElement, out handler))
            {
                handler(m_focusedElement, e);
            }
        }

        private void OnHiding(InputPane sender, InputPaneVisibilityEventArgs e)
        {
            if (m_hidingHandler != null)
            {
                m_hidingHandler(sender, e);
            }
        }
    }
}
