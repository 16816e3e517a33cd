/*
 * Search result holding the matching vehicles in an observable range collection, together with a
 * search object.
 */
using ElsaRel.Helpers;

namespace ElsaRel.Objects.ZalmeRa
{
    public class TORRORAResponse
    {
        public ObservableRangeCollection<TORRORAVehicle> Vehicles { get; set; }

        public TORRORAVehicleSearch Request { get; set; }
    }
}
