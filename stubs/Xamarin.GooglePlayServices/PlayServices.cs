// Stand-in for Xamarin.GooglePlayServices (Basement, Tasks): the device has Play services; a Gms Task and its AsAsync.
using System.Threading.Tasks;
using Android.Content;

namespace Android.Gms.Common
{
    public class GoogleApiAvailability
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        /// <summary>
        /// Always reports success in this stub, while Play services report the device's actual
        /// state.
        /// </summary>
        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;

        public bool IsUserResolvableError(int errorCode) => errorCode >= ConnectionResult.ServiceMissing && errorCode <= ConnectionResult.ServiceDisabled;

        public string GetErrorString(int errorCode) => errorCode switch
        {
            ConnectionResult.Success => "SUCCESS",
            ConnectionResult.ServiceMissing => "SERVICE_MISSING",
            ConnectionResult.ServiceVersionUpdateRequired => "SERVICE_VERSION_UPDATE_REQUIRED",
            ConnectionResult.ServiceDisabled => "SERVICE_DISABLED",
            _ => "UNKNOWN_ERROR_CODE(" + errorCode + ")"
        };
    }

    public class ConnectionResult
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
        public const int ServiceVersionUpdateRequired = 2;
        public const int ServiceDisabled = 3;
    }
}

namespace Android.Gms.Tasks
{
    public class Task
    {
        public Task(Task<object> result) => Result = result;

        internal Task<object> Result { get; }
    }
}

namespace Android.Gms.Extensions
{
    public static class TasksExtensions
    {
        public static async Task<TResult> AsAsync<TResult>(this Gms.Tasks.Task task) => (TResult)await task.Result;
    }
}
