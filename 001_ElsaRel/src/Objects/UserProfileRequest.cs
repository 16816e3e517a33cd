/*
 * Profile update payload with the same editable fields as User, but without User's trimming or
 * events. The marketing flags and the terms answer are nullable here, so a request can leave them
 * unset. HomeYardLocationCode is a plain int and is 0 when not assigned.
 */
namespace ElsaRel.Objects
{
    public class UserProfileRequest
    {
        public string UserName { get; set; }

        public string Email { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string PhoneNumber { get; set; }

        public string Address { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string PostalCode { get; set; }

        public string Country { get; set; }

        public bool? CanMarketingText { get; set; }

        public bool? CanMarketingEmail { get; set; }

        public bool? CanMarketingMail { get; set; }

        public int HomeYardLocationCode { get; set; }

        public bool? AgreedToTermsAndConditions { get; set; }
    }
}
