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
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is ProductTypeCode code && code == ProductTypeCode.S);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
