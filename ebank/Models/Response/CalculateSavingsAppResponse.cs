/*
 * Holds the result of a savings calculation: account balance info, an interest calculation list,
 * and decimal balance, hold and fee amounts. SinpeTotal is derived on each read from the account's
 * SINPE fee figures rather than stored.
 */
using System.Collections.Generic;

using ebank.Models.Interfases;
using ebank.Models.Base;
using ebank.Models.Response;

namespace ebank.Models.Response
{
    public class CalculateSavingsAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }

        public SavingsAccountBalance SavingsAccountInfo { get; set; }

        public List<InterestCalculationItem> InterestCalculationList { get; set; }

        public decimal CapitalBalance { get; set; }

        public decimal InterestBalance { get; set; }

        public decimal CapitalHoldAmount { get; set; }

        public decimal NewSavingsAccount_CapitalBalanceP { get; set; }

        public decimal NewSavingsAccount_InterestBalanceP { get; set; }

        public decimal FeeAmount { get; set; }

        /// <summary>
        /// Backing field that the getter overwrites on every read, so it only reflects the latest
        /// computed total.
        /// </summary>
        private decimal _SinpeTotal;

        public decimal SinpeTotal
        {
            get
            {
                // Starts from zero, so a missing account or missing calculations give 0 instead of
                // an earlier total.
                _SinpeTotal = new decimal(0);

                if (this.SavingsAccountInfo != null && this.SavingsAccountInfo.TELEDOLAR_SinpeCalculations != null)
                {
                    // Sums the company and teledolar fee amounts, e.g. 150.00 + 25.50 gives
                    // 175.50.
                    _SinpeTotal = this.SavingsAccountInfo.TELEDOLAR_SinpeCalculations.CompanySinpeFeeAmount +
                                 this.SavingsAccountInfo.TELEDOLAR_SinpeCalculations.TeledolarSinpeFeeAmount;
                }

                return _SinpeTotal;
            }
            // A value set here lasts only until the next read, because the getter always
            // recomputes it.
            set { _SinpeTotal = value; }
        }
    }
}
