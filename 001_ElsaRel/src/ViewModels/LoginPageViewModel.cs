/*
 * Drives the sign-in screen: it checks input and connectivity, authenticates through the user
 * service, and ends the login flow. After authentication, a forced password change opens an update
 * page and waits for its static PasswordUpdated event. Otherwise SuccessfulLogin raises the static
 * LoginSuccessful event and pops the modal stack. Registration follows the same pattern through
 * ProfileCreatedEvent. Forgot-password uses a prompt whose input is checked on every keystroke.
 * The result then goes to the user service.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using ElsaRel.Common;
using ElsaRel.Services;
using ElsaRel.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Microsoft.AppCenter.Analytics;
using ElsaRel.Objects;
using ElsaRel.Objects.Transfers.Responses;
using static ElsaRel.Common.ColorConstants;

namespace ElsaRel.ViewModels
{
	public class LoginPageViewModel : BaseViewModel
	{
		private readonly IUserService _userService;
		private readonly INavigator _navigator;
		private readonly IAlerting _alerting;
		private readonly IProcessing _processing;
		private string _username;
		private string _password = string.Empty;
		private string _termsHtml;

		public LoginPageViewModel(IUserService userService, INavigator navigator, IAlerting alerting, IProcessing processing) : base(navigator)
		{
			_userService = userService;
			_navigator = navigator;
			_alerting = alerting;
			_processing = processing;
			Analytics.TrackEvent("Initializing LoginPageViewModel");
		}

		/// <summary>
		/// A null username is lazily filled from the saved login name; once set, later reads keep
		/// the stored value.
		/// </summary>
		public string Username { get => _username ?? (_username = Settings.LoginUserName); set => SetProperty(ref _username, value); }

		public string Password { get => _password; set => SetProperty(ref _password, value); }

		public string TermsHtml { get => _termsHtml; set => SetProperty(ref _termsHtml, value); }

		/// <summary>
		/// The empty delegate lets SuccessfulLogin invoke the event without a null check when
		/// nobody is subscribed.
		/// </summary>
		public static event EventHandler LoginSuccessful = delegate { };

		public ICommand SignInCommand => new Command(SignIn);

		public ICommand ForgotPasswordCommand => new Command(ForgotPassword);

		public ICommand CreateAccountCommand => new Command(CreateAccount);

		public bool IsNotProd => Config.Current.Environment != "Prod";
		public string Environment => Config.Current.Environment;

		public bool ShowDevLogInButton
		{
			get 
			{
				// The dev login button shows only when the configured environment is exactly
				// "Dev".
				if (Config.Current.Environment == "Dev")
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		public async void OnAppearing()
		{
			// A missing connection only warns here; the terms text is still prepared.
			if (Connectivity.NetworkAccess != NetworkAccess.Internet)
			{
				await _alerting.ShowDefaultWarning(Resources.Lang.NoNetworkError);
			}

			TermsHtml = Resources.Lang.TermsAndConditionsOnLogInScreen;
			// Placeholders in the localized terms text are replaced with configured links and
			// theme colors, so the HTML matches the current light or dark theme.
			TermsHtml = TermsHtml.Replace("[PRIVACYPOLICY]", Config.Current.PrivacyUrl);
			TermsHtml = TermsHtml.Replace("[TERMS]", Config.Current.TermsOfUseUrl);

			if(Application.Current.RequestedTheme == OSAppTheme.Dark)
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

		public async void SignIn()
		{
            // Usernames need at least 3 characters and passwords at least 6; null counts as length
            // 0.
            if ((Username?.Length ?? 0) < 3 || (Password?.Length ?? 0) < 6)
            {
                await _alerting.Show(Resources.Lang.LoginError, Resources.Lang.ValidUsernamePasswordRequired, Resources.Lang.OK);
                return;
            }

			if (Connectivity.NetworkAccess != NetworkAccess.Internet)
			{
				await _alerting.ShowDefaultWarning(Resources.Lang.NoNetworkError);
				return;
			}

			Analytics.TrackEvent("LoginPageViewModel.SignIn tapped", new Dictionary<string, string>
			{
				{ "userName", Username }
			});

			IsBusy = true;
			var login = await _processing.Process(_userService.Authenticate(Username, Password));

			// Each exit path after this point clears IsBusy so the busy indicator does not stay
			// on.
			if (login.Canceled)
			{
				IsBusy = false;
				return;
			}

			if (!login.Succeed)
			{
				await _alerting.ShowDefaultWarning(login.GetFormattedErrors(" "));
				IsBusy = false;
				return;
			}

			if (_userService.User.ForceChangePassword)
			{
				// Detaching before attaching keeps one handler across repeated sign-ins;
				// ProcessPasswordUpdate detaches it again once it fires.
				UpdatePasswordPageViewModel.PasswordUpdated -= ProcessPasswordUpdate;
				UpdatePasswordPageViewModel.PasswordUpdated += ProcessPasswordUpdate;
				await _navigator.PushModalAsync(new UpdatePasswordPage());
			}
			else
			{
				await SuccessfulLogin();
			}
			IsBusy = false;
		}

		public void ForgotPassword()
		{
			Analytics.TrackEvent("LoginPageViewModel.ForgotPassword tapped");

			// The prompt is shown on the main thread because dialogs must be created on the UI
			// thread.
			Device.BeginInvokeOnMainThread(() =>
			{
				UserDialogs.Instance.Prompt(new PromptConfig
				{
					MaxLength = 100,
					OkText = "Send Email",
					CancelText = "Cancel",
					Placeholder = "Email Address",
					InputType = InputType.Email,
					OnTextChanged = EmailKeyUp,
					Title = "Forgot Username or Password",
					OnAction = ProcessForgotPassword,
					IsCancellable = true
				});
			});
		}

		private static void EmailKeyUp(PromptTextChangedArgs args)
		{
			// IsValid is set on every text change, and the prompt reads it for the current input;
			// invalid entries are also sent to analytics.
			args.IsValid = Regex.IsMatch(args.Value, @"^(?("")("".+?(?<!\\)""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$", RegexOptions.IgnoreCase);

			if (!args.IsValid)
			{
				Analytics.TrackEvent("LoginPageViewModel.EmailKeyUp triggered", new Dictionary<string, string>
				{
					{ "email", args.Value }
				});
			}
		}

		private async void ProcessForgotPassword(PromptResult result)
		{
			if (!result.Ok) return;

			var response = await _processing.Process<ObrenexApiResponse<bool>>(_userService.ForgotPassword(result.Text));

			if (response.Canceled) return;

			if (!response.Succeed)
			{
				await _alerting.ShowDefaultWarning(response.GetFormattedErrors(" "));
				return;
			}

			// ResponseData chooses between the success and failure texts, and each is formatted
			// with the entered email.
			var displayMessage = string.Format(response.Data.ResponseData ? Resources.Lang.ForgotPasswordSuccess : Resources.Lang.ForgotPasswordFail, result.Text);

			Device.BeginInvokeOnMainThread(async () =>
			{
				await _alerting.ShowDefaultWarning(displayMessage);
			});
		}

		private async void CreateAccount()
		{
			Analytics.TrackEvent("LoginPageViewModel.CreateAccount tapped");
			RegistrationPageViewModel.ProfileCreatedEvent -= FinalizeSuccessfulLogin;
			RegistrationPageViewModel.ProfileCreatedEvent += FinalizeSuccessfulLogin;
			await _navigator.PushModalAsync(new RegistrationPage());
		}

		private async void FinalizeSuccessfulLogin(object sender, EventArgs args)
		{
			// Detaching first makes the handler run once per registration.
			RegistrationPageViewModel.ProfileCreatedEvent -= FinalizeSuccessfulLogin;
			await SuccessfulLogin();
		}

		private async Task SuccessfulLogin()
		{
			// Raised with a null sender; subscribers must not rely on the sender.
			LoginSuccessful(null, EventArgs.Empty);
			IsBusy = false;
			await _navigator.PopModalStackAsync(true);
		}

		private async void ProcessPasswordUpdate(object sender, bool passwordChanged)
		{
			UpdatePasswordPageViewModel.PasswordUpdated -= ProcessPasswordUpdate;

			// If the password was not changed, the cached user is cleared and only the update page
			// is closed, leaving the user on the login page signed out.
			if (passwordChanged)
			{
				await SuccessfulLogin();
			}
			else
			{
				_userService.ClearUserCache();
				await _navigator.PopModalAsync();
			}
		}
	}
}
