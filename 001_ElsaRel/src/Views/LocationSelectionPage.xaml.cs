using Autofac;
using ElsaRel.Resources;
using ElsaRel.ViewModels;
using ElsaRel.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using TK.CustomMap;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocationSelectionPage : ContentPage
    {
        public ICommand AddressLookupCommand;

        private readonly INavigation _navigator;
        private readonly IAlerting _alerting;

        private LocationsPageViewModel _viewModel { get; set; }

        private string _address;
        public string Address
        {
            get => _address;
            set
            {
                _address = value;
                OnPropertyChanged("HasAddress");
            }
        }

        public LocationSelectionPage(LocationsPageViewModel model, INavigation navigator, IAlerting alerting)
        {
            _navigator = navigator;
            _alerting = alerting;
            InitializeComponent();
            if(model == null)
            {
                BindingContext = _viewModel = App.Container.Resolve<LocationsPageViewModel>();
            }
            else
            {
                BindingContext = _viewModel = model;
            }

        }

        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var listView = (ListView)sender;
            if ((string)listView.SelectedItem == "Current Location")
            {
                await FindMyPosition();
            }
        }

        private async void Back_Tapped(object sender, EventArgs e)
        {
            await _navigator.PopAsync();
        }

        /// <summary>
        /// Determines the position of the device owner via its GPS and centres the map on it. Shows an error message
        /// when location services are not enabled or permission has not been granted.
        /// </summary>
        /// <returns>A task that completes when the lookup has finished.</returns>
        private async Task FindMyPosition()
        {
            try
            {
                var request = new GeolocationRequest(GeolocationAccuracy.Default, TimeSpan.FromSeconds(10));
                var location = await Geolocation.GetLocationAsync(request);

                _viewModel.MapPosition = new Position(location.Latitude, location.Longitude);
                _viewModel.Address = Address;
                _viewModel.ShowTwoYardsByPosition();

                await _navigator.PopAsync();

            }
            catch (FeatureNotEnabledException fneEx) // FeatureNotEnabledException is thrown when the feature is not enabled on the device.
            {
                await _alerting.Show(string.Empty, Lang.LocationServicesError, Lang.OK);
            }
            catch (PermissionException pEx) // PermissionException is thrown when the user has denied the necessary permissions for the feature.
            {
                await _alerting.Show(string.Empty, Lang.LocationServicesError, Lang.OK);
            }
            catch (Exception ex)
            {
                // Unable to get location
                await _alerting.Show(string.Empty, Lang.LocationServicesError, Lang.OK);
            }
        }
    }
}
