/*
 * Pairs a loan application id with a list of payment items that is null until assigned.
 */
using System.Collections.Generic;

namespace ebank.Models.Base
{
    public class LoanRefundSelectionBase
    {
        public List<LoanPaymentInformationItem> Items { get; set; }
        public long LOANA_LoanApplicationId { get; set; }
    }
}
