// Part of the Xamarin.Forms stand-in: the main axis of a FlexLayout.
namespace Xamarin.Forms
{
    public enum FlexDirection
    {
        Row,
        Column
    }
}
