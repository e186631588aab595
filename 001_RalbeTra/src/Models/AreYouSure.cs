/*
 * Wording for a confirmation prompt: its message and both button labels.
 */
namespace RalbeTra.Models
{
    public class AreYouSure
    {
        public string YesCommandLabel { get; set; }
        public string NoCommandLabel { get; set; }
        public string Message { get; set; }
    }
}
