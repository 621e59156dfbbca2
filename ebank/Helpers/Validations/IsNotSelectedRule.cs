/*
 * Passes a value as chosen only when it is non-null, a non-blank string or a number above zero.
 * Any other type passes.
 */
using System;
using System.Globalization;

namespace ebank.Helpers.Validations
{
    public class IsNotSelectedRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            switch (value)
            {
                case null:
                    return false;
                case string text:
                    return !string.IsNullOrWhiteSpace(text);
                // Type codes SByte through Decimal cover integers, float and double. For example,
                // 0 or -1 fails and 3 passes.
                case IConvertible number when number.GetTypeCode() >= TypeCode.SByte && number.GetTypeCode() <= TypeCode.Decimal:
                    return Convert.ToDecimal(number, CultureInfo.InvariantCulture) > 0;
                default:
                    return true;
            }
        }
    }
}
