/*
 * Response for public service payments. It carries catalog lists (categories, services, lookup
 * keys, currency denominations, favorites), pending vouchers, a cash voucher string and an invoice
 * number.
 */
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class PublicServicePaymentAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public List<ServicePaymentCategory> Categories { get; set; }
        public List<ServicePaymentDefinition> Services { get; set; }
        public List<ServicePaymentDefinitionLookupKey> LookupKeys { get; set; }
        public List<ServicePaymentDefinitionCurrencyDenomination> CurrencyDenomitations { get; set; }
        public List<ServicePaymentRecurringByCustomer> Favorites { get; set; }
        public ServicePaymentPendingVoucher Vouchers { get; set; }
        public string CashVoucher { get; set; }
        public string InvoiceNumber { get; set; }


        //PrestamosAsistidos
        public int? LOAN_LoanType_Id { get; set; }
        /// <summary>
        /// Together with the nullable loan type id above, these fields carry loan data: the type
        /// name, maximum amount, term and payment periodicity, total charges, automatic charges and
        /// a monthly payment.
        /// </summary>
        public string LOANTypeName { get; set; }
        public decimal LoanMaximumAvailableAmount { get; set; }
        public decimal LoanMaxTermPeriodicity { get; set; }
        public decimal LoanPaymentPeriodicity { get; set; }
        public decimal TotalCharges { get; set; }
        /// <summary>
        /// This is a string, while LoanMaxTermPeriodicity and LoanPaymentPeriodicity are decimal,
        /// so comparing them needs a conversion.
        /// </summary>
        public string LoanTermPeriodicity { get; set; }
        public List<LoanTypeAutomaticCharges> AutomaticCharges { get; set; }
        public LoanMonthlyPayment LoanMonthlyPayment { get; set; }
    }
}
