using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace ElsaRel.Common
{
    public static class NavigationHelper
    {
        /// <summary>
        /// Opens the device's maps app at the address.
        /// </summary>
        public static Task NavigateToAddress(string address)
        {
            return Launcher.OpenAsync(new Uri("geo:0,0?q=" + Uri.EscapeDataString(address ?? string.Empty)));
        }
    }
}
