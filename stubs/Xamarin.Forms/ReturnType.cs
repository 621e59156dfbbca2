// Part of the Xamarin.Forms stand-in: the return key of an Entry.
namespace Xamarin.Forms
{
    public enum ReturnType
    {
        Default
    }
}
