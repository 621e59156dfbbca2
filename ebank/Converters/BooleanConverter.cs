/*
 * Converts loosely typed flags to bool: null is false, strings are true for "1" or any casing of
 * "true", and other values are true when numerically non-zero.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ebank.Converters
{
    public class BooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case null:
                    return false;
                case bool b:
                    return b;
                case string s:
                    return s == "1" || (bool.TryParse(s, out var parsed) && parsed);
                default:
                    // Values that cannot convert to double, such as a DateTime, throw here.
                    return System.Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b && b;
        }
    }
}
