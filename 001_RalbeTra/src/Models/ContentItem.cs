/*
 * Full content record with text, dates, contact and social fields, location, organisation, tags
 * and tickets. The constructor gives Organisation and Tickets non-null defaults.
 */
using System;

namespace RalbeTra.Models
{
    public class ContentItem
    {
        /// <summary>
        /// Starts Organisation as an empty object and Tickets as a zero-length array, so reads made
        /// before assignment find empty values rather than null.
        /// </summary>
        public ContentItem()
        {
            this.Organisation = new Organisation();
            this.Tickets = new Ticket[0];
        }

        public string Byline { get; set; }

        public string CategoryName { get; set; }

        public string Content { get; set; }

        /// <summary>
        /// Resolves to the ContentType class in this namespace, the same type ContentListItem uses.
        /// </summary>
        public ContentType ContentType { get; set; }

        public string Description { get; set; }

        public string EmailAddress { get; set; }

        public DateTime EndDate { get; set; }

        public DateTime ExpiryDate { get; set; }

        public string FacebookUrl { get; set; }

        public bool HasTickets { get; set; }

        public int Id { get; set; }

        public string ImageCaption { get; set; }

        public string ImageUrl { get; set; }

        public string Leader { get; set; }

        public Location Location { get; set; }

        public string Name { get; set; }

        public Organisation Organisation { get; set; }

        public DateTime PublishDate { get; set; }

        public string ShortDescription { get; set; }

        public DateTime StartDate { get; set; }

        public string[] Tags { get; set; }

        public Ticket[] Tickets { get; set; }

        public string Title { get; set; }

        public string TwitterName { get; set; }

        /// <summary>
        /// UpdatedDate is the only nullable date here; EndDate, ExpiryDate, PublishDate and
        /// StartDate hold DateTime.MinValue until set.
        /// </summary>
        public DateTime? UpdatedDate { get; set; }

        public string Url { get; set; }

        public string WebAddress { get; set; }
    }
}
