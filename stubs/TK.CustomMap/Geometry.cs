// Stand-in for TK.CustomMap's map geometry (TK.CustomMap package): Position, Distance and MapSpan, with the
// region around a centre computed from the radius on a spherical earth.
using System;

namespace TK.CustomMap
{
    public readonly record struct Position(double Latitude, double Longitude);

    public readonly struct Distance
    {
        private Distance(double meters)
        {
            Meters = meters;
        }

        internal double Meters { get; }

        public static Distance FromMiles(double miles) => new Distance(miles * 1609.344);

        public static Distance FromKilometers(double kilometers) => new Distance(kilometers * 1000);
    }

    public class MapSpan
    {
        private const double EarthRadiusMeters = 6371000;

        internal MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = Math.Min(latitudeDegrees, 180);
            LongitudeDegrees = Math.Min(longitudeDegrees, 360);
        }

        public Position Center { get; }

        public double LatitudeDegrees { get; }

        public double LongitudeDegrees { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            var latitudeDegrees = 2 * radius.Meters / EarthRadiusMeters * 180 / Math.PI;
            return new MapSpan(center, latitudeDegrees, latitudeDegrees / Math.Cos(center.Latitude * Math.PI / 180));
        }
    }
}
