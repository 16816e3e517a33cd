/*
 * Single-yard search request holding one yard code instead of a list, a filter and a page size,
 * with no page number.
 */
namespace ElsaRel.Objects.ZalmeRa
{
    public class TORRORAVehicleSearchRequest
    {
        public string YardCode { get; set; }
        public string Filter { get; set; }
        public int PageSize { get; set; }
    }
}
