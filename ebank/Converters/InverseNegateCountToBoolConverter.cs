/*
 * True only for a positive count; null, zero and negative values give false. It is its own markup
 * extension, so XAML can use it without a resource.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Converters
{
    public class InverseNegateCountToBoolConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Numbers are rounded to int first, so 0.4 gives false and 0.6 gives true.
            return value != null && System.Convert.ToInt32(value, CultureInfo.InvariantCulture) > 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
