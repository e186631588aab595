/*
 * Invite request result with success flag, message and an SSO URL.
 */
namespace RalbeTra.Models
{
    public class RequestInviteResponse
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        public string SsoUrl { get; set; }
    }
}
