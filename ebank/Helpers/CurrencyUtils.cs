/*
 * Builds display text for account amounts using the fixed es-CR number format regardless of device
 * culture, and maps status text to AccountTransferStatus values.
 */
using System;
using System.Globalization;
using ebank.Models.Transfers;

namespace ebank.Helpers
{
    /// <summary>
    /// Currency helpers for account lists: balance text and transfer status.
    /// </summary>
    public static class CurrencyUtils
    {
        private static readonly CultureInfo AmountCulture = new CultureInfo("es-CR");

        public static string GetCurrencySymbol(string currencyCode)
        {
            // Codes are matched after trimming and upper-casing; an unknown code is shown as the
            // code plus a space, so " gbp" gives "GBP ".
            switch (currencyCode.Trim().ToUpperInvariant())
            {
                case "CRC":
                    return "₡";
                case "USD":
                    return "$";
                case "EUR":
                    return "€";
                default:
                    return currencyCode.Trim().ToUpperInvariant() + " ";
            }
        }

        public static string FormatCurrencyItem(decimal value, string currencyCode)
        {
            return GetCurrencySymbol(currencyCode) + value.ToString("N2", AmountCulture);
        }

        public static AccountTransferStatus GetTransferStatus(string accountTransferStatus)
        {
            AccountTransferStatus status;
            // Names match case-insensitively. IsDefined rejects numeric text such as "99", which
            // TryParse would accept as an undefined value, so that case falls back to None.
            if (!string.IsNullOrWhiteSpace(accountTransferStatus)
                && Enum.TryParse(accountTransferStatus.Trim(), true, out status)
                && Enum.IsDefined(typeof(AccountTransferStatus), status))
            {
                return status;
            }
            return AccountTransferStatus.None;
        }
    }
}
