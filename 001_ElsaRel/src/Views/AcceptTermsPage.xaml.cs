/*
 * Shows terms HTML from the view model in a web view, sends web links to the system browser, and
 * sets App.BlockBack only while the page is visible.
 */
using Autofac;
using ElsaRel.ViewModels;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AcceptTermsPage : ContentPage
    {
        private readonly AcceptTermsPageViewModel _viewModel;
        public AcceptTermsPage()
        {
            InitializeComponent();

            BindingContext = _viewModel = App.Container.Resolve<AcceptTermsPageViewModel>();
            Browser.Navigating += async (s, e) =>
            {
                // A "http" prefix also matches "https"; other navigations, such as loading the
                // HTML source itself, stay in the web view.
                if (e.Url.StartsWith("http"))
                {
                    e.Cancel = true;

                    try
                    {
                        await Launcher.OpenAsync(new Uri(e.Url));
                    }
                    catch (Exception ex)
                    { }
                }
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();

            // Reset to false in OnDisappearing.
            App.BlockBack = true;
            // Assigned after the view model's OnAppearing has run, so TermsHtml is read only then.
            Browser.Source = new HtmlWebViewSource()
            {
                Html = _viewModel?.TermsHtml
            };
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            App.BlockBack = false;
        }

    }
}
