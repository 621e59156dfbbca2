/*
 * Formats numeric amounts as text with the binding culture and turns typed text back into the
 * bound numeric type.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ebank.Converters
{
    public class CurrencyConverter : IValueConverter
    {
        const NumberStyles AmountStyles = NumberStyles.Number | NumberStyles.AllowCurrencySymbol;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value is string)
            {
                return value;
            }
            var amount = System.Convert.ToDecimal(value, culture);
            // Without a format parameter, 1234.5 in en-US shows as "1,234.50".
            return amount.ToString(parameter as string ?? "N2", culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            targetType = targetType ?? typeof(object);
            var type = Nullable.GetUnderlyingType(targetType) ?? targetType;
            if (type == typeof(string))
            {
                return value;
            }
            // Text that fails to parse, such as empty input, becomes null for a nullable target
            // and 0 for a non-nullable one; an object target gets the decimal itself.
            if (!decimal.TryParse(value as string, AmountStyles, culture, out var amount))
            {
                if (type != targetType)
                {
                    return null;
                }
                amount = 0m;
            }
            return type == typeof(object) ? amount : System.Convert.ChangeType(amount, type, culture);
        }
    }
}
