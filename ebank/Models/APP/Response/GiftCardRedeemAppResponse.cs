/*
 * Response with a transaction number, the new balance, and a single gift card or a list of them.
 * SessionTag and the lists start null.
 */
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class GiftCardRedeemAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public string TransactionNumber { get; set; }
        public decimal NewBalance { get; set; }
        public GiftCard GiftCard { get; set; }
        public List<GiftCard> GiftCards { get; set; }
    }
}
