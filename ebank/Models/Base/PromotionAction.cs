/*
 * Declares no named values; default(PromotionAction) is simply zero.
 */
namespace ebank.Models.Base
{
    public enum PromotionAction
    {
    }
}
