// Part of the Xamarin.Forms stand-in: TemplatedView, the base of ContentView.
namespace Xamarin.Forms
{
    public class TemplatedView : Layout
    {
    }
}
