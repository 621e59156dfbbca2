// Part of the Xamarin.Forms stand-in: a page that shows one of its pages at a time.
namespace Xamarin.Forms
{
    public interface IPageContainer<out T> where T : Page
    {
        T CurrentPage { get; }
    }
}
