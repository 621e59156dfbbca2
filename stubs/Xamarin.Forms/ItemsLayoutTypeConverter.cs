// Part of the Xamarin.Forms stand-in: converts "VerticalList", "HorizontalList", "VerticalGrid, 3"... to an items layout.
using System;
using System.Globalization;

namespace Xamarin.Forms
{
    public class ItemsLayoutTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var parts = (value ?? "").Split(',');
            var kind = parts[0].Trim();
            int span = parts.Length > 1 ? int.Parse(parts[1].Trim(), CultureInfo.InvariantCulture) : 1;
            switch (kind)
            {
                case "VerticalList":
                    return LinearItemsLayout.Vertical;
                case "HorizontalList":
                    return LinearItemsLayout.Horizontal;
                case "VerticalGrid":
                    return new GridItemsLayout(span, ItemsLayoutOrientation.Vertical);
                case "HorizontalGrid":
                    return new GridItemsLayout(span, ItemsLayoutOrientation.Horizontal);
                default:
                    throw new InvalidOperationException($"Cannot convert \"{value}\" into IItemsLayout");
            }
        }
    }
}
