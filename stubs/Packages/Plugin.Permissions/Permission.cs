// Stand-in for Plugin.Permissions.Abstractions: Permission.
namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Unknown,
        Camera,
        Photos,
        Storage
    }
}
