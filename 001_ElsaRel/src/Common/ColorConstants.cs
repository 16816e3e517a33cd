using Xamarin.Forms;

namespace ElsaRel.Common
{
    /// <summary>
    /// The Primary and Accent colours of App.xaml, for code that sets colours directly.
    /// </summary>
    public static class ColorConstants
    {
        public static readonly Color PrimaryColor = Color.FromHex("#1B5E20");
        public static readonly Color AccentColor = Color.FromHex("#FBC02D");
    }
}
