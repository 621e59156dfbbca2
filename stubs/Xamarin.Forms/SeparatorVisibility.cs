// Part of the Xamarin.Forms stand-in: whether a ListView draws separators.
namespace Xamarin.Forms
{
    public enum SeparatorVisibility
    {
        Default,
        None
    }
}
