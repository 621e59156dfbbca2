// Part of the Xamarin.Forms stand-in: how a FlexLayout spreads items on its main axis.
namespace Xamarin.Forms
{
    public enum FlexJustify
    {
        Start = 1,
        Center = 2,
        End = 3,
        SpaceAround = 5
    }
}
