/*
 * Savings accounts offered in a modal, with the purpose they serve.
 */
using System.Collections.Generic;

namespace ebank.Models.Base
{
    public class SavingSelectionTypeBase
    {
        public List<SavingsAccountItem> Items { get; set; }
        public SavingModalSelectionType ProcessType { get; set; }
    }
}
