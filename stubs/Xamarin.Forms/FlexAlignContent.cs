// Part of the Xamarin.Forms stand-in: how a FlexLayout spreads its lines.
namespace Xamarin.Forms
{
    public enum FlexAlignContent
    {
        Stretch = 1,
        Center = 2,
        Start = 3,
        End = 4,
        SpaceAround = 6
    }
}
