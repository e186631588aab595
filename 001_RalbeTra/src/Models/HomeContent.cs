/*
 * Holds an array of content list items plus one separate Featured item.
 */
namespace RalbeTra.Models
{
    public class HomeContent
    {
        public ContentListItem[] Items { get; set; }

        public ContentListItem Featured { get; set; }
    }
}
