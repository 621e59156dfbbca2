// Part of the Xamarin.Forms stand-in: converts "Start", "FillAndExpand"... to LayoutOptions.
using System;
using System.Reflection;

namespace Xamarin.Forms
{
    public sealed class LayoutOptionsConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var name = (value ?? "").Trim();
            if (name.StartsWith("LayoutOptions.", StringComparison.Ordinal))
            {
                name = name.Substring("LayoutOptions.".Length);
            }
            foreach (var field in typeof(LayoutOptions).GetRuntimeFields())
            {
                // Names match ignoring case here; Xamarin.Forms matches them exactly.
                if (field.IsStatic && field.FieldType == typeof(LayoutOptions) && string.Equals(field.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return field.GetValue(null);
                }
            }
            throw new InvalidOperationException($"Cannot convert \"{value}\" into LayoutOptions");
        }
    }
}
