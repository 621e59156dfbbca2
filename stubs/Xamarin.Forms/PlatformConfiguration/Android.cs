// Part of the Xamarin.Forms stand-in: the Android platform marker.
namespace Xamarin.Forms.PlatformConfiguration
{
    public sealed class Android : IConfigPlatform
    {
    }
}
