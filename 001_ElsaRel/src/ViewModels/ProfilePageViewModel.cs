/*
 * Drives the edit-profile screen for a signed-in user. The constructor wires commands, subscribes
 * to yard changes, fills the form from the user service's current user and starts a background
 * refresh of the user and yards. Yard-change events, and user-change events once Save has
 * subscribed, go back through OnChange, which reloads User and reselects the yard and state from
 * it. Save validates locally, checks name and email availability, logs an analytics snapshot and
 * sends the edited User to the user service. The password dialog opens modally and closes when
 * UpdatePasswordPageViewModel raises its static PasswordUpdated event.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using ElsaRel.Objects;
using ElsaRel.Resources;
using ElsaRel.Services;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Analytics = Microsoft.AppCenter.Analytics.Analytics;

namespace ElsaRel.ViewModels
{
    public class ProfilePageViewModel : ProfilePageBase
    {
        private readonly IAlerting _alerting;
        private readonly INavigator _navigator;
        private readonly IMapper _mapper;

        public ProfilePageViewModel(IUserService userService, IYardService yardService,
            IProcessing processing, IAlerting alerting, INavigator navigator, IMapper mapper) :
            base(yardService, userService, processing, navigator)
        {
            _alerting = alerting;
            _navigator = navigator;
            _mapper = mapper;

            // Assigned before OnChange runs below, because setting SelectedYard and SelectedState
            // calls ChangeCanExecute on this command.
            SaveCommand = new Command(async () => { await Save(); });

            UpdatePasswordCommand = new Command(async () =>
            {
                // Removing before adding keeps a single subscription to the static event however
                // often the button is tapped. ClosePasswordModal unsubscribes itself when the
                // event fires.
                UpdatePasswordPageViewModel.PasswordUpdated -= ClosePasswordModal;
                UpdatePasswordPageViewModel.PasswordUpdated += ClosePasswordModal;
                await _navigator.PushModalAsync(new NavigationPage(new Views.UpdatePasswordPage()));
            });

            // Same remove-then-add pattern, so this instance never handles YardsChanged twice.
            YardService.YardsChanged -= YardsChanged;
            YardService.YardsChanged += YardsChanged;

            // OnChange fills the form from whatever user is already loaded. Init then refreshes in
            // the background without being awaited, since a constructor cannot await.
            OnChange();
            Init();

            CancelButtonText = Lang.Cancel;
            Analytics.TrackEvent("Initializing ProfilePageViewModel", null);
        }

        public void OnAppearing()
        {
            // Placeholders in the localized terms HTML are replaced with the configured links and
            // with colours matching the current system theme: light text on a dark background in
            // dark mode. Each Replace reassigns TermsHtml, so bindings are notified several times.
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
        }

        private void UserChanged(object sender, User args)
        {
            OnChange();
        }

        private void YardsChanged(object sender, EventArgs args)
        {
            OnChange();
        }

        /// <summary>
        /// The user is replaced only when the service has one. Then the yard whose LocationCode
        /// equals the user's HomeYardLocationCode, and the state equal to the user's State, are
        /// selected; either becomes null when nothing matches.
        /// </summary>
        private void OnChange()
        {
            if (UserService?.User != null)
            {
                SetUser();
            }

            OnPropertyChanged(nameof(Yards));
            SelectedYard = Yards.FirstOrDefault(x => x.LocationCode == User?.HomeYardLocationCode);
            SelectedState = States.FirstOrDefault(x => x == User?.State);
        }

        private void SetUser()
        {
            // Replaces the edited object with the result of GetCopy on the service user and raises
            // a change for User so bound fields re-read it. Edits made to the previous object are
            // no longer shown.
            UserBackingStore = UserService.User.GetCopy();
            OnPropertyChanged(nameof(User));
        }

        private async void Init()
        {
            // The user and yards are refreshed concurrently. Cancellation is silent, and any other
            // failure is shown as a warning.
            var response = await Processing.Process(Task.WhenAll(UserService.RefreshUser(), YardService.RefreshYards()));
            if (response.Canceled)
            {
                return;
            }

            if (!response.Succeed)
            {
                await _alerting.ShowDefaultWarning(response.GetFormattedErrors());
            }
        }

        private async Task Save()
        {
            if (!CanSave())
            {
                return;
            }

            // The UserChanged handler is attached only here. Service user changes therefore reach
            // this screen only after the first save that passes local validation. Removing first
            // prevents a double subscription.
            UserService.UserChanged -= UserChanged;
            UserService.UserChanged += UserChanged;

            // The yard and state are copied onto User only when selected; otherwise User keeps its
            // existing values.
            if (SelectedYard != null)
            {
                User.HomeYardLocationCode = SelectedYard.LocationCode;
            }

            if (SelectedState != null)
            {
                User.State = SelectedState;
            }

            // IsBusy stays true across the availability check and the save, and it is cleared on
            // every return path after this point.
            IsBusy = true;
            if (!await CheckUserNameAndEmailAvailability())
            {
                IsBusy = false;
                return;
            }

            // Runs on the thread pool without being awaited. The user is mapped to
            // UserForAnalytics and round-tripped through JSON to get the string dictionary that
            // TrackEvent takes. The save below does not wait for it.
            Task.Run(() =>
            {
                var analytics = JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, string>>(
                    JsonConvert.SerializeObject(_mapper.Map<UserForAnalytics>(UserBackingStore)));
                Analytics.TrackEvent("ProfilePageViewModel.Save tapped", analytics);
            });

            var response = await Processing.Process(UserService.SaveUser(UserBackingStore));
            IsBusy = false;
            if (response.Canceled)
            {
                return;
            }

            if (!response.Succeed)
            {
                await _alerting.ShowDefaultWarning(response.GetFormattedErrors());
            }
        }

        /// <summary>
        /// Handles both outcomes of the password page and ignores the bool. It detaches itself,
        /// clears IsBusy and pops the modal stack.
        /// </summary>
        private async void ClosePasswordModal(object sender, bool args)
        {
            UpdatePasswordPageViewModel.PasswordUpdated -= ClosePasswordModal;
            IsBusy = false;
            await _navigator.PopModalStackAsync(true);
        }
    }
}
