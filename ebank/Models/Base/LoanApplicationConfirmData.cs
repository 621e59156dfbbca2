/*
 * Gathers in one object the data a loan application confirmation works with. That covers the
 * application, its additional info, availability and online service definitions, refundable loan
 * lists, credit rule evaluations, payment modes, banking accounts and customer periodicity.
 * Amount, quota, term, the selected payment mode id and the selected account id are
 * ValidatableObject values rather than plain numbers. Plain flags mark which sections are visible.
 */
using ebank.Helpers.Validations;
using ebank.Models.Response;
using System.Collections.Generic;

namespace ebank.Models.Base
{
    public class LoanApplicationConfirmData
    {
        public LoanApplicationItem LoanApplication { get; set; }
        public LoanApplicationAdditionalInfo LoanApplicationAdditionalInfo { get; set; }
        public DefAvailabilityInfo DefAvailability { get; set; }
        public LoanTypeOnlineServiceDefinition LoanTypeOnlineServiceDefinition { get; set; }
        public List<LoanPaymentInformationItem> AutomaticLoanRefund { get; set; }
        public List<LoanPaymentInformationItem> LoanAvaiableForRefund { get; set; }
        public List<LoanApplicationCreditRuleEvaluation> LoanApplicationCreditRuleEvaluationList { get; set; }
        public List<PaymentModeItem> PaymentModeList { get; set; }
        public ValidatableObject<decimal> Amount { get; set; }
        public ValidatableObject<decimal> Quota { get; set; }
        public List<BankingAccountItem> BankingAccounts { get; set; }
        public ValidatableObject<decimal> Term { get; set; }
        public bool IsQuotaSectionVisible { get; set; }
        public bool IsLoanOperationRefundAvailable { get; set; }
        public CustomerPeriodicityAppResponse CustomerPeriodicity { get; set; }
        public bool IsBankingAccountSectionVisible { get; set; }

        /// <summary>
        /// The selected payment mode and the selected banking account are each held twice, as an id
        /// and as an object. Nothing here keeps each pair in step.
        /// </summary>
        public ValidatableObject<int> PaymentModeSelectedID { get; set; }
        public PaymentModeItem PaymentModeSelected { get; set; }
        public BankingAccountItem BankingAccountSelected { get; set; }
        public ValidatableObject<long?> SelectedBankingAccountID { get; set; }
        public bool TermOrQuota { get; set; }
    }

   
}
