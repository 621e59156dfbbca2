/*
 * Result of creating a loan application: the application, its additional info, availability,
 * online service definition, interest rate, two refund lists and a consolidation flag.
 */
using System.Collections.Generic;

using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class CreateLoanApplicationAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }

        public LoanApplicationItem LOANA_LoanApplication { get; set; }

        public LoanApplicationAdditionalInfo LOANA_LoanApplicationAdditionalInfo { get; set; }

        public DefAvailabilityInfo LOANA_DefAvailability { get; set; }

        public LoanTypeOnlineServiceDefinition LoanTypeOnlineServiceDefinition { get; set; }

        /// <summary>
        /// Both refund lists use LoanPaymentInformationItem, so one item type serves automatic
        /// refunds and loans available for refund.
        /// </summary>
        public List<LoanPaymentInformationItem> AutomaticLoanRefund { get; set; } 

        public List<LoanPaymentInformationItem> LoanAvaiableForRefund { get; set; } 

        public LoanTypeInterestRate LoanTypeInterestRate { get; set; }

        public bool Parameter_AllowMassiveLoanConsolidation { get; set; }
    }
}
