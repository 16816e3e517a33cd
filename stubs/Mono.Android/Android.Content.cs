// Stand-in for Mono.Android's Android.Content, Android.Content.PM and Android.Content.Res: Context, Intent with
// extras, and the package facts read from the app's AndroidManifest.xml.
using System;
using System.IO;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.Content
{
    public abstract class Context
    {
        public const string NotificationService = "notification";

        public virtual string PackageName => PackageManager.Manifest.Root.Attribute("package")?.Value;
        public virtual PackageManager PackageManager { get; } = new PackageManager();
        public virtual Resources Resources { get; } = new Resources();

        /// <summary>
        /// Returns a new NotificationManager on each call and null for every other service name,
        /// whereas Android provides many system services.
        /// </summary>
        public virtual object GetSystemService(string name) => name == NotificationService ? new NotificationManager() : null;

        public virtual void StartActivity(Intent intent) => DeviceHost.StartActivity(intent);
    }

    public class ContextWrapper : Context
    {
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";

        public Intent(Context packageContext, Type type) => Component = type;

        public Intent(string action, Net.Uri uri = null)
        {
            Action = action;
            Data = uri;
        }

        public Type Component { get; }
        public string Action { get; set; }
        public Net.Uri Data { get; set; }
        /// <summary>
        /// Never null and the live store, whereas Android's Intent.Extras is null when there are no
        /// extras and is otherwise a copy.
        /// </summary>
        public Bundle Extras { get; } = new Bundle();

        public Intent PutExtra(string name, string value)
        {
            Extras[name] = value;
            return this;
        }

        public Intent PutExtras(Intent src)
        {
            foreach (var extra in src?.Extras ?? new Bundle()) Extras[extra.Key] = extra.Value;
            return this;
        }

        public string GetStringExtra(string name) => Extras.TryGetValue(name, out string value) ? value : null;

        public bool HasExtra(string name) => Extras.ContainsKey(name);

        public void RemoveExtra(string name) => Extras.Remove(name);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) => Which = which;
        public int Which { get; }
    }
}

namespace Android.Content.PM
{
    public class PackageManager
    {
        static XDocument _manifest;

        internal static XDocument Manifest => _manifest ??= XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));

        /// <summary>
        /// Neither argument is checked, so an unknown package name gets an answer instead of
        /// Android's NameNotFoundException.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags) => new PackageInfo
        {
            PackageName = packageName,
            VersionName = Manifest.Root.Attribute(XName.Get("versionName", "http://schemas.android.com/apk/res/android"))?.Value
        };
    }

    public class PackageInfo
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
    }

    public enum Permission { Denied = -1, Granted = 0 }

    [Flags]
    public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
}

namespace Android.Content.Res
{
    public class Resources
    {
        public Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics();
    }
}
