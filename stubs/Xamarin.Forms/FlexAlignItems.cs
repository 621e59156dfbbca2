// Part of the Xamarin.Forms stand-in: how a FlexLayout aligns items across its main axis.
namespace Xamarin.Forms
{
    public enum FlexAlignItems
    {
        Center = 2,
        Start = 3,
        End = 4
    }
}
