/*
 * Savings account transaction with capital and interest amounts, each with its previous and new
 * balance. Color and InterestColor pick a color from the application resources by the sign of
 * their amount. They are computed again on every read, so the resources must exist whenever a
 * binding reads them.
 */
using System;
using Xamarin.Forms;

namespace ebank.Models.Base
{
    public class SavingTransactionItem
    {
        public int SAV_SavingsAccount_Id { get; set; }
        public long SAV_SavingsAccountTH_Id { get; set; }
        public DateTime SavingsAccountTH_TransactionDate { get; set; }
        public string TransactionType_Name { get; set; }
        public decimal SavingsAccountTH_CapitalAmount { get; set; }
        public decimal SavingsAccountTH_CapitalPreviousBalance { get; set; }
        public decimal SavingsAccountTH_CapitalNewBalance { get; set; }
        public decimal SavingsAccountTH_InterestAmount { get; set; }
        public decimal SavingsAccountTH_InterestPreviousBalance { get; set; }
        public decimal SavingsAccountTH_InterestNewBalance { get; set; }

        public Color Color => AmountColor(SavingsAccountTH_CapitalAmount);

        public Color InterestColor => AmountColor(SavingsAccountTH_InterestAmount);

        /// <summary>
        /// Zero gives InformativeAmountColor, negative gives NegativeAmountColor and positive gives
        /// PositiveAmountColor; for example, -50 is shown in the negative color. This needs
        /// Application.Current with all three keys holding Color values.
        /// </summary>
        private static Color AmountColor(decimal amount)
        {
            if (amount == 0)
                return (Color)Application.Current.Resources["InformativeAmountColor"];

            if (amount < 0)
                return (Color)Application.Current.Resources["NegativeAmountColor"];

            return (Color)Application.Current.Resources["PositiveAmountColor"];
        }
    }
}
