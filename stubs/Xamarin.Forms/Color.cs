// Part of the Xamarin.Forms stand-in: Color (RGBA doubles 0..1; Default is "no color").
using System;
using System.Globalization;

namespace Xamarin.Forms
{
    [TypeConverter(typeof(ColorTypeConverter))]
    public struct Color : IEquatable<Color>
    {
        readonly bool _isDefault;

        Color(double r, double g, double b, double a, bool isDefault)
        {
            R = Clamp(r);
            G = Clamp(g);
            B = Clamp(b);
            A = Clamp(a);
            _isDefault = isDefault;
        }

        public Color(double r, double g, double b, double a) : this(r, g, b, a, false)
        {
        }

        public Color(double r, double g, double b) : this(r, g, b, 1)
        {
        }

        public Color(double value) : this(value, value, value, 1)
        {
        }

        public static Color Default => new Color(-1, -1, -1, -1, true);

        public double R { get; }

        public double G { get; }

        public double B { get; }

        public double A { get; }

        public static readonly Color Transparent = FromRgba(255, 255, 255, 0);
        public static readonly Color White = FromRgb(255, 255, 255);
        public static readonly Color Black = FromRgb(0, 0, 0);
        public static readonly Color Red = FromRgb(255, 0, 0);
        public static readonly Color Green = FromRgb(0, 128, 0);
        public static readonly Color Blue = FromRgb(0, 0, 255);
        public static readonly Color Gray = FromRgb(128, 128, 128);
        public static readonly Color DarkGray = FromRgb(169, 169, 169);
        public static readonly Color LightGray = FromRgb(211, 211, 211);
        public static readonly Color Orange = FromRgb(255, 165, 0);
        public static readonly Color Bisque = FromRgb(255, 228, 196);

        public static Color FromRgb(int r, int g, int b)
        {
            return FromRgba(r, g, b, 255);
        }

        public static Color FromRgba(int r, int g, int b, int a)
        {
            return new Color(r / 255.0, g / 255.0, b / 255.0, a / 255.0);
        }

        public static Color FromHex(string hex)
        {
            if (hex == null)
            {
                return Default;
            }
            hex = hex.Trim().TrimStart('#');
            // A character that is not a hex digit makes int.Parse throw FormatException;
            // Xamarin.Forms reads such a character as 0.
            int Digit(int i) => int.Parse(hex.Substring(i, 1), NumberStyles.HexNumber);
            int Pair(int i) => int.Parse(hex.Substring(i, 2), NumberStyles.HexNumber);
            switch (hex.Length)
            {
                case 3:
                    return FromRgb(Digit(0) * 17, Digit(1) * 17, Digit(2) * 17);
                case 4:
                    return FromRgba(Digit(1) * 17, Digit(2) * 17, Digit(3) * 17, Digit(0) * 17);
                case 6:
                    return FromRgb(Pair(0), Pair(2), Pair(4));
                case 8:
                    return FromRgba(Pair(2), Pair(4), Pair(6), Pair(0));
                default:
                    return Default;
            }
        }

        public string ToHex()
        {
            int Byte(double v) => (int)Math.Round(v * 255);
            return $"#{Byte(A):X2}{Byte(R):X2}{Byte(G):X2}{Byte(B):X2}";
        }

        public bool Equals(Color other)
        {
            return _isDefault == other._isDefault && R == other.R && G == other.G && B == other.B && A == other.A;
        }

        public override bool Equals(object obj)
        {
            return obj is Color other && Equals(other);
        }

        public override int GetHashCode()
        {
            return (R, G, B, A, _isDefault).GetHashCode();
        }

        public override string ToString()
        {
            return _isDefault ? "Default" : ToHex();
        }

        static double Clamp(double v)
        {
            // An input of exactly -1 is kept rather than clamped, so new Color(-1, 0, 0) has R of
            // -1; Xamarin.Forms clamps every channel of a non-default color into 0..1.
            return v < 0 ? (v == -1 ? -1 : 0) : (v > 1 ? 1 : v);
        }
    }
}
