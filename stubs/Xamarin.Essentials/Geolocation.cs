// Stand-in for Xamarin.Essentials.Geolocation (Xamarin.Essentials package): answers the device's position, settable by the device stand-in.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geolocation
    {
        /// <summary>The device's position (null: none known). Default: Atlanta, near the seeded yards.</summary>
        public static Location DeviceLocation { get; set; } = new Location(33.7490, -84.3880);

        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            return Task.FromResult(DeviceLocation);
        }
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
        }
    }

    public enum GeolocationAccuracy
    {
        Default
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public class FeatureNotEnabledException : InvalidOperationException
    {
    }

    public class PermissionException : UnauthorizedAccessException
    {
    }
}
