// Stand-in for Xamarin.Forms.Platform.Android's Forms.Init and ExportRendererAttribute: Forms runs headless on the
// device's UI thread (platform services, device info, system resources), renderers are registered.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            if (IsInitialized) return;
            IsInitialized = true;
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo();
            // Always Phone; the real Init picks Phone or Tablet from the screen size.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            FormsHost.Init();
        }

        class AndroidPlatformServices : IPlatformServices
        {
            static readonly HttpClient _http = new HttpClient();

            public bool IsInvokeRequired => !DeviceHost.IsUiThread;
            public string RuntimePlatform => Device.Android;
            /// <summary>
            /// Always Light; the Android platform reads the system night mode.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => DeviceHost.Post(action);
            public Ticker CreateTicker() => new LooperTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
            public Color GetNamedColor(string name) => Color.Default;
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => _http.GetStreamAsync(uri, cancellationToken);
            public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStorage();
            public void OpenUriAction(Uri uri) => DeviceHost.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(uri.ToString())));
            public void QuitApplication() => DeviceHost.Post(() => DeviceHost.Activities.ForEach(a => a.Finish()));
            /// <summary>
            /// Returns an empty request without measuring; the real service measures the native
            /// view.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
            {
                NamedSize.Micro => 10, NamedSize.Medium => 17, NamedSize.Large => 22, NamedSize.Body => 16, NamedSize.Header => 96,
                NamedSize.Title => 24, NamedSize.Subtitle => 16, NamedSize.Caption => 12, _ => 14
            };

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                void Tick()
                {
                    if (callback()) DeviceHost.PostDelayed(Tick, (long)interval.TotalMilliseconds);
                }
                DeviceHost.PostDelayed(Tick, (long)interval.TotalMilliseconds);
            }
        }

        class IsolatedStorage : IIsolatedStorageFile
        {
            static string Full(string path) => Path.Combine(DeviceHost.DataDir, "files", path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
                Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        class LooperTicker : Ticker
        {
            bool _enabled;

            protected override void EnableTimer()
            {
                if (_enabled) return;
                _enabled = true;
                DeviceHost.PostDelayed(Tick, 16);
            }

            protected override void DisableTimer() => _enabled = false;

            void Tick()
            {
                if (!_enabled) return;
                SendSignals(16);
                DeviceHost.PostDelayed(Tick, 16);
            }
        }

        class AndroidDeviceInfo : DeviceInfo
        {
            readonly DisplayMetrics _metrics = new DisplayMetrics();

            public override Size PixelScreenSize => new Size(_metrics.WidthPixels, _metrics.HeightPixels);
            public override Size ScaledScreenSize => new Size(_metrics.WidthPixels / _metrics.Density, _metrics.HeightPixels / _metrics.Density);
            public override double ScalingFactor => _metrics.Density;
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            /// <summary>
            /// Empty, so system styles such as Device.Styles.BodyStyle do not resolve; the Android
            /// provider supplies them.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}
