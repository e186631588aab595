/*
 * Binding converter that shows a DateTime as Humanizer relative text such as "3 hours ago".
 * ConvertBack passes the value through.
 */
using System;
using System.Globalization;
using Humanizer;
using Xamarin.Forms;

namespace RalbeTra.Converters
{
    public class TimeAgoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The 'as' cast yields null for null or any non-DateTime value, so the binding then
            // receives null instead of an exception.
            return (value as DateTime?)?.Humanize();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
