/*
 * Top or bottom placement for a walkthrough step's text in ShowCaseViewModel.
 */
namespace ebank.Models.Base
{
    public enum VerticalPosition
    {
        Top,
        Bottom
    }
}
