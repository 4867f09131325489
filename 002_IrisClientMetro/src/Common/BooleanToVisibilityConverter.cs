/*
 * Shows the target only for a bool true and collapses it for false, null or any non-bool value.
 * Converting back gives true only for Visibility.Visible.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;

namespace IrisClientMetro.Common
{
    public sealed class BooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            return value is bool && (bool)value ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            // Anything that is not a Visibility, including null, converts back to false.
            return value is Visibility && (Visibility)value == Visibility.Visible;
        }
    }
}
