namespace ebank.Helpers
{
    /// <summary>
    /// Fixed texts of the payment screens (resx-style string resources).
    /// </summary>
    public static class LangResx
    {
        /// <summary>
        /// These texts are fixed in Spanish and do not follow the device language.
        /// </summary>
        public static string SPAYMENT => "Pagar";

        public static string SCancel => "Cancelar";

        public static string TransferAmountPlaceholder => "Monto";
    }
}
