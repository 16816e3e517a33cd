/*
 * Lists the signed-in user's garage vehicles and lets the user add one, delete one or open an
 * inventory search for one. OnAppearing and each successful delete run CheckForRecords, which
 * refreshes the user's vehicles and then announces Previews and the empty-state flag. Opening
 * inventory goes through one cached command whose availability follows IsBusy, so SetBusy must be
 * used to toggle the flag around navigation.
 */
using ElsaRel.Services;
using ElsaRel.Views;
using ElsaRel.Common;
using ElsaRel.Objects;
using Microsoft.AppCenter.Analytics;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace ElsaRel.ViewModels
{
    public class GaragePageViewModel : BaseViewModel
    {
        private readonly IUserService _userService;
        private readonly INavigator _navigator;
        private readonly IVehicleService _vehicleService;
        private readonly IProcessing _processing;
        private readonly IAlerting _alerting;
        private GarageVehicle _selectedVehicle;
        /// <summary>
        /// Cached so that ChangeCanExecute in SetBusy reaches the same instance the view bound to.
        /// </summary>
        private Command<GarageVehicle> _viewInventoryCommand;

        public GaragePageViewModel(IUserService userService, INavigator navigator, IVehicleService vehicleService, IProcessing processing, IAlerting alerting) : base (navigator)
        {
            _userService = userService;
            _navigator = navigator;
            _vehicleService = vehicleService;
            _processing = processing;
            _alerting = alerting;

            Analytics.TrackEvent("Initializing GaragePageViewModel");
        }

        public bool ShowNoResultsMessage { get; set; }

        /// <summary>
        /// Falls back to an empty list when there is no user or no vehicle list, so the Any call in
        /// CheckForRecords never sees null.
        /// </summary>
        public List<GarageVehicle> Previews => _userService.User?.Vehicles ?? new List<GarageVehicle>();

        public ICommand AddVehicleCommand
        {
            get { return new Command(GoToAddVehicle); }
        }

        public ICommand DeleteVehicleCommand
        {
            get { return new Command<GarageVehicle>(DeleteVehicle); }
        }

        public Command ViewInventoryCommand
        {
            get { return _viewInventoryCommand ?? (_viewInventoryCommand = new Command<GarageVehicle>(GoToViewInventory, CanExecute)); }
        }

        public GarageVehicle SelectedVehicle
        {
            get { return _selectedVehicle; }
            set
            {
                if (value == null)
                    return;

                Analytics.TrackEvent("GaragePageViewModel.SelectedVehicle set", new Dictionary<string, string> { { "garageVehicleId", value.Id } });

                SetProperty(ref _selectedVehicle, value);
                // Execute runs the command directly; GoToViewInventory repeats the IsBusy check
                // itself.
                ViewInventoryCommand.Execute(value);
                // Reset without notification so selecting the same vehicle again still runs the
                // command.
                _selectedVehicle = null;
            }
        }
        
        private bool CanExecute(GarageVehicle arg)
        {
            return !IsBusy;
        }

        public async Task OnAppearing()
        {
            await CheckForRecords();
        }

        private async void GoToAddVehicle()
        {
            Analytics.TrackEvent("GaragePageViewModel.GoToAddVehicle tapped");

            await _navigator.PushAsync(new AddVehiclePage());
        }

        private async void GoToViewInventory(GarageVehicle vehicle)
        {
            // Ignores a second tap while a push is still in progress.
            if (IsBusy)
                return;

            SetBusy(true);

            Analytics.TrackEvent("GaragePageViewModel.GoToViewInventory tapped", new Dictionary<string, string> { { "garageVehicleId", vehicle.Id } });

            await _navigator.PushAsync(new InventorySearchPage(vehicle));

            SetBusy(false);
        }
        
        private async Task CheckForRecords()
        {
            ShowNoResultsMessage = false;

            // The refresh result is not checked; Previews shows whatever the user service holds
            // afterwards.
            await _processing.Process(_userService.RefreshUserVehicles());

            OnPropertyChanged("Previews");

            if (!Previews.Any())
            {
                ShowNoResultsMessage = true;
            }

            OnPropertyChanged("ShowNoResultsMessage");
        }

        private async void DeleteVehicle(GarageVehicle vehicle)
        {
            Analytics.TrackEvent("GaragePageViewModel.DeleteVehicle tapped", new Dictionary<string, string> { { "garageVehicleId", vehicle.Id } });

            // The vehicle's Id is a string, while RemoveVehicle takes the converted integer.
            var garageVehicleId = FormattingUtility.ToInt(vehicle.Id);

            var deleteResponse = await _processing.Process(_vehicleService.RemoveVehicle(garageVehicleId));

            if (!deleteResponse.Succeed)
            {
                await _alerting.ShowDefaultWarning(deleteResponse.GetFormattedErrors(" "));
                // On failure the list is left as it is and not reloaded.
                return;
            }

            await CheckForRecords();
        }

        private void SetBusy(bool isBusy)
        {
            IsBusy = isBusy;
            // Makes the view query CanExecute again, which now reads the new IsBusy.
            ViewInventoryCommand.ChangeCanExecute();
        }
    }
}
