/*
 * Runs sign-up in two steps on one view model. The first page collects user name, email and
 * password. Next validates those fields and checks availability on the server; if both are free,
 * it starts a fresh User holding only the name and email and pushes ProfilePage bound to this same
 * instance. On the second page, Save reuses ProfilePageBase validation, creates the account, signs
 * in with the new credentials and raises the static ProfileCreatedEvent.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using ElsaRel.Common;
using ElsaRel.Objects;
using ElsaRel.Objects.Transfers.Responses;
using ElsaRel.Resources;
using ElsaRel.Services;
using ElsaRel.Views;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Analytics = Microsoft.AppCenter.Analytics.Analytics;

namespace ElsaRel.ViewModels
{
    public class RegistrationPageViewModel : ProfilePageBase
    {
        private readonly IAlerting _alerting;
        private readonly INavigator _navigator;
        private readonly IMapper _mapper;
        /// <summary>
        /// Static, and raised with a null sender only after both account creation and
        /// authentication succeed.
        /// </summary>
        public static event EventHandler ProfileCreatedEvent;

        public RegistrationPageViewModel(IProcessing processing, IUserService userService, IYardService yardService,
            INavigator navigator, IAlerting alerting, IMapper mapper) : base(yardService, userService, processing, navigator)
        {
            _navigator = navigator;
            _alerting = alerting;
            _mapper = mapper;

            CancelCommand = new Command(async () =>
            {
                await _navigator.PopModalAsync();
            });

            SaveCommand = new Command(async () => { await Save(); });

            IsNewProfile = true;
            CancelButtonText = Lang.Back;
            Analytics.TrackEvent("Initializing RegistrationPageViewModel", null);
        }

        /// <summary>
        /// Returns a new Command each time the property is read.
        /// </summary>
        public ICommand NextCommand => new Command(Next);

        /// <summary>
        /// Turning CheckValues off and refreshing the flags hides any errors shown earlier when the
        /// page reappears. The terms HTML is built as on the profile screen. Yards are refreshed on
        /// every appearance; cancellation is silent and other failures show a warning.
        /// </summary>
        public async void OnAppearing()
        {
            CheckValues = false;
            RefreshErrorMessages();

            TermsHtml = Lang.TermsAndConditionsOnProfileScreen;
            TermsHtml = TermsHtml.Replace("[PRIVACYPOLICY]", Config.Current.PrivacyUrl);
            TermsHtml = TermsHtml.Replace("[TERMS]", Config.Current.TermsOfUseUrl);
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

            var response = await Processing.Process(YardService.RefreshYards());
            if (response.Canceled)
            {
                return;
            }

            if (!response.Succeed)
            {
                await _alerting.ShowDefaultWarning(response.GetFormattedErrors());
            }
        }

        private async void Next()
        {
            if (!CanNext())
            {
                return;
            }

            Analytics.TrackEvent("RegistrationPageViewModel.Next clicked", null);

            IsBusy = true;
            if (!await CheckUserNameAndEmailAvailability())
            {
                IsBusy = false;
                return;
            }

            // The initializer reads UserName and Email from the current backing store before the
            // new User replaces it, so only those two values carry over. Marketing choices and the
            // terms agreement start false.
            UserBackingStore = new User
            {
                UserName = UserName,
                Email = Email,
                CanMarketingEmail = false,
                CanMarketingMail = false,
                CanMarketingText = false,
                AgreedToTermsAndConditions = false
            };
            // Checking is switched off so the profile page opens without error messages. IsBusy is
            // cleared only after the push completes.
            CheckValues = false;
            await _navigator.PushModalAsync(new ProfilePage(this));
            IsBusy = false;
        }

        private async Task Save()
        {
            if (!CanSave())
            {
                return;
            }

            IsBusy = true;

            // SelectedYard cannot be null here: with CheckValues on, CanSave fails whenever
            // YardInvalid is true.
            User.HomeYardLocationCode = SelectedYard.LocationCode;
            User.State = SelectedState;
            // The password and its confirmation come from UpdatePasswordBase and were filled on
            // the first page.
            User.Password = Password;
            User.ConfirmPassword = PasswordVerification;

            Task.Run(() =>
            {
                var analytics = JsonConvert.DeserializeObject<Dictionary<string, string>>(JsonConvert.SerializeObject(_mapper.Map<UserForAnalytics>(UserBackingStore)));
                Analytics.TrackEvent("RegistrationPageViewModel.Save tapped", analytics);
            });

            // Each failure path clears IsBusy before returning, and a failed create stops before
            // authentication.
            var response = await Processing.Process(UserService.CreateUser(UserBackingStore));
            if (response.Canceled)
            {
                IsBusy = false;
                return;
            }

            if (!response.Succeed)
            {
                IsBusy = false;
                await _alerting.ShowDefaultWarning(response.GetFormattedErrors());
                return;
            }
            // Signs in with the user name and password just sent to CreateUser.
            var authResponse = await Processing.Process(UserService.Authenticate(UserBackingStore.UserName, UserBackingStore.Password));

            IsBusy = false;
            if (authResponse.Canceled)
            {
                return;
            }

            if (!authResponse.Succeed)
            {
                await _alerting.ShowDefaultWarning(authResponse.GetFormattedErrors());
                return;
            }
            ProfileCreatedEvent?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>
        /// Validates only the first-page fields, including the base password rules that CanSave
        /// does not check.
        /// </summary>
        private bool CanNext()
        {
            CheckValues = true;
            RefreshErrorMessages();
            return !UserNameInvalid && !EmailInvalid && !PasswordInvalid && !PasswordsDontMatch;
        }

        /// <summary>
        /// Raises change notices for the first-page flags and clears the server unavailability
        /// flags left from an earlier check.
        /// </summary>
        private void RefreshErrorMessages()
        {
            OnPropertyChanged(nameof(UserNameInvalid));
            OnPropertyChanged(nameof(EmailInvalid));
            OnPropertyChanged(nameof(PasswordInvalid));
            OnPropertyChanged(nameof(PasswordsDontMatch));
            EmailUnavailable = false;
            UserNameUnavailable = false;
        }
    }
}
