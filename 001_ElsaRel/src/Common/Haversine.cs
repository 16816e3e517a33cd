/*
 * Great-circle distance in kilometres between two latitude/longitude points given in degrees,
 * using the haversine formula on a sphere of radius 6371 km.
 */
using System;

namespace ElsaRel.Common
{
    public struct LatLon
    {
        public LatLon(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public static class Haversine
    {
        private const double EarthRadiusKm = 6371.0;

        public static double GetDistanceKm(LatLon from, LatLon to)
        {
            var dLat = ToRadians(to.Latitude - from.Latitude);
            var dLon = ToRadians(to.Longitude - from.Longitude);
            // a is the square of half the chord between the points; Atan2 of sqrt(a) and sqrt(1-a)
            // gives half the central angle. Example: (0,0) to (0,1) gives about 111.19 km.
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                    Math.Cos(ToRadians(from.Latitude)) * Math.Cos(ToRadians(to.Latitude)) *
                    Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return EarthRadiusKm * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        private static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180;
        }
    }
}
