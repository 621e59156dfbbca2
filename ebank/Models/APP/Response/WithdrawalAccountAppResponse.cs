/*
 * Response returning the account's new balance as a decimal, plus the SessionTag.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class WithdrawalAccountAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public decimal NewBalance { get; set; }
    }
}
