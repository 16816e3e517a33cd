/*
 * Shows terms HTML in an embedded web view, bound either to a profile view model resolved from the
 * app container or to a passed-in registration view model. Navigation to URLs starting with "http"
 * is cancelled and opened in the system browser instead.
 */
using ElsaRel.ViewModels;
using System;
using Autofac;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace ElsaRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ContentPage
    {

        readonly ProfilePageViewModel _profileViewModel;
        readonly RegistrationPageViewModel _registrationViewModel;

        public ProfilePage() : this (newAccountViewModel: null)
        { }

        public ProfilePage(RegistrationPageViewModel newAccountViewModel)
        {
            InitializeComponent();

            // Only one of the two fields is ever set; the other stays null, which OnAppearing
            // handles with null-conditional access.
            if (newAccountViewModel is null)
            BindingContext = _profileViewModel = App.Container.Resolve<ProfilePageViewModel>();
            else
            BindingContext = _registrationViewModel = newAccountViewModel;

            Browser.Navigating += async (s, e) =>
            {
                if (e.Url.StartsWith("http"))
                {
                    // Cancelling keeps the web view on the terms HTML, and launcher failures are
                    // swallowed.
                    e.Cancel = true;
                    try
                    {
                        await Launcher.OpenAsync(new Uri(e.Url));
                    }
                    catch (Exception)
                    { } // Fail gracefully
                }
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _profileViewModel?.OnAppearing();
            var htmlSource = new HtmlWebViewSource();
            // Registration pages have no profile view model, so this falls back to the
            // registration terms.
            htmlSource.Html = _profileViewModel?.TermsHtml ?? _registrationViewModel?.TermsHtml;
            Browser.Source = htmlSource;
        }
    }
}
