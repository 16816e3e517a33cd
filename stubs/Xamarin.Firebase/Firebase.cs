// Stand-in for Xamarin.Firebase (Common, Iid, Messaging): the default app, the device's instance id token (made on
// first use and kept in the device's data folder), and the messaging service that gets the pushes and new tokens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace Firebase
{
    public class FirebaseApp
    {
        static readonly List<FirebaseApp> _apps = new List<FirebaseApp>();

        FirebaseApp(string name, FirebaseOptions options)
        {
            Name = name;
            Options = options;
        }

        public string Name { get; }
        public FirebaseOptions Options { get; }

        public static IList<FirebaseApp> GetApps(Context context) => _apps.ToList();

        public static FirebaseApp InitializeApp(Context context, FirebaseOptions options)
        {
            if (_apps.Any(a => a.Name == "[DEFAULT]")) throw new InvalidOperationException("FirebaseApp name [DEFAULT] already exists!");
            _apps.Add(new FirebaseApp("[DEFAULT]", options));
            return _apps.Last();
        }
    }

    public class FirebaseOptions
    {
        public string ApplicationId { get; private set; }
        public string GcmSenderId { get; private set; }

        public class Builder
        {
            readonly FirebaseOptions _options = new FirebaseOptions();

            public Builder SetApplicationId(string applicationId)
            {
                _options.ApplicationId = applicationId;
                return this;
            }

            public Builder SetGcmSenderId(string gcmSenderId)
            {
                _options.GcmSenderId = gcmSenderId;
                return this;
            }

            public FirebaseOptions Build() => _options;
        }
    }
}

namespace Firebase.Iid
{
    public class FirebaseInstanceId
    {
        internal static string TokenFile => Path.Combine(DeviceHost.DataDir, "firebase-token");

        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        /// <summary>
        /// Tokens are made locally: when none is stored, a new one is sent to the messaging service
        /// as a NEW_TOKEN intent, whose handler writes the file read below; the real token comes
        /// from Firebase's servers.
        /// </summary>
        public Android.Gms.Tasks.Task GetInstanceId() => new Android.Gms.Tasks.Task(Task.Run<object>(() =>
        {
            if (!FirebaseApp.GetApps(null).Any()) throw new InvalidOperationException("Default FirebaseApp is not initialized in this process.");
            if (!File.Exists(TokenFile))
            {
                DeviceHost.StartService("com.google.firebase.MESSAGING_EVENT",
                    new Intent("com.google.firebase.messaging.NEW_TOKEN").PutExtra("token", Guid.NewGuid().ToString("N")));
            }
            return new InstanceIdResult(File.ReadAllText(TokenFile));
        }));

        class InstanceIdResult : IInstanceIdResult
        {
            public InstanceIdResult(string token) => Token = token;
            public string Id => Token.Substring(0, 11);
            public string Token { get; }
        }
    }

    public interface IInstanceIdResult
    {
        string Id { get; }
        string Token { get; }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Service
    {
        public override void OnStartCommand(Intent intent)
        {
            if (intent.Action == "com.google.firebase.messaging.NEW_TOKEN")
            {
                // Saved before OnNewToken so later GetInstanceId calls read it.
                File.WriteAllText(Iid.FirebaseInstanceId.TokenFile, intent.GetStringExtra("token"));
                OnNewToken(intent.GetStringExtra("token"));
            }
            else if (intent.Action == "com.google.firebase.MESSAGING_EVENT")
            {
                OnMessageReceived(new RemoteMessage(intent.Extras));
            }
        }

        public virtual void OnNewToken(string token)
        {
        }

        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }
    }

    public class RemoteMessage
    {
        public RemoteMessage(IDictionary<string, string> data) => Data = data;

        public IDictionary<string, string> Data { get; }
    }
}
