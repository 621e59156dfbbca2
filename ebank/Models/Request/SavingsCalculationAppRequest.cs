/*
 * Request body for a savings calculation: account and type ids, capital and interest to refund, an
 * optional payment mode and a banking account id.
 */
using System;
using ebank.Models.Base;

namespace ebank.Models.Request
{
    public class SavingsCalculationAppRequest
    {
        public SavingsCalculationAppRequest()
        {
            // SessionTag starts as a new BaseCallInfo, so it is never null by default.
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public int SAV_SavingsAccount_Id { get; set; }
        public int SAV_SavingsAccountType_Id { get; set; }
        public decimal CapitalToRefund { get; set; }
        public decimal InterestToRefund { get; set; }
        public Int32? DATA_PaymentMode_Id { get; set; }
        public long PERS_BankingAccount_Id { get; set; }
    }
}
