/*
 * Fee management operations: status, fees by status and customer statement.
 */
namespace ebank.Models.Base
{
    public enum FeeManagementAction
    {
        GetStatus,
        GetFeesByStatus,
        GetCustomerStatement
    }
}
