// Part of the Xamarin.Forms stand-in: the iOS platform marker.
namespace Xamarin.Forms.PlatformConfiguration
{
    public sealed class iOS : IConfigPlatform
    {
    }
}
