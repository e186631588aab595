/*
 * Maps a voter status to one of two icon strings: AlreadyVoted gets the first, every other status
 * the second. The value is cast straight to VoterStatusType, and ConvertBack passes values
 * through.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using RalbeTra.Enumerations;

namespace RalbeTra.Converters
{
    public class VoterStatusIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (VoterStatusType)value == VoterStatusType.AlreadyVoted ? "\uf12c" : "\uf054";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
