/*
 * Tests alert history through AlertsPageViewModel and AlertHistoryService over a fake garage API,
 * whose GetAlerts answer each test sets. Show installs the alerts and runs the page's appearing
 * step. The checks read the grouped list, the shared Settings.AlertBadge count and the fake's
 * recorded calls. A custom context checks that a refresh updates the bound list on the context it
 * started from.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ElsaRel.Objects;
using ElsaRel.Objects.Transfers.Responses;
using ElsaRel.Services;
using ElsaRel.ViewModels;
using Xunit;

namespace ElsaRel.Tests.Rules
{
    public class AlertTests
    {
        private readonly Fake<IGarageApi> _api = Fake<IGarageApi>.Create();
        private readonly AlertHistoryService _service;
        private readonly AlertsPageViewModel _viewModel;

        public AlertTests()
        {
            _service = new AlertHistoryService(_api.Object);
            _viewModel = new AlertsPageViewModel(RulesSetup.Processing(), null, _service, null);
        }

        [Fact]
        public void Alerts_AreGroupedByDayInTodayYesterdayPastWeekOlder()
        {
            // Ages 0, 2, 6, 7 and 29 days: 0 is Today, 2 and 6 fall in Past Week, and 7 and 29 are
            // Older; Yesterday, having no alert, gets no group.
            Show(At(1, 0), At(2, 2), At(3, 6), At(4, 7), At(5, 29));

            Assert.Equal(new[] { "Today: 1", "Past Week: 2,3", "Older: 4,5" },
                _viewModel.ListOfAlertsList.Select(l => $"{l.Header}: {string.Join(",", l.Select(a => a.Id))}"));

            Show(At(6, 1));

            // An alert one day old is grouped under Yesterday.
            Assert.Equal("Yesterday", Assert.Single(_viewModel.ListOfAlertsList).Header);
        }

        [Fact]
        public async Task Badge_CountsUnreadAlertsAndFollowsMarkingRead()
        {
            // Two of the three alerts are unread, so the badge starts at 2.
            Show(At(1, 0), At(2, 0, true), At(3, 1));
            Assert.Equal(2, Settings.AlertBadge);

            _viewModel.SelectedAlert = _service.Alerts[0];
            Assert.Equal(1, Settings.AlertBadge);
            Assert.True(_service.Alerts[0].IsRead);

            // Selecting an alert that is already read makes no further MarkRead call, so the count
            // stays at one.
            _viewModel.SelectedAlert = _service.Alerts[1];
            Assert.Equal(1, _api.Count(nameof(IGarageApi.MarkRead)));

            _viewModel.MarkAllAsReadCommand.Execute(null);
            Assert.Equal(0, Settings.AlertBadge);
            Assert.All(_service.Alerts, a => Assert.True(a.IsRead));

            // Marking an already read alert keeps the badge at zero.
            await _service.MarkRead(3);
            Assert.Equal(0, Settings.AlertBadge);
        }

        [Fact]
        public async Task Refresh_ChangesTheBoundListOnTheCallersThread()
        {
            var ui = new UiContext();
            SynchronizationContext changedOn = null;
            ((INotifyCollectionChanged)_service.Alerts).CollectionChanged += (s, e) => changedOn = SynchronizationContext.Current;
            // The answer completes on a thread-pool thread after a delay, so the list change lands
            // on the UI context only if the service posts back to it.
            _api.On(nameof(IGarageApi.GetAlerts), _ => Task.Run(async () =>
            {
                await Task.Delay(50);
                return new ObrenexApiResponse<List<Alert>> { Success = true, ResponseData = new List<Alert> { At(1, 0) } };
            }));

            var test = SynchronizationContext.Current;
            // The UI context is current only while RefreshAlerts starts, which is when an await
            // captures it; the test context is restored before awaiting.
            SynchronizationContext.SetSynchronizationContext(ui);
            var refresh = _service.RefreshAlerts();
            SynchronizationContext.SetSynchronizationContext(test);
            await refresh;

            Assert.Same(ui, changedOn);
        }

        private static Alert At(int id, int daysAgo, bool read = false) =>
            new Alert { Id = id, CreateTimestamp = DateTime.Now.AddDays(-daysAgo), IsRead = read };

        private void Show(params Alert[] alerts)
        {
            _api.On(nameof(IGarageApi.GetAlerts), _ => Task.FromResult(new ObrenexApiResponse<List<Alert>> { Success = true, ResponseData = alerts.ToList() }));
            // The page's binding reads the list before it appears.
            _ = _viewModel.ListOfAlertsList;
            _viewModel.OnAppearing();
        }

        /// <summary>A UI thread's context: what is posted to it runs with it as the current context.</summary>
        private sealed class UiContext : SynchronizationContext
        {
            /// <summary>
            /// base.Post queues the callback to the thread pool; the wrapper makes this context
            /// current for the callback and clears it afterwards, as a UI thread would.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => base.Post(_ =>
            {
                SetSynchronizationContext(this);
                d(state);
                SetSynchronizationContext(null);
            }, null);
        }
    }
}
