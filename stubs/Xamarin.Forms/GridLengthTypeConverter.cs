// Part of the Xamarin.Forms stand-in: converts "Auto", "*", "2*", "0.4*" and "40" to GridLength.
using System;
using System.Globalization;

namespace Xamarin.Forms
{
    public class GridLengthTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            return Parse(value);
        }

        internal static GridLength Parse(string value)
        {
            var text = (value ?? "").Trim();
            if (string.Equals(text, "auto", StringComparison.OrdinalIgnoreCase))
            {
                return GridLength.Auto;
            }
            if (text == "*")
            {
                return GridLength.Star;
            }
            if (text.EndsWith("*"))
            {
                return new GridLength(double.Parse(text.Substring(0, text.Length - 1), NumberStyles.Number, CultureInfo.InvariantCulture), GridUnitType.Star);
            }
            if (double.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out double absolute))
            {
                return new GridLength(absolute);
            }
            throw new FormatException($"Cannot convert \"{value}\" into GridLength");
        }
    }
}
