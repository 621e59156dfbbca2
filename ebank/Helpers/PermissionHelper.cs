using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace ebank.Helpers
{
    public static class PermissionHelper
    {
        /// <summary>
        /// Checks a runtime permission and asks the user for it when it is not granted yet.
        /// </summary>
        public static async Task<PermissionStatus> CheckPermissions(Permission permission)
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);

            // Asks only when not granted. If the request result lacks this permission, the first
            // status is returned.
            if (status != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(permission);

                if (results.ContainsKey(permission))
                {
                    status = results[permission];
                }
            }

            return status;
        }
    }
}
