// Stand-in for the Xamarin.Android.Support libraries: AppCompatActivity, NotificationCompat (Builder, BigTextStyle)
// and the Android.Support.V4.Content namespace (imported by MainActivity, no member used).
using Android.App;
using Android.Content;

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Activity
    {
    }
}

namespace Android.Support.V4.App
{
    public static class NotificationCompat
    {
        public class Builder
        {
            readonly Notification _notification;

            public Builder(Context context, string channelId) => _notification = new Notification { ChannelId = channelId };

            public Builder SetDefaults(int defaults) => Set(() => _notification.Defaults = defaults);
            public Builder SetContentTitle(string title) => Set(() => _notification.ContentTitle = title);
            public Builder SetContentText(string text) => Set(() => _notification.ContentText = text);
            public Builder SetContentIntent(PendingIntent intent) => Set(() => _notification.ContentIntent = intent);
            public Builder SetAutoCancel(bool autoCancel) => Set(() => _notification.AutoCancel = autoCancel);
            public Builder SetSmallIcon(int icon) => Set(() => _notification.SmallIcon = icon);
            /// <summary>
            /// Only a BigTextStyle's text is copied; other styles clear BigText, while the real
            /// builder keeps the style.
            /// </summary>
            public Builder SetStyle(Style style) => Set(() => _notification.BigText = (style as BigTextStyle)?.Text);
            /// <summary>
            /// Gives the same object on each call; the real Build creates a new Notification.
            /// </summary>
            public Notification Build() => _notification;

            Builder Set(System.Action set)
            {
                set();
                return this;
            }
        }

        public abstract class Style
        {
        }

        public class BigTextStyle : Style
        {
            public string Text { get; private set; }

            public BigTextStyle BigText(string text)
            {
                Text = text;
                return this;
            }
        }
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
    }
}
