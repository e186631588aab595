/*
 * Binding converter that turns a basket status code into a bool: true for any code other than
 * zero. ConvertBack hands the value back unchanged.
 */
using System;
using System.Globalization;
using RalbeTra.Enumerations;
using Xamarin.Forms;

namespace RalbeTra.Converters
{
    public class BasketStatusVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing cast: the bound value must be a boxed BasketStatusCode, or the cast throws.
            return (BasketStatusCode)value != 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
