/*
 * Bank account option: a nullable ID, display text, and IsSinpeCertified stored as an int, not a
 * bool.
 */
using System;

namespace ebank.Models.Base
{
    public class BankingAccountItem
    {
        public Int64? PERS_BankingAccount_ID { get; set; }
        public string BankingAccount_CustomerDisplayAccount { get; set; }
        public int IsSinpeCertified { get; set; }
    }
}
