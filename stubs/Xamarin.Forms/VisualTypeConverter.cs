// Part of the Xamarin.Forms stand-in: converts "Material", "Default", "MatchParent" to IVisual.
using System;

namespace Xamarin.Forms
{
    public class VisualTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            // Only these three names convert here; Xamarin.Forms also accepts custom IVisual types
            // by name.
            switch ((value ?? "").Trim().ToLowerInvariant())
            {
                case "material":
                    return VisualMarker.Material;
                case "default":
                    return VisualMarker.Default;
                case "matchparent":
                    return VisualMarker.MatchParent;
                default:
                    throw new InvalidOperationException($"Cannot convert \"{value}\" into IVisual");
            }
        }
    }
}
