// Part of the Xamarin.Forms stand-in: Point.
using System;
using System.Globalization;

namespace Xamarin.Forms
{
    [TypeConverter(typeof(PointTypeConverter))]
    public struct Point : IEquatable<Point>
    {
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public bool Equals(Point other)
        {
            return X == other.X && Y == other.Y;
        }

        public override bool Equals(object obj)
        {
            return obj is Point other && Equals(other);
        }

        public override int GetHashCode()
        {
            return (X, Y).GetHashCode();
        }

        public override string ToString()
        {
            // This stub gives "x,y"; Xamarin.Forms writes {X=x Y=y} instead.
            return string.Format(CultureInfo.InvariantCulture, "{0},{1}", X, Y);
        }
    }
}
