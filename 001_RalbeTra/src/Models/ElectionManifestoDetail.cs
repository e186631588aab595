/*
 * Holds a manifesto's image reference, slogan and text as plain strings.
 */
namespace RalbeTra.Models
{
    public class ElectionManifestoDetail
    {
        public string Image { get; set; }

        public string Slogan { get; set; }

        public string Text { get; set; }
    }
}
