// Part of the Xamarin.Forms stand-in: converts "10" and "1,2,3,4" to CornerRadius.
using System;
using System.Globalization;
using System.Linq;

namespace Xamarin.Forms
{
    public class CornerRadiusTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var parts = (value ?? "").Split(',').Select(p => double.Parse(p.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture)).ToArray();
            switch (parts.Length)
            {
                case 1:
                    return new CornerRadius(parts[0]);
                case 4:
                    return new CornerRadius(parts[0], parts[1], parts[2], parts[3]);
                default:
                    throw new InvalidOperationException($"Cannot convert \"{value}\" into CornerRadius");
            }
        }
    }
}
