// Part of the Xamarin.Forms stand-in: the element a platform configuration is for.
namespace Xamarin.Forms
{
    public interface IConfigElement<out T> where T : Element
    {
        T Element { get; }
    }
}
