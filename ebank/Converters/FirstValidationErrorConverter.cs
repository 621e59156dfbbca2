/*
 * Shows the first item of an error collection, or null when it is empty; strings and other single
 * values are shown as their text.
 */
using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace ebank.Converters
{
    public class FirstValidationErrorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is IEnumerable errors && !(value is string))
            {
                foreach (var error in errors)
                {
                    // The loop only ever reads the first element and returns.
                    return error?.ToString();
                }
                return null;
            }
            return value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
