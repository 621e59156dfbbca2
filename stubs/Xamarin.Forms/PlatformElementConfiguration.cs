// Part of the Xamarin.Forms stand-in: what On<T>() returns.
namespace Xamarin.Forms
{
    internal sealed class PlatformElementConfiguration<TConsumer, TElement> : IPlatformElementConfiguration<TConsumer, TElement>
        where TConsumer : IConfigPlatform where TElement : Element
    {
        public PlatformElementConfiguration(TElement element)
        {
            Element = element;
        }

        public TElement Element { get; }
    }
}
