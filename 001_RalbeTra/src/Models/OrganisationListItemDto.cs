/*
 * Organisation entry in a content list, matched as home content by id and content type.
 */
namespace RalbeTra.Models
{
    public class OrganisationListItemDto : ContentBase, IHomeContent
    {
        public string CategoryName { get; set; }

        public string Name { get; set; }

        public string OrganisationType { get; set; }

        public string ShortDescription { get; set; }

        /// <summary>
        /// This dereferences ContentType directly, so both items must have a non-null ContentType.
        /// </summary>
        public bool Equals(IHomeContent other)
        {
            return Id == other.Id
                && ContentType.Id == other.ContentType.Id;
        }
    }
}
