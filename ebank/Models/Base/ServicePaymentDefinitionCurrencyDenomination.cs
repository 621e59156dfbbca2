/*
 * Fixed payment amount a customer can pick. Setting AmountSelected to a non-null value runs
 * SelectedAmountCommand if its CanExecute allows it, so picking an amount in a bound control
 * triggers the command.
 */
using System.Windows.Input;

namespace ebank.Models.Base
{
    public class ServicePaymentDefinitionCurrencyDenomination
    {
        private decimal? _AmountSelected;

        public decimal ServicePaymentDefinitionCurrencyDenomination_Amount { get; set; }
        public ICommand SelectedAmountCommand { get; set; }

        /// <summary>
        /// Two decimals in the current culture; for example, 5000 shows as 5,000.00 under en-US.
        /// </summary>
        public string AmountToString => ServicePaymentDefinitionCurrencyDenomination_Amount.ToString("N2");

        public decimal? AmountSelected
        {
            get => _AmountSelected;
            set
            {
                _AmountSelected = value;
                if (value.HasValue && SelectedAmountCommand != null && SelectedAmountCommand.CanExecute(value))
                {
                    SelectedAmountCommand.Execute(value);
                }
            }
        }
    }
}
