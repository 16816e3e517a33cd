/*
 * Shows the terms HTML and lets the user either accept it or log out. `OnAppearing` fills
 * `TermsHtml` from a resource string, replacing its placeholder tokens with the privacy and terms
 * addresses and with text and background colours chosen by the current theme. `Accept` marks the
 * cached user as agreeing and saves it through the processing wrapper. A cancelled save returns
 * silently, a failed one shows the errors, and a successful one closes the modal stack. `LogOut`
 * clears the cached user and shows the login.
 */
using System.Windows.Input;
using Microsoft.AppCenter.Analytics;
using ElsaRel.Common;
using ElsaRel.Services;
using Xamarin.Forms;

namespace ElsaRel.ViewModels
{
    public class AcceptTermsPageViewModel : BaseViewModel
    {
        private readonly IUserService _userService;
        private readonly IProcessing _processing;
        private readonly IAlerting _alerting;
        private readonly INavigator _navigator;

        private string _termsHtml;

        public AcceptTermsPageViewModel(IUserService userService, IProcessing processing, IAlerting alerting, INavigator navigator): base(navigator)
        {
            _userService = userService;
            _processing = processing;
            _alerting = alerting;
            _navigator = navigator;

            Analytics.TrackEvent("Initializing AcceptTermsPageViewModel");
        }

        /// <summary>
        /// Each read of the getter builds a new `Command`, with no can-execute condition.
        /// </summary>
        public ICommand AcceptCommand => new Command(Accept);

        public ICommand LogoutCommand => new Command(LogOut);

        public string TermsHtml
        {
            get => _termsHtml;
            set => SetProperty(ref _termsHtml, value);
        }

        public void OnAppearing()
        {
            // `OnAppearing` must run before the HTML is shown, since `TermsHtml` stays null until
            // then. Each step raises a change notification.
            TermsHtml = Resources.Lang.TermsAndConditionsOnProfileScreen;
            TermsHtml = TermsHtml.Replace("[PRIVACYPOLICY]", Config.Current.PrivacyUrl);
            TermsHtml = TermsHtml.Replace("[TERMS]", Config.Current.TermsOfUseUrl);

            // The theme is read only here, so a theme switch while the page is open keeps the old
            // colours until it appears again.
            if (Application.Current.RequestedTheme == OSAppTheme.Dark)
            {
                TermsHtml = TermsHtml.Replace("[TEXTCOLOR]", "#FFFFFF");
                TermsHtml = TermsHtml.Replace("[BACKGROUNDCOLOR]", "#121212");
            }
            else
            {
                TermsHtml = TermsHtml.Replace("[TEXTCOLOR]", "#4d4d4d");
                TermsHtml = TermsHtml.Replace("[BACKGROUNDCOLOR]", "#FFFFFF");
            }
        }

        private async void Accept()
        {
            Analytics.TrackEvent("AcceptTermsPageViewModel.Accept clicked");
            _userService.User.AgreedToTermsAndConditions = true;
            // `IsBusy` is cleared before the result is examined, so the busy indicator stops on
            // cancel, failure and success alike.
            IsBusy = true;
            var saveResponse = await _processing.Process(_userService.SaveUser(_userService.User));
            IsBusy = false;
            if (saveResponse.Canceled) 
                return;

            if (!saveResponse.Succeed)
            {
                await _alerting.ShowDefaultWarning(saveResponse.GetFormattedErrors());
                return;
            }

            // Closing the modal stack happens only after a successful save.
            await _navigator.PopModalStackAsync(true);
        }

        private void LogOut()
        {
            Analytics.TrackEvent("AcceptTermsPageViewModel.LogOut clicked");
            _userService.ClearUserCache();
            _navigator.ShowLogin();
        }
    }
}
