// Stand-in for Plugin.Permissions: CameraPermission.
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public class CameraPermission : BasePermission
    {
        public CameraPermission()
            : base(Permission.Camera)
        {
        }
    }
}
