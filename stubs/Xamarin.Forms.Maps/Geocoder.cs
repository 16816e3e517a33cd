// Stand-in for Xamarin.Forms.Maps.Geocoder (Xamarin.Forms.Maps package): looks addresses up in a small table of places
// near the seeded yards; an address naming a listed zip code or city finds its position, any other address finds nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms.Maps
{
    public class Geocoder
    {
        private static readonly (string Key, Position Position)[] _places =
        {
            ("30303", new Position(33.7529, -84.3925)),
            ("30308", new Position(33.7717, -84.3794)),
            ("30060", new Position(33.9387, -84.5446)),
            ("28202", new Position(35.2274, -80.8445)),
            ("37203", new Position(36.1504, -86.7888)),
            ("35203", new Position(33.5194, -86.8084)),
            ("32202", new Position(30.3278, -81.6553)),
            ("Atlanta", new Position(33.7490, -84.3880)),
            ("Marietta", new Position(33.9526, -84.5499)),
            ("Charlotte", new Position(35.2271, -80.8431)),
            ("Nashville", new Position(36.1627, -86.7816)),
            ("Birmingham", new Position(33.5186, -86.8104)),
            ("Jacksonville", new Position(30.3322, -81.6557))
        };

        public Task<IEnumerable<Position>> GetPositionsForAddressAsync(string address)
        {
            return Task.FromResult<IEnumerable<Position>>(_places
                .Where(place => address.Contains(place.Key, StringComparison.OrdinalIgnoreCase))
                .Select(place => place.Position)
                .ToList());
        }
    }
}
