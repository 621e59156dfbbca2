/*
 * Response for loan queries that can carry a loan list, a single loan, loan types, a payment
 * table, a monthly payment and payment information. Unset reference fields stay null and
 * MonthlyPayment stays zero.
 */
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class LoansAppResponse : IResponse
    {
        public List<LoanOperationItem> Loans { get; set; }
        public BaseCallInfo SessionTag { get; set; }
        public LoanOperationItem Loan { get; set; }
        public List<LoanType> LoanTypeList { get; set; }

        public List<DTO_CommonLOAN_PayTable> Table { get; set; }
        public decimal MonthlyPayment { get; set; }
        public DTO_CommonLoanPaymentInformation PaymentInformation { get; set; }
    }
}
