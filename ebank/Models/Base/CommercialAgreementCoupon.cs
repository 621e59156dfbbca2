/*
 * Carries one coupon's text, discount and image URL, along with a reference to its agreement
 * object and agreement id, and turns the discount into display text.
 */
using System;

namespace ebank.Models.Base
{
    public class CommercialAgreementCoupon
    {
        public Int64? EBANK_CommercialAgreementCoupon_Id { get; set; }

        public int? EBANK_CommercialAgreement_Id { get; set; }

        public string CommercialAgreementCoupon_Name { get; set; }

        public string CommercialAgreementCoupon_Detail { get; set; }

        public string CommercialAgreementCoupon_TemsAndConditions { get; set; }

        public float? CommercialAgreementCoupon_DiscountPercentage { get; set; }

        public string CommercialAgreementCoupon_Limitations { get; set; }

        public CommercialAgreement CommercialAgreement { get; set; }

        public string CouponImageUrl { get; set; }

        /// <summary>
        /// Recomputed on every read. 15 gives "15.00%", while 150 gives "150.00" with no percent
        /// sign. Null, 0 or a negative value gives an empty string, because lifted comparisons on
        /// null are false. N2 uses the current culture's separators.
        /// </summary>
        public string DiscountPercentageString
        {
            get
            {
                string value = string.Empty;
                if (this.CommercialAgreementCoupon_DiscountPercentage > 0 && CommercialAgreementCoupon_DiscountPercentage <= 100)
                {
                    value = CommercialAgreementCoupon_DiscountPercentage.Value.ToString("N2") + "%";
                } else
                    if (CommercialAgreementCoupon_DiscountPercentage > 100)
                    {
                         value = CommercialAgreementCoupon_DiscountPercentage.Value.ToString("N2");
                    }
                return value;
            }
        }
    }
}
