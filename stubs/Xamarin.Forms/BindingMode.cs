// Part of the Xamarin.Forms stand-in: the direction a binding moves values.
namespace Xamarin.Forms
{
    public enum BindingMode
    {
        Default,
        TwoWay,
        OneWay,
        OneWayToSource
    }
}
