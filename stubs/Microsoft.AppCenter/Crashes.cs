// Stand-in for Microsoft.AppCenter.Crashes (App Center package): a handled error is written to the device log.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            var message = $"{exception.GetType().Name}: {exception.Message}".Replace('\n', ' ').Replace('\r', ' ');
            Console.WriteLine(properties == null ? $"[log] Crashes: {message}" : $"[log] Crashes: {message} {JsonSerializer.Serialize(properties)}");
        }
    }
}
