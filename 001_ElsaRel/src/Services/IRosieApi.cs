/*
 * Refit client for the parts service: years, makes, models, the parts catalogue, interchange parts
 * and inventory. GetYears returns Refit's ApiResponse, which carries the status code instead of
 * throwing on failure, while the other methods return bare lists.
 */
using ElsaRel.Objects;
using Refit;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ElsaRel.Services
{
    public interface IRosieApi
    {
        [Get( "/api/v1/Years" )]
        Task<ApiResponse<List<int>>> GetYears();
        /// <summary>
        /// Arguments that the route does not name, such as year here, are sent by Refit as query
        /// parameters.
        /// </summary>
        [Get( "/api/v1/Makes" )]
        Task<List<RosieMake>> GetMakes( int year );

        [Get( "/api/v1/Makes/{Make}/Models" )]
        Task<List<RosieModel>> GetModelsByYearAndMake( int year, string make );

        [Get( "/api/v1/Parts" )]
        Task<List<VehiclePart>> GetParts();

        [Get( "/api/v1/InterchangeParts" )]
        Task<List<InterchangePart>> GetInterchangeParts( int year, string make, string model, string partCode );

        /// <summary>
        /// The part IDs and yard codes are taken as single strings, so a caller holding collections
        /// must combine them first.
        /// </summary>
        [Get( "/api/v1/InterchangeVehicleTypes" )]
        Task<List<InterchangeInventory>> GetInterchangeVehicleTypes( string interchangePartIds, string yardLocationCodes,
            int year, string make, string model, string submodel );

        [Get( "/api/v1/Inventory" )]
        Task<List<InventoryDetail>> GetInventory( int year, string make, string model, string yardLocationCodes );
    }
}
