/*
 * Transfer object holding the email address for a forgot-password request.
 */
namespace ElsaRel.Objects.Transfers.Requests
{
    public class ForgotPasswordRequest
    {
        public string Email { get; set; }
    }
}
