/*
 * Keeps the list of yards, seeded from Settings.Yards and refreshed from _garageApi. A refresh is
 * skipped when the cache date is the current UTC day and the list is not empty.
 * LoadAdditionalYardUserData marks each yard's alert flag from the current user's alert locations
 * and subscribes to the yard's property changes. From then on any yard property change sends an
 * add or remove alert request and updates the user's local alert list. It reads _userService.User,
 * so the user must be loaded first.
 */
using ElsaRel.Extensions;
using ElsaRel.Objects;
using ElsaRel.Objects.Transfers.Requests;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace ElsaRel.Services
{
    public class YardService : IYardService
    {
        private readonly IGarageApi _garageApi;
        private readonly IUserService _userService;
        private readonly ObservableCollection<Yard> _yards;

        public YardService(IGarageApi garageApi, IUserService userService)
        {
            _garageApi = garageApi;
            _userService = userService;

            // Seeding from saved settings makes yards usable before any refresh; a null setting
            // gives an empty list.
            _yards = new ObservableCollection<Yard>(Settings.Yards ?? new List<Yard>());
            Yards = new ReadOnlyObservableCollection<Yard>(_yards);
            _yards.CollectionChanged -= InvokeYardsChanged;
            _yards.CollectionChanged += InvokeYardsChanged;
        }

        public event EventHandler YardsChanged;
        public ReadOnlyObservableCollection<Yard> Yards { get; }

        public async Task RefreshYards()
        {
            if (Settings.YardsCachedOn?.Date == DateTime.UtcNow.Date && _yards != null && _yards.Count > 0)
            {
                return;
            }

            var yards = await _garageApi.GetAllYards();

            // An empty response keeps both the current list and the saved settings.
            if (!yards.Any())
            {
                return;
            }

            Settings.Yards = yards;

            _yards?.Clear();
            _yards.AddRange(yards);
        }

        public void LoadAdditionalYardUserData()
        {
            foreach (var yard in Yards)
            {
                // The flag is set before the subscription lines, so on a first call no handler
                // from this class sees a change raised by this assignment.
                yard.YardAlert = _userService.User.AlertLocations.Any(al => al == yard.LocationCode);
                yard.PropertyChanged -= OnYardPropertyChanged;
                yard.PropertyChanged += OnYardPropertyChanged;
            }
        }

        public event EventHandler YardFavoriteUpdateComplete;

        /// <summary>
        /// Runs on any property change, not only YardAlert. Being async void, it swallows every
        /// exception, so a failed request leaves the user's list unchanged and raises no completion
        /// event.
        /// </summary>
        private async void OnYardPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            try
            {
                var yard = (Yard) sender;
                await _garageApi.AddRemoveAlertLocation(new AddRemoveAlertLocationViewModel
                {
                    LocationCode = yard.LocationCode,
                    AlertYardAction = yard.YardAlert ? "Add" : "Remove"
                });

                // Raised before the local alert list is updated, with null event args.
                YardFavoriteUpdateComplete?.Invoke(this, null);

                if (yard.YardAlert)
                {
                    _userService.User.AlertLocations.Add(yard.LocationCode);
                }
                else
                {
                    _userService.User.AlertLocations.Remove(yard.LocationCode);
                }
            }
            catch (Exception)
            {
            }
        }

        private void InvokeYardsChanged(object sender, EventArgs args)
        {
            YardsChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
