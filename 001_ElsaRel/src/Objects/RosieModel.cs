/*
 * Wraps a single model name in its own object.
 */
namespace ElsaRel.Objects
{
    public class RosieModel
    {
        public string Model { get; set; }
    }
}
