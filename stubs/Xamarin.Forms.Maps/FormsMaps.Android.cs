// Stand-in for Xamarin.Forms.Maps' Android entry point (Xamarin.Forms.Maps package): FormsMaps.Init.
using Android.App;
using Android.OS;

namespace Xamarin
{
    public static class FormsMaps
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Activity activity, Bundle bundle) => IsInitialized = true;
    }
}
