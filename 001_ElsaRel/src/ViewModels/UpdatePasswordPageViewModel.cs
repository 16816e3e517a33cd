/*
 * Lets the user change their password and reports the result through the static PasswordUpdated
 * event: false from Cancel, and true after the service accepts the new password. Save first
 * validates the length and the confirmation. On a service failure it shows a warning and stays on
 * the page so the user can retry.
 */
using System;
using System.Threading.Tasks;
using ElsaRel.Objects.Transfers.Responses;
using ElsaRel.Resources;
using ElsaRel.Services;
using Xamarin.Forms;

namespace ElsaRel.ViewModels
{
    public class UpdatePasswordPageViewModel : UpdatePasswordBase
    {
        /// <summary>
        /// Static, so every subscriber hears every raise. The sender is always null, and the bool
        /// says whether the password changed.
        /// </summary>
        public static event EventHandler<bool> PasswordUpdated;
        private readonly IUserService _userService;
        private readonly IProcessing _processing;
        private readonly IAlerting _alerting;

        public UpdatePasswordPageViewModel(IUserService userService, IProcessing processing, IAlerting alerting, INavigator navigation) : base(navigation)
        {
            _userService = userService;
            _processing = processing;
            _alerting = alerting;

            CancelCommand = new Command(() =>
            {
                PasswordUpdated?.Invoke(null, false);
            });
            UpdatePasswordCommand = new Command(async () => { await Save(); });

            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Initializing UpdatePasswordPageViewModel", null);
        }

        /// <summary>
        /// True when the current user is flagged to change their password, and false when the
        /// service or the user is missing.
        /// </summary>
        public bool DisplayInstructions => _userService?.User?.ForceChangePassword ?? false;

        private async Task Save()
        {
            if (!CanSave())
            {
                return;
            }

            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("UpdatePasswordPageViewModel.Save tapped", null);

            IsBusy = true;

            var response = await _processing.Process<ObrenexApiResponse<bool>>(_userService.UpdatePassword(Password));
            IsBusy = false;
            if (response.Canceled)
            {
                return;
            }

            if (!response.Succeed)
            {
                await _alerting.ShowDefaultWarning(response.GetFormattedErrors());
                return;
            }
            PasswordUpdated?.Invoke(null, true);
        }

        /// <summary>
        /// Checks only the two password rules, turning checking on so the error labels show.
        /// </summary>
        private bool CanSave()
        {
            CheckValues = true;
            OnPropertyChanged(nameof(PasswordInvalid));
            OnPropertyChanged(nameof(PasswordsDontMatch));
            return !PasswordInvalid && !PasswordsDontMatch;
        }
    }
}
