/*
 * Drives the part search form. Picking a Year, Make, Model and part runs a cascade: each change
 * handler asks IVehicleService to load the next list, then re-raises the picker, visibility and
 * button properties that read it. The chosen part option lives in the shared
 * Settings.SelectedPartOption, which the trim selection modal also writes. Yards within 100 of the
 * current Yard form a selectable list, and the current yard's entry is locked on. A search gathers
 * interchange numbers and selected yard codes, runs the service search through IProcessing, maps
 * the results and pushes the results page.
 */
using ElsaRel.Common;
using ElsaRel.MarkupExtensions;
using ElsaRel.Objects;
using ElsaRel.Resources;
using ElsaRel.Services;
using ElsaRel.Views;
using Microsoft.AppCenter.Analytics;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using Xamarin.Forms;

namespace ElsaRel.ViewModels
{
    public class PartSearchPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Written in place of null values in analytics event properties, so each key still gets a
        /// value.
        /// </summary>
        private const string LogNull = "<NULL>";
        
        #region Members
        private readonly IVehicleService _vehicleService;
        private readonly IYardService _yardService;
        private readonly IProcessing _processing;
        private readonly INavigator _navigator;
        private readonly IMapper _mapper;

        private bool _showAdditionalYards;
        private string _year;
        private string _make;
        private string _model;
        private bool _searching;
        private VehiclePart _part;
        private Yard _yard;
        /// <summary>
        /// Rebuilt as a whole by GetYardsWithDistances; each wrapper's IsSelected decides whether
        /// its yard's LocationCode joins a search.
        /// </summary>
        private ObservableCollection<SelectableItemWrapper<Yard>> _yards;

        public PartSearchPageViewModel(IVehicleService vehicleService, IProcessing processing, INavigator navigation, IYardService yardService, IMapper mapper) :
            base(navigation)
        {
            _yardService = yardService;
            _mapper = mapper;
            _vehicleService = vehicleService;
            _processing = processing;
            _navigator = navigation;

            Analytics.TrackEvent($"Initializing {nameof(PartSearchPageViewModel)}");
        }

        #endregion

        #region Public Property

        /// <summary>
        /// True only when year, make and model are non-empty, a part is chosen and no search is
        /// running. When more than six options carry a fitment note other than "All", a part option
        /// must also be chosen. Nothing notifies on its own, so every method that changes an input
        /// raises CanSearch and both button colours by hand.
        /// </summary>
        public bool CanSearch =>
            !string.IsNullOrEmpty(Year) && !string.IsNullOrEmpty(Make) && !string.IsNullOrEmpty(Model) && SelectedPart != null && !Searching && (!HasTooManyPartOptions || Settings.SelectedPartOption != null);

        public bool Searching
        {
            get => _searching;
            // Raising CanSearch here disables the search while one runs, since SearchInventory
            // sets this true first and false after navigation.
            set
            {
                _searching = value;
                OnPropertyChanged(nameof(CanSearch));
            }
        }

        /// <summary>
        /// Reads colour resources from the running Application, so these keys must exist in its
        /// resources; both search colours follow CanSearch.
        /// </summary>
        public Color SearchButtonBackgroundColor => CanSearch ? (Color)Application.Current.Resources["Primary"] : (Color)Application.Current.Resources["DisabledButtonBackgroundColor"];

        public Color SearchButtonTextColor => CanSearch ? (Color)Application.Current.Resources["White"] : (Color)Application.Current.Resources["LightTextColor"];


        public Color TrimButtonBackgroundColor => (Color)Application.Current.Resources["Primary"];

        public Color TrimButtonTextColor => (Color)Application.Current.Resources["White"];


        /// <summary>
        /// Each read builds a new Command whose can-execute check reads CanSearch at the time it is
        /// asked.
        /// </summary>
        public ICommand SearchCommand => new Command(SearchInventory, () => CanSearch);

        public ICommand ResetCommand => new Command(Reset);

        public ICommand PartTrimCommand => new Command(OpenPartTrimPage);

        /// <summary>
        /// The All* properties pass through the service's current lists; RefreshPickers raises them
        /// after every cascade step.
        /// </summary>
        public IEnumerable<string> AllYears => _vehicleService.AllYears;

        public IEnumerable<string> AllMakes => _vehicleService.Makes;

        public IEnumerable<string> AllModels => _vehicleService.Models;

        public IEnumerable<VehiclePart> AllParts => _vehicleService.Parts;

        public IEnumerable<InterchangePart> AllPartOptions => _vehicleService.PartOptions;

