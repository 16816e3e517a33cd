/*
 * Paged vehicle search: a list of yard codes, a filter string, a page size and a page number.
 */
using System.Collections.Generic;

namespace ElsaRel.Objects.ZalmeRa
{
    public class TORRORAVehicleSearch
    {
        public List<string> YardCode { get; set; }
        public string Filter { get; set; }
        public int PageSize { get; set; }
        public int PageNumber { get; set; }
    }
}
