/*
 * Represents one transaction on a loan operation. It records the dates, voucher, exchange rates
 * and reference loan type, and splits the amount into amortization, ordinary interest, late
 * interest and fees. It also holds the balances before and after, plus who recorded the
 * transaction. Value-type fields are non-nullable, so missing values show as 0, false or
 * DateTime.MinValue. A computed Color property picks a display color from the app's resources by
 * the sign of the amortization amount.
 */
using System;
using Xamarin.Forms;

namespace ebank.Models.Base
{
    // Transacciones de un préstamo
    public class LoanOperationTransactionItem
    {
        public DateTime LoanOperationTH_TransactionByUserDate { get; set; } // Es la fecha de la transacción
        public DateTime LoanOperationTH_PaymentScheduleDate { get; set; }
        public string LoanOperationTH_Obs { get; set; }
        public long GL_Voucher_Id { get; set; }
        public string GL_VoucherApplicationId { get; set; }
        public string EstadoAsiento { get; set; }
        public decimal LoanOperationTH_ExchangeRateBuying { get; set; }
        public decimal LoanOperationTH_ExchangeRateSelling { get; set; }
        public decimal LoanOperationTH_ReferenceMonthlyPayment { get; set; }
        public int LoanOperationTH_ReferenceLoanType_Id { get; set; }
        public string ReferenceLoanTypeCod { get; set; }
        public string ReferenceLoanTypeName { get; set; }
        public string LoanOperationTH_TransactionStatus { get; set; }
        public int User_Create { get; set; }
        public DateTime Date_Create { get; set; }
        public string Usuario_Codigo { get; set; }
        public string Usuario_Nombre { get; set; }
        public DateTime LoanOperationTH_TransactionByCustomerDate { get; set; }
        public string LoanOperationTH_TransactionDocument { get; set; }
        public decimal LoanOperationTH_LoanNewBalance { get; set; }
        public decimal LoanOperationTH_LoanPreviousBalance { get; set; }
        public long LOAN_LoanOperationTH_Id { get; set; }
        public string LoanOperationTH_TransactionNumber { get; set; }
        public long LOAN_LoanOperation_Id { get; set; }
        public string LoanOperation_AppId { get; set; }
        public int LOAN_TransactionType_Id { get; set; }
        public string TransactionType_Code { get; set; }
        public string TransactionType_Name { get; set; }
        public int LoanOperationTH_Year { get; set; }
        public int LoanOperationTH_Month { get; set; }
        public decimal LoanOperationTH_TransactionAmount { get; set; }
        public decimal LoanOperationTH_AmortizationAmount { get; set; }
        public decimal LoanOperationTH_OrdinaryInterestAmount { get; set; }
        public decimal LoanOperationTH_LatePaymentInterestAmount { get; set; }
        public decimal LoanOperationTH_AdditionalFeeAmount { get; set; }
        /// <summary>
        /// Rates are float while amounts are decimal, so combining them needs an explicit cast.
        /// </summary>
        public float LoanOperationTH_OrdinaryInterestRate { get; set; }
        public float LoanOperationTH_LatePaymentInterestRate { get; set; }
        public int LoanOperationTH_OrdinaryInterestDays { get; set; }
        public int LoanOperationTH_Week { get; set; }
        public bool AllowVoidTransaction { get; set; }
        /// <summary>
        /// Looks up a resource by key in Application.Current.Resources and casts it to Color. This
        /// means Application.Current must exist and each of the three keys must hold a Color, or
        /// the read fails. For example, an amortization of -150.00 gives NegativeAmountColor, 0
        /// gives InformativeAmountColor and 150.00 gives PositiveAmountColor. It is recomputed on
        /// every read and raises no change notice.
        /// </summary>
        public Color Color
        {
            get
            {
                if (LoanOperationTH_AmortizationAmount == 0)
                    return (Color)Application.Current.Resources["InformativeAmountColor"];

                if (LoanOperationTH_AmortizationAmount < 0)
                    return (Color)Application.Current.Resources["NegativeAmountColor"];

                return (Color)Application.Current.Resources["PositiveAmountColor"];
            }
        }
    }
}
