/*
 * Account shape with a profile id and a transfer status kept as text.
 */
namespace ebank.Models.Transfers
{
    public interface IBaseAccount
    {
        int ProfileId { get; set; }
        string AccountTransferStatus { get; set; }
    }
}
