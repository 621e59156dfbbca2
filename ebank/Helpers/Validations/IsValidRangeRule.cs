/*
 * Checks that a value lies within inclusive limits and, for WholeNumberPositive, is above zero.
 * Float values use the float limits. Other values are converted to decimal and fail if conversion
 * throws. When no message has been set, one is built from the limits that apply.
 */
using System;
using System.Globalization;

namespace ebank.Helpers.Validations
{
    public class IsValidRangeRule<T> : IValidationRule<T>
    {
        string _validationMessage;

        public string ValidationMessage
        {
            // A set message wins; otherwise the message is rebuilt from the current limits on
            // every read.
            get => _validationMessage ?? DefaultMessage();
            set => _validationMessage = value;
        }

        public RangeLimit MinValue { get; set; } = decimal.MinValue;

        public RangeLimit MaxValue { get; set; } = decimal.MaxValue;

        public float MinFloatValue { get; set; } = float.MinValue;

        public float MaxFloatValue { get; set; } = float.MaxValue;

        public NumberType Type { get; set; } = NumberType.Amount;

        public bool Check(T value)
        {
            if (value == null)
            {
                return false;
            }
            // Float limits stay float because float.MinValue and float.MaxValue lie outside
            // decimal's range.
            if (value is float single)
            {
                return single >= MinFloatValue && single <= MaxFloatValue && (Type != NumberType.WholeNumberPositive || single > 0);
            }
            decimal number;
            // Non-numeric strings, non-convertible types and values too large for decimal reach
            // the catch and fail instead of throwing.
            try
            {
                number = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return false;
            }
            return number >= MinValue && number <= MaxValue && (Type != NumberType.WholeNumberPositive || number > 0);
        }

        string DefaultMessage()
        {
            var isFloat = typeof(T) == typeof(float) || typeof(T) == typeof(float?);
            // RangeLimit clamps the default float.MaxValue to decimal.MaxValue, so the
            // single-bound message below still applies to floats.
            decimal min = isFloat ? (RangeLimit)MinFloatValue : MinValue;
            decimal max = isFloat ? (RangeLimit)MaxFloatValue : MaxValue;
            if (max == decimal.MaxValue)
            {
                return string.Format(CultureInfo.CurrentCulture, "El valor debe ser mayor o igual a {0:N2}", min);
            }
            return string.Format(CultureInfo.CurrentCulture, "El valor debe estar entre {0:N2} y {1:N2}", min, max);
        }
    }
}
