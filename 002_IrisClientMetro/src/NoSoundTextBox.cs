/*
 * Derives a TextBox that keeps Back, Delete, Enter, the arrow keys and the page keys away from the
 * base TextBox key handlers on both key down and key up. Every other key passes through unchanged.
 */
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.System;
using Windows.UI.Core;
using Windows.UI.Xaml.Input;

namespace IrisClientMetro
{
    public class NoSoundTextBox : TextBox
    {
        protected override void OnKeyDown(KeyRoutedEventArgs e)
        {
            if (CheckSkipKey(e.Key))
            {
                return;
            }
            base.OnKeyDown(e);
        }
        protected override void OnKeyUp(KeyRoutedEventArgs e)
        {
            if (CheckSkipKey(e.Key))
            {
                return;
            }
            base.OnKeyUp(e);
        }
        /// <summary>
        /// Returns true only for the nine listed keys. Both key handlers share it, so a key is
        /// skipped on press and on release alike.
        /// </summary>
        private bool CheckSkipKey(VirtualKey key)
        {
            if (key == VirtualKey.Back || key == VirtualKey.Delete ||
                key == VirtualKey.Enter || key == VirtualKey.Right ||
                key == VirtualKey.Down || key == VirtualKey.Left ||
                key == VirtualKey.Up || key == VirtualKey.PageDown ||
                key == VirtualKey.PageUp)
            {
                return true;
            }

            return false;

        }

    }


}
