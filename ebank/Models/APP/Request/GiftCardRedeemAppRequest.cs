/*
 * Request for redeeming a gift card by number, with optional payment mode and banking account ids,
 * observations, a status and a processing code. SessionTag is set by the constructor.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Request
{
    public class GiftCardRedeemAppRequest
    {
        public GiftCardRedeemAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public int? DATA_PaymentMode_Id { get; set; }
        public string GiftCardNumber { get; set; }
        public string Observations { get; set; }
        public long? PERS_BankingAccount_ID { get; set; }
        public int WithdrawalProcessing { get; set; }
        public string Status { get; set; }
        
    }
}
