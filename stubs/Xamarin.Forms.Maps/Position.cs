// Stand-in for Xamarin.Forms.Maps.Position (Xamarin.Forms.Maps package): a latitude/longitude pair.
namespace Xamarin.Forms.Maps
{
    public readonly record struct Position(double Latitude, double Longitude);
}
