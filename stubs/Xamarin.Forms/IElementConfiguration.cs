// Part of the Xamarin.Forms stand-in: an element with platform-specific configuration (On<iOS>()).
namespace Xamarin.Forms
{
    public interface IElementConfiguration<out TElement> where TElement : Element
    {
        IPlatformElementConfiguration<T, TElement> On<T>() where T : IConfigPlatform;
    }
}