        public string TitleDisplayMessage => Lang.SearchingParts + Yard?.DisplayTitle;

        public bool ShowAdditionalYards
        {
            // Reads as false while IsBusy is set, whatever value was stored.
            get => _showAdditionalYards && !IsBusy;
            set => SetProperty(ref _showAdditionalYards, value);
        }

        public string SearchAdditionalYards => $"{Lang.SearchAdditionalYards} {Yard?.DisplayTitle}";

        /// <summary>
        /// All yards and related properties for the additional yards modal
        /// </summary>
        public ObservableCollection<SelectableItemWrapper<Yard>> Yards
        {
            // Created empty on first read, so callers never see null; OnAppearing uses an empty
            // count to decide whether to build the list.
            get => _yards ?? (_yards = new ObservableCollection<SelectableItemWrapper<Yard>>());
            set => SetProperty(ref _yards, value);
        }

        public Yard Yard
        {
            get => _yard;
            set
            {
                // A null yard is ignored, leaving the previous one and its derived title texts in
                // place.
                if (value == null)
                    return;

                SetProperty(ref _yard, value);
                OnPropertyChanged(nameof(SearchAdditionalYards));
                OnPropertyChanged(nameof(TitleDisplayMessage));
            }
        }

        public string Year
        {
            get => _year;
            // YearChanged, handed to SetProperty here, loads makes for the new year; Make and
            // Model follow the same pattern one level down.
            set => SetProperty(ref _year, value, YearChanged);
        }

        public string Make
        {
            get => _make;
            set => SetProperty(ref _make, value, MakeChanged);
        }

        public string Model
        {
            get => _model;
            set => SetProperty(ref _model, value, ModelChanged);
        }

        public VehiclePart SelectedPart
        {

            get => _part;
            set => SetProperty(ref _part, value, PartChanged);
        }

        /// <summary>
        /// Empty when there is no chosen option or its fitment note is blank, which
        /// PartTrimRequiredVisible treats as nothing chosen.
        /// </summary>
        public string SelectedPartOptionText =>
            !string.IsNullOrWhiteSpace(Settings.SelectedPartOption?.FitmentNote) ? Settings.SelectedPartOption.FitmentNote : string.Empty;

        public ReadOnlyObservableCollection<InventoryDetail> InterchangeInventory => _vehicleService.InterchangeVehicles;

        /// <summary>
        /// Shows the trim button only when a part is selected and at least one option has a fitment
        /// note; a null option list counts as none.
        /// </summary>
        public bool PartTrimVisible => _vehicleService.PartOptions?.Any(p => !string.IsNullOrEmpty(p.FitmentNote)) == true && SelectedPart != null;

        public bool PartTrimRequiredVisible => HasTooManyPartOptions && string.IsNullOrEmpty(SelectedPartOptionText);

        public bool EnableMakePicker => AllMakes.Any() && !string.IsNullOrWhiteSpace(Year);

        public bool EnableModelPicker => AllModels.Any() && !string.IsNullOrWhiteSpace(Make);

        public bool EnablePartPicker => AllParts.Any() && !string.IsNullOrEmpty(Model);

        /// <summary>
        /// A null option list gives a null count, and null &gt; 6 is false. Example: seven options
        /// with notes other than "All" give true, so CanSearch then waits for a chosen option; six
        /// give false.
        /// </summary>
        private bool HasTooManyPartOptions => _vehicleService.PartOptions?.Count(f => f.FitmentNote != "All") > 6;

        #endregion

        /// <summary>
        /// Loads parts only while the service's list is empty, and builds the yard list once, which
        /// needs Yard set beforehand. The notifications after it cover values that read the shared
        /// selected part option, which may have changed while another page was shown.
        /// </summary>
        public async Task OnAppearing()
        {
            if (_vehicleService.Parts.Count == 0)
                await _processing.Process(_vehicleService.GetParts());

            if (Yards.Count == 0)
                GetYardsWithDistances();

            OnPropertyChanged(nameof(SelectedPartOptionText));
            OnPropertyChanged(nameof(PartTrimRequiredVisible));
            OnPropertyChanged(nameof(CanSearch));
            OnPropertyChanged(nameof(SearchButtonBackgroundColor));
            OnPropertyChanged(nameof(SearchButtonTextColor));
        }

        #region Private Methods

