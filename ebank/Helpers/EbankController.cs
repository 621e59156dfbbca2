namespace ebank.Helpers
{
    /// <summary>
    /// Keys the app keeps in Preferences.
    /// </summary>
    public static class EbankController
    {
        /// <summary>Preferences key of the dark appearance mode (bool).</summary>
        public const string AppearanceModeActivationKey = "AppearanceModeActivation";
    }
}
