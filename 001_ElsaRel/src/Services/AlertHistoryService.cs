/*
 * Keeps a local list of vehicle-push alerts loaded from the garage API and shows it to callers as
 * a read-only observable view. It also keeps the stored alert badge equal to the number of unread
 * alerts. RefreshAlerts replaces the whole list. MarkRead and MarkAllRead send read marks to the
 * API and then set the local flags. The badge count lives in Settings, so these methods share it
 * with any other code that writes Settings.AlertBadge.
 */
using System;
using ElsaRel.Extensions;
using System.Threading.Tasks;
using ElsaRel.Objects;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ElsaRel.Services
{
    public class AlertHistoryService : IAlertHistoryService
    {
        private const string AlertType = "VehiclePush";
        private readonly IGarageApi _garageApi;
        private readonly ObservableCollection<Alert> _alerts;

        public AlertHistoryService(IGarageApi garageApi)
        {
            _garageApi = garageApi;
            _alerts = new ObservableCollection<Alert>(new List<Alert>());
            // Alerts wraps _alerts, so every change to _alerts shows up in Alerts, but callers
            // cannot change it.
            Alerts = new ReadOnlyObservableCollection<Alert>(_alerts);
        }

        public event EventHandler AlertsChanged;

        /// <summary>
        /// Gets the list of alerts for the current user.
        /// </summary>
        public ReadOnlyObservableCollection<Alert> Alerts { get; }

        /// <summary>
        /// Refreshes the list of alerts.
        /// </summary>
        public async Task RefreshAlerts()
        {
            // Resumes on the caller's (UI) thread, since the list below is bound to views.
            var response = await _garageApi.GetAlerts(AlertType);
            // When the response fails, the old list and badge are kept.
            if (!response.Success)
                return;

            if (_alerts.Count > 0)
                _alerts.Clear();

            _alerts.AddRange(response.ResponseData.Select(a =>
            {
                // Each returned alert has its timestamp changed to local time in place before it
                // is added.
                a.CreateTimestamp = a.CreateTimestamp.ToLocalTime();
                return a;
            }));

            // The badge is counted again from the new list; for example, 5 alerts with 2 unread
            // gives a badge of 2.
            Settings.AlertBadge = _alerts.Count(a => a.IsRead == false);
        }

        public async Task MarkRead(int alertId)
        {
            var ids = new { Ids = new List<int> { alertId } };
            await _garageApi.MarkRead(ids);
            // Single needs exactly one loaded alert with this id, or it throws; the API call has
            // already gone out by then.
            _alerts.Single(a => a.Id == alertId).IsRead = true;
            Settings.AlertBadge = (Settings.AlertBadge > 0)
                ? Settings.AlertBadge - 1
                : 0;
        }

        public async Task MarkAllRead()
        {
            var ids = new { Ids = _alerts.Where(a => a.IsRead == false).Select(a => a.Id) };
            // The request starts before the local flags are set and is awaited only after the
            // loop.
            var task = _garageApi.MarkRead(ids);
            foreach (var al in _alerts.Where(a => a.IsRead == false))
            {
                al.IsRead = true;
            }
            await task;
            Settings.AlertBadge = 0;
            // In this class, only MarkAllRead raises AlertsChanged.
            AlertsChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
