/*
 * Backs a page that lists yard inventory vehicles matching a saved Vehicle, and lets the user
 * change that vehicle's push and email alert flags, delete it, open a matched vehicle or open a
 * yard. Init first refreshes the yard list through the yard service and then loads search results,
 * so each returned vehicle can be paired with a known Yard by its location code. Vehicle must be
 * assigned before Init or any alert binding, because the search text and both alert properties
 * read from it. Every service call goes through the processing wrapper, and its Succeed flag
 * decides between a warning and the next step.
 */
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.AppCenter.Analytics;
using ElsaRel.Common;
using ElsaRel.Helpers;
using ElsaRel.Objects;
using ElsaRel.Objects.ZalmeRa;
using ElsaRel.Objects.Transfers.Responses;
using ElsaRel.Resources;
using ElsaRel.Services;
using ElsaRel.Views;
using Xamarin.Forms;

namespace ElsaRel.ViewModels
{
    public class InventorySearchPageViewModel : BaseViewModel
    {
        private readonly IUserService _userService;
        private readonly IProcessing _processing;
        private readonly IYardService _yardService;
        private readonly INavigator _navigator;
        private readonly IAlerting _alerting;
        private readonly IVehicleService _vehicleService;
        private readonly IMapper _mapper;

        /// <summary>
        /// Re-entry guard for LaunchInventoryItem, separate from the IsBusy property that marks the
        /// page's loading state.
        /// </summary>
        private bool _isBusy = false;
        private TORRORAVehicle _selectedItem;

        public ObservableRangeCollection<TORRORAVehicle> VehicleSearchResults { get; } = new ObservableRangeCollection<TORRORAVehicle>();

        public InventorySearchPageViewModel(IUserService userService, IProcessing processing,
            IYardService yardService, INavigator navigator, IAlerting alerting,
            IVehicleService vehicleService, IMapper mapper) : base(navigator)
        {
            _userService = userService;
            _processing = processing;
            _yardService = yardService;
            _navigator = navigator;
            _alerting = alerting;
            _vehicleService = vehicleService;
            _mapper = mapper;
            // The page starts busy, and Init clears the state once loading finishes.
            IsBusy = true;
            Analytics.TrackEvent("Initializing InventorySearchPageViewModel");
        }

        /// <summary>
        /// Each read builds a new Command, and the tapped Yard arrives as the command parameter.
        /// </summary>
        public ICommand YardTappedCommand => new Command<Yard>(YardTapped);
        public ICommand DeleteCommand => new Command(DeleteVehicle);
        public GarageVehicle Vehicle { get; set; }
        public bool MobileAlert
        {
            get { return Vehicle.PushNotification; }
            set
            {
                // Equal values return early, so rebinding the same state sends no analytics event
                // and no service call.
                if (value == Vehicle.PushNotification)
                    return;

                Analytics.TrackEvent("InventorySearchPageViewModel.MobileAlert set", new Dictionary<string, string>
                {
                    {"value", FormattingUtility.ToYesNo(value) }
                });

                Vehicle.PushNotification = value;
                // Fire-and-forget: the setter returns before the service answers, and a failed
                // update only shows a generic warning.
                ToggleMobileAlert();
            }
        }

        public bool EmailAlert
        {
            get { return Vehicle.EmailNotification; }
            set
            {
                if (value == Vehicle.EmailNotification)
                    return;

                Analytics.TrackEvent("InventorySearchPageViewModel.EmailAlert set", new Dictionary<string, string>
                {
                    {"value", FormattingUtility.ToYesNo(value) }
                });

                Vehicle.EmailNotification = value;
                ToggleEmailAlert();
            }
        }

        /// <summary>
        /// This is computed from the collection, so LoadSearchResults raises its change notice by
        /// hand after filling the list.
        /// </summary>
        public bool ShowNoResultsMessage => VehicleSearchResults.Count == 0;

        public TORRORAVehicle SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Null, which the reset below assigns, and an unchanged item are both ignored, so
                // clearing the selection launches nothing.
                if (value == null || !SetProperty(ref _selectedItem, value))
                    return;

                LaunchInventoryItem(value);
                // Clearing the selection lets the same row be tapped again. LaunchInventoryItem
                // reads _selectedItem before its first await, so the detail page still gets the
                // tapped vehicle.
                _selectedItem = null;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        public async void Init()
        {
            IsBusy = true;

            var updateYardsResponse = await _processing.Process(_yardService.RefreshYards());

            // A failed yard refresh is reported but does not stop the search, and vehicles whose
            // yard is not found then get an empty Yard.
            if (!updateYardsResponse.Succeed)
            {
                IsBusy = false;
                await _alerting.ShowDefaultWarning(updateYardsResponse.GetFormattedErrors());
            }

            await _processing.Process(LoadSearchResults());
            IsBusy = false;
        }

