using System;
using System.Globalization;
using RalbeTra.Enumerations;
using Xamarin.Forms;

namespace RalbeTra.Converters
{
    /// <summary>
    /// Hides the quantity controls of a basket line for delivery (product type S), whose quantity
    /// the user cannot change.
    /// </summary>
    public class ProductTypeVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !string.Equals(value as string, ProductTypeCode.S.ToString(), StringComparison.OrdinalIgnoreCase);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
