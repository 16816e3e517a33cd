/*
 * Contact details, user name, home yard location code and registration source gathered for one
 * user.
 */
namespace ElsaRel.Objects
{
    public class UserForAnalytics
    {
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string UserName { get; set; }
        public int HomeYardLocationCode { get; set; }
        public string RegistrationSource { get; set; }
    }
}
