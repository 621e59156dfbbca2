/*
 * Describes an interest rate setup for a loan type. It holds ordinary and late-payment rates as
 * floats with their ledger accounts, the days between revisions, and a reference rate with
 * additional points, floor, current value and date. Audit fields complete the record.
 */
using System;

namespace ebank.Models.Base
{
    public class LoanTypeInterestRate
    {
        public int? LOAN_LoanTypeInterestRate_Id { get; set; }
        public int? LOAN_LoanType_Id { get; set; }
        public string LoanTypeInterestRate_Type { get; set; }
        /// <summary>
        /// Nullable, so arithmetic on a rate gives null when either operand is missing.
        /// </summary>
        public float? LoanTypeInterestRate_OrdinaryInterestRate { get; set; }
        public float? LoanTypeInterestRate_LatePaymentInterestRate { get; set; }
        public int? GL_Account_ID_OrdinaryInterest { get; set; }
        public int? GL_Account_ID_LatePaymentInterest { get; set; }
        public int? LoanTypeInterest_DaysBetweenRevisions { get; set; }
        public int? LOAN_ReferenceInterestRate_Id { get; set; }
        public float? LoanTypeInterestRate_ReferenceAdditionalPoints { get; set; }
        public float? LoanTypeInterestRate_ReferenceFloor { get; set; }
        public float? LoanTypeInterestRate_ReferenceCurrentValue { get; set; }
        public DateTime? LoanTypeInterestRate_ReferenceCurrentDate { get; set; }
        public string LoanTypeInterestRate_Obs { get; set; }
        public int? User_Create { get; set; }
        public DateTime? Date_Create { get; set; }
        public int? User_Change { get; set; }
        public DateTime? Date_Change { get; set; }
        public int? Active { get; set; }
        /// <summary>
        /// Non-nullable int among nullable fields, so an unset value reads as 0 rather than null.
        /// </summary>
        public int LoanTypeAdditionalInfo_OperationWillBeCancelledAtDueDate { get; set; }

        public int? GL_Account_ID_OrdinaryInterestRevenue { get; set; }
    }
}
