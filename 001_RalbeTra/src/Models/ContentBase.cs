/*
 * Base content record implementing IHomeContent. It holds type, id, featured flag, image path,
 * description, owning organisation id and name, status message and title, and derives ImageFullUrl
 * from ImageUrl.
 */
using RalbeTra.Common;
using RalbeTra.Enumerations;
using Plugin.Calendars.Abstractions;

namespace RalbeTra.Models
{
    public class ContentBase : IHomeContent
    {
        public ContentType ContentType { get; set; }
        public int Id { get; set; }
        public bool IsFeatured { get; set; }

        public string ImageUrl { get; set; }

        public string Description { get; set; }

        public int OrganisationId { get; set; }

        public string OrganisationName { get; set; }

        public string StatusMessage { get; set; }

        public string Title { get; set; }
        /// <summary>
        /// Recomputed from ImageUrl through ImageUrlHelper on every read; nothing is cached, so
        /// changing ImageUrl changes the result immediately.
        /// </summary>
        public string ImageFullUrl => ImageUrlHelper.ConvertToFullUrl(ImageUrl,true);
        
    }
}
