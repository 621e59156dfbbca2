/*
 * Carries one loan application as a flat record with no logic of its own. Ids for the customer,
 * loan type, co-signer, plan and operation sit beside their descriptive names. These are followed
 * by the requested amount, term, rates, payments, key dates and audit fields. Almost every value
 * is nullable, so a missing field reads as null rather than zero.
 */
using System;
using System.Buffers;
using ebank.Helpers;
using Xamarin.Forms;

namespace ebank.Models.Base
{
    public class LoanApplicationItem
    {
        public long? LOANA_LoanApplication_Id { get; set; }
        public long? CUST_Customer_Id { get; set; }
        public int? LOAN_LoanType_Id { get; set; }
        public string LOAN_LoanType_Description { get; set; }
        public string LOANA_LoanApplicationAppId { get; set; }
        public long? PERS_Person_Id_CoSigner { get; set; }
        public int? LOAN_InvestmentPlan_Id { get; set; }
        public string LOAN_InvestmentPlan_Description { get; set; }
        /// <summary>
        /// Money amounts use decimal while the term and rate fields below use float. C# has no
        /// implicit conversion between the two, so mixing them in a calculation needs an explicit
        /// cast.
        /// </summary>
        public decimal? LoanApplication_RequestAmount { get; set; }
        public float? LoanApplication_MonthlyTerm { get; set; }
        public float? LoanApplication_AnnualnterestRate { get; set; }
        public decimal? LoanApplication_MonthlyPayment { get; set; }
        public decimal? LoanApplication_MonthlyPaymentAdditionalFeeAmount { get; set; }
        public decimal? LoanApplication_MonthlyPaymentFlat { get; set; }
        /// <summary>
        /// Not nullable, unlike the other amounts. An unset value reads as 0, which looks the same
        /// as a real zero maximum.
        /// </summary>
        public decimal LoanApplication_MaximumAvailableAmount { get; set; }
        public DateTime? LoanApplication_EstimatedDisbursementDate { get; set; }
        public DateTime? LoanApplication_AdavancedInterestCollectDate { get; set; }
        public DateTime? LoanApplication_FirstMonthlyPaymentDate { get; set; }
        public int? LOAN_MonthlyPaymentType_Id { get; set; }
        public string LOAN_MonthlyPaymentType_Description { get; set; }
        public long? LOAN_LoanOperation_Id { get; set; }
        public int? SYS_ProcessingType_Id { get; set; }
        public string LoanApplication_Obs { get; set; }
        public int? SYS_Origin_Status { get; set; }
        public string SYS_Origin_Status_Description { get; set; }
        public int? User_Create { get; set; }
        public string User_Create_Code { get; set; }
        public string User_Create_Name { get; set; }
        public DateTime? Date_Create { get; set; }
        public int? User_Change { get; set; }
        public DateTime? Date_Change { get; set; }
        public int? Active { get; set; }
        public string CoSignerPersonFullName { get; set; }
        public string Person_IdNumber { get; set; }
        public string Customer_FullName { get; set; }
        /// <summary>
        /// Not nullable, so if it is unset it holds DateTime.MinValue, whereas Date_Create above
        /// stays null.
        /// </summary>
        public DateTime Date_Create_Date { get; set; }
        public string Process { get; set; }
        public string Id { get; set; }
        public string LoanOperation_AppId { get; set; }
        public decimal? LoanApplication_LoanPaymentPeriodicity { get; set; }
        public float? LoanApplication_LoanTermPeriodicity { get; set; }
        public decimal? LoanApplication_LoanOperationPrincipalAmount { get; set; }
        public DateTime? LoanApplication_ApplicationDate { get; set; }
        public float? LoanApplication_LatePaymentInterestRate { get; set; }
    }
}
