// Stand-in for Acr.UserDialogs' Android entry point (Acr.UserDialogs package): UserDialogs.Init(Activity).
using Android.App;

namespace Acr.UserDialogs
{
    public partial class UserDialogs
    {
        public static Activity Activity { get; private set; }

        public static void Init(Activity activity) => Activity = activity;
    }
}
