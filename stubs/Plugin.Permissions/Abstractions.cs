// Stand-in for Plugin.Permissions.Abstractions (Plugin.Permissions package): the permission and status kinds used.
namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Location
    }

    public enum PermissionStatus
    {
        Denied,
        Granted
    }
}
