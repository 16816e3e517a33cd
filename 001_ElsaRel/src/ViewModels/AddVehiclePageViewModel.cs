/*
 * Drives a cascading form for adding a vehicle. Picking a start year reloads the makes for that
 * year and the end-year choices, and picking a make reloads its models. Save is enabled once make,
 * model, start year and end year are all non-empty. The constructor's `Init` loads the start
 * years, and assigning `AllYears` selects the first one, which starts the whole cascade. The make
 * and model lists live in the vehicle service; this class rereads them and raises notifications
 * after each load.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Microsoft.AppCenter.Analytics;
using ElsaRel.Common;
using ElsaRel.Extensions;
using ElsaRel.Objects;
using ElsaRel.Services;

namespace ElsaRel.ViewModels
{
    public class AddVehiclePageViewModel : BaseViewModel
    {
        private readonly IAlerting _alerting;
        private readonly IVehicleService _vehicleService;
        private readonly INavigator _navigator;
        private readonly IProcessing _processing;

        private IEnumerable<string> _allYears;
        private string _yearFrom;
        private string _yearTo;
        private string _make;
        private string _model;
        private bool _enableSaveButton;
        private ObservableCollection<string> _toYears = new ObservableCollection<string>();
        private bool _enableNotifications = true;

        public AddVehiclePageViewModel(IAlerting alerting,
                                        IVehicleService vehicleService,
                                        INavigator navigator,
                                        IProcessing processing) : base(navigator)
        {
            _alerting = alerting;
            _vehicleService = vehicleService;
            _navigator = navigator;
            _processing = processing;

            // The can-execute check reads `EnableSaveButton`, whose setter calls
            // `ChangeCanExecute`, so the button follows every form change.
            SaveCommand = new Command(Save, () => EnableSaveButton);

            // `Init` must run after `SaveCommand` is assigned. The chain `AllYears` → `YearFrom` →
            // `CheckFormSelections` reaches the `EnableSaveButton` setter, which casts and uses
            // `SaveCommand`.
            Init();
            Analytics.TrackEvent("Initializing AddVehiclePageViewModel");
        }

        public ICommand SaveCommand { get; }

        public IEnumerable<string> AllYears
        {
            get => _allYears;
            set
            {
                SetProperty(ref _allYears, value);
                // Requires a non-null, non-empty sequence, because `First()` throws otherwise.
                // Setting a new year list always reselects its first year.
                YearFrom = _allYears.First();
            }
        }

        public IEnumerable<string> AllMakes => _vehicleService.Makes;

        public IEnumerable<string> AllModels => _vehicleService.Models;

        public string YearFrom
        {
            get => _yearFrom;
            set
            {
                Analytics.TrackEvent("AddVehiclePageViewModel.YearFrom set", new Dictionary<string, string> {{"value", value}});

                // The old value is captured before `SetProperty`, so the reload runs only on a
                // real change to a non-empty year.
                var oldValue = _yearFrom;
                SetProperty(ref _yearFrom, value);
                CheckFormSelections();

                if (!string.IsNullOrEmpty(value) && _yearFrom != oldValue)
                    YearFromSelected();
            }
        }
        
        public string YearTo
        {
            get => _yearTo;
            set
            {
                SetProperty(ref _yearTo, value);
                CheckFormSelections();
            }
        }

        public string Make
        {
            get => _make;
            set
            {
                // Null or blank values are ignored. When a load yields no makes, `FirstOrDefault`
                // returns null and the previous make stays.
                if(string.IsNullOrWhiteSpace(value))
                    return;

                Analytics.TrackEvent("AddVehiclePageViewModel.Make set", new Dictionary<string, string> { { "value", value } });

                var oldValue = _make;
                SetProperty(ref _make, value);
                CheckFormSelections();

                // A same-value assignment does not reload models. `YearFromSelected` calls
                // `MakeSelected` itself for that case.
                if (!string.IsNullOrEmpty(value) && _make != oldValue)
                    MakeSelected();
            }
        }
        
        public string Model
        {
            get => _model;
            set
            {
                // As with `Make`, an empty model list leaves the previous model in place.
                if (string.IsNullOrWhiteSpace(value))
                    return;

                Analytics.TrackEvent("AddVehiclePageViewModel.Model set", new Dictionary<string, string> { { "value", value } });

                SetProperty(ref _model, value);
                CheckFormSelections();
            }
        }

        /// <summary>
        /// The collection instance is kept and edited in place by `YearFromSelected`, so bound
        /// pickers see add and clear events.
        /// </summary>
        public ObservableCollection<string> ToYears
        {
            get => _toYears;
            set => SetProperty(ref _toYears, value);
        }

        public bool EnableNotifications
        {
            get => _enableNotifications;
            set => SetProperty(ref _enableNotifications, value);
        }

        public bool EnableSaveButton
        {
            get => _enableSaveButton;
            set
            {
                SetProperty(ref _enableSaveButton, value);
                ((Command)SaveCommand).ChangeCanExecute();
            }
        }

        /// <summary>
        /// Both picker flags are computed, so they update only when `OnPropertyChanged` is raised
        /// after a load.
        /// </summary>
        public bool EnableMakePicker => AllMakes.Any();
        
        public bool EnableModelPicker => AllModels.Any();

        /// <summary>
        /// Lists years from next year down to the start year, newest first. With current year Y and
        /// a start of Y-2 the list is Y+1, Y, Y-1, Y-2. The do-while always yields at least next
        /// year, even when the start year is later.
        /// </summary>
        public List<string> GetEndYears(string year)
        {
            var endYears = new List<string>();
            int frmYear = year.ToInt();
            int toYear = System.DateTime.Now.Year + 1;
            do
            {
                endYears.Add(toYear.ToString());
                toYear = toYear - 1;
            } while (toYear >= frmYear);

            return endYears;
        }

        private async void Save()
        {
            // The button is disabled while the request runs so a second tap cannot resubmit. It is
            // re-enabled after the response, whatever the outcome.
            EnableSaveButton = false;
            IsBusy = true;

            var request = new AddVehicleRequest
            {
                Make = Make,
                Model = Model,
                BeginYear = YearFrom.ToLong(),
                EndYear = YearTo.ToLong(),
                PushNotification = EnableNotifications
            };

            // The analytics properties mirror the request fields.
            var options = new Dictionary<string, string>
            {
                { "pushNotification", EnableNotifications.ToString() },
                { "beginYear", YearFrom },
                { "endYear", YearTo },
                { "make", Make },
                { "model", Model }
            };
            Analytics.TrackEvent("AddVehiclePageViewModel.Save clicked", options);
            
            var response = await _processing.Process(_vehicleService.AddVehicle(request));
            EnableSaveButton = true;

            IsBusy = false;
            if (response.Canceled)
                return;

            if (!response.Succeed)
            {
                await _alerting.ShowDefaultWarning(response.GetFormattedErrors());
                return;
            }

            // The page closes only on success. Cancel and failure leave the form filled in.
            await _navigator.PopAsync();
        }

        private void Init()
        {
            // Make and model lists are reset before the years load, so the cascade starts from
            // empty lists.
            _vehicleService.ResetMakesAndModels();
            // The return value is not used; the years are read from the service's `AllYears` right
            // after.
            _vehicleService.GetStartYears();
            AllYears = _vehicleService.AllYears;
        }

        private void CheckFormSelections()
        {
            EnableSaveButton = !string.IsNullOrEmpty(Make) && !string.IsNullOrEmpty(Model) && !string.IsNullOrEmpty(YearFrom) && !string.IsNullOrEmpty(YearTo);
        }

        private async void YearFromSelected()
        {
            IsBusy = true;
            // The current make is captured before the reload so it can be kept if the new year
            // still offers it.
            var make = Make;

            if (!string.IsNullOrEmpty(YearFrom))
                await _processing.Process(_vehicleService.GetMakesByYear(YearFrom.ToInt()));

            // End years are rebuilt for the new start year. `YearTo` is reset to the start year,
            // the last entry of that list, dropping any earlier end choice.
            ToYears.Clear();
            ToYears.AddRange(GetEndYears(_yearFrom));
            YearTo = _yearFrom;

            OnPropertyChanged(nameof(AllMakes));
            // On first use the make is null, which the list does not contain, so the first
            // available make is chosen.
            if (!AllMakes.Contains(make))
                Make = AllMakes.FirstOrDefault();
            else
            {
                // Assigning the same make is not a change and triggers nothing, so the models of
                // the new year are loaded here. Raising the notification first lets the picker
                // reselect it against the replaced list.
                OnPropertyChanged(nameof(Make));
                Make = make;
                MakeSelected();
            }
            // Raised after the make is settled so the picker's enabled state matches the new list.
            OnPropertyChanged(nameof(EnableMakePicker));
            IsBusy = false;
        }
        
        private async void MakeSelected()
        {
            IsBusy = true;
            // The current model is captured before the reload so it survives when the new make
            // still offers it.
            var model = Model;
            // Models are loaded for the current start year together with the chosen make.
            await _processing.Process(_vehicleService.GetModelsByYearAndMake(YearFrom.ToInt(), Make));
            OnPropertyChanged(nameof(AllModels));
            if (!AllModels.Contains(model))
                Model = AllModels.FirstOrDefault();
            else
            {
                // As in `YearFromSelected`, notifying before the same-value assignment lets the
                // picker reselect the model against the new list.
                OnPropertyChanged(nameof(Model));
                Model = model;
            }
            OnPropertyChanged(nameof(EnableModelPicker));
            IsBusy = false;
        }
    }
}
