// Stand-in for the smaller parts of Mono.Android: Android.OS, Android.Util (Log writes the device log),
// Android.Runtime, Android.Net, Android.Media, Android.Views/Widget/Webkit, and Java.Util.Locale.
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;

namespace Android.OS
{
    public class Bundle : Dictionary<string, string>
    {
    }

    public static class Build
    {
        /// <summary>
        /// The model is fixed in this stub, whereas Android's Build.MODEL reports the device the
        /// app runs on.
        /// </summary>
        public static string Model => "Pixel 3a";

        public static class VERSION
        {
            /// <summary>
            /// The SDK level and release are fixed at Android 10 here; on Android they come from
            /// the device.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
            public static string Release => "10";
        }
    }

    public enum BuildVersionCodes { O = 26, P = 28, Q = 29 }
}

namespace Android.Util
{
    public static class Log
    {
        public static int Debug(string tag, string format, params object[] args) => Write(tag, string.Format(format, args));
        public static int Error(string tag, string msg) => Write(tag, msg);

        static int Write(string tag, string msg)
        {
            DeviceHost.Log(tag, msg);
            return msg.Length;
        }
    }

    public class DisplayMetrics
    {
        public int WidthPixels => 1080;
        public int HeightPixels => 1920;
        public float Density => 2.625f;
    }
}

namespace Android.Runtime
{
    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        internal static bool Raise(Exception exception)
        {
            var args = new RaiseThrowableEventArgs(exception);
            UnhandledExceptionRaiser?.Invoke(null, args);
            return args.Handled;
        }
    }

    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception exception) => Exception = exception;
        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string _uri;

        Uri(string uri) => _uri = uri;

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => _uri;
    }
}

namespace Android.Media
{
    public enum RingtoneType { Ringtone = 1, Notification = 2, Alarm = 4 }
}

namespace Android.Views
{
    public class View
    {
        public View(Content.Context context) => Context = context;

        public Content.Context Context { get; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool WillNotDraw { get; private set; }

        public virtual void Draw(Graphics.Canvas canvas)
        {
        }

        public void GetDrawingRect(Graphics.Rect outRect)
        {
            outRect.Left = outRect.Top = 0;
            outRect.Right = Width;
            outRect.Bottom = Height;
        }

        public void SetWillNotDraw(bool willNotDraw) => WillNotDraw = willNotDraw;

        public void Invalidate()
        {
            // Drawing happens at once on the calling thread, unlike Android, where Invalidate only
            // schedules a later draw on the UI thread.
            if (!WillNotDraw && Width > 0 && Height > 0) Draw(new Graphics.Canvas(Graphics.Bitmap.CreateBitmap(Width, Height, Graphics.Bitmap.Config.Argb8888)));
        }
    }
}

namespace Android.Widget
{
    public class EditText : Views.View
    {
        public EditText(Content.Context context) : base(context) { }

        public Graphics.Color TextColor { get; private set; }

        public void SetTextColor(Graphics.Color color) => TextColor = color;
    }
}

namespace Android.Webkit
{
    public class WebView : Views.View
    {
        readonly List<string> _history = new List<string>();

        public WebView(Content.Context context) : base(context) { }

        public string Url => _history.Count > 0 ? _history[_history.Count - 1] : null;

        /// <summary>
        /// Only the URL is recorded; nothing is fetched or rendered, unlike Android's WebView.
        /// </summary>
        public void LoadUrl(string url) => _history.Add(url);
        public void Reload() => DeviceHost.Log("WebView", "reload " + Url);
        public bool CanGoBack() => _history.Count > 1;

        public void GoBack()
        {
            if (CanGoBack()) _history.RemoveAt(_history.Count - 1);
        }
    }
}

namespace Java.Util
{
    public class Locale
    {
        readonly string _name;

        Locale(string name) => _name = name;

        public static Locale Default
        {
            get
            {
                string[] parts = CultureInfo.CurrentCulture.Name.Split('-');
                return new Locale(parts[0] == "" ? "en_US" : parts.Length == 1 ? parts[0] : parts[0] + "_" + parts[parts.Length - 1].ToUpperInvariant());
            }
        }

        public override string ToString() => _name;
    }
}
