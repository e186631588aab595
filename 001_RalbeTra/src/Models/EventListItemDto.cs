/*
 * Event list entry on ContentBase with dates, tags, organisation, location and ticket text. It
 * provides formatted date strings and equality by Id plus content type id.
 */
using RalbeTra.Common;
using RalbeTra.Enumerations;
using System;

namespace RalbeTra.Models
{
    public class EventListItemDto: ContentBase, IHomeContent, IEquatable<IHomeContent>
    {
        /// <summary>
        /// Description and Title hide ContentBase's members of the same names, so a ContentBase
        /// reference reads the base ones.
        /// </summary>
        public string Description { get; set; }

        public DateTime? EndDate { get; set; }

        public string EventDateTime
        {
            get
            {
                var cultureInfo = Settings.CultureInfo();
                // Same day, or both null, gives "dd MMM HH:mm - HH:mm"; otherwise both ends are
                // shown as "dd MMM HH:mm". The culture is fetched again on every read.
                return StartDate?.Date == EndDate?.Date ? $"{ StartDate?.ToString("dd MMM HH:mm", cultureInfo) } - {EndDate?.ToString("HH:mm", cultureInfo)}" :
                    $"{ StartDate?.ToString("dd MMM HH:mm", cultureInfo) } - { EndDate?.ToString("dd MMM HH:mm", cultureInfo) }";
            }
        }

        public string EventTime => $"{StartDate?.ToString("HH:mm")} - {EndDate?.ToString("HH:mm")}";

        public string EventMonth => StartDate?.ToString("MMM");

        /// <summary>
        /// Two-digit day of the month.
        /// </summary>
        public string EventDate => StartDate?.ToString("dd", Settings.CultureInfo());

        public bool HasTickets { get; set; }
        public string TicketAvailabilityMessage { get; set; }
        public Organisation Organisation { get; set; }

        public DateTime? PublishedDate { get; set; }

        public DateTime? StartDate { get; set; }

        public string[] Tags { get; set; }

        public string Title { get; set; }

        public string Url { get; set; }

        public bool IsExternal { get; set; }

        public Location Location { get; set; }

        public bool Equals(IHomeContent other)
        {
            // Matches when Id and ContentType.Id agree; two null ContentTypes also count as equal.
            return Id == other.Id && ContentType?.Id == other.ContentType?.Id;
        }
    }
}
