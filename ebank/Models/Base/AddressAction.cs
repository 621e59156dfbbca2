/*
 * Address operations: fetch parameters or an address, add one, update one.
 */
namespace ebank.Models.Base
{
    public enum AddressAction
    {
        GetParams,
        GetAddress,
        Add,
        Update
    }
}
