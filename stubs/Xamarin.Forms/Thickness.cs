// Part of the Xamarin.Forms stand-in: Thickness (margins and paddings).
using System;

namespace Xamarin.Forms
{
    [TypeConverter(typeof(ThicknessTypeConverter))]
    public struct Thickness : IEquatable<Thickness>
    {
        public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize)
        {
        }

        public Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize)
        {
        }

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; set; }

        public double Top { get; set; }

        public double Right { get; set; }

        public double Bottom { get; set; }

        /// <summary>
        /// Xamarin.Forms also defines == and != and an implicit conversion from double; this stub
        /// has none of these, so compare with Equals.
        /// </summary>
        public bool Equals(Thickness other)
        {
            return Left == other.Left && Top == other.Top && Right == other.Right && Bottom == other.Bottom;
        }

        public override bool Equals(object obj)
        {
            return obj is Thickness other && Equals(other);
        }

        public override int GetHashCode()
        {
            return (Left, Top, Right, Bottom).GetHashCode();
        }

        public override string ToString()
        {
            return $"{Left},{Top},{Right},{Bottom}";
        }
    }
}
