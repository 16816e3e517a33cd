/*
 * Groups inventory records under one year, make, model and sub-model, together with a list of part
 * codes.
 */
using System.Collections.Generic;

namespace ElsaRel.Objects
{
    public class InterchangeInventory
    {
        public long Year { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public string SubModel { get; set; }
        public List<string> PartCodes { get; set; }
        public List<InventoryDetail> Inventory { get; set; }
    }
}
