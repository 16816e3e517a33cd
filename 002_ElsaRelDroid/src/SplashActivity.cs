/*
 * Launcher activity with the splash theme that immediately starts MainActivity. It copies every
 * extra from the intent that started it, such as the fields from a tapped push notification.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Support.V7.App;
using Android.OS;

namespace ElsaRel.Droid
{
    [Activity(
        Theme = "@style/MyTheme.Splash",
        MainLauncher = true,
        NoHistory = true,
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, LaunchMode = LaunchMode.SingleTop
    )]
    public class SplashActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            var main = new Intent(this, typeof(MainActivity));

            main.PutExtras(Intent);
            // Because NoHistory is set, the splash leaves the back stack once MainActivity takes
            // over.
            StartActivity(main);
        }
    }
}
