// Part of the Xamarin.Forms stand-in: converts "Small", "Large"... or a number to a font size.
using System;
using System.Globalization;

namespace Xamarin.Forms
{
    public class FontSizeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var text = (value ?? "").Trim();
            if (double.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out double size))
            {
                return size;
            }
            if (text.StartsWith("NamedSize.", StringComparison.Ordinal))
            {
                text = text.Substring("NamedSize.".Length);
            }
            if (Enum.TryParse(text, true, out NamedSize named))
            {
                // Named sizes come from the fixed table in Device.GetNamedSize, not from the
                // platform.
                return Device.GetNamedSize(named, typeof(Label));
            }
            throw new InvalidOperationException($"Cannot convert \"{value}\" into font size");
        }
    }
}
