/*
 * Holds the profile form state shared by registration and profile editing: the User being edited,
 * the chosen yard and state, and validation flags bound to the view. Every *Invalid flag reads
 * false until CheckValues is set, so errors stay hidden until a subclass validates. CanSave turns
 * checking on, raises change notices for each flag and returns whether all pass.
 * CheckUserNameAndEmailAvailability is the server-side step that subclasses await once their local
 * validation passes; it marks the unavailable flags when a check task faults.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using ElsaRel.Common;
using ElsaRel.Objects;
using ElsaRel.Objects.Transfers.Responses;
using ElsaRel.Resources;
using ElsaRel.Services;
using Xamarin.Forms;
using Analytics = Microsoft.AppCenter.Analytics.Analytics;

namespace ElsaRel.ViewModels
{
    public class ProfilePageBase : UpdatePasswordBase
    {
        protected readonly IYardService YardService;
        protected readonly IUserService UserService;
        protected readonly IProcessing Processing;
        private Yard _selectedYard;
        private string _selectedState;
        /// <summary>
        /// Set by CheckUserNameAndEmailAvailability when a server check faults, and cleared again
        /// at each local validation.
        /// </summary>
        private bool _userNameUnavailable;
        private bool _emailUnavailable;
        private string _termsHtml;
        /// <summary>
        /// The object being edited. Subclasses replace the whole instance: ProfilePageViewModel
        /// uses the result of GetCopy from the service, and registration uses a fresh User. The
        /// User property always returns whatever is stored here.
        /// </summary>
        protected User UserBackingStore = new User();

        public ProfilePageBase(IYardService yardService, IUserService userService, IProcessing processing, INavigator navigator) : base(navigator)
        {
            YardService = yardService;
            UserService = userService;
            Processing = processing;
        }

        public ICommand SaveCommand { get; set; }
        public string CancelButtonText { get; set; }
        public User User => UserBackingStore;

        public IEnumerable<Yard> Yards => YardService.Yards;
        public IEnumerable<string> States => Constants.States;

        public Yard SelectedYard
        {
            get => _selectedYard;
            set
            {
                // The cast needs SaveCommand to already hold a Xamarin.Forms Command when this
                // setter runs. If SaveCommand is still null or holds another ICommand, the setter
                // throws, so subclasses assign SaveCommand first in their constructors.
                SetProperty(ref _selectedYard, value);
                ((Command)SaveCommand).ChangeCanExecute();
            }
        }

        public string SelectedState
        {
            get => _selectedState;
            set
            {
                // Same ordering requirement as SelectedYard: SaveCommand must be a Command before
                // a state is set.
                SetProperty(ref _selectedState, value);
                ((Command)SaveCommand).ChangeCanExecute();
            }
        }

        public string TermsHtml
        {
            get => _termsHtml;
            set => SetProperty(ref _termsHtml, value);
        }

        public string UserName
        {
            // Falls back to an empty string, so the length checks in UserNameInvalid never see
            // null. The setter writes to User directly and raises no change notice.
            get => User?.UserName ?? string.Empty;
            set => User.UserName = value;
        }
        /// <summary>
        /// Accepts 3 to 50 characters: "ab" is invalid and "abc" is valid.
        /// </summary>
        public bool UserNameInvalid => CheckValues && (UserName.Length < 3 || UserName.Length > 50);
        public bool UserNameUnavailable
        {
            get => _userNameUnavailable;
            set => SetProperty(ref _userNameUnavailable, value);
        }

        public string Email
        {
            get => User?.Email ?? string.Empty;
            set => User.Email = value;
        }

        /// <summary>
        /// Case-insensitive match against the whole address. An empty Email fails the match, so a
        /// blank field counts as invalid once checking is on.
        /// </summary>
        public bool EmailInvalid => CheckValues && !Regex.IsMatch(Email, @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$", RegexOptions.IgnoreCase);
        public bool EmailUnavailable
        {
            get => _emailUnavailable;
            set => SetProperty(ref _emailUnavailable, value);
        }

        public bool FirstNameInvalid => CheckValues && User.FirstName.Length < 2;
        public bool LastNameInvalid => CheckValues && User.LastName.Length < 1;
        /// <summary>
        /// Address is required, with at least 3 characters, when the user opts into marketing mail.
        /// Otherwise it may be null, but any non-null value still needs 3 characters. With
        /// CanMarketingMail false, null passes while "ab" or an empty string fails.
        /// </summary>
        public bool AddressInvalid => CheckValues && ((User.CanMarketingMail && (User.Address == null || User.Address.Length < 3)) || (User.Address != null && User.Address.Length < 3));
        /// <summary>
        /// Same rule as AddressInvalid with a 2-character minimum: null passes only when
        /// CanMarketingMail is false.
        /// </summary>
        public bool CityInvalid => CheckValues && ((User.CanMarketingMail && (User.City == null || User.City.Length < 2)) || (User.City != null && User.City.Length < 2));
        /// <summary>
        /// A state is required only for marketing mail; otherwise a missing selection is accepted.
        /// </summary>
        public bool StateInvalid => CheckValues && User.CanMarketingMail && string.IsNullOrEmpty(SelectedState);
        /// <summary>
        /// Requires exactly five digits, so both "1234" and "12345-6789" fail.
        /// </summary>
        public bool PostalCodeInvalid => CheckValues && !Regex.IsMatch(User.PostalCode, @"^\d{5}$");
        /// <summary>
        /// The phone number is passed through FormattingUtility.StripDashes, and the result must be
        /// exactly ten digits.
        /// </summary>
        public bool PhoneNumberInvalid => CheckValues && !Regex.IsMatch(FormattingUtility.StripDashes(User.PhoneNumber), @"^\d{10}$");
        /// <summary>
        /// Anything other than true fails, so the terms agreement must be explicitly set.
        /// </summary>
        public bool AgreementInvalid => CheckValues && User.AgreedToTermsAndConditions != true;
        public bool YardInvalid => CheckValues && SelectedYard == null;
        public bool IsNewProfile { get; set; }

        /// <summary>
        /// Asks the user service about the email and the user name at once and reports whether both
        /// are usable. A cancelled run returns false and leaves the flags alone. A successful run
        /// returns true. On any other outcome, each check task that faulted sets its matching
        /// unavailable flag, and the method returns false.
        /// </summary>
        protected async Task<bool> CheckUserNameAndEmailAvailability()
        {
            Analytics.TrackEvent("ProfilePageBase.CheckUserNameAndEmailAvailability triggered", new Dictionary<string, string>
            {
                { "username",  UserName },
                { "email",     Email }
            });

            var processEmail = UserService.EmailAvailableForUse(Email);
            var processUserName = UserService.UserNameAvailableForUse(UserName);
            // Both checks were started on the previous lines, so they run concurrently and Process
            // awaits them together.
            var response = await Processing.Process(Task.WhenAll(processEmail, processUserName));
            if (response.Canceled)
            {
                return false;
            }

            if (response.Succeed)
            {
                return true;
            }

            // A faulted task is what marks a value as taken. A failure that faults neither task
            // returns false with both flags left false.
            if (processEmail.IsFaulted)
            {
                EmailUnavailable = true;
            }

            if (processUserName.IsFaulted)
            {
                UserNameUnavailable = true;
            }

            return false;
        }

        /// <summary>
        /// Runs every local validation for the full profile form. Setting CheckValues first makes
        /// the *Invalid getters report real results, and the OnPropertyChanged calls make bound
        /// error labels re-read them. The unavailable flags are cleared because they describe an
        /// earlier server check, which the caller reruns after this returns true. The base class
        /// password checks are not part of this result.
        /// </summary>
        protected bool CanSave()
        {
            CheckValues = true;
            OnPropertyChanged(nameof(FirstNameInvalid));
            OnPropertyChanged(nameof(LastNameInvalid));
            OnPropertyChanged(nameof(EmailInvalid));
            OnPropertyChanged(nameof(AddressInvalid));
            OnPropertyChanged(nameof(CityInvalid));
            OnPropertyChanged(nameof(StateInvalid));
            OnPropertyChanged(nameof(PostalCodeInvalid));
            OnPropertyChanged(nameof(PhoneNumberInvalid));
            OnPropertyChanged(nameof(AgreementInvalid));
            OnPropertyChanged(nameof(YardInvalid));
            OnPropertyChanged(nameof(UserNameInvalid));
            EmailUnavailable = false;
            UserNameUnavailable = false;
            // All eleven flags must be false. For example, an otherwise valid form with no yard
            // selected fails on YardInvalid alone.
            return !FirstNameInvalid && !LastNameInvalid && !EmailInvalid && !AddressInvalid && !CityInvalid && !StateInvalid && !PostalCodeInvalid && !PhoneNumberInvalid && !AgreementInvalid && !YardInvalid && !UserNameInvalid;
        }
    }
}
