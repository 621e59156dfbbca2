/*
 * Holds one deduction process definition as a flat record with no behavior. It has a numeric key
 * and an app identifier. Each linked catalog has an id with its code and display texts beside it:
 * collect mode, payment mode, periodicity, collect route, transaction types, collect agent, card
 * processor, ledger account and banking account. Every member is an auto-property with a public
 * getter and setter, so each value is only what a caller assigns.
 */
using SQLite;
using System;
using Xamarin.Forms;

namespace ebank.Models.Base
{
    public class DeductionProcessDefinition
    {
        public int DEDU_ProcessDefinition_Id { get; set; }
        public string ProcessDefinition_AppId { get; set; }
        public string ProcessDefinition_Name { get; set; }
        public int DEDU_CollectMode_Id { get; set; }
        public string CollectMode_Code { get; set; }
        public string CollectMode_Name { get; set; }
        public string CollectMode_CodeName { get; set; }
        public int DEDU_PaymentMode_Id { get; set; }
        public string PaymentMode_Code { get; set; }
        public string PaymentMode_Name { get; set; }
        public string PaymentMode_CodeName { get; set; }
        public int DEDU_Periodicity_Id { get; set; }
        public string Periodicity_Code { get; set; }
        public string Periodicity_Name { get; set; }
        public string Periodicity_CodeName { get; set; }
        public int DATA_CurrencyType_Id { get; set; }
        public string CurrencyType_Name { get; set; }
        public int ProcessDefinition_CollectNumberOfPayments { get; set; }
        public int ProcessDefinition_CollectPeriodNumber { get; set; }
        /// <summary>
        /// Non-nullable DateTime members such as this one read DateTime.MinValue until a value is
        /// assigned; they cannot hold null the way the nullable ids below can.
        /// </summary>
        public DateTime ProcessDefinition_LoanInterestDateTo { get; set; }
        public int ProcessDefinition_LoanTransactionType_Id { get; set; }
        public DateTime ProcessDefinition_SavingsDateTo { get; set; }
        public int ProcessDefinition_SavingsTransactionType_Id { get; set; }
        /// <summary>
        /// Unlike the plain int ids above, this id and the later int? ids can be null. The code and
        /// name strings next to each id are separate properties, and no code here ties them to
        /// whether the id has a value.
        /// </summary>
        public int? DEDU_CollectRoute_Id { get; set; }
        public string CollectRoute_Code { get; set; }
        public string CollectRoute_Name { get; set; }
        public string CollectRoute_CodeName { get; set; }
        public string SAV_TransactionType_Code { get; set; }
        public string SAV_TransactionType_Name { get; set; }
        public string SAV_TransactionType_CodeName { get; set; }
        public string LOAN_TransactionType_Code { get; set; }
        public string LOAN_TransactionType_Name { get; set; }
        public string LOAN_TransactionType_CodeName { get; set; }
        public int? DEDU_CollectAgent_Id { get; set; }
        /// <summary>
        /// CollectAgent_Id is a string, while DEDU_CollectAgent_Id above is an int?. They are
        /// independent properties, and nothing here links one to the other.
        /// </summary>
        public string CollectAgent_Id { get; set; }
        public string CollectAgent_Name { get; set; }
        public string CollectAgent_CodeName { get; set; }
        public string ProcessDefinition_Obs { get; set; }
        public string ProcessDefinition_Status { get; set; }
        /// <summary>
        /// Status, Active and Activo are three independent members (string, int and string), and no
        /// code here keeps them consistent with each other.
        /// </summary>
        public string Status { get; set; }
        public int Active { get; set; }
        public string Activo { get; set; }
        /// <summary>
        /// The row version is held as a byte array reference assigned by the caller; nothing in
        /// this class reads or compares it.
        /// </summary>
        public byte[] RowVersionId { get; set; }
        /// <summary>
        /// The Generate members are nullable ints, so each can be null, zero or another number;
        /// this class attaches no meaning to those values.
        /// </summary>
        public int? ProcessDefinition_GenerateSavings { get; set; }
        public int? ProcessDefinition_GenerateLoans { get; set; }
        public string ProcessDefinition_GenerateLoansFullOrInterest { get; set; }
        public int? CASH_CreditCardProcessor_Id { get; set; }
        public string CreditCardProcessor_Name { get; set; }
        public string CreditCardProcessor_Code { get; set; }
        public int? GL_Account_Id { get; set; }
        public string Account_Name { get; set; }
        public string Account_Code { get; set; }
        public int? ProcessDefinition_MfeeTransactionType_Id { get; set; }

        public int? ProcessDefinition_GenerateMfee { get; set; }
        public string MfeeTransactionType_Name { get; set; }
        public string MfeeTransactionType_Code { get; set; }
        public DateTime Date_Create { get; set; }
        public int User_Create { get; set; }
        public int? TREAS_BankingAccount_Id { get; set; }
        public string TREAS_BankingAccount_Code { get; set; }
        public string TREAS_BankingAccount_Description { get; set; }

    }
}
