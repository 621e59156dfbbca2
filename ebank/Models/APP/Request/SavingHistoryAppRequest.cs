/*
 * Request for one savings account's history by id, with a flag that includes informative
 * transactions. SessionTag is built in the constructor.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Request
{
    public class SavingHistoryAppRequest
    {
        public SavingHistoryAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public int SAV_SavingAccount_Id { get; set; }
        public bool ShowInformativeTransactions { get; set; }
    }
}
