/*
 * Holds dollar and euro buy and sell rates with the SessionTag, and formats them as a one-line
 * Spanish exchange rate text.
 */
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class CurrencyExchangeResponse : IResponse
    {
        public decimal SellDollar { get; set; }
        public decimal BuyDollar { get; set; }

        public decimal EuroRate     { get; set; }
        public decimal SellEuro { get; set; }
        public decimal BuyEuro { get; set; }

        public ebank.Models.Base.BaseCallInfo SessionTag { get; set; }


        public override string ToString()
        {
            string linea = string.Empty;

            // Euro rates are added only when BuyEuro is above zero; EuroRate is not part of the
            // text in either branch.
            if (this.BuyEuro > 0)
            {
                linea = " | Tipo de Cambio | Dólares $ Compra: ¢" + this.BuyDollar.ToString("N2")+ " Venta: ¢" + this.SellDollar.ToString("N2")+ " | Euros € Compra: ¢" + this.BuyEuro.ToString("N2")+ " Venta: ¢" + this.SellEuro.ToString("N2") + " ";
            }
            else
            {
                // Example: buy 512.5 and sell 519 give " | Tipo de Cambio | Dólares $ Compra:
                // ¢512.50 Venta: ¢519.00", with N2 separators taken from the current culture.
                linea = " | Tipo de Cambio | Dólares $ Compra: ¢" + this.BuyDollar.ToString("N2") + " Venta: ¢" + this.SellDollar.ToString("N2");
            }

            return linea;

        }
    }
}
