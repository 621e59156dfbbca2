/*
 * Carries a loan type's availability definition: its loan type, term and date limits, liquidation
 * group settings, audit fields and an available amount. It also holds the credit rule variable
 * definitions for availability, interest rate and late interest rate, each as an id string plus
 * name, procedure and variable texts. Every member except AvailableAmount is nullable or a string,
 * so an unset value stays null. AvailableAmount is a plain decimal and reads 0 when unset. No
 * member computes anything.
 */
using SQLite;
using System;

namespace ebank.Models.Base
{
    public class DefAvailabilityInfo
    {
        public int? LOANA_DefAvailability_Id { get; set; }
        public int? LOAN_LoanType_Id { get; set; }
        public string LOAN_LoanType_Code { get; set; }
        public string LoanType_Name { get; set; }
        /// <summary>
        /// The credit rule variable definition ids are strings, not numbers, unlike the int? ids
        /// above, so they are compared as text.
        /// </summary>
        public string LOANA_CreditRuleVariableDefinition_Id_Availability { get; set; }
        public int? DefAvailability_IncludeInCustomerMonthlyStatement { get; set; }
        public string LOANA_CreditRuleVariableDefinition_Id_Availability_Name { get; set; }
        public string LOANA_CreditRuleVariableDefinition_Id_Availability_Procedure { get; set; }
        public string LOANA_CreditRuleVariableDefinition_Id_Availability_Variable { get; set; }
        /// <summary>
        /// A nullable float, so a term can be fractional or absent. LoanaAvailableAmounts has a
        /// non-nullable float under the same name.
        /// </summary>
        public float? DefAvailability_MaximumTerm { get; set; }
        public DateTime? DefAvailability_CancelationMaximumDate { get; set; }
        public DateTime? DefAvailability_FirstPaymentDate { get; set; }
        public int? DefAvailability_LoanGroupDefinitionEnforceLiquidation { get; set; }
        public string DefAvailability_LoanGroupDefinitionEnforceLiquidationName { get; set; }
        public string DefAvailability_EnforceLiquidationLoanTypeGroupOrLoanType { get; set; }
        public string DefAvailability_Obs { get; set; }
        public int? DefAvailability_LoanGroupDefinitionAllowLiquidation { get; set; }
        public string LoanGroupDefinitionAllowLiquidationName { get; set; }
        public int? User_Create { get; set; }
        public DateTime? Date_Create { get; set; }
        public int? User_Change { get; set; }
        public DateTime? Date_Change { get; set; }
        public int? Active { get; set; }
        public decimal AvailableAmount { get; set; }
        public string LOANA_CreditRuleVariableDefinition_Id_InterestRate { get; set; }
        public string LOANA_CreditRuleVariableDefinition_Id_InterestRate_Name { get; set; }
        public string LOANA_CreditRuleVariableDefinition_Id_InterestRate_Procedure { get; set; }
        public string LOANA_CreditRuleVariableDefinition_Id_InterestRate_Variable { get; set; }
        public string LOANA_CreditRuleVariableDefinition_Id_LateInterestRate { get; set; }
        public string LOANA_CreditRuleVariableDefinition_Id_LateInterestRate_Name { get; set; }
        public string LOANA_CreditRuleVariableDefinition_Id_LateInterestRate_Procedure { get; set; }
        public string LOANA_CreditRuleVariableDefinition_Id_LateInterestRate_Variable { get; set; }
    }
}
