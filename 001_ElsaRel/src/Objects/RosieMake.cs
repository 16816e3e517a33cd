/*
 * Wraps a single make name in its own object.
 */
namespace ElsaRel.Objects
{
    public class RosieMake
    {
        public string Make { get; set; }
    }
}
