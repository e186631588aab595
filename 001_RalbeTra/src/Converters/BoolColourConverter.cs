/*
 * Binding converter that picks one of two colours from the application resource dictionary. It
 * uses the bound bool, or compares the value with the converter parameter. Each colour is looked
 * up by the key of its DynamicResource property.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RalbeTra.Converters
{
    public class BoolColourConverter : IValueConverter
    {
        public DynamicResource TrueColour { get; set; }

        public DynamicResource FalseColour { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A bool value decides directly; the parameter is not consulted in this branch.
            if (value is bool)
            {
                var checkValue = (bool)value;
                return checkValue ? Application.Current.Resources[TrueColour.Key] : Application.Current.Resources[FalseColour.Key];
            }

            // For a non-bool value, a value equal to the ConverterParameter gets the true colour.
            // For example, value "Paid" with parameter "Paid" gives TrueColour, and anything else
            // gives FalseColour.
            if (parameter != null)
            {
                return value.Equals(parameter) ? Application.Current.Resources[TrueColour.Key] : Application.Current.Resources[FalseColour.Key];
            }

            // A non-bool value with no parameter falls back to the true colour.
            return Application.Current.Resources[TrueColour.Key];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
