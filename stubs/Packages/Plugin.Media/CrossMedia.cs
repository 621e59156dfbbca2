// Stand-in for Plugin.Media: CrossMedia.Current, the camera and the photo gallery, answered by the host's user.
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new HostMedia();
    }
}
