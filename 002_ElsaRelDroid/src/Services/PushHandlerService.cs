/*
 * Firebase messaging service that stores each refreshed push token in Settings and turns incoming
 * data messages into high-priority notifications. Tapping a notification opens MainActivity if a
 * live one is recorded, and SplashActivity otherwise. Either way, the message fields travel as
 * intent extras so the app can act on them.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Firebase.Messaging;
using ElsaRel.Services;
using System;
using Android.Support.V4.App;
using Plugin.CurrentActivity;

namespace ElsaRel.Droid.Services
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class PushHandlerService : FirebaseMessagingService
    {
        public const string URGENT_CHANNEL = "com.xamarin.myapp.urgent";
        public const string UrgentChannelName = "General Alerts";

        public override void OnNewToken(string newToken)
        {
            base.OnNewToken(newToken);
            // Only the latest token is kept, and each refresh overwrites the previous value.
            Settings.NewPushChannel = newToken;
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            var data = message?.Data;

            // A message with an empty data map produces no notification.
            if (data?.Count == 0)
            {
                return;
            }

            CreateNotification(data);
        }

        void CreateNotification(IDictionary<string, string> data)
        {
            // When no live MainActivity is recorded, the tap goes through SplashActivity, which
            // forwards these extras to a new MainActivity.
            var intent = MainActivity.Instance == null || MainActivity.Instance.IsDestroyed ? new Intent(this, typeof(SplashActivity)) : new Intent(this, typeof(MainActivity));

            // Missing keys become empty strings, so all five extras are always present on the
            // intent.
            intent.PutExtra("navigate", data.ContainsKey("navigate") ? data["navigate"] : string.Empty);
            intent.PutExtra("message", data.ContainsKey("message") ? data["message"] : string.Empty);
            intent.PutExtra("title", data.ContainsKey("title") ? data["title"] : string.Empty);
            intent.PutExtra("payload", data.ContainsKey("payload") ? data["payload"] : string.Empty);
            intent.PutExtra("badge", data.ContainsKey("badge") ? data["badge"] : string.Empty);

            // One random number serves as both the pending intent request code and the
            // notification ID, so each message gets its own notification and tap target.
            var uniqueNo = new Random().Next();

            var alertMessage = intent.GetStringExtra("message") ?? string.Empty;

            var notificationManager = GetSystemService(NotificationService) as NotificationManager;

            // Channels exist only from Android 8.0 (API 26), and re-creating a channel with the
            // same ID does not duplicate it, so this runs for every message.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var channelNav = new NotificationChannel(URGENT_CHANNEL, UrgentChannelName, NotificationImportance.High)
                {
                    LockscreenVisibility = NotificationVisibility.Public
                };

                channelNav.EnableVibration(true);
                channelNav.EnableLights(true);

                notificationManager?.CreateNotificationChannel(channelNav);
            }

            // The builder names the same channel, which older Android versions ignore, and
            // BigTextStyle lets a long message expand past one line.
            NotificationCompat.Builder builder = new NotificationCompat.Builder(this, URGENT_CHANNEL)
                .SetDefaults((int)NotificationDefaults.All)
                .SetContentTitle(intent.GetStringExtra("title") ?? string.Empty)
                .SetContentText(alertMessage)
                .SetContentIntent(PendingIntent.GetActivity(this, uniqueNo, intent, PendingIntentFlags.CancelCurrent | PendingIntentFlags.UpdateCurrent))
                .SetAutoCancel(true)
                .SetSmallIcon(2131165573)
                .SetStyle(new NotificationCompat.BigTextStyle().BigText(alertMessage));

            notificationManager?.Notify(uniqueNo, builder.Build());
        }
    }
}
