// Stand-in for Plugin.Permissions' Android side (Plugin.Permissions package): the permission results the activity
// passes on (the device answers with CrossPermissions.DeviceAnswer at once, so none is pending here).
using Android.Content.PM;

namespace Plugin.Permissions
{
    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}
