/*
 * Request pairing a coupon definition id with a PromotionAction. The constructor creates
 * SessionTag.
 */
using ebank.Models.Base;

namespace ebank.Models.Request
{
    public class PromotionAppRequest
    {
        public PromotionAppRequest()
        {
            SessionTag = new BaseCallInfo();  
        }
        public BaseCallInfo SessionTag { get; set; }
        public int PROMO_CouponDefinition_Id { get; set; }
        public PromotionAction Action { get; set; }
    }
}
