/*
 * Outcome of BaseViewModel.ValidateToken: code accepted, no key enrolled yet, or rejected or
 * cancelled.
 */
namespace ebank.Models.Enum
{
    public enum TokenResult
    {
        Valid,
        EnrollmentMode,
        Invalid
    }
}
