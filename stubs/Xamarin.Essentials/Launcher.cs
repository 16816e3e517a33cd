// Stand-in for Xamarin.Essentials.Launcher (Xamarin.Essentials package): opening a URI writes it to the device log.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            Console.WriteLine($"[log] Launcher: open {uri}");
            return Task.CompletedTask;
        }
    }
}
