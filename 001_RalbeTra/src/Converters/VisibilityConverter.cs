/*
 * Turns a bound value into a bool saying whether it has content: a non-empty string, true, a
 * sequence with at least one item, a value type unequal to its default, or any other non-null
 * object yields true, and null yields false. Setting Inverse flips every one of these results.
 * ConvertBack hands the value back unchanged.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using Xamarin.Forms;
using RalbeTra.Common;

namespace RalbeTra.Converters
{
    public class VisibilityConverter : IValueConverter
    {
        public bool Inverse { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return Inverse;

            if (value is string str)
            {
                return Inverse ? string.IsNullOrEmpty(str) : !string.IsNullOrEmpty(str);
            }
          
            if (value is bool boolValue)
                return Inverse ? !boolValue : boolValue;

            if (value is IEnumerable enumerable)
            {
                return Inverse ? IsNullOrEmpty(enumerable) : !IsNullOrEmpty(enumerable);
            }
            Type type = value.GetType();

            if (type.GetTypeInfo().IsValueType)
            {
                Type valueType = Nullable.GetUnderlyingType(type) ?? type;

                // A value type counts as empty when it equals what CreateDefault returns for its
                // type, so with Inverse unset a zero int that equals it gives false.
                return Inverse ? value.Equals(valueType.CreateDefault()) : !value.Equals(valueType.CreateDefault());
            }

            return !Inverse;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public bool IsNullOrEmpty(IEnumerable source)
        {
            if (source != null)
            {
                // Returns at the first item, so only one element is ever enumerated.
                foreach (object data in source)
                    return false;
            }
            return true;
        }
      
    }
}
