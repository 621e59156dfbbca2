/*
 * Holds one gift card: its type code, name and category, number, value, QR text, status, redeem
 * mode and date, entity and savings account ids, a background image URL and remarks.
 */
using SQLite;
using System;

namespace ebank.Models.Base
{
    public class GiftCard
    {
        /// <summary>
        /// Every id, the number and the value are nullable, so an unset card reads null rather than
        /// zero.
        /// </summary>
        public long? GIFTC_GiftCard_Id { get; set; }
        public int? GIFTC_GiftCardType_Id { get; set; }
        public string GiftCardType_Code { get; set; }
        public string GiftCardType_Name { get; set; }
        public string GiftCardType_Category { get; set; }
        public int? GiftCard_Number { get; set; }
        public decimal? GiftCard_Value { get; set; }
        public string GiftCard_QR { get; set; }
        public string GiftCard_Status { get; set; }
        public string GiftCard_RedeemMode { get; set; }
        public DateTime? GiftCard_RedeemDate { get; set; }
        public int? PERS_Entity_Id { get; set; }
        public long? SAV_SavingsAccountTH_Id { get; set; }
        public string CardBackgroundUrl { get; set; }
        public string GiftCard_Obs { get; set; }

    }
}
