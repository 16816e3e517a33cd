/*
 * Backs a yard detail page that shows one map pin centred on the yard, its distance in miles and
 * its web links, and handles favorite toggling, calling, directions and part search. The caller
 * assigns Yard before Init, which enables the favorite toggle and places the pin and map region
 * from the yard's coordinates. Toggling a favorite flips Yard.YardAlert locally and keeps the
 * command disabled until the yard service raises YardFavoriteUpdateComplete.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.AppCenter.Analytics;
using ElsaRel.Common;
using ElsaRel.Helpers;
using ElsaRel.Objects;
using ElsaRel.Resources;
using ElsaRel.Services;
using ElsaRel.Views;
using Plugin.Messaging;
using TK.CustomMap;
using Xamarin.Forms;


namespace ElsaRel.ViewModels
{
    // ReSharper disable once ClassNeverInstantiated.Global
    public class LocationDetailPageViewModel : BaseViewModel
    {
        private readonly IYardService _yardService;
        private readonly INavigation _navigation;

        private Yard _yard = new Yard();
        private ObservableCollection<TKCustomMapPin> _pinCollection = new ObservableCollection<TKCustomMapPin>();

        /// <summary>
        /// Backs the CanExecute of ToggleFavoriteCommand and is false while a favorite update is
        /// pending.
        /// </summary>
        private bool _canToggleFavorite;

        public LocationDetailPageViewModel(IYardService yardService, INavigation navigation) : base(navigation)
        {
            _yardService = yardService;
            _navigation = navigation;

            // Created once here, unlike the expression-bodied commands, so the CanToggleFavorite
            // setter can cast it and call ChangeCanExecute on the same instance.
            ToggleFavoriteCommand =
                new Command(ToggleFavorite, () => CanToggleFavorite); 
            Analytics.TrackEvent("Initializing LocationDetailPageViewModel");
        }

        public TKCustomMap Map { get; set; } = new TKCustomMap();
        public ICommand ToggleFavoriteCommand { get; }
        public ICommand PhoneNumberTappedCommand => new Command(PhoneNumberTapped);
        public ICommand AddressTappedCommand => new Command(async () => await AddressTapped());
        public ICommand LinkTappedCommand => new Command<LinkItem>(LinkTapped);
        public ICommand SearchByPartCommand => new Command(SearchByPart);

        public bool CanToggleFavorite
        {
            get { return _canToggleFavorite; }
            set
            {
                // ChangeCanExecute makes bound controls query CanToggleFavorite again, so the
                // button enables and disables with this value.
                SetProperty(ref _canToggleFavorite, value);
                ((Command)ToggleFavoriteCommand).ChangeCanExecute();
            }
        }
        public Yard Yard
        {
            get { return _yard; }
            set { SetProperty(ref _yard, value); }
        }

        public ObservableCollection<TKCustomMapPin> PinCollection
        {
            get { return _pinCollection; }
            set { SetProperty(ref _pinCollection, value); }
        }

        public string ToggleFavoriteIcon
        {
            get
            {
                // A null Yard counts as not a favorite. The value is computed, so ToggleFavorite
                // raises its change notice by hand.
                var alert = Yard?.YardAlert ?? false;
                return !alert
                    ? "ic_star_border_white.png"
                    : "ic_star_white.png";
            }
        }

        /// <summary>
        /// Thirty percent of the screen height, truncated, so 812 gives 243.6 and then 243.
        /// </summary>
        public int MapDisplayHeight => (int)(App.DeviceScreenHeight * 0.3);
        /// <summary>
        /// Converts DistanceFromUser from kilometres to miles and rounds to two places with
        /// midpoints away from zero, so 10 gives 6.21371192 and then "6.21 mi".
        /// </summary>
        public string DistanceToUserInMiles => $"{Math.Round(Yard.DistanceFromUser * 0.621371192, 2, MidpointRounding.AwayFromZero)} mi";
        /// <summary>
        /// Each read builds a new LinkItem from the current Yard's URL, and the parts and
        /// sell-your-car links below work the same way.
        /// </summary>
        public LinkItem InventoryLink => new LinkItem {Text = Lang.VehicleInventoryLabel, Url = Yard.WebsiteUrlInventory};
        public LinkItem PartsLink => new LinkItem { Text = Lang.PartsPricesLabel, Url = Yard.WebsiteUrlParts };
        public LinkItem SellCarLink => new LinkItem { Text = Lang.SellYourCarLabel, Url = Yard.WebsiteUrlSellYourCar };

        public void Init()
        {
            CanToggleFavorite = true;

            // Init adds a pin without clearing the collection, so a second call leaves two pins.
            PinCollection.Add(new TKCustomMapPin
            {
                Position = new Position(Yard.Latitude, Yard.Longitude),
                ShowCallout = false
            });

            // Centres the visible region on the same coordinates with a quarter-mile radius.
            Map.MapRegion = MapSpan.FromCenterAndRadius(
                new Position(Yard.Latitude, Yard.Longitude), Distance.FromMiles(0.25));
        }

        private void ToggleFavorite()
        {
            Analytics.TrackEvent("LocationDetailPageViewModel.ToggleFavorite tapped", new Dictionary<string, string>
            {
                {"locationCode", Yard.LocationCode.ToString() },
                {"set_to", FormattingUtility.ToYesNo(!Yard.YardAlert) }
            });

            // The command is disabled before the flip, so repeated taps cannot start overlapping
            // updates.
            CanToggleFavorite = false;
            // Removing the handler before adding it keeps a single subscription even if this runs
            // again before the event fires.
            _yardService.YardFavoriteUpdateComplete -= AllowFavoriteToggle;
            _yardService.YardFavoriteUpdateComplete += AllowFavoriteToggle;
            Yard.YardAlert = !Yard.YardAlert;
            OnPropertyChanged(nameof(ToggleFavoriteIcon));
        }

        /// <summary>
        /// Runs once per toggle: it unsubscribes itself and re-enables the command. If the event
        /// never fires, the toggle stays disabled.
        /// </summary>
        private void AllowFavoriteToggle(object sender, EventArgs args)
        {
            _yardService.YardFavoriteUpdateComplete -= AllowFavoriteToggle;
            CanToggleFavorite = true;
        }

        private void PhoneNumberTapped()
        {
            Analytics.TrackEvent("LocationDetailPageViewModel.PhoneNumberTapped tapped");
            var dialer = CrossMessaging.Current.PhoneDialer;
            // On devices that cannot place calls, the tap does nothing.
            if (dialer.CanMakePhoneCall)
                dialer.MakePhoneCall(Yard.PhoneNumber);
        }

        private async Task AddressTapped()
        {
            Analytics.TrackEvent("LocationDetailPageViewModel.AddressTapped tapped");
            await NavigationHelper.NavigateToAddress(Yard.FullAddress);
        }

        private async void LinkTapped(LinkItem link)
        {
            Analytics.TrackEvent("LocationDetailPageViewModel.LinkTapped tapped", new Dictionary<string, string>
            {
                {"value", link.Text }
            });
            await _navigation.PushAsync(new WebViewPage(link.Url, link.Text));
        }

        private async void SearchByPart()
        {
            Analytics.TrackEvent("LocationDetailPageViewModel.SearchByPart tapped", new Dictionary<string, string>
            {
                {"locationCode", Yard?.LocationCode.ToString()}
            });
            // Passes the backing field, which is the same object the Yard property returns.
            await _navigation.PushAsync(new PartSearchPage(_yard));
        }
    }
}
