// Stand-in for Plugin.Permissions: BasePermission, the base of the typed permissions (CameraPermission...).
namespace Plugin.Permissions
{
    public abstract class BasePermission
    {
    }
}
