/*
 * Carries a list of location codes together with a postal code.
 */
using System.Collections.Generic;

namespace ElsaRel.Objects
{
    public class UpdateAlertLocationRequest
    {
        public List<int> LocationCodes { get; set; }
        public string PostalCode { get; set; }
    }
}
