// Stand-in for Mono.Android's Android.App: activities and services run by DeviceHost, their manifest
// attributes, AlertDialog, and the notification classes.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    public class Activity : ContextWrapper
    {
        bool _started;

        public virtual Intent Intent { get; set; }
        public bool IsDestroyed { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnPostResume() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        public virtual void OnBackPressed() => Finish();
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

        public void Finish() => DeviceHost.Finish(this);

        public void RunOnUiThread(Action action)
        {
            if (DeviceHost.IsUiThread) action();
            else DeviceHost.Post(action);
        }

        internal void Create()
        {
            // savedInstanceState is always null here, whereas Android passes the saved Bundle when
            // it recreates an activity.
            OnCreate(null);
            Show();
        }

        internal void NewIntent(Intent intent)
        {
            OnNewIntent(intent);
            Show();
        }

        internal void Show()
        {
            if (!_started)
            {
                _started = true;
                OnStart();
            }
            OnPostResume();
        }

        internal void Hide()
        {
            if (_started)
            {
                _started = false;
                OnStop();
            }
        }

        internal void Destroy()
        {
            Hide();
            IsDestroyed = true;
            OnDestroy();
        }
    }

    public abstract class Service : ContextWrapper
    {
        public virtual void OnCreate() { }
        public virtual void OnStartCommand(Intent intent) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) => Actions = actions;
        public string[] Actions { get; }
    }

    public class AlertDialog
    {
        public class Builder
        {
            public Builder(Context context) { }
            public AlertDialog Create() => new AlertDialog();
        }

        public string Title { get; private set; }
        public string Message { get; private set; }
        public List<(string Text, EventHandler<DialogClickEventArgs> Handler)> Buttons { get; } = new List<(string, EventHandler<DialogClickEventArgs>)>();
        public event EventHandler CancelEvent;

        public void SetTitle(string title) => Title = title;
        public void SetMessage(string message) => Message = message;
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => Buttons.Add((text, handler));
        public void Show() => DeviceHost.Dialogs.Add(this);
        public void Dismiss() => DeviceHost.Dialogs.Remove(this);

        internal void Click(string text)
        {
            int i = Buttons.FindIndex(b => string.Equals(b.Text, text, StringComparison.OrdinalIgnoreCase));
            if (i < 0) throw new InvalidOperationException($"no button \"{text}\"");
            Dismiss();
            // Which is the button's index in SetButton order, not one of Android's negative
            // BUTTON_POSITIVE, BUTTON_NEGATIVE or BUTTON_NEUTRAL constants.
            Buttons[i].Handler?.Invoke(this, new DialogClickEventArgs(i));
        }

        internal void Cancel()
        {
            Dismiss();
            CancelEvent?.Invoke(this, EventArgs.Empty);
        }
    }

    public class NotificationManager
    {
        public void CreateNotificationChannel(NotificationChannel channel)
        {
            // A channel whose id already exists is replaced whole here, whereas Android keeps that
            // channel's importance and other settings and updates only its name and description.
            lock (DeviceHost.Notifications) DeviceHost.Channels[channel.Id] = channel;
        }

        public void Notify(int id, Notification notification) => DeviceHost.Notify(id, notification);
    }

    public class NotificationChannel
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public NotificationVisibility LockscreenVisibility { get; set; }
        public bool Vibration { get; private set; }
        public bool Lights { get; private set; }
        public void EnableVibration(bool enable) => Vibration = enable;
        public void EnableLights(bool enable) => Lights = enable;
    }

    public class Notification
    {
        public string ChannelId { get; set; }
        public string ContentTitle { get; set; }
        public string ContentText { get; set; }
        public string BigText { get; set; }
        public PendingIntent ContentIntent { get; set; }
        public bool AutoCancel { get; set; }
        public int SmallIcon { get; set; }
        public int Defaults { get; set; }
    }

    public class PendingIntent
    {
        readonly Intent _intent;

        PendingIntent(Intent intent) => _intent = intent;

        /// <summary>
        /// requestCode and flags are ignored, and each call wraps its own intent. Unlike on
        /// Android, two calls with the same request code and intent never share one PendingIntent
        /// or update its extras.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);

        public void Send() => DeviceHost.StartActivity(_intent);
    }

    public enum NotificationImportance { Low = 2, Default = 3, High = 4 }

    public enum NotificationVisibility { Private = 0, Public = 1 }

    [Flags]
    public enum NotificationDefaults { Sound = 1, Vibrate = 2, Lights = 4, All = -1 }

    [Flags]
    public enum PendingIntentFlags { UpdateCurrent = 0x8000000, CancelCurrent = 0x10000000 }
}
