/*
 * Stores app settings as JSON strings in Xamarin.Essentials Preferences and keeps each value in a
 * static backing field. A getter returns its field when it is set; otherwise it loads the value
 * through GetValueOrDefault, which writes the default back when the key is missing. Setters go
 * through SetAndStoreProperty, which updates the field and storage together. Setting User or Yards
 * also records a UTC cache time, and setting AlertBadge raises AlertBadgeChanged. Several string
 * setters ignore null or empty values, so those settings cannot be cleared through their
 * properties.
 */
using Newtonsoft.Json;
using ElsaRel.Objects;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using ElsaRel.Common;

namespace ElsaRel.Services
{
    public static class Settings
    {
        /// <summary>
        /// A null field means "not loaded yet" to its getter, so a setting stored as null is read
        /// from Preferences again on every get.
        /// </summary>
        private static string _loginUsername;
        private static User _user;
        private static string _token;
        private static List<Yard> _activeYards;
        private static string _pushChannel;
        private static string _newPushChannel;
        private static string _azureHubInstallationId;
        private static DateTime? _userProfileCachedOn;
        private static DateTime? _yardsCachedOn;

        private static string _osVersion;
        private static string _deviceModel;
        private static bool? _arePushNotificationsEnabled;
        private static string _appVersion;
        private static string _deviceId;
        /// <summary>
        /// The badge count is kept as a string and turned into a number with ToInt each time it is
        /// read.
        /// </summary>
        private static string _alertBadge;
        private static InterchangePart _selectedPartOption;

        public static string LoginUserName {
            // The ?? assignment loads the value from storage on the first get and caches it in the
            // field.
            get => _loginUsername ?? (_loginUsername = GetValueOrDefault<string>("login_username", null));
            set => SetAndStoreProperty(ref _loginUsername, "login_username", value);
        }

        public static User User
        {
            get => _user ?? (_user = GetValueOrDefault<User>("user", null));
            set
            {
                SetAndStoreProperty(ref _user, "user", value);
                // Setting User, even to null, stamps UserProfileCachedOn with the current UTC
                // time. Freshness checks compare against this value.
                UserProfileCachedOn = DateTime.UtcNow;
            }
        }

        public static InterchangePart SelectedPartOption
        {
            get => _selectedPartOption ?? (_selectedPartOption = GetValueOrDefault<InterchangePart>("selected_part_option", null));
            set => SetAndStoreProperty(ref _selectedPartOption, "selected_part_option", value);
        }

        public static string Token
        {
            get => _token ?? (_token = GetValueOrDefault<string>("user_token", null));
            set => SetAndStoreProperty(ref _token, "user_token", value);
        }

        public static List<Yard> Yards {
            // A missing key gives an empty list and stores it.
            get => _activeYards ?? (_activeYards = GetValueOrDefault("active_yards", new List<Yard>()));
            set {
                SetAndStoreProperty(ref _activeYards, "active_yards", value);
                YardsCachedOn = DateTime.UtcNow;
            }
        }

        public static string PushChannel
        {
            get => _pushChannel ?? (_pushChannel = GetValueOrDefault<string>("gcm_registration_id", null));
            set
            {
                // A null or empty value is ignored, and the stored channel is kept.
                if (string.IsNullOrEmpty(value))
                    return;
                SetAndStoreProperty(ref _pushChannel, "gcm_registration_id", value);
            }
        }

        public static string NewPushChannel
        {
            get => _newPushChannel ?? (_newPushChannel = GetValueOrDefault<string>("new_gcm_registration_id", null));
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;
                SetAndStoreProperty(ref _newPushChannel, "new_gcm_registration_id", value);
            }
        }

