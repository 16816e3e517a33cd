/*
 * Describes this device for push-notification registration. UserDevice reads each value from
 * Settings on every access instead of storing it, and maps the running platform to a push service
 * code. CreateUserDeviceResponse holds an installation id and push channel pair.
 */
using ElsaRel.Services;
using Xamarin.Forms;

namespace ElsaRel.Objects
{
    public class CreateUserDeviceResponse
    {
        public string InstallationId { get; set; }
        public string PushChannel { get; set; }
    }

    public class UserDevice
    {
        public string InstallationId => Settings.AzureHubInstallationId;

        public string PlatformString
        {
            get
            {
                // Only iOS and Android have codes; any other platform yields an empty string.
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        return "apns"; // Azure Hub
                    case Device.Android:
                        return "gcm"; // Azure Hub
                    default:
                        return string.Empty;
                }
            }
        }

        public string PushChannel => Settings.NewPushChannel;
        public string OsVersion => Settings.OsVersion;
        public string Model => Settings.DeviceModel;
        public string AppVersion => Settings.AppVersion;
        /// <summary>
        /// The nullable value is passed through from Settings unchanged.
        /// </summary>
        public bool? ArePushNotificationsEnabled => Settings.ArePushNotificationsEnabled;
        public string DeviceId => Settings.DeviceId;
    }
}
