/*
 * Holds a small fixed table of Spanish texts keyed by screen and control identifiers; callers
 * supply their own fallback for any other key.
 */
using System.Collections.Generic;

namespace ebank.Helpers
{
    /// <summary>
    /// Localised texts of screen controls, looked up by key; the fallback is returned for an unknown key.
    /// </summary>
    public static class L10nControls
    {
        /// <summary>
        /// Keys are compared ordinally and case-sensitively, as the default string comparer does.
        /// </summary>
        private static readonly Dictionary<string, string> Texts = new Dictionary<string, string>
        {
            { "TitleServiceMultiplePaymentFavoritePage.Title", "Pago de Servicios Favoritos" },
            { "S0090_003_003.CreditmodeTitle.Name", "Crédito" },
            { "S0090_003_003.AddFavPMissingFromAccountAddErrorMessage.Message", "La cuenta seleccionada no permite el débito de este pago" },
            { "S0090_003_003.AddFavPMissingFromAccountAddErrorMessage2.Message", "La cuenta seleccionada no permite pagos con crédito" }
        };

        public static string GetText(string key, string fallback)
        {
            string text;
            // A null key skips the lookup, since Dictionary throws on null keys, and returns the
            // fallback.
            if (key != null && Texts.TryGetValue(key, out text))
            {
                return text;
            }
            return fallback;
        }
    }
}
