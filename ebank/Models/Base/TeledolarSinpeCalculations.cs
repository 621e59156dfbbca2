/*
 * Groups two fee amounts with the raw transaction data they were calculated for.
 */
namespace ebank.Models.Base
{
    public class TeledolarSinpeCalculations
    {
        public decimal CompanySinpeFeeAmount { get; set; }
        public decimal TeledolarSinpeFeeAmount { get; set; }
        public TransactionResponse Transaction { get; set; }
    }
}
