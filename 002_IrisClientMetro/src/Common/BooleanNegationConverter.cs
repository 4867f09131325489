/*
 * Inverts a bool in both binding directions. Null and non-bool values count as false, so they come
 * out as true.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;

namespace IrisClientMetro.Common
{
    public sealed class BooleanNegationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            return !(value is bool && (bool)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            return !(value is bool && (bool)value);
        }
    }
}
