/*
 * Response carrying coupon definitions as a list or a single item, plus a list of customer
 * coupons. The type initializes none of its members.
 */
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class PromotionAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public List<PromoCouponDefinition> CouponDefinitionList { get; set; }
        public PromoCouponDefinition CouponDefinition { get; set; }
        public List<PromoCouponDefinitionCustomerCoupon> CustomerCouponList { get; set; }
    }
}
