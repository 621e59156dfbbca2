// Part of the Xamarin.Forms stand-in: GestureRecognizer, the base of the gesture recognizers (elements that take their view's binding context).
namespace Xamarin.Forms
{
    public class GestureRecognizer : Element, IGestureRecognizer
    {
    }
}
