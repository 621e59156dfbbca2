/*
 * Loan operations: type list, simulation, and loans that can be paid.
 */
namespace ebank.Models.Base
{
    public enum LoanAction
    {
        GetLoanTypeList,
        GetLoanOperationSimulation,
        GetLoanOperationListForPayment
    }
}
