/*
 * Hosts the Xamarin.Forms app on Android as the single main activity. OnCreate sets the static
 * Instance, starts Firebase when Play Services are present, initialises the Forms and plugin
 * libraries, and loads App with an Autofac builder carrying DroidModule. It then records device
 * details into Settings and hooks three global exception sources that report to App Center
 * Crashes; OnDestroy clears Instance and unhooks them. Notification intents carry a "navigate"
 * extra that is handed to HomePageViewModel on resume.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Common;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Util;

using Autofac;

using Firebase;
using Firebase.Iid;

using FFImageLoading.Forms.Platform;

using ElsaRel.Droid.IoC;
using ElsaRel.Services;
using ElsaRel.ViewModels;

using Plugin.CurrentActivity;
using Plugin.Permissions;

using Microsoft.AppCenter.Crashes;

using Newtonsoft.Json;

using Acr.UserDialogs;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using XLabs.Platform.Device;
using Platform = Xamarin.Essentials.Platform;

using AlertDialog = Android.App.AlertDialog;
using Android.Gms.Extensions;

namespace ElsaRel.Droid
{
    [Activity(Theme = "@style/MyTheme",
              ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize,
              ScreenOrientation = ScreenOrientation.Portrait,
              LaunchMode = LaunchMode.SingleTask)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Set in OnCreate and cleared in OnDestroy; the static helpers SetDeviceInfo and
        /// DialogNotify read it, so they depend on a live activity.
        /// </summary>
        public static MainActivity Instance { get; private set; }

        public override void OnBackPressed()
        {
            // While App.BlockBack is true the back press is swallowed and the activity stays put.
            if (!App.BlockBack)
            {
                base.OnBackPressed();
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            // Both permission plugins get the same result before the base call, so each can
            // complete its own pending request.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnCreate(Bundle bundle)
        {
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;
            base.OnCreate(bundle);

            // Assigned before ConfigureFireBase, whose Play Services dialog reaches the activity
            // through Instance.
            Instance = this;
            ConfigureFireBase();
            // Xamarin Forms.
            global::Xamarin.Forms.Forms.Init(this, bundle);
            // The Forms maps and TK.CustomMap renderers are initialised before LoadApplication,
            // the point where App builds its pages.
            global::Xamarin.FormsMaps.Init(this, bundle);
            // Xamarin Tools
            Platform.Init(this, bundle);
            // TK.CustomMap
            global::TK.CustomMap.Droid.TKGoogleMaps.Init(this, bundle);
            // UserDialogs
            UserDialogs.Init(this);
            // CachedImage
            CachedImageRenderer.Init();
            // Dependency registration
            ContainerBuilder containerBuilder = new ContainerBuilder();
            // DroidModule's registrations go into the builder, which is passed to App so that App
            // can finish and build the container.
            containerBuilder.RegisterModule<DroidModule>();
            // Plugin.CurrentActivity
            CrossCurrentActivity.Current.Init(this, bundle);

            LoadApplication(new App(containerBuilder));
            // Converts physical pixels to density-independent units; for example, 1920 pixels at
            // density 3.0 give 640.
            App.DeviceScreenHeight = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);

            // Runs after Instance is set, because the app version lookup goes through Instance.
            SetDeviceInfo();

            // Subscribed here and removed in OnDestroy, so a recreated activity does not report
            // each crash twice.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;
            TaskScheduler.UnobservedTaskException += TaskSchedulerOnUnobservedTaskException;
            AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironmentOnUnhandledException;
        }

        private void AndroidEnvironmentOnUnhandledException(object sender, RaiseThrowableEventArgs e)
        {
            Crashes.TrackError(e.Exception, new Dictionary<string, string>
            {
                { "Method", "AndroidEnvironmentOnUnhandledException" }
            });
        }

        private void TaskSchedulerOnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            Crashes.TrackError(e.Exception, new Dictionary<string, string>
            {
                { "Method", "TaskSchedulerOnUnobservedTaskException" }
            });
        }

        private void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object, so a new Exception is tracked and the original
            // is attached as JSON in the properties.
            Exception exception = new Exception("CurrentDomainUnhandledException.");
            Crashes.TrackError(exception, new Dictionary<string, string>
            {
                { "Method", "CurrentDomainOnUnhandledException" },
                { "Exception", JsonConvert.SerializeObject(e.ExceptionObject) }
            });
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Instance = null;
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomainOnUnhandledException;
            TaskScheduler.UnobservedTaskException -= TaskSchedulerOnUnobservedTaskException;
            AndroidEnvironment.UnhandledExceptionRaiser -= AndroidEnvironmentOnUnhandledException;
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // With SingleTask launch mode, a notification tap reuses this activity; replacing
            // Intent lets OnPostResume see the new extras.
            Intent = intent;
        }

        protected override void OnPostResume()
        {
            base.OnPostResume();
            // Runs after each resume, including a cold start from a notification, whose launch
            // intent carries the extra.
            if (Intent.HasExtra("navigate"))
            {
                ProcessNotification();
                // Removing the extra keeps a later resume with the same intent from navigating
                // again.
                Intent.RemoveExtra("navigate");
            }
        }

        private static void SetDeviceInfo()
        {
            IDevice device = AndroidDevice.CurrentDevice;
            // Each value falls back to an empty string when the device or the value is missing.
            Settings.OsVersion = device?.FirmwareVersion ?? string.Empty;
            Settings.DeviceModel = device?.Name ?? string.Empty;
            Settings.AppVersion = Instance?.PackageManager?.GetPackageInfo(Instance.PackageName, 0)?.VersionName ?? string.Empty;
            // Reset to null on every start; this code does not set it anywhere else.
            Settings.ArePushNotificationsEnabled = null;
            Settings.DeviceId = device?.Id ?? string.Empty;
        }

        private static void DialogNotify(string title, string message)
        {
            // Built on the UI thread so it can be called from any thread; the single "Ok" button
            // only dismisses the dialog.
            Instance.RunOnUiThread(() => {
                AlertDialog alert = new AlertDialog.Builder(Instance).Create();
                alert.SetTitle(title);
                alert.SetButton("Ok", (a, e) => { alert.Dismiss(); });
                alert.SetMessage(message);
                alert.Show();
            });
        }

        private void ProcessNotification()
        {
            // Stores the target page name for HomePageViewModel to read; this method does no
            // navigation itself.
            HomePageViewModel.DesiredPage = Intent.GetStringExtra("navigate");
        }

        /// <summary>
        /// An async void method: OnCreate continues at the first await and does not wait for the
        /// token lookup.
        /// </summary>
        private async void ConfigureFireBase()
        {
            if (!IsPlayServicesAvailable())
            {
                return;
            }

            // Initialisation is skipped when the default Firebase app already exists, for example
            // when the activity is created again.
            if (FirebaseApp.GetApps(this).FirstOrDefault(a => a.Name == "[DEFAULT]") == null)
            {
                FirebaseOptions options = new FirebaseOptions.Builder().SetApplicationId(Config.Current.Firebase.MobileSdkAppId)
                                                                       .SetGcmSenderId(Config.Current.Firebase.ProjectNumber)
                                                                       .Build();
                FirebaseApp newApp = FirebaseApp.InitializeApp(this, options);
                try
                {
                    // The token is fetched only for the debug log, and any exception from the
                    // lookup is caught and ignored.
                    IInstanceIdResult instanceId = await FirebaseInstanceId.Instance.GetInstanceId().AsAsync<IInstanceIdResult>();
                    Log.Debug("MainActivity.ConfigureFireBase", "Initializing FirebaseApp instance: {0} {1}", newApp.Name, instanceId?.Token);
                }
                catch (Exception) { }
            }
        }

        private bool IsPlayServicesAvailable()
        {
            string errorMessage = string.Empty;

            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
            if (resultCode != ConnectionResult.Success)
            {
                // A resolvable error shows the Play Services message; otherwise a fixed message
                // says push notifications are disabled.
                errorMessage = GoogleApiAvailability.Instance.IsUserResolvableError(resultCode) ? GoogleApiAvailability.Instance.GetErrorString(resultCode) : "This device is not supported. Push notifications disabled.";
            }

            if (!string.IsNullOrEmpty(errorMessage))
            {
                DialogNotify(null, errorMessage);
            }

            // Returns true only when no error message was produced, that is, when the check
            // returned Success.
            return string.IsNullOrEmpty(errorMessage);
        }
    }
}
