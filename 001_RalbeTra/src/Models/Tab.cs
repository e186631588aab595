/*
 * Tab with an id, a selection flag, a title, arbitrary content and a label for when it has no
 * content.
 */
namespace RalbeTra.Models
{
    public class Tab
    {
        public int Id { get; set; }

        public bool Selected { get; set; }

        public string Title { get; set; }

        public object Content { get; set; }

        public string NoContentLabel { get; set; }
    }
}
