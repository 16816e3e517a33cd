/*
 * Contract for the user's alert list, exposed read-only, with refresh, read-marking and an
 * AlertsChanged event.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ElsaRel.Objects;

namespace ElsaRel.Services
{
    public interface IAlertHistoryService
    {
        event EventHandler AlertsChanged;

        ReadOnlyObservableCollection<Alert> Alerts { get; }

        Task RefreshAlerts();

        Task MarkRead(int alertId);

        Task MarkAllRead();
    }
}
