/*
 * Defines a coupon promotion: code, name, validity dates, per-customer prize limit, notes, status
 * and in-use flag, plus settings for automatic coupon emission. It carries data only, and nothing
 * here checks that the date range or the number range is ordered.
 */
using System;

namespace ebank.Models.Base
{
    public class PromoCouponDefinition
    {
        public Int32? PROMO_CouponDefinition_Id { get; set; }
        public string CouponDefinition_Code { get; set; }
        public string CouponDefinition_Name { get; set; }
        public DateTime? PROMO_CouponDefinitionDateFrom { get; set; }
        public DateTime? PROMO_CouponDefinitionDateTo { get; set; }
        public Int32? CouponDefinition_MaximumPrizePerCustomer { get; set; }
        public string CouponDefinition_Obs { get; set; }
        public string CouponDefinition_Status { get; set; }
        public Int32? CouponDefinition_InUse { get; set; }

        #region Emision Automatica Cupones
        /// <summary>
        /// The region holds the emission flag, an initial letter and initial and final numbers, all
        /// nullable.
        /// </summary>
        public Int32? CouponDefinition_CouponEmissionAutomatically { get; set; }
        public string CouponDefinition_CouponEmissionInitialLetter { get; set; }
        public Int32? CouponDefinition_CouponEmissionInitialNumber { get; set; }
        public Int32? CouponDefinition_CouponEmissionFinalNumber { get; set; }
        #endregion
    }
}
