/*
 * Login credentials payload. The constructor fills both fields, which stay settable afterwards,
 * and the values are stored as given, without trimming.
 */
namespace ElsaRel.Objects.Transfers.Requests
{
    public class LogInRequest
    {
        public LogInRequest(string username, string password)
        {
            UserName = username;
            Password = password;
        }

        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
