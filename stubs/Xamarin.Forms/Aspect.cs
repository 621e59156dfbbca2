// Part of the Xamarin.Forms stand-in: how an image fills its view.
namespace Xamarin.Forms
{
    public enum Aspect
    {
        AspectFit,
        AspectFill,
        Fill
    }
}
