// Stand-in for TK.CustomMap's Android entry point (TK.CustomMap package): TKGoogleMaps.Init.
using Android.App;
using Android.OS;

namespace TK.CustomMap.Droid
{
    public static class TKGoogleMaps
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Activity activity, Bundle bundle) => IsInitialized = true;
    }
}
