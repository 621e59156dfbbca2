// Part of the Xamarin.Forms stand-in: whether a FlexLayout wraps.
namespace Xamarin.Forms
{
    public enum FlexWrap
    {
        NoWrap,
        Wrap
    }
}
