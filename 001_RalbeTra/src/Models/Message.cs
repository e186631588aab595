/*
 * Text paired with a flag telling success from failure.
 */
namespace RalbeTra.Models
{
    public class Message
    {
        public string Text { get; set; }
        public bool IsSuccess { get; set; }
    }
}
