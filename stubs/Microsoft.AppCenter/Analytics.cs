// Stand-in for Microsoft.AppCenter.Analytics (App Center package): an event is written to the device log.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            Console.WriteLine(properties == null ? $"[log] Analytics: {name}" : $"[log] Analytics: {name} {JsonSerializer.Serialize(properties)}");
        }
    }
}
