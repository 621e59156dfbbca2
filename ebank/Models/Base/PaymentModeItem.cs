/*
 * Describes a payment mode; its last flag is a non-nullable Int32, so it reads 0 unless assigned,
 * unlike the nullable Active.
 */
using System;

namespace ebank.Models.Base
{
    public class PaymentModeItem
    {
        public Int32? DATA_PaymentMode_Id { get; set; }
        public string PaymentMode_Name { get; set; }
        public string PaymentMode_ShortName { get; set; }
        public Int32? Active { get; set; }
        public Int32 IsTeledolarSinpePaymentMode { get; set; }
    }
}
