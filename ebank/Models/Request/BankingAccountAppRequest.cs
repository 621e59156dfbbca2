/*
 * Request with an optional currency type id, which may be left null. SessionTag is created in the
 * constructor.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Request
{
    public class BankingAccountAppRequest
    {
        public BankingAccountAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public int? DATA_CurrencyType_Id { get; set; }
    }
}
