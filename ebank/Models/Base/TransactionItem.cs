/*
 * A display entry for one transaction: title, description and the time it happened.
 */
using System;

namespace ebank.Models.Base
{
    public class TransactionItem
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime TransactionTime { get; set; }
    }
}
