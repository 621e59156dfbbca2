/*
 * Request for public service payments. It names a service definition and a lookup key with the
 * value to look up, and carries the amount, the ids of pending voucher items and a savings account
 * id. A loan block adds the loan type, term periodicity, automatic charges and a monthly payment.
 * Two more fields mark the payment as a favorite and give it an alias.
 */
using System.Collections.Generic;
using ebank.Models.Base;

namespace ebank.Models.Request
{
    public class PublicServicePaymentAppRequest
    {
        public PublicServicePaymentAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public int ESRV_ServicePaymentDefinition_Id { get; set; }
        public int ESRV_ServicePaymentDefinitionLookupKey_Id { get; set; }
        public string LookupValue { get; set; }
        public string ProgrammingAlias { get; set; }


        #region LoanTool
        public int? LOAN_LoanType_Id { get; set; }
        public float? LoanTermPeriodicity { get; set; }
        public List<LoanTypeAutomaticCharges> AutomaticCharges { get; set; }
        public LoanMonthlyPayment LoanMonthlyPayment { get; set; }
        #endregion
        /// <summary>
        /// Decimal keeps the amount exact in base ten.
        /// </summary>
        public decimal TransactionAmount { get; set; }
        public List<long> ESRV_BNCR_PendingVoucherResponseItemPaymentList { get; set; }
        public long SAV_SavingsAccount_Id { get; set; }

        /// <summary>
        /// Si se indica que el proceso se le almacena en la tabla ServicePaymentRecurringByCustomer
        /// </summary>
        public bool Favorite { get; set; }
        /// <summary>
        /// Alias para el servicio en la tabla ServicePaymentRecurringByCustomer
        /// </summary>
        public string ServicePaymentRecurringByCustomer_Alias { get; set; }
    }
}
