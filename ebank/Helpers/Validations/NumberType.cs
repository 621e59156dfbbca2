/*
 * Number kinds; IsValidRangeRule also demands values above zero for WholeNumberPositive.
 */
namespace ebank.Helpers.Validations
{
    public enum NumberType
    {
        Normal = 0,
        Money = 1,
        Amount,
        WholeInfinity,
        WholeNumberPositive
    }
}
