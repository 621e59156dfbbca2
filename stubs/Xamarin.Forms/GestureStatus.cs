// Part of the Xamarin.Forms stand-in: GestureStatus (state of a pinch or pan gesture).
namespace Xamarin.Forms
{
    public enum GestureStatus
    {
        Started = 0,
        Running = 1
    }
}
