/*
 * Exposes session and user values as static properties backed by Xamarin.Essentials Preferences,
 * each stored under its own property name. Reads return empty text or 0 when nothing is stored,
 * except Company, which returns null.
 */
using Xamarin.Essentials;

namespace ebank.Helpers
{
    public static class Settings
    {
        #region Session

        public static string ApiAuthToken
        {
            get => Preferences.Get(nameof(ApiAuthToken), string.Empty);
            // Storing an empty token makes App.IsSignedIn false.
            set => Preferences.Set(nameof(ApiAuthToken), value);
        }

        public static int ApiCustomerID
        {
            get => Preferences.Get(nameof(ApiCustomerID), 0);
            // Customer ID 0 is what a read returns before any ID has been stored.
            set => Preferences.Set(nameof(ApiCustomerID), value);
        }

        public static string ApiSessionId
        {
            get => Preferences.Get(nameof(ApiSessionId), string.Empty);
            set => Preferences.Set(nameof(ApiSessionId), value);
        }

        #endregion

        #region User

        public static string Company
        {
            get => Preferences.Get(nameof(Company), null);
            set => Preferences.Set(nameof(Company), value);
        }

        public static string LastUserName
        {
            get => Preferences.Get(nameof(LastUserName), string.Empty);
            set => Preferences.Set(nameof(LastUserName), value);
        }

        /// <summary>
        /// RememberPassword and FingerPrintAvailable are kept as text, not bool, so callers compare
        /// string values.
        /// </summary>
        public static string RememberPassword
        {
            get => Preferences.Get(nameof(RememberPassword), string.Empty);
            set => Preferences.Set(nameof(RememberPassword), value);
        }

        public static string FingerPrintAvailable
        {
            get => Preferences.Get(nameof(FingerPrintAvailable), string.Empty);
            set => Preferences.Set(nameof(FingerPrintAvailable), value);
        }

        #endregion
    }
}
