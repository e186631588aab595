/*
 * Registration outcome: a success flag and a message for each case.
 */
namespace RalbeTra.Models
{
    public class RegisterStatus
    {
        public string ErrorMessage { get; set; }

        public bool Success { get; set; }

        public string SuccessMessage { get; set; }
    }
}
