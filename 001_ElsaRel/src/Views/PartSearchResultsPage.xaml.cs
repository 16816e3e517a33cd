/*
 * Shows the given vehicles, sorted by in-yard date with the latest first, by placing them in a
 * view model taken from the app's container and binding the page to it.
 */
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Autofac;

using ElsaRel.Helpers;
using ElsaRel.Objects.ZalmeRa;
using ElsaRel.ViewModels;

namespace ElsaRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PartSearchResultsPage : ContentPage
    {
        private readonly PartSearchResultsPageViewModel _viewModel;
        
        public PartSearchResultsPage(IEnumerable<TORRORAVehicle> vehicles)
        {
            InitializeComponent();

            _viewModel = App.Container.Resolve<PartSearchResultsPageViewModel>();

            // Vehicles with the latest InYardDate come first.
            _viewModel.VehicleSearchResults = new ObservableRangeCollection<TORRORAVehicle>(vehicles.OrderByDescending(v => v.InYardDate));

            BindingContext = _viewModel;
        }
    }
}
