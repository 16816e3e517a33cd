// Stand-in for XLabs.Platform's Android device info (XLabs.Platform package): the OS version, model and the device's
// id (made once and kept in the device's data folder).
using System;
using System.IO;
using Android.App;
using Android.OS;

namespace XLabs.Platform.Device
{
    public interface IDevice
    {
        string FirmwareVersion { get; }
        string Name { get; }
        string Id { get; }
    }

    public class AndroidDevice : IDevice
    {
        static AndroidDevice _current;

        public static IDevice CurrentDevice => _current ??= new AndroidDevice();

        public string FirmwareVersion => Build.VERSION.Release;
        public string Name => Build.Model;

        public string Id
        {
            get
            {
                string file = Path.Combine(DeviceHost.DataDir, "android-id");
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N").Substring(0, 16));
                return File.ReadAllText(file);
            }
        }
    }
}
