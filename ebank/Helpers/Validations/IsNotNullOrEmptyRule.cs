/*
 * Fails on null, and for strings also on empty or whitespace text; any other non-null value
 * passes.
 */
namespace ebank.Helpers.Validations
{
    public class IsNotNullOrEmptyRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            if (value == null)
            {
                return false;
            }
            return !(value is string text) || !string.IsNullOrWhiteSpace(text);
        }
    }
}
