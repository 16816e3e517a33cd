using System;
using System.Threading.Tasks;
using AutoMapper;
using ElsaRel.Extensions;
using ElsaRel.Objects;
using ElsaRel.Objects.Exceptions;
using ElsaRel.Objects.ZalmeRa;
using ElsaRel.Objects.Transfers.Requests;
using ElsaRel.Objects.Transfers.Responses;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.AppCenter.Analytics;

namespace ElsaRel.Services
{
    public class UserService : IUserService
    {
        private readonly ObservableCollection<GarageVehicle> _vehicles;
        private readonly IGarageApi _garageApi;
        private readonly ICarBuyApi _carBuyApi;
        private readonly IProcessing _processing;
        private readonly IMapper _mapper;
        private User _user;

        public UserService(IGarageApi garageApi, ICarBuyApi carBuyApi, IProcessing processing, IMapper mapper)
        {
            _garageApi = garageApi;
            _carBuyApi = carBuyApi;
            _processing = processing;
            _mapper = mapper;
            // Reading User here loads the cached user from Settings, so vehicles start from the
            // last saved profile.
            _vehicles = new ObservableCollection<GarageVehicle>(User?.Vehicles ?? new List<GarageVehicle>());
            Vehicles = new ReadOnlyObservableCollection<GarageVehicle>(_vehicles);
        }

        public event EventHandler<User> UserChanged;
        public event EventHandler<User> UserVehiclesChanged;

        public ReadOnlyObservableCollection<GarageVehicle> Vehicles { get; }

        /// <summary>
        /// Gets the currently authenticated user. Returns null if no user is signed-in.
        /// </summary>
        public User User {
            get => _user ?? (_user = Settings.User);
            set {
                // Assigning the same value skips caching and UserChanged.
                if (_user == value)
                    return;
                _user = value;
                CacheUser();
            }
        }

        /// <summary>
        /// Authenticates the user against the API.
        /// </summary>
        /// <param name="username">Username to authenticate.</param>
        /// <param name="password">Password to authenticate.</param>
        public async Task Authenticate(string username, string password)
        {
            // Not wrapped in Processing, so failures propagate to the caller.
            var response = await _garageApi.LogIn(new LogInRequest(username, password)).ConfigureAwait(false);
            // A refused sign-in carries no user; its errors reach the caller through Processing.
            if (!response.Success)
                throw new AppError(response.Errors ?? new string[0]);
            User = response.ResponseData;
            Settings.Token = User.Token;
            Settings.LoginUserName = User.UserName;
            // Runs after the token is stored, because CreateOrUpdateDevice returns early without
            // one.
            await CreateOrUpdateDevice().ConfigureAwait(false);
        }

        public async Task<ObrenexApiResponse<bool>> ForgotPassword(string email)
        {
            var request = new ForgotPasswordRequest { Email = email };
            return await _garageApi.ForgotPassword(request).ConfigureAwait(false);
        }

        /// <summary>
        /// Refreshes the cached user if it has timed out or we are told to force a load from the API.
        /// </summary>
        public async Task RefreshUser(bool force = false)
        {
            // The cache time is in minutes. With 30 and a cache stamp of 10:00, the cache is fresh
            // at 10:29 and stale from 10:30, since the check uses <=.
            var isCacheFresh = !force
                && Settings.UserProfileCachedOn.HasValue
                && !(Settings.UserProfileCachedOn?.AddMinutes(Config.Current.UserProfileCacheTime) <= DateTime.UtcNow);
            if (!isCacheFresh)
            {
                // Could have timed out waiting for a response. Will be back from API soon.
                var response = await _processing.Process(_garageApi.GetProfile()).ConfigureAwait(false);
                // A canceled or failed fetch returns early and also skips the device check below.
                if (response.Canceled || !response.Succeed)
                    return;

                // Merges into the existing user object, which must be non-null here.
                User.RefreshProfileInfo(response.Data.ResponseData);
                CacheUser();
            }
            // Registers the device again when a newer push channel differs from the one last
            // registered.
            if (Settings.NewPushChannel != Settings.PushChannel)
                await CreateOrUpdateDevice();
        }

