/*
 * Backs a map screen that lists nearby yards and places one map pin per yard. Pins are rebuilt
 * from the yard service, filtered to alert yards when the favorites toggle is on. Each change to
 * the map region recomputes which pins fall inside the visible box and rebuilds MyYards from them.
 * Init, or an address lookup from the selection page, sets MapPosition, then zooms so the two
 * nearest yards fit. Opening a yard subscribes to its changes so that the pins and the list
 * refresh when it returns.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Timers;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ElsaRel.Extensions;
using ElsaRel.Helpers;
using ElsaRel.Services;
using ElsaRel.Views;
using TK.CustomMap;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using XLabs;
using Location = Xamarin.Essentials.Location;
using Geocoder = Xamarin.Forms.Maps.Geocoder;
using static ElsaRel.Common.ColorConstants;
using Microsoft.AppCenter.Analytics;
using Acr.UserDialogs;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;

namespace ElsaRel.ViewModels
{
	public class LocationsPageViewModel : BaseViewModel
	{
		private readonly IProcessing _processing;
		private readonly IYardService _yardService;
		private readonly IAlerting _alerting;
		private readonly INavigation _navigation;
		private readonly Geocoder _geoCoder;
		private bool _showUserLocation;
		private bool _showNoResultsMessage;
		private ObservableCollection<Objects.Yard> _myYards;
		private Objects.Yard _selectedYard;
		private string _address;
		private bool _isFilteredByFavorites;
		private Position _mapPosition;
		/// <summary>
		/// Starting radius for the initial map region; ShowTwoYardsByPosition replaces it once a
		/// position is known.
		/// </summary>
		private Distance _zoomLevel = Distance.FromMiles(1100.0);
		private ObservableCollection<TKCustomMapPin> _pinCollection = new ObservableCollection<TKCustomMapPin>();
		public TKCustomMap Map { get; set; } = new TKCustomMap();
		public List<Objects.Yard> YardsInView { get; set; } = new List<Objects.Yard>();

		public LocationsPageViewModel(IProcessing processing, IYardService yardService, IAlerting alerting, INavigation navigation)
			: base(navigation)
		{
			_processing = processing;
			_yardService = yardService;
			_alerting = alerting;
			_navigation = navigation;
			// Extra user data is loaded before Yards is copied, so the first list and the pins
			// already carry it.
			_yardService.LoadAdditionalYardUserData();
			_myYards = new ObservableCollection<Objects.Yard>(_yardService.Yards);
			_geoCoder = new Geocoder();
			// Fixed starting center with the ZoomLevel radius; the map later moves on its own once
			// a user or address position exists.
			Map = new TKCustomMap { MapRegion = MapSpan.FromCenterAndRadius(new Position(39.5, -98.35), ZoomLevel) };
			LoadYardPins();
			Analytics.TrackEvent("Initializing LocationsPageViewModel");
		}

		public ICommand SearchForCommand => new Command(SearchFor);

		public ICommand AddressLookupCommand => new Command(async () => await LookupAddress(), () => HasAddress);

		public ICommand ShowAllYardsCommand => new Command(SetMapToShowAllYards);

		public List<string> LocationSelections { get; set; }

		public bool ShowNoResultsMessage
		{
			get { return _showNoResultsMessage; }
			set
			{
				_showNoResultsMessage = value;
				OnPropertyChanged(nameof(ShowNoResultsMessage));
			}
		}

		public IReadOnlyCollection<Objects.Yard> Yards
		{
			get
			{
				// With the filter on, only yards whose YardAlert is set are returned; LoadYardPins
				// and RefreshMapYards both read this, so the toggle changes the pins and the list
				// together.
				return IsFilteredByFavorites
					? _yardService.Yards?.Where(y => y.YardAlert).ToReadOnlyCollection()
					: _yardService.Yards;
			}
		}

		public ObservableCollection<Objects.Yard> MyYards
		{
			get => _myYards ?? (_myYards = new ObservableCollection<Objects.Yard>());
			set
			{
				// A null assignment is ignored, so MyYards always holds a collection for the bound
				// list.
				if (value == null)
				{
					return;
				}

				_myYards = value;
				OnPropertyChanged(nameof(MyYards));
			}
		}

		public bool ShowUserLocation { get => _showUserLocation; set => SetProperty(ref _showUserLocation, value); }

		public Objects.Yard SelectedYard
		{
			get { return _selectedYard; }
			set
			{
				if (value == null) return;
				Analytics.TrackEvent("LocationsPageViewModel.SelectedYard set", new Dictionary<string, string>
				{
					{ "yard", value.LocationCode.ToString() }
				});

				// The value is stored only long enough to raise the change and start navigation.
				SetProperty(ref _selectedYard, value);
				GoToSelectedYard(value);

				// Resetting to null and notifying makes the bound selection read null again.
				// Choosing the same yard a second time is then still a change that reaches this
				// setter.
				_selectedYard = null;
				OnPropertyChanged(nameof(SelectedYard));
			}
		}

		public string Address { get => _address; set => SetProperty(ref _address, value, () => OnPropertyChanged(nameof(HasAddress))); }

		public Distance ZoomLevel { get => _zoomLevel; set => SetProperty(ref _zoomLevel, value); }

		public bool HasAddress => !string.IsNullOrEmpty(_address);

		public bool IsFilteredByFavorites
		{
			get => _isFilteredByFavorites;
			set
			{
				// The field is set first because ToggleFavorites and the no-results texts read
				// IsFilteredByFavorites.
				SetProperty(ref _isFilteredByFavorites, value);
				ToggleFavorites();
				OnPropertyChanged(nameof(NoResultsTitle));
				OnPropertyChanged(nameof(NoResultsMessage));
			}
		}

		public Position MapPosition { get => _mapPosition; set => SetProperty(ref _mapPosition, value); }

		public Position UserPosition { get; set; }

		public ObservableCollection<TKCustomMapPin> PinCollection { get => _pinCollection; set => SetProperty(ref _pinCollection, value); }

		public string NoResultsTitle => IsFilteredByFavorites ? Resources.Lang.NoFavoritesFoundTitle : Resources.Lang.NoLocationsTitle;

		public string NoResultsMessage => IsFilteredByFavorites ? Resources.Lang.NoFavoritesFoundMessage : Resources.Lang.NoLocationsMessage;

		public int MapDisplayHeight => (int)(App.DeviceScreenHeight * 0.5);

		public async Task Init()
		{
			// Removing the handler before adding it keeps one subscription when Init runs more
			// than once.
			Map.PropertyChanged -= MapPropertyChanged;
			Map.PropertyChanged += MapPropertyChanged;

			IsBusy = true;

			// Location is requested only when no address is being searched, no user position is
			// set yet, and location permission is already granted. Otherwise the map keeps its
			// current region.
			if (!HasAddress)
			{
				if (UserPosition == default(Position))
				{
					if (await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location) ==
						PermissionStatus.Granted)
					{
						LocationSelections = new List<string> { Resources.Lang.CurrentLocation };
						var result = await _processing.Process(Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Default, TimeSpan.FromSeconds(10))));

						// On a canceled or failed request, the user marker is hidden and the
						// method returns before setting any position.
						if(result.Canceled || !result.Succeed)
						{
							ShowUserLocation = false;
							IsBusy = false;
							return;
						}

						ShowUserLocation = true;
						MapPosition = new Position(result.Data.Latitude, result.Data.Longitude);
						UserPosition = MapPosition;
						ShowTwoYardsByPosition();
					}
				}
			}

			IsBusy = false;
		}

		public void ShowTwoYardsByPosition()
		{
			MyYards =
				new ObservableCollection<Objects.Yard>(AssociateRelativeDistances(Yards.ToList(), MapPosition.Latitude, MapPosition.Longitude, false));
			// The zoom radius is the second yard's DistanceFromUser plus 10 km. For example, 35
			// gives a 45 km radius. With fewer than two yards it falls back to 20, giving 30 km.
			var secondYardDistance = MyYards.Count >= 2 ? MyYards[1].DistanceFromUser : 20;
			ZoomLevel = Distance.FromKilometers(secondYardDistance + 10);
			Map.MoveToMapRegion(MapSpan.FromCenterAndRadius(MapPosition, ZoomLevel), true);
		}

		private void ToggleFavorites()
		{
			Analytics.TrackEvent("LocationsPageViewModel.ToggleFavorites tapped", new Dictionary<string, string>
			{
				{ "isFilteredByFavorites", IsFilteredByFavorites.ToString() }
			});

			LoadYardPins();
			RefreshMapYards();
		}

		private async Task LookupAddress()
		{
			// The command is already gated on HasAddress; this check covers a direct call while
			// Address is null.
			if (Address == null)
			{
				await _alerting.ShowDefaultWarning(Resources.Lang.ValidAddress);
				return;
			}

			Analytics.TrackEvent("LocationsPageViewModel.LookupAddress tapped", new Dictionary<string, string>
			{
				{ "address", Address }
			});

			IsBusy = true;
			var positions = await _processing.Process(_geoCoder.GetPositionsForAddressAsync(Address));
			IsBusy = false;

			if (positions.Canceled) return; 

			if (!positions.Succeed)
			{
				await _alerting.ShowDefaultWarning(Resources.Lang.ValidAddressError);
				return;
			}

			// Position is a struct, so an empty result yields (0,0). That fails the check below
			// and shows the not-found warning.
			var location = positions.Data.FirstOrDefault();

			if (Math.Abs(location.Latitude) > 0 & Math.Abs(location.Longitude) > 0)
			{
				MapPosition = new Position(location.Latitude, location.Longitude);
				ShowTwoYardsByPosition();
				// On success the selection page is popped, returning to the map, which is now
				// centered on the address.
				await _navigation.PopAsync();
			}
			else
			{
				await _alerting.ShowDefaultWarning(Resources.Lang.ValidAddressNotFound);
			}
		}

		private void LoadYardPins()
		{
			// Clearing in place keeps the bound collection instance; the pins are then refilled
			// from the current Yards.
			_pinCollection.Clear();

			// The subtitle format here must match the one in RefreshMapYards, because that method
			// maps a pin back to its yard by title and subtitle.
			PinCollection.AddRange(Yards.Select(item => new TKCustomMapPin()
			{
				Subtitle = $"{item.Address}, {item.City} {item.State} {item.ZipCode}",
				Title = item.DisplayTitle,
				Position = new Position(item.Latitude, item.Longitude),
				DefaultPinColor = (item.YardAlert ? AccentColor : PrimaryColor),
				ShowCallout = true,
				IsCalloutClickable = false
			}));
		}

		private void SetMapToShowAllYards()
		{
			Analytics.TrackEvent("LocationsPageViewModel.SetMapToShowAllYards tapped");

			Map.FitMapRegionToPositions(Yards.Select(y => new Position(y.Latitude, y.Longitude)), true, 20);
		}

		private async void SearchFor()
		{
			Analytics.TrackEvent("LocationsPageViewModel.SearchFor tapped");

			Address = string.Empty;
			await _navigation.PushAsync(new LocationSelectionPage(this, _navigation, _alerting));
		}

		private void RefreshMapYards()
		{
			if (Map?.MapRegion == null) return;

			var center = Map.MapRegion.Center;
			// The visible box is the region center plus or minus half its span. For example,
			// center latitude 40 with LatitudeDegrees 10 gives top 45 and bottom 35.
			var latDelta = Map.MapRegion.LatitudeDegrees / 2.0;
			var lonDelta = Map.MapRegion.LongitudeDegrees / 2.0;
			var left = center.Longitude - lonDelta;
			var right = center.Longitude + lonDelta;
			var top = center.Latitude + latDelta;
			var bottom = center.Latitude - latDelta;
			var previousYards = new List<Objects.Yard>();
			previousYards.AddRange(YardsInView);
			YardsInView = PinCollection.Where(pin =>
				pin.Position.Latitude <= top &&
				pin.Position.Latitude >= bottom &&
				pin.Position.Longitude <= right &&
				pin.Position.Longitude >= left
			).Select(pin => Yards.First(y => y.DisplayTitle == pin.Title && pin.Subtitle == $"{y.Address}, {y.City} {y.State} {y.ZipCode}")).ToList();

			// SequenceEqual compares order and elements, so MyYards is rebuilt only when the
			// visible set or its order changed. Distances are measured from UserPosition, not from
			// the map center.
			if (!YardsInView.SequenceEqual(previousYards))
			{
				MyYards.Clear();
				MyYards = new ObservableCollection<Objects.Yard>(AssociateRelativeDistances(YardsInView, UserPosition.Latitude, UserPosition.Longitude, false));
			}

			// The no-results message follows MyYards even when the visible set is unchanged.
			ShowNoResultsMessage = MyYards.Count == 0;
		}

		private async void GoToSelectedYard(Objects.Yard yard)
		{
			// Detaching before attaching keeps one handler per yard across repeated visits.
			yard.PropertyChanged -= OnYardPropertyChanged;
			yard.PropertyChanged += OnYardPropertyChanged;
			await _navigation.PushAsync(new LocationDetailPage(yard));
		}

		private void MapPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals(nameof(TKCustomMap.MapRegion)))
			{
				RefreshMapYards();
			}
		}

		/// <summary>
		/// Any change on an opened yard rebuilds the pins and the list, so that pin colors and the
		/// favorites filter reflect edits made on the detail page.
		/// </summary>
		private void OnYardPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			LoadYardPins();
			RefreshMapYards();
		}
	}
}
