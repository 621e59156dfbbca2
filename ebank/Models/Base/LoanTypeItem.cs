namespace ebank.Models.Base
{
    /// <summary>
    /// Loan type used to pay a service on credit (from the CalculateLoanPayment answer).
    /// </summary>
    public class LoanTypeItem
    {
        /// <summary>
        /// Nullable id, so an entry can have a name without an id.
        /// </summary>
        public int? LOAN_LoanType_Id { get; set; }
        public string TypeName { get; set; }
    }
}
