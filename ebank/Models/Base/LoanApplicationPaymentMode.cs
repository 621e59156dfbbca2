/*
 * Describes one payment mode entry tied to a loan application by its id. It holds a payment mode
 * id and name, optional links to a banking account or a savings account with their descriptions, a
 * beneficiary id, an amount and audit fields.
 */
using System;

namespace ebank.Models.Base
{
    public class LoanApplicationPaymentModeItem
    {
        public long? LOANA_LoanApplicationPaymentMode_Id { get; set; }
        public long? LOANA_LoanApplication_Id { get; set; }
        public string LoanApplicationPaymentMode_Detail { get; set; }
        public int? DATA_PaymentMode_Id { get; set; }
        public string DATA_PaymentMode_Name { get; set; }
        public long? PERS_BankingAccount_Id { get; set; }
        public string PERS_BankingAccount_Description { get; set; }
        public long? SAV_SavingsAccount_Id { get; set; }
        public string SAV_SavingsAccount_Description { get; set; }
        public int? Beneficiary_PERS_Entity_Id { get; set; }
        public string LoanApplicationPaymentMode_Obs { get; set; }
        /// <summary>
        /// Nullable, so adding entries with + gives null if any amount is null, e.g. 200.00 plus
        /// null is null.
        /// </summary>
        public decimal? LoanApplicationPaymentMode_Amount { get; set; }
        public int? User_Create { get; set; }
        public DateTime? Date_Create { get; set; }
        public int? User_Change { get; set; }
        public DateTime? Date_Change { get; set; }
        public int? Active { get; set; }
        public string PaymentMode_ShortName { get; set; }

    }
}
