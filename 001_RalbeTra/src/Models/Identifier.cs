/*
 * Holds a displayable identifier: title, type string, RepresentationType, value and an image
 * address.
 */
namespace RalbeTra.Models
{
    public class Identifier
    {
        public string Title { get; set; }
        public string IdentifierType { get; set; }
        public RepresentationType Representation { get; set; }
        public string Value { get; set; }

        public string ImageUrl { get; set; }
    }
}
