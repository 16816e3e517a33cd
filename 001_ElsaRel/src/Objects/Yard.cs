/*
 * Yard location record with address, coordinates, contact details and derived display strings.
 * Only YardAlert goes through SetProperty from the observable base. The other setters just store
 * their value, so changing them raises no change notification from this class.
 */
using ElsaRel.Common;
using XLabs.Data;

namespace ElsaRel.Objects
{
    public class Yard : ObservableObject
    {
        public int LocationCode { get; set; }

        public string Name { get; set; } = string.Empty;

        public string Address { get; set; } = string.Empty;

        public string City { get; set; } = string.Empty;

        public string State { get; set; } = string.Empty;

        public string ZipCode { get; set; } = string.Empty;

        public string Country { get; set; } = string.Empty;

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public bool IsActive { get; set; }

        private string _phoneNumber = string.Empty;
        public string PhoneNumber
        {
            // Stores the raw number and formats it on every read, so the formatted form is never
            // written back to the field.
            get => FormattingUtility.FormatPhoneNumber(_phoneNumber);
            set => _phoneNumber = value;
        }

        private bool _yardAlert;
        public bool YardAlert
        {
            get => _yardAlert;
            // SetProperty updates the field and notifies bindings, so an alert toggle refreshes
            // any view bound to it.
            set => SetProperty(ref _yardAlert, value);
        }

        public string WebsiteURL { get; set; } = string.Empty;

        public string DisplayTitle { get; set; } = string.Empty;

        public double DistanceFromUser { get; set; }

        /// <summary>
        /// Example: City "Springfield", State "IL" and ZipCode "62701" give "Springfield, IL
        /// 62701".
        /// </summary>
        public string CityStateZip => $"{City}, {State} {ZipCode}";

        public string FullAddress => $"{Address}, {City}, {State} {ZipCode}";

        public string Note { get; set; }
        public bool IsNoteProvided => !string.IsNullOrWhiteSpace(Note);

        public string HoursOfOperation { get; set; }
        public bool AreHoursProvided => !string.IsNullOrWhiteSpace(HoursOfOperation);

        /// <summary>
        /// Replaces every "displayLocation" in the site URL with a section name, e.g.
        /// ".../displayLocation/x" becomes ".../recents/x". A URL without that word comes back
        /// unchanged. These getters need WebsiteURL to be non-null, which the empty-string default
        /// provides.
        /// </summary>
        public string WebsiteUrlInventory => WebsiteURL.Replace("displayLocation", "recents");

        public string WebsiteUrlParts => WebsiteURL.Replace("displayLocation", "prices");

        public string WebsiteUrlSellYourCar => WebsiteURL.Replace("displayLocation", "carbuy");

        /// <summary>
        /// Uses default double formatting in the current culture, e.g. 3.5 gives "3.5 mi". No
        /// rounding is applied, so long fractions show in full.
        /// </summary>
        public string DistanceFromUserWithMiles => $"{DistanceFromUser} mi";
    }
}
