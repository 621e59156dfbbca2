// Part of the Xamarin.Forms stand-in: named font sizes.
namespace Xamarin.Forms
{
    public enum NamedSize
    {
        Default,
        Micro,
        Small,
        Medium,
        Large,
        Body
    }
}