        public static string AzureHubInstallationId
        {
            get => _azureHubInstallationId ?? (_azureHubInstallationId = GetValueOrDefault<string>("azure_hub_installation_id", null));
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;
                SetAndStoreProperty(ref _azureHubInstallationId, "azure_hub_installation_id", value);
            }
        }

        public static string OsVersion
        {
            get => _osVersion ?? (_osVersion = GetValueOrDefault<string>("os_version", null));
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;
                SetAndStoreProperty(ref _osVersion, "os_version", value);
            }
        }

        public static string DeviceModel
        {
            get => _deviceModel ?? (_deviceModel = GetValueOrDefault<string>("device_model", null));
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;
                SetAndStoreProperty(ref _deviceModel, "device_model", value);
            }
        }

        public static bool? ArePushNotificationsEnabled
        {
            // A missing key is read as false and stored, so after the first read this value is no
            // longer null.
            get => _arePushNotificationsEnabled ?? (_arePushNotificationsEnabled = GetValueOrDefault<bool>("are_push_enabled"));
            set
            {
                if (value == null)
                    return;

                SetAndStoreProperty(ref _arePushNotificationsEnabled, "are_push_enabled", value);
            }
        }

        public static string AppVersion
        {
            get => _appVersion ?? (_appVersion = GetValueOrDefault<string>("app_version", null));
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;
                SetAndStoreProperty(ref _appVersion, "app_version", value);
            }
        }

        public static string DeviceId
        {
            get => _deviceId ?? (_deviceId = GetValueOrDefault<string>("device_id", null));
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;
                SetAndStoreProperty(ref _deviceId, "device_id", value);
            }
        }

        public static DateTime? UserProfileCachedOn
        {
            // A timestamp that was never stored is saved as the current time and returned, so a
            // missing timestamp looks fresh.
            get => _userProfileCachedOn ?? (_userProfileCachedOn = GetValueOrDefault("user_profile_cached_on", DateTime.UtcNow));
            private set => SetAndStoreProperty(ref _userProfileCachedOn, "user_profile_cached_on", value);
        }

        public static DateTime? YardsCachedOn
        {
            get => _yardsCachedOn ?? (_yardsCachedOn = GetValueOrDefault("yards_cached_on", DateTime.UtcNow));
            private set => SetAndStoreProperty(ref _yardsCachedOn, "yards_cached_on", value);
        }

        /// <summary>
        /// The event starts with an empty handler, so raising it with no subscribers does not
        /// throw.
        /// </summary>
        public static event EventHandler<int> AlertBadgeChanged = (sender, count) => { };

        public static int AlertBadge
        {
            get {
                // An empty string counts as not loaded.
                if (!string.IsNullOrEmpty(_alertBadge))
                    return _alertBadge.ToInt();
                // On the first read, the default "0" is stored as a JSON string literal and read
                // back, which gives 0.
                return (_alertBadge = GetValueOrDefault("alert_badge", 0.ToString())).ToInt();
            }
            set
            {
                SetAndStoreProperty(ref _alertBadge, "alert_badge", value.ToString());
                // The sender is null because the class is static. The event is raised on every
                // set, even when the value is the same.
                AlertBadgeChanged(null, value);
            }
        }

        /// <summary>
        /// Gets the value based on the supplied key.
        /// </summary>
        /// <param name="key">The identifying key.</param>
        /// <param name="defaultValue">A default value to return if no value is found.</param>
        /// <typeparam name="T">The type of value.</typeparam>
        /// <returns>The value from Persistent Storage or the default value.</returns>
        public static T GetValueOrDefault<T>(string key, T defaultValue = default)
        {
            // A missing key is read as an empty string.
            var jsonData = Preferences.Get(key, string.Empty);

            if (string.IsNullOrEmpty(jsonData))
            {
                // The default is serialized and stored, and then read back through the same path.
                // With a null default, "null" is stored, and it deserializes to null.
                AddOrUpdateValue(key, defaultValue);
                return GetValueOrDefault(key, defaultValue);
            }

            if(!jsonData.IsValidJson())
            {
                // Stored text that is not valid JSON is stored again as a JSON string literal. The
                // second pass parses it, which ends the recursion.
                AddOrUpdateValue(key, jsonData);
                return GetValueOrDefault(key, defaultValue);
            }

            return JsonConvert.DeserializeObject<T>(jsonData);
        }

        /// <summary>
        /// Adds or updates the given in Persistent Storage.
        /// </summary>
        /// <param name="key">The identifying key.</param>
        /// <param name="value">The value that must belong to the supplied key.</param>
        public static void AddOrUpdateValue<T>(string key, T value)
        {
            // Every value is stored as JSON, strings included, so abc is stored with surrounding
            // quotes.
            var jsonData = JsonConvert.SerializeObject(value);
            Preferences.Set(key, jsonData);
        }

        public static void Remove(string key)
        {
            Preferences.Remove(key);
        }

        public static void Clear()
        {
            // This removes every key in the default Preferences store, not only the keys this
            // class uses.
            Preferences.Clear();
        }

        public static bool Contains(string key)
        {
            return Preferences.ContainsKey(key);
        }

        public static void RemoveUserSettings()
        {
            // Each setter writes "null" to storage. The Remove that follows has to come after it,
            // or the setter would create the key again.
            Settings.User = null;
            Settings.Remove("user");

            Settings.Token = null;
            Settings.Remove("user_token");

            // After this, the next read of UserProfileCachedOn stores the current time and returns
            // it.
            Settings.UserProfileCachedOn = null;
            Settings.Remove("user_profile_cached_on");
        }

        /// <summary>
        /// Any JSON token counts as valid, including bare numbers, true and null.
        /// </summary>
        private static bool IsValidJson(this string s)
        {
            try
            {
                Newtonsoft.Json.Linq.JToken.Parse(s);
                return true;
            }
            catch (JsonReaderException)
            {
                return false;
            }
        }

        /// <summary>
        /// The field is updated before storage, so if serialization throws, the field already holds
        /// the new value.
        /// </summary>
        private static void SetAndStoreProperty<T>(ref T backingStore, string key, T value)
        {
            backingStore = value;
            AddOrUpdateValue(key, value);
        }
    }
}
