using System.Collections.Generic;
using ebank.Models.Base;

namespace ebank.Models.Response
{
    public class PromotionAppResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public List<PromoCouponDefinition> CouponDefinitionList { get; set; }
        public PromoCouponDefinition CouponDefinition { get; set; }
        public List<PromoCouponDefinitionCustomerCoupon> CustomerCouponList { get; set; }
    }
}
