/*
 * Holds the page shown inside the home screen and loads user and yard data when it appears. Other
 * code picks a page by setting the static DesiredPage to a view type name. The static
 * DesiredPageChanged event then makes the newest instance build that page by reflection and assign
 * it to CurrentPage. OnAppearing refreshes the user and yards together, then sends the user to
 * login or to the terms page when needed.
 */
using ElsaRel.Services;
using ElsaRel.Views;
using Microsoft.AppCenter.Analytics;
using System;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ElsaRel.ViewModels
{
    public class HomePageViewModel : BaseViewModel
    {
        private readonly INavigator _navigator;
        private readonly IUserService _userService;
        private readonly IYardService _yardService;
        private readonly IProcessing _processing;
        private readonly IAlerting _alerting;

        private Page _currentPage;

        public HomePageViewModel(INavigator navigator, IUserService userService, IYardService yardService, IProcessing processing, IAlerting alerting) : base(navigator)
        {
            _navigator = navigator;
            _userService = userService;
            _yardService = yardService;
            _processing = processing;
            _alerting = alerting;

            // Only the newest home page view model follows the desired page.
            DesiredPageChanged = (sender, args) => { };
            DesiredPageChanged += SetCurrentPage;

            Analytics.TrackEvent("Initializing HomePageViewModel");
        }
        
        private static string _desiredPage;
        public static string DesiredPage
        {
            get { return _desiredPage; }
            set
            {
                _desiredPage = value;
                // Raised on every set, even with an unchanged name, so the page is rebuilt each
                // time.
                DesiredPageChanged(null, EventArgs.Empty);
            }
        }

        public Page CurrentPage
        {
            get { return _currentPage; }
            set { SetProperty(ref _currentPage, value); }
        }

        /// <summary>
        /// Starts with an empty handler so raising it never meets a null delegate.
        /// </summary>
        public static event EventHandler DesiredPageChanged = (sender, args) => { };

        public static Page GetPage(string pageName)
        {
            // Looks the name up as a type in ElsaRel.Views within the assembly that holds
            // HomePage, so "GaragePage" yields a new ElsaRel.Views.GaragePage; an unknown name
            // falls back to RewardsPage. The type needs a public parameterless constructor.
            return Activator.CreateInstance(typeof(HomePage).GetTypeInfo().Assembly.GetType($"ElsaRel.Views.{pageName}") ?? typeof(RewardsPage)) as Page;
        }

        public async void OnAppearing()
        {
            // Both refreshes run at once and are reported as one response.
            var refreshUserResponse = await _processing.Process(Task.WhenAll(_userService.RefreshUser(false), _yardService.RefreshYards()));

            if (!refreshUserResponse.Succeed)
            {
                await _alerting.ShowDefaultWarning(refreshUserResponse.GetFormattedErrors(" "));
            }

            // Login takes precedence; the terms check reads Settings.User rather than the user
            // service.
            if (_userService.User == null)
            {
                _navigator.ShowLogin();
            }
            else if (Settings.User?.NeedsToAgreedToTermsAndConditions ?? false)
            {
                await _navigator.PushModalAsync(new AcceptTermsPage());
            }
        }

        private void SetCurrentPage(object sender, EventArgs args)
        {
            CurrentPage = GetPage(DesiredPage);
        }
    }
}
