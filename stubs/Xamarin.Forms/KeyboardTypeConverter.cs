// Part of the Xamarin.Forms stand-in: converts "Numeric", "Email"... to Keyboard.
using System;
using System.Reflection;

namespace Xamarin.Forms
{
    public class KeyboardTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var name = (value ?? "").Trim();
            if (name.StartsWith("Keyboard.", StringComparison.Ordinal))
            {
                name = name.Substring("Keyboard.".Length);
            }
            var property = typeof(Keyboard).GetRuntimeProperty(name);
            if (property != null && property.GetMethod.IsStatic && property.PropertyType == typeof(Keyboard))
            {
                return property.GetValue(null);
            }
            throw new InvalidOperationException($"Cannot convert \"{value}\" into Keyboard");
        }
    }
}
