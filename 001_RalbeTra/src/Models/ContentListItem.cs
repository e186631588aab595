/*
 * List-level content record that carries election fields (polling, status, type) beside the
 * general content fields. Its constructor fills five nested objects so they are non-null until
 * replaced.
 */
using RalbeTra.Enumerations;
using System;

namespace RalbeTra.Models
{
    public class ContentListItem
    {
        /// <summary>
        /// Creates empty ContentType, Organisation, Location, Polling and ElectionStatus objects;
        /// Tags and the string fields stay null until set.
        /// </summary>
        public ContentListItem()
        {
            // ContentType here is this namespace's class, which name lookup finds before any
            // same-named type brought in by the Enumerations import.
            ContentType = new ContentType();
            Organisation = new Organisation();
            Location = new Location();
            Polling = new Polling();
            Status = new ElectionStatus();
        }

        public string ByLine { get; set; }

        public string CategoryName { get; set; }

        public ContentType ContentType { get; set; }

        public string Description { get; set; }

        public DateTime EndDate { get; set; }

        public DateTime ExpiryDate { get; set; }

        public bool HasTickets { get; set; }

        public int Id { get; set; }

        public string ImageUrl { get; set; }

        public string Leader { get; set; }

        public Location Location { get; set; }

        public string Name { get; set; }

        public Organisation Organisation { get; set; }

        public string OrganisationType { get; set; }

        public Polling Polling { get; set; }

        public DateTime PublishDate { get; set; }

        public string ShortDescription { get; set; }

        public DateTime StartDate { get; set; }

        public ElectionStatus Status { get; set; }

        public string[] Tags { get; set; }

        public string TicketAvailabilityMessage { get; set; }

        public string Title { get; set; }

        public ElectionType Type { get; set; }

        public string Url { get; set; }
    }
}
