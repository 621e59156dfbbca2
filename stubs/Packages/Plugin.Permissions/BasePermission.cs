// Stand-in for Plugin.Permissions: BasePermission, the base of the typed permissions (CameraPermission...).
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public abstract class BasePermission
    {
        protected BasePermission(Permission permission)
        {
            Permission = permission;
        }

        public Permission Permission { get; }
    }
}
