using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ContentPage
    {
        public ProfilePage()
        {
            InitializeComponent();

            Browser.Navigating += async (s, e) =>
            {
                if (!e.Url.StartsWith("http")) return;
                e.Cancel = true;
                try
                {
                    await Launcher.OpenAsync(new Uri(e.Url));
                }
                catch (Exception)
                {
                    // ignored
                }
            };
        }
    }
}
