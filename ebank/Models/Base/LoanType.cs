/*
 * Describes a loan type by its code and name, category, ledger account, payment type and mode, and
 * currency. It also holds the linked customer company and resource fund with their names, audit
 * fields and an interest rate.
 */
using System;

namespace ebank.Models.Base
{
    public class LoanType
    {
        public int? LOAN_LoanType_Id { get; set; }
        public string LoanType_Code { get; set; }
        public string LoanType_Name { get; set; }
        public int? LOAN_LoanTypeCategory_Id { get; set; }
        public string LoanTypeCategory_Name { get; set; }
        public int? GL_Account_Id { get; set; }
        public int? LOAN_MonthlyPaymentType_Id { get; set; }
        public string LoanType_PaymentMode { get; set; }
        public string LoanType_MonthlyPaymentDueOrAdvanced { get; set; }
        public int? DATA_CurrencyType_Id { get; set; }
        public string LoanType_Obs { get; set; }
        public int? SYS_OriginStatus_Id { get; set; }
        public int? User_Create { get; set; }
        public DateTime? Date_Create { get; set; }
        public int? User_Change { get; set; }
        public DateTime? Date_Change { get; set; }
        public int? Active { get; set; }
        public int? DEDU_CustomerCompany_Id { get; set; }
        public string CustomerCompany_Name { get; set; }
        public int? LOAN_ResourceFund_Id { get; set; }
        public string ResourceFund_Name { get; set; }
        /// <summary>
        /// The only non-nullable field here: a float that reads 0 when unset and needs an explicit
        /// cast to combine with decimal amounts.
        /// </summary>
        public float InterestRate { get; set; }
    }
}
