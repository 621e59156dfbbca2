/*
 * Request for a loan operation with a LoanAction, carrying the loan figures (type, periodicity,
 * principal, term, rate, date, monthly payment) and payment fields: mode, savings account id and
 * amount.
 */
using System;
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Request
{
    public class LoanTransactionAppRequest
    {
        public LoanTransactionAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public long LOAN_LoanOperation_Id { get; set; }
        public LoanAction Action { get; set; }

        public int LOAN_LoanType_Id { get; set; }
        public int DEDU_Periodicity_Id { get; set; }//loanTermPeriodicity
        public decimal Principal { get; set; }
        /// <summary>
        /// Term and rate are float while the money values are decimal, so mixing them needs an
        /// explicit cast and keeps only about seven significant digits from the float side.
        /// </summary>
        public float MonthsTerm { get; set; }
        public float LoanApplication_AnnualnterestRate { get; set; }
        public DateTime LoanOperationDate { get; set; }
        public decimal MonthlyPayment { get; set; }

        public string PaymentMode { get; set; }
        public long SAV_SavingAccount_Id { get; set; }
        public decimal PaymentAmount { get; set; }
    }
}
