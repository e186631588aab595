/*
 * Reports a login attempt's Success flag with an error message string.
 */
namespace RalbeTra.Models
{
    public class LoginStatus
    {
        public string ErrorMessage { get; set; }

        public bool Success { get; set; }
    }
}
