// Part of the Xamarin.Forms stand-in: LayoutOptions (alignment and expansion of a view in its layout).
using System;

namespace Xamarin.Forms
{
    [TypeConverter(typeof(LayoutOptionsConverter))]
    public struct LayoutOptions : IEquatable<LayoutOptions>
    {
        public static readonly LayoutOptions Start = new LayoutOptions(LayoutAlignment.Start, false);
        public static readonly LayoutOptions Center = new LayoutOptions(LayoutAlignment.Center, false);
        public static readonly LayoutOptions End = new LayoutOptions(LayoutAlignment.End, false);
        public static readonly LayoutOptions Fill = new LayoutOptions(LayoutAlignment.Fill, false);
        public static readonly LayoutOptions StartAndExpand = new LayoutOptions(LayoutAlignment.Start, true);
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
        public static readonly LayoutOptions EndAndExpand = new LayoutOptions(LayoutAlignment.End, true);
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);

        /// <summary>
        /// This stub stores any alignment, while the Xamarin.Forms constructor throws
        /// ArgumentOutOfRangeException for a value outside Start through Fill.
        /// </summary>
        public LayoutOptions(LayoutAlignment alignment, bool expands)
        {
            Alignment = alignment;
            Expands = expands;
        }

        public LayoutAlignment Alignment { get; set; }

        public bool Expands { get; set; }

        public bool Equals(LayoutOptions other)
        {
            return Alignment == other.Alignment && Expands == other.Expands;
        }

        public override bool Equals(object obj)
        {
            return obj is LayoutOptions other && Equals(other);
        }

        public override int GetHashCode()
        {
            return ((int)Alignment << 1) | (Expands ? 1 : 0);
        }

        public override string ToString()
        {
            return Alignment + (Expands ? "AndExpand" : "");
        }
    }
}
