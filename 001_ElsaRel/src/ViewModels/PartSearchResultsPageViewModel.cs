/*
 * Shows the mapped search results and routes taps. Choosing a vehicle opens its detail page, and
 * choosing a yard opens its location page; each tap is logged to analytics first.
 */
using ElsaRel.Helpers;
using ElsaRel.Objects;
using ElsaRel.Objects.ZalmeRa;
using ElsaRel.Services;
using ElsaRel.Views;
using Microsoft.AppCenter.Analytics;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace ElsaRel.ViewModels
{
    public class PartSearchResultsPageViewModel : BaseViewModel
    {
        private readonly INavigator _navigator;

        #region Public Properties

        public ObservableRangeCollection<TORRORAVehicle> VehicleSearchResults { get; set; } = new ObservableRangeCollection<TORRORAVehicle>();

        public PartSearchResultsPageViewModel(INavigator navigator) :
            base(navigator)
        {
            _navigator = navigator;
            Analytics.TrackEvent($"Initializing {nameof(PartSearchResultsPageViewModel)}");
        }

        public ICommand YardTappedCommand => new Command<Yard>(YardTapped);

        /// <summary>
        /// Computed on read from VehicleSearchResults, with no change notification raised here.
        /// </summary>
        public bool ShowNoResultsMessage => VehicleSearchResults.Count == 0;

        private TORRORAVehicle _selectedItem;
        public TORRORAVehicle SelectedItem
        {
            get => _selectedItem;
            set
            {
                // Null and unchanged values are ignored, so clearing the selection below does not
                // loop back into another navigation.
                if (value == null || !SetProperty(ref _selectedItem, value))
                    return;

                Analytics.TrackEvent($"{nameof(PartSearchResultsPageViewModel)}.{nameof(SelectedItem)} tapped", new Dictionary<string, string> {                      {
                        "vehicleId",
                        _selectedItem.StockNumber
                    }
                });

                _navigator.PushAsync(new VehicleDetailPage(_selectedItem));
                // Clearing the field and raising the change deselects the list row, letting the
                // same vehicle be tapped again.
                _selectedItem = null;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        #endregion

        /// <summary>
        /// Logs the tapped yard's location code, which needs a non-null yard, then opens its
        /// location page.
        /// </summary>
        private async void YardTapped(Yard yard)
        {
            Analytics.TrackEvent($"{nameof(PartSearchPageViewModel)}.YardTapped tapped", new Dictionary<string, string> { {
                    "yard",
                    yard.LocationCode.ToString()
                }
            });
            
            await _navigator.PushAsync(new LocationDetailPage(yard));
        }
    }
}
