/*
 * One menu entry with text, image, an optional content target and an external URL.
 */
namespace RalbeTra.Models
{
    public class MenuItem
    {
        public MenuContent Content { get; set; }

        public string ImageUrl { get; set; }

        public string Text { get; set; }

        public string ExternalUrl { get; set; }
    }
}
