// Part of the Xamarin.Forms stand-in: GridLength (a row height or column width: absolute, star or auto).
using System;
using System.Globalization;

namespace Xamarin.Forms
{
    [TypeConverter(typeof(GridLengthTypeConverter))]
    public struct GridLength : IEquatable<GridLength>
    {
        public static readonly GridLength Auto = new GridLength(1, GridUnitType.Auto);
        public static readonly GridLength Star = new GridLength(1, GridUnitType.Star);

        public GridLength(double value) : this(value, GridUnitType.Absolute)
        {
        }

        public GridLength(double value, GridUnitType type)
        {
            if (value < 0 || double.IsNaN(value))
            {
                throw new ArgumentException("value is less than 0 or is not a number", nameof(value));
            }
            Value = value;
            GridUnitType = type;
        }

        public double Value { get; }

        public GridUnitType GridUnitType { get; }

        public bool Equals(GridLength other)
        {
            return Value == other.Value && GridUnitType == other.GridUnitType;
        }

        public override bool Equals(object obj)
        {
            return obj is GridLength other && Equals(other);
        }

        public override int GetHashCode()
        {
            return (Value, GridUnitType).GetHashCode();
        }

        /// <summary>
        /// Xamarin.Forms writes the value and the unit joined by a dot; this stub writes XAML text
        /// instead: Star 2 gives "2*", Auto gives "Auto".
        /// </summary>
        public override string ToString()
        {
            switch (GridUnitType)
            {
                case GridUnitType.Auto:
                    return "Auto";
                case GridUnitType.Star:
                    return Value.ToString(CultureInfo.InvariantCulture) + "*";
                default:
                    return Value.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
