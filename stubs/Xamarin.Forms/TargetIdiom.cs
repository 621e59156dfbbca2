// Part of the Xamarin.Forms stand-in: the kind of device.
namespace Xamarin.Forms
{
    public enum TargetIdiom
    {
        Phone,
        Tablet
    }
}
