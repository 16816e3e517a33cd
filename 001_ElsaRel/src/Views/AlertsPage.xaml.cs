/*
 * Code-behind for the alerts page. It resolves its view model once and forwards the page's
 * appearing and disappearing events to it, so the view model knows when the page is shown and
 * hidden.
 */
using Autofac;
using ElsaRel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertsPage : ContentPage
    {
        private readonly AlertsPageViewModel _viewModel;

        public AlertsPage()
        {
            InitializeComponent();
            BindingContext = _viewModel = App.Container.Resolve<AlertsPageViewModel>();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _viewModel.OnDisappearing();
        }
    }
}
