/*
 * Holds a user's profile, points, preferences and vehicles, and announces edits through the static
 * UserChanged event. Most profile setters trim their input and raise UserChanged with a null
 * sender on each assignment they accept, even when the value is unchanged. RefreshProfileInfo
 * copies a profile through those setters, so one refresh can raise the event several times.
 * GetCopy makes a detached copy by a JSON round trip, which also runs the setters. Because the
 * event is static, handlers hear changes from every User instance.
 */
using System;
using System.Collections.Generic;
using ElsaRel.Common;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace ElsaRel.Objects
{
    public class User
    {
        public string FirstName
        {
            get => _firstName;

            set
            {
                // Null leaves the current name untouched and raises no event. Unlike Address, City
                // and State, this field can never become null.
                if (value == null)
                {
                    return;
                }

                _firstName = value.Trim();

                // Invoke needs no null check because the event starts with an empty handler
                // attached.
                UserChanged.Invoke(null, EventArgs.Empty);
            }
        }

        public string Email
        {
            get => _email;

            set
            {
                if (value == null)
                {
                    return;
                }

                _email = value.Trim();

                UserChanged.Invoke(null, EventArgs.Empty);
            }
        }

        public string LastName
        {
            get => _lastName;

            set
            {
                if (value == null)
                {
                    return;
                }

                _lastName = value.Trim();

                UserChanged.Invoke(null, EventArgs.Empty);
            }
        }

        public string Address
        {
            get => _address;

            set
            {
                // Null, empty or whitespace-only input clears the field to null rather than to an
                // empty string. For example, "  " becomes null and " 12 Oak St " becomes "12 Oak
                // St".
                _address = string.IsNullOrWhiteSpace(value) ? null : value.Trim();

                UserChanged.Invoke(null, EventArgs.Empty);
            }
        }

        public string City
        {
            get => _city;

            set
            {
                // Follows the same clearing rule as Address: blank input stores null.
                _city = string.IsNullOrWhiteSpace(value) ? null : value.Trim();

                UserChanged.Invoke(null, EventArgs.Empty);
            }
        }

        public string State
        {
            get => _state;

            set
            {
                // Follows the same clearing rule as Address: blank input stores null.
                _state = string.IsNullOrWhiteSpace(value) ? null : value.Trim();

                UserChanged.Invoke(null, EventArgs.Empty);
            }
        }

        public string PostalCode
        {
            get => _postalCode;

            set
            {
                // Null is ignored, as for the name fields, so the postal code can only be emptied
                // with "", never set to null.
                if (value == null)
                {
                    return;
                }

                _postalCode = value.Trim();

                UserChanged.Invoke(null, EventArgs.Empty);
            }
        }

        public string PhoneNumber
        {
            get => _phoneNumber;

            set
            {
                if (value == null)
                {
                    return;
                }

                // The raw value goes through FormattingUtility first. If that returns null, the
                // field becomes null, because ?. skips the Trim.
                _phoneNumber = FormattingUtility.FormatPhoneNumber(value)?.Trim();

                UserChanged.Invoke(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Plain property with no trimming and no event. RefreshProfileInfo does not copy it, so
        /// the token survives a profile refresh.
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// Points arrive as strings, and GetAvailablePoints parses this one into a number.
        /// </summary>
        public string AvailablePoints { get; set; }

        public string LifetimePoints { get; set; }

        public string UsedPoints { get; set; }

        public string HoldPoints { get; set; }

        public int HomeYardLocationCode { get; set; }

        public bool CanMarketingText { get; set; }

        public bool CanMarketingEmail { get; set; }

        public bool CanMarketingMail { get; set; }

        public bool ForceChangePassword { get; set; }

        public string AlertPostalCode { get; set; }

        public string EmailVerificationStatus { get; set; }

        public string PhoneNumberVerificationStatus { get; set; }

        private bool? _agreedToTermsAndConditions;

        public bool? AgreedToTermsAndConditions
        {
            get => _agreedToTermsAndConditions;

            // Raises UserChanged only for a non-null value. Setting null stores it silently and
            // makes NeedsToAgreedToTermsAndConditions true.
            set
            {
                _agreedToTermsAndConditions = value;
                if (value != null)
                {
                    UserChanged?.Invoke(null, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// True only while no answer is stored. False still counts as an answer, so a user who
        /// declined is not reported as needing to agree.
        /// </summary>
        public bool NeedsToAgreedToTermsAndConditions => AgreedToTermsAndConditions == null;

        /// <summary>
        /// Plain property left out of RefreshProfileInfo. GetCopy still carries it, because
        /// serialization includes every public property with a getter.
        /// </summary>
        public string Password { get; set; }

        public string ConfirmPassword { get; set; }

        /// <summary>
        /// Recomputed from the running platform on each read. As a get-only property, it is written
        /// out by JSON serialization but skipped when deserializing.
        /// </summary>
        public string RegistrationSource
        {
            get
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        return "app-iOS";

                    case Device.Android:
                        return "app-android";

                    default:
                        return "unknown";
                }
            }
        }

        /// <summary>
        /// Backing fields start empty rather than null, so a new User reads "" for each string.
        /// Address, City and State become null only once a blank value is assigned.
        /// </summary>
        private string _firstName = string.Empty;
        private string _email = string.Empty;
        private string _lastName = string.Empty;
        private string _address = string.Empty;
        private string _city = string.Empty;
        private string _state = string.Empty;
        private string _postalCode = string.Empty;
        private string _phoneNumber = string.Empty;

        public string UserName { get; set; } = string.Empty;

        /// <summary>
        /// Defaults to "US" until a profile refresh overwrites it. As a plain property, it stores a
        /// null from the profile as is.
        /// </summary>
        public string Country { get; set; } = "US";

        public List<Reward> RewardDetails { get; set; } = new List<Reward>();

        // Its list of yard location code.
        public List<int> AlertLocations { get; set; } = new List<int>();

        /// <summary>
        /// Replaced only through RefreshVehicles; RefreshProfileInfo leaves it alone.
        /// </summary>
        public List<GarageVehicle> Vehicles { get; set; } = new List<GarageVehicle>();

        /// <summary>
        /// Copies profile fields one at a time, so profile must not be null. A null FirstName,
        /// LastName, Email, PostalCode or PhoneNumber keeps the current value, while a blank
        /// Address, City or State clears it. RewardDetails and AlertLocations are taken by
        /// reference, so later edits to those lists show in both objects. Token, the password
        /// fields and Vehicles stay as they were. Up to nine UserChanged events fire per call, one
        /// for each setter that accepts its value.
        /// </summary>
        public void RefreshProfileInfo(User profile)
        {
            FirstName = profile.FirstName;
            LastName = profile.LastName;
            Email = profile.Email;
            UserName = profile.UserName;
            Address = profile.Address;
            City = profile.City;
            State = profile.State;
            PostalCode = profile.PostalCode;
            Country = profile.Country;
            PhoneNumber = profile.PhoneNumber;
            AvailablePoints = profile.AvailablePoints;
            LifetimePoints = profile.LifetimePoints;
            UsedPoints = profile.UsedPoints;
            HoldPoints = profile.HoldPoints;
            RewardDetails = profile.RewardDetails;
            HomeYardLocationCode = profile.HomeYardLocationCode;
            CanMarketingText = profile.CanMarketingText;
            CanMarketingEmail = profile.CanMarketingEmail;
            CanMarketingMail = profile.CanMarketingMail;
            ForceChangePassword = profile.ForceChangePassword;
            AlertPostalCode = profile.AlertPostalCode;
            EmailVerificationStatus = profile.EmailVerificationStatus;
            PhoneNumberVerificationStatus = profile.PhoneNumberVerificationStatus;
            AlertLocations = profile.AlertLocations;
            AgreedToTermsAndConditions = profile.AgreedToTermsAndConditions;
        }

        /// <summary>
        /// Keeps the passed list itself rather than a copy, and raises no UserChanged.
        /// </summary>
        public void RefreshVehicles(List<GarageVehicle> vehicles)
        {
            Vehicles = vehicles;
        }

        /// <summary>
        /// Parses AvailablePoints as a decimal in the current culture and drops the fraction, e.g.
        /// "150.75" gives 150. Null, empty or unparsable text gives 0. Values beyond the int range
        /// make the cast throw an OverflowException.
        /// </summary>
        public int GetAvailablePoints()
        {
            if (decimal.TryParse(AvailablePoints, out var points))
            {
                return (int) points;
            }

            return 0;
        }

        public User GetCopy()
        {
            // Deep copy by a Json.NET round trip, so the lists come back as new lists. The copy is
            // built through the public setters, so trimming and phone formatting run again and
            // UserChanged fires during the copy. Get-only members are not restored.
            return JsonConvert.DeserializeObject<User>(JsonConvert.SerializeObject(this));
        }

        /// <summary>
        /// Static, and pre-filled with an empty delegate so setters can call Invoke directly. Every
        /// raise in this class passes a null sender, so handlers cannot tell which User changed.
        /// </summary>
        public static event EventHandler UserChanged = delegate { };
    }

    /// <summary>
    /// One reward entry of a profile. All its fields, including counts and flags, are kept as
    /// strings.
    /// </summary>
    public class Reward
    {
        public string RewardId { get; set; }
        public string RewardName { get; set; }
        public string EarnedPointsRequired { get; set; }
        public string DeductAmount { get; set; }
        public string IsCampaign { get; set; }
        public string Quantity { get; set; }
    }
}
