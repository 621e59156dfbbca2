/*
 * Models one row of a loan's amortization table. Each row holds dates, a document and transaction
 * number, the total and its component amounts, and the balance before and after.
 */
using System;
using System.Buffers;

namespace ebank.Models.Base
{
    //Models de tabla de amortizacion
    public class DTO_CommonLOAN_PayTable
    {
        public long LoadID { get; set; }
        public string Trans_Type { get; set; }
        public DateTime Date { get; set; }
        public DateTime PaymentDate { get; set; }
        public string Document { get; set; }
        public decimal Total { get; set; }
        public decimal Abono { get; set; }
        public decimal Amortization { get; set; }
        public decimal Interest { get; set; }
        public decimal LatePaymentAmount { get; set; }
        public decimal CF { get; set; }
        public decimal OC { get; set; }
        /// <summary>
        /// Derived sum: CF 10.00 and OC 2.50 read as 12.50. The empty setter throws away any value
        /// assigned to it.
        /// </summary>
        public decimal CFOC { get { return CF + OC; } set { } }
        public decimal PreviousBalance { get; set; }
        public decimal Balance { get; set; }
        public string NumTransac { get; set; }
    }
}
