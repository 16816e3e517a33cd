/*
 * Request body naming a vehicle by make, model and year span, plus three on/off switches for
 * notification channels.
 */
namespace ElsaRel.Objects
{
    public class AddVehicleRequest
    {
        public string Make { get; set; }
        public string Model { get; set; }
        public long BeginYear { get; set; }
        public long EndYear { get; set; }
        public bool TextNotification { get; set; }
        public bool EmailNotification { get; set; }
        public bool PushNotification { get; set; }
    }
}
