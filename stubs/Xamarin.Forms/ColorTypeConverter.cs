// Part of the Xamarin.Forms stand-in: converts "#RRGGBB", "#AARRGGBB", "#RGB" and color names to Color.
using System;
using System.Reflection;

namespace Xamarin.Forms
{
    public class ColorTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (value == null)
            {
                throw new InvalidOperationException("Cannot convert null into Color");
            }
            value = value.Trim();
            if (value.StartsWith("#"))
            {
                return Color.FromHex(value);
            }
            var name = value.StartsWith("Color.", StringComparison.OrdinalIgnoreCase) ? value.Substring(6) : value;
            if (string.Equals(name, "Default", StringComparison.OrdinalIgnoreCase))
            {
                return Color.Default;
            }
            foreach (var field in typeof(Color).GetRuntimeFields())
            {
                if (field.IsStatic && field.FieldType == typeof(Color) && string.Equals(field.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return field.GetValue(null);
                }
            }
            // Xamarin.Forms also reads rgb(), rgba(), hsl() and hsla(); here they throw.
            throw new InvalidOperationException($"Cannot convert \"{value}\" into Color");
        }
    }
}
