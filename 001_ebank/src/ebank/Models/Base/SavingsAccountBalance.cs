namespace ebank.Models.Base
{
    public class SavingsAccountBalance
    {
        public TeledolarSinpeCalculations TELEDOLAR_SinpeCalculations { get; set; }
    }
}
