// Part of the Xamarin.Forms stand-in: the unit of a GridLength.
namespace Xamarin.Forms
{
    public enum GridUnitType
    {
        Absolute,
        Star,
        Auto
    }
}
