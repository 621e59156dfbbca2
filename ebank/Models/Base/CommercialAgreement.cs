/*
 * Commercial agreement with detail text, coupons and an image URL. Coupons stays null until it is
 * assigned.
 */
using System.Collections.Generic;

namespace ebank.Models.Base
{
    public class CommercialAgreement
    {
        public string CommercialAgreement_Detail { get; set; }
        public List<CommercialAgreementCoupon> Coupons { get; set; }
        public string AgreementImageUrl { get; set; }
    }
}
