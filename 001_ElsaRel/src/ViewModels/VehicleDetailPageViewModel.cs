/*
 * Shows one vehicle and, when its yard is tapped, logs the yard code and pushes that yard's
 * location page. The caller must set Vehicle before YardTappedCommand runs.
 */
using System.Windows.Input;
using ElsaRel.Objects.ZalmeRa;
using ElsaRel.Services;
using ElsaRel.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Analytics = Microsoft.AppCenter.Analytics.Analytics;

namespace ElsaRel.ViewModels
{
    public class VehicleDetailPageViewModel : BaseViewModel
    {
        private readonly INavigator _navigator;

        public VehicleDetailPageViewModel(INavigator navigator) : base(navigator)
        {
            _navigator = navigator;
            Analytics.TrackEvent("Initializing VehicleDetailPageViewModel", null);
        }

        /// <summary>
        /// A new Command is created each time this property is read.
        /// </summary>
        public ICommand YardTappedCommand => new Command(YardTapped);
        public TORRORAVehicle Vehicle { get; set; }

        private async void YardTapped()
        {
            Analytics.TrackEvent("VehicleDetailPageViewModel.YardTapped tapped", new System.Collections.Generic.Dictionary<string, string> { { "yard", Vehicle.YardCode } });
            await _navigator.PushAsync(new LocationDetailPage(Vehicle.Yard));
        }
    }
}
