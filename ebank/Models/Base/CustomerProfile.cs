namespace ebank.Models.Base
{
    /// <summary>
    /// Profile of the signed-in customer; compared with an account's ProfileId.
    /// </summary>
    public class CustomerProfile
    {
        /// <summary>
        /// A plain int, so it reads 0 when unset.
        /// </summary>
        public int User_ProfileId { get; set; }
    }
}
