// Stand-in for Plugin.Permissions: CameraPermission.
namespace Plugin.Permissions
{
    public class CameraPermission : BasePermission
    {
    }
}
