// Stand-in for Plugin.Media.Abstractions: CameraDevice.
namespace Plugin.Media.Abstractions
{
    public enum CameraDevice
    {
        Rear,
        Front
    }
}