        public async Task LoadSearchResults()
        {
            // Results load only once: a non-empty list is kept as is and no new query is sent.
            if (VehicleSearchResults.Count > 0)
                return;

            // Alert locations are joined with commas, so 12 and 34 give "12,34". With none, only
            // the home yard code is sent.
            var yardCodes = _userService.User.AlertLocations.Any()
                ? string.Join(",", _userService.User.AlertLocations)
                : _userService.User.HomeYardLocationCode.ToString();
            // Spaces are stripped from the year range only, so "2010 - 2015", "Ford", "F150" gives
            // "2010-2015 Ford F150".
            var yearMakeModel =
                $"{Vehicle.YearRange.Replace(" ", string.Empty)} {Vehicle.Make} {Vehicle.Model}";
            var response = await _processing.Process<ObrenexApiResponse<TORRORAResponse>>(
                _userService.GetYardInventory(yardCodes, yearMakeModel, 100));

            if (!response.Succeed)
            {
                IsBusy = false;
                await _alerting.ShowDefaultWarning(response.GetFormattedErrors());
                return;
            }

            foreach (var item in response.Data.ResponseData.Vehicles)
            {
                var yard =
                    _yardService.Yards.FirstOrDefault(y =>
                        y.LocationCode.ToString() == item.YardCode);
                // LocationCode is compared as text with YardCode, and an unmatched vehicle gets a
                // new empty Yard so item.Yard is not left null.
                item.Yard = yard ?? new Yard();
            }

            VehicleSearchResults.ReplaceRange(response.Data.ResponseData.Vehicles);
            OnPropertyChanged(nameof(VehicleSearchResults));
            OnPropertyChanged(nameof(ShowNoResultsMessage));
        }

        private async void LaunchInventoryItem(TORRORAVehicle vehicle)
        {
            // Drops taps while a detail page push is still being awaited, so only one page is
            // opened per tap burst.
            if (_isBusy) return;

            _isBusy = true;

            Analytics.TrackEvent("InventorySearchPageViewModel.SelectedItem set", new Dictionary<string, string>
            {
                {"value", vehicle.StockNumber }
            });

            await _navigator.PushAsync(new VehicleDetailPage(_selectedItem));

            _isBusy = false;
        }

        /// <summary>
        /// Sends the current PushNotification value with the Push type. ToggleEmailAlert mirrors
        /// this with the Email type through the same UpdateMobileAlert call.
        /// </summary>
        private async void ToggleMobileAlert()
        {
            var toggleMobileAlertResponse =
                await _processing.Process<bool>(_vehicleService.UpdateMobileAlert(FormattingUtility.ToInt(Vehicle.Id),
                    Vehicle.PushNotification, Constants.NotificationType.Push));

            if (!toggleMobileAlertResponse.Succeed)
            {
                await _alerting.ShowDefaultWarning(Lang.GenericErrorMessage);
            }
        }

        private async void ToggleEmailAlert()
        {
            var toggleEmailAlertResponse =
                await _processing.Process<bool>(_vehicleService.UpdateMobileAlert(FormattingUtility.ToInt(Vehicle.Id),
                    Vehicle.EmailNotification, Constants.NotificationType.Email));

            if (!toggleEmailAlertResponse.Succeed)
            {
                await _alerting.ShowDefaultWarning(Lang.GenericErrorMessage);
            }
        }

        private async void DeleteVehicle()
        {
            Analytics.TrackEvent("InventorySearchPageViewModel.DeleteVehicle tapped");
            var response = await _processing.Process<bool>(_vehicleService.RemoveVehicle(FormattingUtility.ToInt(Vehicle.Id)));

            // A canceled operation ends quietly, with no warning and no navigation.
            if (response.Canceled)
                return;

            if (!response.Succeed)
            {
                await _alerting.ShowDefaultWarning(response.GetFormattedErrors());
                return;
            }

            // Leaves this page once the service reports that the vehicle was removed.
            await _navigator.PopAsync();
        }

        /// <summary>
        /// Logs the yard's location code and opens that yard's detail page.
        /// </summary>
        private async void YardTapped(Yard yard)
        {
            Analytics.TrackEvent("InventorySearchPageViewModel.YardTapped tapped", new Dictionary<string, string>
            {
                {"locationCode", yard.LocationCode.ToString() }
            });
            await _navigator.PushAsync(new LocationDetailPage(yard));
        }
    }
}