        private async void SearchInventory()
        {
            Searching = true;
            IsBusy = true;

            // Three outcomes. With any fitment notes and no chosen interchange number, every
            // non-empty option number is searched. With a chosen number, only that one is
            // searched. With no fitment notes and no chosen number, null is passed to the search.
            var selectedPartNumbers = new List<string>();
            var selectedYardsList = Yards.Where(y => y.IsSelected).Select(y => y.Item.LocationCode).ToList();
            if (_vehicleService.PartOptions.Any(po => !string.IsNullOrEmpty(po.FitmentNote)))
            {
                if (string.IsNullOrEmpty(Settings.SelectedPartOption?.InterchangeNumber))
                {
                    foreach (var p in _vehicleService.PartOptions)
                    {
                        selectedPartNumbers.Add(p.InterchangeNumber);
                    }

                    // Options with no interchange number are dropped, so only real numbers reach
                    // the search and the log.
                    selectedPartNumbers.RemoveAll(string.IsNullOrEmpty);
                }
                else if (!string.IsNullOrEmpty(Settings.SelectedPartOption?.InterchangeNumber))
                {
                    selectedPartNumbers.Add(Settings.SelectedPartOption.InterchangeNumber);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(Settings.SelectedPartOption?.InterchangeNumber))
                    selectedPartNumbers.Add(Settings.SelectedPartOption.InterchangeNumber);
                else
                    selectedPartNumbers = null;
            }

            // A null number list is logged as an empty string; clearResults is logged as true to
            // match the search call below.
            var eventProperties = new Dictionary<string, string>
            {
                { "interchangePartIds", string.Join(",",  selectedPartNumbers ?? new List<string>()) },
                { "yardLocationCodes", string.Join(",",  selectedYardsList ) },
                { "year", this.Year },
                { "make", this.Make },
                { "model", this.Model },
                { "clearResults", true.ToString()}
            };

            Analytics.TrackEvent($"{nameof(PartSearchPageViewModel)}.{nameof(SearchInventory)} tapped", eventProperties);

            // Runs the search through IProcessing and waits for it, so InterchangeVehicles holds
            // the new results before they are mapped into vehicles for the results page.
            await _processing.Process(
                _vehicleService.SearchInterchangeVehicles(
                    selectedPartNumbers,
                    selectedYardsList,
                    FormattingUtility.ToInt(Year),
                    Make,
                    Model,
                    clearResults: true));

            await _navigator.PushAsync(new PartSearchResultsPage(_mapper.Map<IEnumerable<InventoryDetail>, List<Objects.ZalmeRa.TORRORAVehicle>>(_vehicleService.InterchangeVehicles)));
            
            // Cleared only after the results page is pushed, so the search button stays disabled
            // until the push completes.
            IsBusy = false;
            Searching = false;
        }

        private void GetYardsWithDistances()
        {
            // Keeps yards at distance 100 or less from the current Yard, nearest first. The
            // current yard must be in that list, because First throws when nothing matches its
            // LocationCode. It is selected and disabled so it cannot be left out of a search.
            var yardsToUse = AssociateRelativeDistances(_yardService.Yards, Yard.Latitude, Yard.Longitude).
                Where(y => y.DistanceFromUser <= 100).OrderBy(y => y.DistanceFromUser).ToList();

            Yards = new ObservableCollection<SelectableItemWrapper<Yard>>(yardsToUse.Select(y => new SelectableItemWrapper<Yard> { Item = y }));
            var selectedYardItem = Yards.First(y => y.Item.LocationCode == Yard.LocationCode);
            selectedYardItem.IsSelected = true;
            selectedYardItem.IsEnabled = false;
        }

        private void Reset()
        {
            Analytics.TrackEvent($"{nameof(PartSearchPageViewModel)}.{nameof(Reset)} tapped");

            // Year goes back to the first entry of AllYears, or null when that list is empty. The
            // rebuilt yard list then drops any extra yards the user had selected, leaving only the
            // current one.
            Year = AllYears.FirstOrDefault();
            GetYardsWithDistances();
            ShowAdditionalYards = false;
            RefreshPickers();
        }

        private async void OpenPartTrimPage()
        {
            await _navigator.PushModalAsync(new PartTrimSelectionPage());
        }

        private async void YearChanged()
        {
            Analytics.TrackEvent($"{nameof(PartSearchPageViewModel)}.{nameof(YearChanged)} triggered", new Dictionary<string, string> { { 
                    "year", _year
                } 
            });
            
            IsBusy = true;

            // An empty year clears the makes instead of fetching them; otherwise the year string
            // is turned into a number for the lookup.
            if (!string.IsNullOrEmpty(_year))
            {
                await _processing.Process(_vehicleService.GetMakesByYear(FormattingUtility.ToInt(_year)));
            }
            else
            {
                _vehicleService.ClearMakes();
            }

            RefreshPickers();

            OnPropertyChanged(nameof(CanSearch));
            OnPropertyChanged(nameof(SearchButtonBackgroundColor));
            OnPropertyChanged(nameof(SearchButtonTextColor));

            IsBusy = false;
        }

