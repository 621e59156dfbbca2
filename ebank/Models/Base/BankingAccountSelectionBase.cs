using System.Collections.Generic;

namespace ebank.Models.Base
{
    /// <summary>
    /// Bank account options for a modal, with the purpose they serve.
    /// </summary>
    public class BankingAccountSelectionBase
    {
        public List<BankingAccountItem> Items { get; set; }
        public BankingAccountModalSelectionType ProcessType { get; set; }
    }
}
