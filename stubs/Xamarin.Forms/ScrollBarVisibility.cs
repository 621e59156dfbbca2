// Part of the Xamarin.Forms stand-in: whether scroll bars show.
namespace Xamarin.Forms
{
    public enum ScrollBarVisibility
    {
        Default,
        Never
    }
}
