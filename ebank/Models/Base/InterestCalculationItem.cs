/*
 * Holds one row of a savings interest calculation: a date range with its day count, rate, balance
 * and interest amount. It also holds the percentages and amounts that split that interest between
 * interest and another savings account. No member derives Days or the amounts from the others.
 */
using SQLite;
using System;

namespace ebank.Models.Base
{
    public class InterestCalculationItem
    {
        public string Description { get; set; }
        public DateTime Date { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public int Days { get; set; }
        public float InterestRate { get; set; }
        public decimal Balance { get; set; }
        public decimal InterestAmount { get; set; }
        public int SAV_SavingsAccount_Id { get; set; }
        public float PercentageApplyToInterest { get; set; }
        public decimal InterestAmountToInterest { get; set; }
        public float PercentageApplyToOtherSavingAccount { get; set; }
        public decimal InterestAmountToOtherSavingAccount { get; set; }

    }
}
