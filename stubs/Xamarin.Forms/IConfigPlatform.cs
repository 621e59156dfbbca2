// Part of the Xamarin.Forms stand-in: a platform marker for platform-specific configuration.
namespace Xamarin.Forms
{
    public interface IConfigPlatform
    {
    }
}
