// Stand-in for Xamarin.Essentials.Preferences (Xamarin.Essentials package): key/value strings kept in
// <device data dir>/preferences.json, written on every change and read at first use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static readonly object _lock = new object();
        private static Dictionary<string, string> _values;

        private static string FilePath => Path.Combine(Environment.GetEnvironmentVariable("DEVICE_DATA_DIR") is string dir && dir.Length > 0
            ? dir
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".elsarel-device"), "preferences.json");

        public static string Get(string key, string defaultValue)
        {
            lock (_lock)
            {
                return Values.TryGetValue(key, out var value) ? value : defaultValue;
            }
        }

        public static void Set(string key, string value)
        {
            // A null value is stored as null; Xamarin.Essentials removes the key instead.
            Change(values => values[key] = value);
        }

        public static void Remove(string key)
        {
            Change(values => values.Remove(key));
        }

        public static void Clear()
        {
            Change(values => values.Clear());
        }

        public static bool ContainsKey(string key)
        {
            lock (_lock)
            {
                return Values.ContainsKey(key);
            }
        }

        /// <summary>
        /// Kept in a JSON file read once per process; Xamarin.Essentials on Android uses
        /// SharedPreferences.
        /// </summary>
        private static Dictionary<string, string> Values => _values ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        private static void Change(Action<Dictionary<string, string>> change)
        {
            lock (_lock)
            {
                change(Values);
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
            }
        }
    }
}
