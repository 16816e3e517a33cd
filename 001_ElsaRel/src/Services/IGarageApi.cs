/*
 * Refit client for the garage backend: login, password recovery, profile, yards, the
 * year-make-model lookup, the user's vehicles, alert settings and history, device registration,
 * and username or email checks. Most calls return an ObrenexApiResponse wrapper that the caller
 * reads for success and content.
 */
using ElsaRel.Objects;
using ElsaRel.Objects.ZalmeRa;
using ElsaRel.Objects.Transfers.Requests;
using ElsaRel.Objects.Transfers.Responses;
using Refit;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ElsaRel.Services
{
    public interface IGarageApi
    {
        [Post( "/api/User/LogIn" )]
        Task<ObrenexApiResponse<User>> LogIn( [Body]LogInRequest request );

        [Post( "/api/User/ForgotPassword" )]
        Task<ObrenexApiResponse<bool>> ForgotPassword( [Body] ForgotPasswordRequest request );

        /// <summary>
        /// Sent as a POST even though it carries no body and takes no arguments.
        /// </summary>
        [Post( "/api/User/GetProfile" )]
        Task<ObrenexApiResponse<User>> GetProfile();

        /// <summary>
        /// Unlike its neighbours, the yard list comes back bare, with no ObrenexApiResponse wrapper
        /// to check.
        /// </summary>
        [Get( "/api/Yard/GetAllYards" )]
        Task<List<Yard>> GetAllYards();

        [Post( "/api/User/Register" )]
        Task<ObrenexApiResponse<bool>> CreateProfile( [Body] User user );

        [Post( "/api/User/UpdateProfile" )]
        Task<ObrenexApiResponse<User>> UpdateProfile( [Body] UserProfileRequest user );

        [Get( "/api/Vehicle/GetVehicles" )]
        Task<ObrenexApiResponse<List<GetVehiclesResponse>>> GetVehicles();

        [Get( "/api/Vehicle/GetYears" )]
        Task<ObrenexApiResponse<List<int>>> GetYears();

        /// <summary>
        /// The route template writes the year straight into the query string, so year 2010 gives
        /// ?year=2010.
        /// </summary>
        [Get( "/api/Vehicle/GetMakesByYear?year={year}" )]
        Task<ObrenexApiResponse<List<string>>> GetMakesByYear( int year );

        /// <summary>
        /// Both values fill the route's query template, and Refit URL-encodes them, so a make that
        /// contains spaces is still sent as one value.
        /// </summary>
        [Get( "/api/Vehicle/GetModelsByYearAndMake?year={year}&make={make}" )]
        Task<ObrenexApiResponse<List<string>>> GetModelsByYearAndMake( int year, string make );

        [Post( "/api/Vehicle/AddVehicle" )]
        Task<ObrenexApiResponse<bool>> AddVehicle( [Body] AddVehicleRequest vehicle );

        [Post( "/api/Vehicle/RemoveVehicle" )]
        Task<ObrenexApiResponse<bool>> RemoveVehicle( [Body]RemoveVehicleRequest request );

        [Post( "/api/Vehicle/UpdateVehicleAlertNotifications" )]
        Task<ObrenexApiResponse<bool>> UpdateMobileAlert( [Body] UpdateMobileAlertRequest request );

        [Post( "/api/User/MaintainUserAlertLocations" )]
        Task<ObrenexApiResponse<bool>> UpdateAlertLocations( [Body] UpdateAlertLocationRequest request );

        [Post( "/api/Device/Installation" )]
        Task<ObrenexApiResponse<CreateUserDeviceResponse>> CreateDevice( [Body]UserDevice request );

        [Post( "/api/User/AddRemoveAlertLocation" )]
        Task<ObrenexApiResponse<bool>> AddRemoveAlertLocation( AddRemoveAlertLocationViewModel model );

        /// <summary>
        /// alertType is not in the route and has no attribute, so Refit sends it as a query
        /// parameter.
        /// </summary>
        [Get( "/api/Alert/GetAlertHistory" )]
        Task<ObrenexApiResponse<List<Alert>>> GetAlerts( string alertType = null );

        /// <summary>
        /// These three calls take an untyped object that is serialized as the JSON body, so the
        /// caller decides the field names.
        /// </summary>
        [Post( "/api/User/UserNameAvailableForUse" )]
        Task<ObrenexApiResponse<string>> UserNameAvailableForUse( [Body] object request );

        [Post( "/api/User/EmailAvailableForUse" )]
        Task<ObrenexApiResponse<string>> EmailAvailableForUse( [Body] object request );

        [Post( "/api/User/UpdatePassword" )]
        Task<ObrenexApiResponse<bool>> UpdatePassword( [Body] object request );

        /// <summary>
        /// Returns a bare Task, so any response body is discarded.
        /// </summary>
        [Post( "/api/Alert/MarkRead" )]
        Task MarkRead( [Body] object request );
    }
}
