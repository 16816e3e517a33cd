/*
 * Shows the user's alert history grouped into date sections and marks alerts read when they are
 * tapped. OnAppearing subscribes to the alert service's change event, refreshes the alerts and
 * rebuilds the grouped list. OnDisappearing removes that subscription, so the two must be called
 * in pairs. Every rebuild clears ListOfAlertsList and refills it from the service's current Alerts
 * through SetSingleAlertsList, which peels off one date window at a time. Tapping an alert can
 * open an inventory search and then marks the alert read.
 */
using ElsaRel.Helpers;
using ElsaRel.Objects;
using ElsaRel.Services;
using ElsaRel.ViewModels;
using ElsaRel.Views;
using Microsoft.AppCenter.Analytics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElsaRel.ViewModels
{
    public class AlertsPageViewModel : BaseViewModel
    {
        private readonly IProcessing _processing;
        private readonly INavigator _navigator;
        private readonly IAlertHistoryService _alertService;
        private readonly IAlerting _alerting;
        
        private ObservableRangeCollection<AlertsList> _listOfAlertsList;

        private Alert _selectedAlert;
        
        public AlertsPageViewModel(IProcessing processing, INavigator navigator, IAlertHistoryService alertService, IAlerting alerting)
            : base(navigator)
        {
            _processing = processing;
            _navigator = navigator;
            _alertService = alertService;
            _alerting = alerting;

            Analytics.TrackEvent("Initializing AlertsPageViewModel");
        }

        public ICommand MarkAllAsReadCommand
        {
            get { return new Command(MarkAllAsRead); }
        }

        /// <summary>
        /// Plain property without change notification; OnAppearing decides its value and raises the
        /// change by hand.
        /// </summary>
        public bool ShowNoResultsMessage { get; set; }
        
        /// <summary>
        /// Created on first read so bindings always get one instance, which each rebuild clears and
        /// refills in place instead of replacing it.
        /// </summary>
        public ObservableRangeCollection<AlertsList> ListOfAlertsList { get { return _listOfAlertsList ?? (_listOfAlertsList = new ObservableRangeCollection<AlertsList>()); } }
        
        public Alert SelectedAlert
        {
            get { return _selectedAlert; }
            set
            {
                if (value == null)
                    return;

                Analytics.TrackEvent("AlertsPageViewModel.SelectedAlert set", new Dictionary<string, string> { { "alertId", value.Id.ToString() } });

                SetProperty(ref _selectedAlert, value);
                OnTapped(_selectedAlert);
                // Clearing the backing field without notifying means a second tap on the same
                // alert still counts as a new value, so every tap is handled.
                _selectedAlert = null;
            }
        }

        public async void OnAppearing()
        {
            // Each appearance adds one handler; without the matching removal in OnDisappearing,
            // repeat visits would rebuild the list several times per change.
            _alertService.AlertsChanged += CompileAlertsList;

            IsBusy = true;
            // Assumed empty until the rebuild below shows at least one group.
            ShowNoResultsMessage = true;

            var refreshAlertsResponse = await _processing.Process(_alertService.RefreshAlerts());

            IsBusy = false;

            // A failed refresh only warns; the list is still rebuilt from whatever alerts the
            // service holds.
            if (!refreshAlertsResponse.Succeed)
            {
                await _alerting.ShowDefaultWarning(refreshAlertsResponse.GetFormattedErrors(" "));
            }

            CompileAlertsList();

            if (ListOfAlertsList.Count > 0)
            {
                ShowNoResultsMessage = false;
            }

            OnPropertyChanged("ShowNoResultsMessage");
        }

        public void OnDisappearing()
        {
            _alertService.AlertsChanged -= CompileAlertsList;
        }

        private async void OnTapped(Alert alert)
        {
            var garageVehicle = alert.NavParameterObject as GarageVehicle;
            if (garageVehicle != null)
            {
                await _navigator.PushAsync(new InventorySearchPage(garageVehicle));
            }

            // The navigation above happens for read and unread alerts alike; only unread ones go
            // on to be marked read.
            if (alert.IsRead == true)
            {
                return;
            }

            await _processing.Process(_alertService.MarkRead(alert.Id));

            CompileAlertsList();
        }

        /// <summary>
        /// Adapter with the AlertsChanged handler signature; its arguments are ignored.
        /// </summary>
        private void CompileAlertsList(object sender, EventArgs args)
        {
            CompileAlertsList();
        }

        private void CompileAlertsList()
        {
            _listOfAlertsList.Clear();
            var remainingAlerts = new List<Alert>();

            remainingAlerts.AddRange(_alertService.Alerts);

            // Order matters: each call returns only the alerts not yet grouped, so later windows,
            // which also cover the earlier days, pick up only older alerts. With dateLength 2 the
            // window is yesterday and today, but today's alerts were already taken by the first
            // call.
            remainingAlerts = SetSingleAlertsList(remainingAlerts, "Today", 1);
            remainingAlerts = SetSingleAlertsList(remainingAlerts, "Yesterday", 2);
            remainingAlerts = SetSingleAlertsList(remainingAlerts, "Past Week", 7);
            // Alerts dated 30 or more days ago, or after today, fall in no window and are not
            // shown.
            SetSingleAlertsList(remainingAlerts, "Older", 30);

            OnPropertyChanged("ListOfAlertsList");
        }

        /// <summary>
        /// Keeps alerts whose date is after today minus dateLength days and no later than today,
        /// adds them as one headed group only when there are any, and returns the rest. For
        /// dateLength 7 on a Friday the window runs from the previous Saturday through Friday.
        /// </summary>
        private List<Alert> SetSingleAlertsList(List<Alert> remainingAlerts, string header, int dateLength)
        {
            var singleList = new AlertsList
            {
                Header = header
            };

            singleList.AddRange(remainingAlerts.Where(a =>
                {
                    var endDate = DateTime.Now.Date;
                    var startDate = endDate.AddDays(dateLength*-1).Date;

                    return a.CreateTimestamp.Date <= endDate && a.CreateTimestamp.Date > startDate;
                }
            ));

            if (singleList.Count > 0)
            {
                _listOfAlertsList.Add(singleList);
            }
            
            return remainingAlerts.Except(singleList).ToList();
        }
        
        private async void MarkAllAsRead()
        {
            Analytics.TrackEvent("AlertsPageViewModel.MarkAllAsRead clicked");

            // Only a failure is handled here; this method does not rebuild the list itself.
            var markReadResponse = await _processing.Process(_alertService.MarkAllRead());

            if (!markReadResponse.Succeed)
            {
                await _alerting.ShowDefaultWarning(markReadResponse.GetFormattedErrors(" "));
            }
        }
    }
}
