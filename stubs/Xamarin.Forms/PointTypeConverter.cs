// Part of the Xamarin.Forms stand-in: converts "x,y" to Point.
using System;
using System.Globalization;

namespace Xamarin.Forms
{
    public class PointTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var parts = (value ?? "").Split(',');
            if (parts.Length != 2)
            {
                throw new InvalidOperationException($"Cannot convert \"{value}\" into Point");
            }
            // Bad numbers throw FormatException here; Xamarin.Forms throws
            // InvalidOperationException.
            return new Point(double.Parse(parts[0].Trim(), NumberStyles.Number, CultureInfo.InvariantCulture),
                double.Parse(parts[1].Trim(), NumberStyles.Number, CultureInfo.InvariantCulture));
        }
    }
}
