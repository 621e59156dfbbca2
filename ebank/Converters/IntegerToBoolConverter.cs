/*
 * Maps numbers to bool, with non-zero meaning true, and back to 1 or 0. Being its own markup
 * extension, it can be used inline in XAML without a resource.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Converters
{
    public class IntegerToBoolConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool b)
            {
                return b;
            }
            // Null is false; fractions are rounded by ToInt64, so 0.4 counts as false.
            return value != null && System.Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b && b ? 1 : 0;
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
