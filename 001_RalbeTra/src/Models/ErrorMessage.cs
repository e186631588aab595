/*
 * Wraps a single error message string.
 */
namespace RalbeTra.Models
{
    public class ErrorMessage
    {
        public string Message { get; set; }
    }
}
