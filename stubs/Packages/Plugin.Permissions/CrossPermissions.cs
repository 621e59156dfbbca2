// Stand-in for Plugin.Permissions: CrossPermissions.Current; every permission is granted.
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new GrantingPermissions();
    }
}
