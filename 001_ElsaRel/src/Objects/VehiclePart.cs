/*
 * Part row with a part number, an active marker kept as text, and a sort position. Part starts
 * empty rather than null.
 */
namespace ElsaRel.Objects
{
    public class VehiclePart
    {
        public string Part { get; set; } = string.Empty;
        public string PartNumber { get; set; }
        public string Active { get; set; }
        public int OrderSequence { get; set; }
    }
}
