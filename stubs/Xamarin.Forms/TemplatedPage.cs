// Part of the Xamarin.Forms stand-in: TemplatedPage, the base of ContentPage.
namespace Xamarin.Forms
{
    public class TemplatedPage : Page
    {
    }
}
