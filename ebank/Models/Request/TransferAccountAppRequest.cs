/*
 * Moves funds between two savings accounts given by id, splitting the amount into capital,
 * interest and commission, with optional observations. Its SessionTag is created in the
 * constructor.
 */
using ebank.Models.Base;

namespace ebank.Models.Request
{
    public class TransferAccountAppRequest
    {
        public TransferAccountAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public int FromSAV_SavingsAccount_Id { get; set; }
        public int ToSAV_SavingsAccount_Id { get; set; }
        public decimal CapitalAmount { get; set; }
        public decimal InterestAmount { get; set; }
        public decimal CommisionAmount { get; set; }
        public string Observations { get; set; }
    }
}
