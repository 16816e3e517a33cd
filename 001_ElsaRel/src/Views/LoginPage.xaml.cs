/*
 * Shows a login page whose terms HTML sits in an embedded web view, with the view model resolved
 * from the app container. Links starting with "http" open in the system browser. App.BlockBack is
 * set while the page is visible.
 */
using System;
using ElsaRel.ViewModels;
using Autofac;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ElsaRel.MarkupExtensions;
using Xamarin.Essentials;

namespace ElsaRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        private readonly LoginPageViewModel _viewModel;

        public LoginPage()
        {
            InitializeComponent();

			BindingContext = _viewModel = App.Container.Resolve<LoginPageViewModel>();

			Browser.Navigating += async (s, e) =>
			{
				if (e.Url.StartsWith("http"))
				{
					// Cancelling keeps the web view on the terms HTML.
					e.Cancel = true;

					try
					{
						await Launcher.OpenAsync(new Uri(e.Url));
					}
					catch (Exception)
					{
					}
				}
			};
        }

		protected override void OnAppearing()
		{
			base.OnAppearing();
			App.BlockBack = true;
			_viewModel.OnAppearing();

			// Runs after the view model's OnAppearing, so it uses the TermsHtml set by then.
			Browser.Source = new HtmlWebViewSource { Html = _viewModel.TermsHtml };
		}

		protected override void OnDisappearing()
		{
			App.BlockBack = false;
			base.OnDisappearing();
		}
    }
}
