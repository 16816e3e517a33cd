/*
 * Keeps the lookup lists a vehicle search steps through (years, makes, models, parts, interchange
 * part options) and the vehicle search results as private observable collections. Each is exposed
 * through a read-only wrapper and a matching changed event that fires on every change to that
 * collection. Lookup methods call _rosieApi and do nothing when the response equals the current
 * contents; otherwise they replace the list with sorted data, usually with a blank first entry.
 * Both search methods send inventory through ProcessInventoryResponse, which attaches yards from
 * _yardService. The garage methods send one request to _garageApi and return its ResponseData
 * flag.
 */
using static ElsaRel.Common.Constants;
using ElsaRel.Extensions;
using ElsaRel.Objects;
using ElsaRel.Objects.Transfers.Requests;
using ElsaRel.Resources;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ElsaRel.Services
{
    public class VehicleService : IVehicleService
    {
        private readonly IGarageApi _garageApi;
        private readonly IRosieApi _rosieApi;
        private readonly IYardService _yardService;
        /// <summary>
        /// Backing lists are changed only inside this class; callers see them through the read-only
        /// wrappers, so every change comes from a method here.
        /// </summary>
        private readonly ObservableCollection<string> _allYears;
        private readonly ObservableCollection<string> _makes;
        private readonly ObservableCollection<string> _models;
        private readonly ObservableCollection<VehiclePart> _parts;
        private readonly ObservableCollection<InterchangePart> _partOptions;
        private readonly ObservableCollection<InventoryDetail> _interchangeVehicles;


        public VehicleService(IGarageApi garageApi, IRosieApi rosieApi, IYardService yardService)
        {
            _garageApi = garageApi;
            _rosieApi = rosieApi;
            _yardService = yardService;

            _allYears = new ObservableCollection<string>();
            AllYears = new ReadOnlyObservableCollection<string>(_allYears);
            // Removing before adding keeps at most one subscription of the handler; on a
            // collection just created the removal does nothing.
            _allYears.CollectionChanged -= InvokeAllYearsChanged;
            _allYears.CollectionChanged += InvokeAllYearsChanged;

            _makes = new ObservableCollection<string>();
            Makes = new ReadOnlyObservableCollection<string>(_makes);
            _makes.CollectionChanged -= InvokeMakesChanged;
            _makes.CollectionChanged += InvokeMakesChanged;

            _models = new ObservableCollection<string>();
            Models = new ReadOnlyObservableCollection<string>(_models);
            _models.CollectionChanged -= InvokeModelsChanged;
            _models.CollectionChanged += InvokeModelsChanged;

            _parts = new ObservableCollection<VehiclePart>();
            Parts = new ReadOnlyObservableCollection<VehiclePart>(_parts);
            _parts.CollectionChanged -= InvokePartsChanged;
            _parts.CollectionChanged += InvokePartsChanged;

            _partOptions = new ObservableCollection<InterchangePart>();
            PartOptions = new ReadOnlyObservableCollection<InterchangePart>(_partOptions);
            _partOptions.CollectionChanged -= InvokePartOptionsChanged;
            _partOptions.CollectionChanged += InvokePartOptionsChanged;

            _interchangeVehicles = new ObservableCollection<InventoryDetail>();
            InterchangeVehicles = new ReadOnlyObservableCollection<InventoryDetail>(_interchangeVehicles);
            _interchangeVehicles.CollectionChanged -= InvokeInterchangeVehiclesChanged;
            _interchangeVehicles.CollectionChanged += InvokeInterchangeVehiclesChanged;

            // Years are filled during construction, so AllYears is populated before any caller can
            // subscribe to AllYearsChanged.
            GetStartYears();
        }

        public event EventHandler AllYearsChanged;
        public ReadOnlyObservableCollection<string> AllYears { get; }

        public void GetStartYears()
        {
            // The count is current year minus 1949, so the range runs from 1951 up to next year,
            // and the Reverse puts next year first.
            var yearsSimple = Enumerable.Range(1951, DateTime.Now.Year + 1 - 1950)
                .Select(i => i.ToString())
                .Reverse()
                .ToList();

            _allYears.Clear();
            _allYears.AddRange(yearsSimple);
            // The empty string at index 0 stands for no year chosen; the Clear and the Insert each
            // raise AllYearsChanged.
            _allYears.Insert(0, string.Empty);
        }

        public event EventHandler MakesChanged;
        public ReadOnlyObservableCollection<string> Makes { get; }


        public async Task GetMakesByYear(int year)
        {
            var makeResponse = await _rosieApi.GetMakes(year);

            var makes = makeResponse.Select(r => r.Make).ToList();
            // Compared against the unsorted response, before sorting and before the blank entry is
            // added.
            if (_makes.ListEquals(makes))
            {
                return;
            }

            // An empty response leaves the previous makes in place instead of clearing them.
            if (makes.Any())
            {
                _makes.Clear();
                // Sorted with the default string ordering, then a blank first entry marks no
                // selection.
                _makes.AddRange(makes.OrderBy(x => x));
                _makes.Insert(0, string.Empty);
            }
        }

        public void ClearMakes()
        {
            _makes.Clear();
        }

        public void ClearParts()
        {
            _parts.Clear();
        }

        public event EventHandler ModelsChanged;
        public ReadOnlyObservableCollection<string> Models { get; }

        public async Task GetModelsByYearAndMake(int year, string make)
        {
            var modelResponse = await _rosieApi.GetModelsByYearAndMake(year, make);

            var models = modelResponse.Select(r => r.Model).ToList();
            if (_models.ListEquals(models))
            {
                return;
            }

            // As with makes, an empty response keeps the old models; ClearModels or
            // ResetMakesAndModels must be called to empty the list.
            if (models.Any())
            {
                _models.Clear();
                _models.AddRange(models.OrderBy(x => x));
                _models.Insert(0, string.Empty);
            }
        }

        public void ClearModels()
        {
            _models.Clear();
        }

        public event EventHandler PartsChanged;
        public ReadOnlyObservableCollection<VehiclePart> Parts { get; }

        public async Task GetParts()
        {
            var partResponse = await _rosieApi.GetParts();
            if (_parts.ListEquals(partResponse))
            {
                return;
            }

            if (partResponse.Any())
            {
                _parts.Clear();
                _parts.AddRange(partResponse.OrderBy(r => r.Part));
                // A placeholder part with an empty Part name serves as the no-selection entry.
                _parts.Insert(0, new VehiclePart { Part = string.Empty });
            }
        }

        public event EventHandler PartOptionsChanged;
        public ReadOnlyObservableCollection<InterchangePart> PartOptions { get; }

        public async Task GetPartOptions(int year, string make, string model, string partNumber)
        {
            var response = await _rosieApi.GetInterchangeParts(year, make, model, partNumber);

            if (_partOptions.ListEquals(response))
            {
                return;
            }

            // Unlike the other lookups, part options are cleared before the emptiness check, so an
            // empty response leaves the list empty.
            _partOptions.Clear();

            if (response.Any())
            {
                _partOptions.AddRange(response.OrderBy(r => r.FitmentNote));

                // The All entry is only offered for short lists: 6 options give 7 entries with All
                // first, while 7 options get no All entry.
                if (response.Count <= 6)
                {
                    _partOptions.Insert(0, new InterchangePart { FitmentNote = Lang.All, InterchangeNumber = string.Empty });
                }

                // The list now holds new objects, so the saved selection must be looked up and
                // highlighted again.
                ResetPartOptionSelection();
            }
        }

        public void ResetPartOptionSelection()
        {
            foreach (var partOption in _partOptions)
            {
                partOption.BackgroundColor = Color.Transparent;
            }

            // SingleOrDefault throws InvalidOperationException if two options share the same
            // fitment note and interchange number.
            var selectedPartOption = _partOptions.SingleOrDefault(po =>
                po.FitmentNote == Settings.SelectedPartOption?.FitmentNote &&
                po.InterchangeNumber == Settings.SelectedPartOption?.InterchangeNumber);

            // With no saved selection the predicate compares against null and could match an
            // option whose note and number are both null, so the saved value is checked as well.
            if ((Settings.SelectedPartOption != null) && (selectedPartOption != null))
            {
                selectedPartOption.BackgroundColor = Color.LightGray;
            }
        }

        /// <summary>
        /// Clearing also drops the saved selection, so the next list shows nothing highlighted.
        /// </summary>
        public void ClearPartOptions()
        {
            _partOptions.Clear();
            Settings.SelectedPartOption = null;
        }

        public event EventHandler InterchangeVehiclesChanged;
        public ReadOnlyObservableCollection<InventoryDetail> InterchangeVehicles { get; }

        public async Task SearchInterchangeVehicles(System.Collections.Generic.ICollection<string> interchangePartIds, System.Collections.Generic.IEnumerable<int> yardLocationCodes, int year, string make, string model, bool clearResults)
        {
            // Null or empty ids fall through to the plain inventory search; otherwise ids and yard
            // codes are sent as comma-separated strings in one request.
            if (interchangePartIds?.Any() == true) // known parts
            {
                var response = await _rosieApi.GetInterchangeVehicleTypes(
                    string.Join(",", interchangePartIds), string.Join(",", yardLocationCodes), year, make, model, null);

                ProcessInventoryResponse(clearResults, response);
            }
            else // unknown parts
            {
                // The returned list is discarded here; results reach callers through
                // InterchangeVehicles.
                await SearchInventory(yardLocationCodes, year, make, model, clearResults);
            }
        }

        public async Task<System.Collections.Generic.ICollection<InventoryDetail>> SearchInventory(System.Collections.Generic.IEnumerable<int> yardLocationCodes, int year, string make, string model, bool clearResults)
        {
            // The single inventory response is wrapped in a one-item list so it goes through the
            // same processing as interchange results.
            var response = new System.Collections.Generic.List<InterchangeInventory>
            {
                new InterchangeInventory
                {
                    Year = year,
                    Make = make,
                    Model = model,
                    Inventory = await _rosieApi.GetInventory(year, make, model, string.Join(",", yardLocationCodes))
                }
            };

            ProcessInventoryResponse(clearResults, response);

            // Returns a copy of the whole results list, which also holds earlier results when
            // clearResults is false.
            return _interchangeVehicles.ToList();
        }

        public async Task<bool> AddVehicle(AddVehicleRequest vehicle)
        {
            // No collection is touched after the await, so the continuation does not need the
            // original context.
            var response = await _garageApi.AddVehicle(vehicle).ConfigureAwait(false);
            return response.ResponseData;
        }

        public async Task<bool> RemoveVehicle(int id)
        {
            var request = new RemoveVehicleRequest
            {
                VehicleId = id
            };

            var response = await _garageApi.RemoveVehicle(request).ConfigureAwait(false);
            return response.ResponseData;
        }

        public async Task<bool> UpdateMobileAlert(int id, bool value, NotificationType notificationType)
        {
            var request = new UpdateMobileAlertRequest
            {
                VehicleId = id,
                Notification = value,
                NotificationType = notificationType.ToString()
            };

            var response = await _garageApi.UpdateMobileAlert(request).ConfigureAwait(false);
            return response.ResponseData;
        }

        public void ResetMakesAndModels()
        {
            _makes.Clear();
            _models.Clear();
        }

        private void ProcessInventoryResponse(bool clearResults, System.Collections.Generic.IEnumerable<InterchangeInventory> response)
        {
            // Vehicles from all returned groups are flattened into one list.
            var inventory = response.SelectMany(r => r.Inventory).ToList();

            foreach (var vehicle in inventory)
            {
                // A vehicle whose YardId matches no yard LocationCode gets a null Yard; a
                // LocationCode shared by two yards makes SingleOrDefault throw.
                vehicle.Yard = _yardService.Yards.SingleOrDefault(y => y.LocationCode.ToString() == vehicle.YardId);
            }

            // With clearResults false, new vehicles are appended, so results build up across
            // calls.
            if (clearResults)
            {
                _interchangeVehicles.Clear();
            }

            _interchangeVehicles.AddRange(inventory);
        }

        /// <summary>
        /// Each forwarder raises its event with this service as sender and empty args, so listeners
        /// learn only that a list changed; a refill of Clear, add and Insert raises several events.
        /// </summary>
        private void InvokeAllYearsChanged(object sender, EventArgs args)
        {
            AllYearsChanged?.Invoke(this, EventArgs.Empty);
        }

        private void InvokeMakesChanged(object sender, EventArgs args)
        {
            MakesChanged?.Invoke(this, EventArgs.Empty);
        }

        private void InvokeModelsChanged(object sender, EventArgs args)
        {
            ModelsChanged?.Invoke(this, EventArgs.Empty);
        }

        private void InvokePartsChanged(object sender, EventArgs args)
        {
            PartsChanged?.Invoke(this, EventArgs.Empty);
        }

        private void InvokePartOptionsChanged(object sender, EventArgs args)
        {
            PartOptionsChanged?.Invoke(this, EventArgs.Empty);
        }

        private void InvokeInterchangeVehiclesChanged(object sender, EventArgs args)
        {
            InterchangeVehiclesChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