        private async void MakeChanged()
        {
            Analytics.TrackEvent($"{nameof(PartSearchPageViewModel)}.{nameof(MakeChanged)} triggered", new Dictionary<string, string> {
                 {
                    "make",
                    _make ?? LogNull
                 }, {
                     "year",
                     _year ?? LogNull
                 }
            });

            IsBusy = true;

            // Models are looked up by year and make together, so a make change always uses the
            // year already set.
            if (!string.IsNullOrEmpty(_make))
            {
                await _processing.Process(_vehicleService.GetModelsByYearAndMake(FormattingUtility.ToInt(_year), _make));
            }
            else
            {
                _vehicleService.ClearModels();
            }

            RefreshPickers();

            OnPropertyChanged(nameof(CanSearch));
            OnPropertyChanged(nameof(SearchButtonBackgroundColor));
            OnPropertyChanged(nameof(SearchButtonTextColor));

            IsBusy = false;
        }

        private void ModelChanged()
        {
            Analytics.TrackEvent($"{nameof(PartSearchPageViewModel)}.{nameof(ModelChanged)} triggered", new Dictionary<string, string> {
                    {
                        "model",
                        _model ?? LogNull
                    }, {
                        "make",
                        _make ?? LogNull
                    }, {
                        "year",
                        _year ?? LogNull
                    }});
            
            IsBusy = true;

            // Model has no list of its own to load; a blank model only clears SelectedPart.
            if (string.IsNullOrWhiteSpace(Model))
                SelectedPart = null;

            RefreshPickers();
           
            OnPropertyChanged(nameof(CanSearch));
            OnPropertyChanged(nameof(SearchButtonBackgroundColor));
            OnPropertyChanged(nameof(SearchButtonTextColor));

            IsBusy = false;
        }

        private async void PartChanged()
        {
            Analytics.TrackEvent($"{nameof(PartSearchPageViewModel)}.{nameof(PartChanged)} triggered", new Dictionary<string, string> { {
                    "year",
                    Year ?? LogNull
                }, {
                    "make",
                    Make ?? LogNull
                }, {
                    "model",
                    Model ?? LogNull
                }, {
                    "partNumber",
                    _part?.PartNumber ?? LogNull
                }
            });
            
            IsBusy = true;

            // Part options are fetched by year, make, model and part number; a part with a blank
            // number clears them instead.
            if (!string.IsNullOrWhiteSpace(_part?.PartNumber))
                await _processing.Process(_vehicleService.GetPartOptions(FormattingUtility.ToInt(_year), _make, _model, _part.PartNumber));
            else
                _vehicleService.ClearPartOptions();

            // Picks the option automatically only when exactly one option has a note other than
            // "All". Example: "All" and "4WD" give a count of 1, so "4WD" is chosen; "2WD" and
            // "4WD" give 2, and the choice is cleared. A null list also clears it.
            Settings.SelectedPartOption = _vehicleService.PartOptions?.Count(f => f.FitmentNote != "All") == 1 ? _vehicleService.PartOptions.Single(f => f.FitmentNote != "All") : null;
            
            RefreshPickers();

            OnPropertyChanged(nameof(SelectedPartOptionText));
            OnPropertyChanged(nameof(CanSearch));
            OnPropertyChanged(nameof(SearchButtonBackgroundColor));
            OnPropertyChanged(nameof(SearchButtonTextColor));

            IsBusy = false;
        }

        /// <summary>
        /// Raises every property read from the service's lists, so the pickers and trim button
        /// states follow the latest load.
        /// </summary>
        private void RefreshPickers()
        {
            OnPropertyChanged(nameof(AllMakes));
            OnPropertyChanged(nameof(AllModels));
            OnPropertyChanged(nameof(AllParts));
            OnPropertyChanged(nameof(AllPartOptions));
            OnPropertyChanged(nameof(EnableMakePicker));
            OnPropertyChanged(nameof(EnableModelPicker));
            OnPropertyChanged(nameof(EnablePartPicker));
            OnPropertyChanged(nameof(PartTrimVisible));
            OnPropertyChanged(nameof(PartTrimRequiredVisible));
        }

        #endregion
    }
}