        public async Task RefreshUserVehicles()
        {
            var response = await _garageApi.GetVehicles().ConfigureAwait(false);
            if (response.Success)
            {
                var vehicles = _mapper.Map<List<GarageVehicle>>(response.ResponseData);
                UpdateVehicleList(vehicles);
            }
        }

        /// <summary>
        /// Updates the user object with the vehicle list and, if the provided list is different than the existing list, updates the user vehicle list (used for persistent storage in app memory).
        /// </summary>
        public void UpdateVehicleList(List<GarageVehicle> vehicles)
        {
            // The user is always updated. The observable list is replaced, and the event raised,
            // only when the contents differ.
            User.RefreshVehicles(vehicles);

            if (!_vehicles.ListEquals(vehicles))
            {
                _vehicles.Clear();
                _vehicles.AddRange(vehicles);
                UserVehiclesChanged?.Invoke(this, User);
            }
        }

        /// <summary>
        /// Create a new user in Garage API
        /// </summary>
        public async Task CreateUser(User user)
        {
            await _garageApi.CreateProfile(user).ConfigureAwait(false);
        }

        /// <summary>
        /// Updates the logged in user object with the map of fields from user and caches the result locally.
        /// </summary>
        /// <param name="user">User with new values.</param>
        public async Task SaveUser(User user)
        {
            // No signed-in user is reported as an invalid token, which Processing turns into a
            // trip to sign-in.
            if (User == null)
                throw new InvalidTokenError();

            var request = _mapper.Map<UserProfileRequest>(user);
            var response = await _garageApi.UpdateProfile(request).ConfigureAwait(false);
            // The profile is taken from the server response, not from the passed user.
            User.RefreshProfileInfo(response.ResponseData);
            CacheUser();
        }

        public async Task<ObrenexApiResponse<TORRORAResponse>> GetYardInventory(string yardCodes, string filter, int pageSize)
        {
            var request = new TORRORAVehicleSearchRequest
            {
                YardCode = yardCodes,
                Filter = filter,
                PageSize = pageSize
            };

            return await _carBuyApi.GetInventory(request).ConfigureAwait(false);
        }

        public async Task CreateOrUpdateDevice()
        {
            // Device registration needs both a signed-in user and a stored token.
            if (User == null || string.IsNullOrEmpty(Settings.Token))
                return;

            Analytics.TrackEvent("UserService.CreateOrUpdateDevice called");
            var response = await _garageApi.CreateDevice(new UserDevice()).ConfigureAwait(false);
            if (!response.Success)
                return;

            // Settings setters ignore empty strings, so missing response data leaves the stored
            // IDs unchanged.
            Settings.AzureHubInstallationId = response.ResponseData?.InstallationId ?? string.Empty;
            Settings.PushChannel = response.ResponseData?.PushChannel ?? string.Empty;
        }

        public async Task<ObrenexApiResponse<string>> UserNameAvailableForUse(string userName)
        {
            var request = new { UserName = userName };
            return await _garageApi.UserNameAvailableForUse(request).ConfigureAwait(false);
        }

        public async Task<ObrenexApiResponse<string>> EmailAvailableForUse(string email)
        {
            var request = new { Email = email };
            return await _garageApi.EmailAvailableForUse(request).ConfigureAwait(false);
        }

        public async Task<ObrenexApiResponse<bool>> UpdatePassword(string password)
        {
            var request = new { Password = password };
            var response = await _garageApi.UpdatePassword(request).ConfigureAwait(false);
            if (response.Success)
                await RefreshUser(true).ConfigureAwait(false);
            return response;
        }

        public void ClearUserCache()
        {
            // Clears the in-memory user first so the next read of User goes to the now-emptied
            // Settings.
            _user = null;
            Settings.RemoveUserSettings();
        }

        private void CacheUser()
        {
            Settings.User = _user;
            // Raised on every cache write, including when the user is null.
            UserChanged?.Invoke(this, _user);
        }
    }
}
