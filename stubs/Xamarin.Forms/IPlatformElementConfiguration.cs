// Part of the Xamarin.Forms stand-in: the receiver of platform-specific extension methods (they do nothing here).
namespace Xamarin.Forms
{
    public interface IPlatformElementConfiguration<out TConsumer, out TElement> : IConfigElement<TElement>
        where TConsumer : IConfigPlatform where TElement : Element
    {
    }
}
