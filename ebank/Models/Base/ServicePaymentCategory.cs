/*
 * Declares a type with no members; instances carry no data.
 */
namespace ebank.Models.Base
{
    public class ServicePaymentCategory
    {
    }
}
