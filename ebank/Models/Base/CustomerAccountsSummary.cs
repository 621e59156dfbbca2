using System.Collections.Generic;

namespace ebank.Models.Base
{
    /// <summary>
    /// The customer's means of payment on a payment screen: savings accounts and available credit.
    /// </summary>
    public class CustomerAccountsSummary
    {
        public CustomerAccountsSummary()
        {
            // Starts empty so callers can enumerate Account_List without a null check, unless it
            // is reassigned to null.
            Account_List = new List<SavingsAccountItem>();
        }

        public List<SavingsAccountItem> Account_List { get; set; }
        public decimal CreditsAccount_MaxAmount { get; set; }
        public decimal CreditsAccount_MaxAmount_Value { get; set; }
    }
}
