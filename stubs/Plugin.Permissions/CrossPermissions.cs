// Stand-in for Plugin.Permissions (Plugin.Permissions package): every request is answered with the device's answer.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public class CrossPermissions
    {
        public static CrossPermissions Current { get; } = new CrossPermissions();

        /// <summary>What the device's user answers to every permission (set by the device stand-in).</summary>
        public static PermissionStatus DeviceAnswer { get; set; } = PermissionStatus.Granted;

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            return Task.FromResult(DeviceAnswer);
        }

        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission)
        {
            return Task.FromResult(DeviceAnswer == PermissionStatus.Denied);
        }

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            return Task.FromResult(permissions.Distinct().ToDictionary(p => p, p => DeviceAnswer));
        }
    }
}
