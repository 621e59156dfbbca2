// Part of the Xamarin.Forms stand-in: whether an Entry shows a clear button.
namespace Xamarin.Forms
{
    public enum ClearButtonVisibility
    {
        Never
    }
}
