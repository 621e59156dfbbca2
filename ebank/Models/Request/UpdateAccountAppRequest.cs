/*
 * Updates a savings account given by id and type: its name, monthly collection amount and the
 * SavingsAccountCollect_PercentageorAmount value, sent as a string. SessionTag is created up
 * front.
 */
using ebank.Models.Base;

namespace ebank.Models.Request
{
    public class UpdateAccountAppRequest
    {
        public UpdateAccountAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public int SAV_SavingsAccount_Id { get; set; }
        public int SAV_SavingsAccountType_Id { get; set; }
        public string SavingsAccount_Name { get; set; }
        public decimal SavingsAccountCollect_MonthlyAmount { get; set; }
        public string SavingsAccountCollect_PercentageorAmount { get; set; }
    }
}
