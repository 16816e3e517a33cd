/*
 * Drives the home page's side menu: it builds the menu items and turns a selection into a new page
 * on the parent HomePageViewModel, a pushed web page, or a logout. It listens to three sources.
 * User changes re-announce User, a successful login switches the parent to the rewards page, and
 * alert badge changes rebuild the whole menu so the alerts item shows the new count. Menu items
 * are matched by their localized text, so each item's text must differ from the others.
 */
using ElsaRel.Services;
using ElsaRel.Common;
using ElsaRel.Objects;
using ElsaRel.Resources;
using ElsaRel.Views;
using Microsoft.AppCenter.Analytics;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace ElsaRel.ViewModels
{
    public class HomePageMasterViewModel : BaseViewModel
    {
        private readonly IUserService _userService;
        private readonly INavigator _navigator;
        private readonly IAlerting _alerting;

        /// <summary>
        /// Target of the sell-my-car menu item, opened in a pushed web view.
        /// </summary>
        public LinkItem TorroraLinkItem { get; set; }

        public HomePageMasterViewModel(HomePageViewModel parent, IUserService userService, INavigator navigator, IAlerting alerting)
            : base(navigator)
        {
            _userService = userService;
            _navigator = navigator;
            _alerting = alerting;

            // The configured base URL is used as is, with sellacar appended directly, so any
            // separating slash must come from the configured value.
            TorroraLinkItem = new LinkItem
            {
                Text = Lang.SellMyCarLabel,
                Url = $"{Config.Current.TorroraUrl}sellacar"
            };

            // Set before the handlers below are attached, since they write to Parent.CurrentPage.
            Parent = parent;
            GenerateMenu();

            // Each pair removes before adding, so this instance never holds two copies of the same
            // handler.
            _userService.UserChanged -= UserChanged;
            _userService.UserChanged += UserChanged;

            // LoginSuccessful is reached through the type, so this subscription is on a static
            // event.
            LoginPageViewModel.LoginSuccessful -= SetSuccessfulLoginPage;
            LoginPageViewModel.LoginSuccessful += SetSuccessfulLoginPage;

            Settings.AlertBadgeChanged -= AlertBadgeChanged;
            Settings.AlertBadgeChanged += AlertBadgeChanged;

            Analytics.TrackEvent("Initializing HomePageMasterViewModel");
        }

        public HomePageViewModel Parent { get; }

        public User User => _userService.User;

        /// <summary>
        /// Replaced wholesale by GenerateMenu; the setter raises no change, so callers announce
        /// MenuItems themselves.
        /// </summary>
        public ObservableCollection<MenuItem> MenuItems { get; set; }

        private MenuItem _selectedMenuItem;
        public MenuItem SelectedMenuItem
        {
            get
            {
                return _selectedMenuItem;
            }
            set
            {
                // Skips when SetProperty reports the value unchanged or the new value is null, so
                // picking the item already selected does nothing.
                if (!SetProperty(ref _selectedMenuItem, value) || _selectedMenuItem == null)
                    return;

                Analytics.TrackEvent("HomePageMasterViewModel.SelectedMenuItem tapped", new Dictionary<string, string> { { "menuText", value.MenuText } });

                OnSelectedMenuItemChanged(_selectedMenuItem);
            }
        }

        private void GenerateMenu()
        {
            // The alerts item reads its badge count from Settings at build time, so a new count
            // needs a rebuild.
            MenuItems = new ObservableCollection<MenuItem>
            {
                new MenuItem() { ImageResourceLocation = "ic_local_play_black.png", MenuText = Lang.Rewards, AutomationId = "HomePageMaster_Rewards_MenuItem" },
                new MenuItem() { ImageResourceLocation = "ic_directions_car_black.png", MenuText = Lang.MyGarage, AutomationId = "HomePageMaster_Garage_MenuItem" },
                new MenuItem() { ImageResourceLocation = "ic_search_black.png", MenuText = Lang.SearchByPart, AutomationId = "HomePageMaster_SearchByPart_MenuItem" },
                new MenuItem() { ImageResourceLocation = "ic_check_black.png", MenuText = Lang.SellMyCarLabel },
                new MenuItem() { ImageResourceLocation = "ic_account_circle_black.png", MenuText = Lang.Profile, AutomationId = "HomePageMaster_Profile_MenuItem" },
                new MenuItem() { ImageResourceLocation = "ic_location_on_black.png", MenuText = Lang.Locations, AutomationId = "HomePageMaster_Locations_MenuItem" },
                new MenuItem() { ImageResourceLocation = "ic_message_black.png", MenuText = Lang.Alerts, BadgeValue = Settings.AlertBadge, AutomationId= "HomePageMaster_Alerts_MenuItem" },
                new MenuItem() { ImageResourceLocation = "ic_info_black.png", MenuText = Lang.About, AutomationId = "HomePageMaster_About_MenuItem" },
                new MenuItem() { ImageResourceLocation = "ic_arrow_back_black.png", MenuText = Lang.Logout, AutomationId = "HomePageMaster_Logout_MenuItem" }
            };
        }

        /// <summary>
        /// Dispatches by comparing MenuText with the localized strings; an item whose text matches
        /// none of them does nothing.
        /// </summary>
        private async void OnSelectedMenuItemChanged(MenuItem menuItem)
        {
            if (menuItem.MenuText == Lang.Rewards)
            {
                Parent.CurrentPage = new RewardsPage();
            }
            else if (menuItem.MenuText == Lang.MyGarage)
            {
                Parent.CurrentPage = new GaragePage();
            }
            else if (menuItem.MenuText == Lang.Profile)
            {
                Parent.CurrentPage = new ProfilePage();
            }
            else if (menuItem.MenuText == Lang.Locations)
            {
                // Asks for location permission when it is not granted, showing an explanation
                // first if the platform suggests one; the locations page opens whatever the
                // answer.
                if (await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location) != PermissionStatus.Granted)
                {
                    if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Location))
                    {
                        await _alerting.Show(Lang.LocationNeededTitle, Lang.LocationNeededText, Lang.OK);
                    }

                    await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
                }

                Parent.CurrentPage = new LocationsPage();
            }
            else if (menuItem.MenuText == Lang.About)
            {
                Parent.CurrentPage = new AboutPage();
            }
            else if (menuItem.MenuText == Lang.Logout)
            {
                _userService.ClearUserCache();
                _navigator.ShowLogin();
            }
            else if (menuItem.MenuText == Lang.Alerts)
            {
                Parent.CurrentPage = new AlertsPage();
            }
            else if (menuItem.MenuText == Lang.SearchByPart)
            {
                // Passes the yard whose LocationCode equals the user's home yard code, or null
                // when none matches.
                Parent.CurrentPage = new PartSearchPage(Settings.Yards.FirstOrDefault(y => y.LocationCode == Settings.User.HomeYardLocationCode));
                
            }
            else if (menuItem.MenuText == Lang.SellMyCarLabel)
            {
                // Pushed onto the navigation stack instead of replacing CurrentPage.
                await _navigator.PushAsync(new WebViewPage(TorroraLinkItem.Url, TorroraLinkItem.Text));
            }
        }

        private void SetSuccessfulLoginPage(object sender, EventArgs args)
        {
            Parent.CurrentPage = new RewardsPage();
        }

        /// <summary>
        /// Re-announces User so bindings read the service's current user; the user argument is not
        /// used.
        /// </summary>
        private void UserChanged(object sender, User user)
        {
            OnPropertyChanged("User");
        }
        
        /// <summary>
        /// Rebuilds every item instead of updating the alerts item's BadgeValue, then announces the
        /// new collection.
        /// </summary>
        private void AlertBadgeChanged(object sender, int badgeValue)
        {
            GenerateMenu();
            OnPropertyChanged("MenuItems");
        }
    }
}
