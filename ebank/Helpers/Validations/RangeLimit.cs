/*
 * Decimal wrapper that lets range limits be written as int, long, decimal, float or double, and
 * converts back to decimal implicitly. Floats and doubles beyond decimal's range clamp to
 * decimal.MinValue or decimal.MaxValue instead of throwing.
 */
using System;

namespace ebank.Helpers.Validations
{
    public struct RangeLimit
    {
        readonly decimal _value;

        RangeLimit(decimal value)
        {
            _value = value;
        }

        public static implicit operator RangeLimit(int value) => new RangeLimit(value);

        public static implicit operator RangeLimit(decimal value) => new RangeLimit(value);

        public static implicit operator RangeLimit(long value) => new RangeLimit(value);

        /// <summary>
        /// Floats under 7.9e28 in magnitude cast directly; larger ones, such as float.MaxValue,
        /// take the clamping double path.
        /// </summary>
        public static implicit operator RangeLimit(float value) => Math.Abs(value) < 7.9e28f ? new RangeLimit((decimal)value) : FromDouble(value);

        public static implicit operator RangeLimit(double value) => FromDouble(value);

        public static implicit operator decimal(RangeLimit limit) => limit._value;

        /// <summary>
        /// Example: 1e30 is at least decimal.MaxValue as a double, so it becomes decimal.MaxValue;
        /// -1e30 becomes decimal.MinValue.
        /// </summary>
        static RangeLimit FromDouble(double value)
        {
            if (value <= (double)decimal.MinValue)
            {
                return new RangeLimit(decimal.MinValue);
            }
            if (value >= (double)decimal.MaxValue)
            {
                return new RangeLimit(decimal.MaxValue);
            }
            return new RangeLimit((decimal)value);
        }

        public override string ToString()
        {
            return _value.ToString();
        }
    }
}
