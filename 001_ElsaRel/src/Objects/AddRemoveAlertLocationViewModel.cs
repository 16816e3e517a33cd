/*
 * Carries an optional location code and a yard action string.
 */
namespace ElsaRel.Objects
{
    public class AddRemoveAlertLocationViewModel
    {
        public int? LocationCode { get; set; }
        public string AlertYardAction { get; set; }
    }
}
