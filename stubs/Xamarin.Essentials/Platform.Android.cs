// Stand-in for Xamarin.Essentials' Android entry points (Xamarin.Essentials package): Platform.Init and the
// permission results the activity passes on (the device answers permissions at once, so none is pending here).
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Activity CurrentActivity { get; private set; }

        public static void Init(Activity activity, Bundle bundle) => CurrentActivity = activity;

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}
