/*
 * Holds the signed-in user and wraps the account, vehicle, device and inventory calls around it.
 * Two events carry the updated User: one for profile changes and one for changes to the vehicle
 * list. The wrapped API calls hand back ObrenexApiResponse as it is, so the caller reads success
 * and content.
 */
using ElsaRel.Objects;
using ElsaRel.Objects.ZalmeRa;
using ElsaRel.Objects.Transfers.Responses;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ElsaRel.Services
{
    public interface IUserService
    {
        event System.EventHandler<User> UserChanged;

        event System.EventHandler<User> UserVehiclesChanged;

        User User { get; }

        Task Authenticate( string username, string password );

        Task RefreshUser( bool force = false );

        Task RefreshUserVehicles();

        void UpdateVehicleList( List<GarageVehicle> vehicles );

        Task CreateUser( User user );

        Task SaveUser( User user );

        Task<ObrenexApiResponse<bool>> ForgotPassword( string email );

        /// <summary>
        /// Returns the same response type as the inventory search client.
        /// </summary>
        Task<ObrenexApiResponse<TORRORAResponse>> GetYardInventory( string yardCodes, string filter, int pageSize );

        Task CreateOrUpdateDevice();

        void ClearUserCache();

        Task<ObrenexApiResponse<string>> UserNameAvailableForUse( string userName );

        Task<ObrenexApiResponse<string>> EmailAvailableForUse( string email );

        Task<ObrenexApiResponse<bool>> UpdatePassword( string password );
    }
}
