/*
 * Page for searching inventory for one garage vehicle: it resolves its view model from the app's
 * Autofac container, gives it the vehicle, binds to it, and initializes it whenever the page
 * appears.
 */
using Autofac;
using ElsaRel.ViewModels;
using ElsaRel.Objects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventorySearchPage : ContentPage
    {
        private readonly InventorySearchPageViewModel _viewModel;

        public InventorySearchPage(GarageVehicle vehicle)
        {
            InitializeComponent();

            _viewModel = App.Container.Resolve<InventorySearchPageViewModel>();

            _viewModel.Vehicle = vehicle;

            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            // Runs on every appearance, not just the first, so the view model is initialized again
            // each time the user returns to this page.
            _viewModel.Init();
        }
    }
}
