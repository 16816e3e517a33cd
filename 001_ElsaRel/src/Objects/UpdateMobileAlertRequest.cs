/*
 * Switches one notification type on or off for the vehicle with this id.
 */
namespace ElsaRel.Objects
{
    public class UpdateMobileAlertRequest
    {
        public int VehicleId { get; set; }
        public bool Notification { get; set; }
        public string NotificationType { get; set; }
    }
}
