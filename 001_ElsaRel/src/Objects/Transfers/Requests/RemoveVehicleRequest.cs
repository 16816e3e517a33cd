/*
 * Payload naming the vehicle to remove by its integer id.
 */
namespace ElsaRel.Objects.Transfers.Requests
{
    public class RemoveVehicleRequest
    {
        public int VehicleId { get; set; }
    }
}
