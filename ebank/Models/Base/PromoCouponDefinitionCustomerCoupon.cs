/*
 * Records the coupons issued to one customer under a coupon definition, together with savings
 * account and transaction details. PROMO_CouponDefinition_Id has the same name and type as in
 * PromoCouponDefinition, and the emission prefix with a from-to number pair matches that class's
 * letter and number range fields in shape.
 */
using System;

namespace ebank.Models.Base
{
    public class PromoCouponDefinitionCustomerCoupon
    {
        public Int64? PROMO_CouponDefinitionCustomerCoupon_Id { get; set; }
        public Int32? PROMO_CouponDefinition_Id { get; set; }
        public Int32? CUST_Customer_Id { get; set; }
        public string IdentificationNumber { get; set; }
        public string CustomerName { get; set; }
        public Int32? PROMO_CouponDefinitionCouponEmission_Id { get; set; }
        public string CouponDefinitionCustomerCoupon_EmissionPrefix { get; set; }
        public Int32? CouponDefinitionCustomerCoupon_EmissionCouponFrom { get; set; }
        public Int32? CouponDefinitionCustomerCoupon_EmissionCouponTo { get; set; }
        public Int64? SAV_SavingsAccountTH_Id { get; set; }
        public string SavingAccountTypeName { get; set; }
        public string SavingAccountNumber { get; set; }
        /// <summary>
        /// TransactionAmount and TransactionDate are non-nullable, so they read 0 and
        /// DateTime.MinValue when unset.
        /// </summary>
        public decimal TransactionAmount { get; set; }
        public DateTime TransactionDate { get; set; }
        public string TransactionNumber { get; set; }
        public string CouponDefinitionCustomerCoupon_Obs { get; set; }
        public string CouponDefinitionCustomerCoupon_Status { get; set; }
    }
}
