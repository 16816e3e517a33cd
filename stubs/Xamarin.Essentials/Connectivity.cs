// Stand-in for Xamarin.Essentials.Connectivity (Xamarin.Essentials package): the device's network access, settable by the device stand-in.
namespace Xamarin.Essentials
{
    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }

    public enum NetworkAccess
    {
        None,
        Internet
    }
}
