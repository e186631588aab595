/*
 * Event detail record on ContentBase that adds content, distance, dates, location, organisation,
 * tags and tickets. It builds formatted date strings from StartDate and EndDate.
 */
using RalbeTra.Common;
using RalbeTra.Enumerations;
using RalbeTra.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace RalbeTra.Models
{
    public class EventDetailDto : ContentBase, IEquatable<EventDetailDto>
    {
        public string Content { get; set; }

        public decimal Distance { get; set; }
        public DateTime? EndDate { get; set; }

        public string EventDateTime
        {
            get
            {
                // The same calendar day, or both dates null, gives the long start and the end time
                // only. For example, 18:00 to 21:00 on one day yields the weekday, date and year
                // with "18:00 - 21:00". Different days give a short day, date and time for both
                // ends, and null dates print as empty text.
                return StartDate?.Date == EndDate?.Date ? $"{ StartDate?.ToString("dddd, dd MMM yyyy HH:mm", provider) } - {EndDate?.ToString("HH:mm", provider)}" :
                    $"{ StartDate?.ToString("ddd dd MMM HH:mm", provider) } - { EndDate?.ToString("ddd dd MMM HH:mm", provider) }";
            }
        }

        public string EventLongData => $@"{StartDate?.ToString("dddd, dd MMM yyyy", provider)}";

        /// <summary>
        /// EventTime and EventMonth format with the current thread culture, while the other strings
        /// use Settings.CultureInfo().
        /// </summary>
        public string EventTime => $"{StartDate?.ToString("HH:mm")} - {EndDate?.ToString("HH:mm")}";

        public string EventMonth => StartDate?.ToString("MMM");

        /// <summary>
        /// Abbreviated weekday name, re-reading Settings.CultureInfo() on each call.
        /// </summary>
        public string EventDate => StartDate?.ToString("ddd", Settings.CultureInfo());

        public bool HasLocation => this.Location != null;

        public bool HasTickets { get; set; }

        public DateTime? PublishedDate { get; set; }

        public DateTime? StartDate { get; set; }

        public List<string> Tags { get; set; }

        public List<Ticket> Tickets { get; set; }

        public string Url { get; set; }

        public Location Location { get; set; }
        public Organisation Organisation { get; set; }
        public string TicketAvailabilityMessage { get; set; }

        /// <summary>
        /// Two events are equal here when their Ids match; no other field is compared.
        /// </summary>
        public bool Equals(EventDetailDto other)
        {
            return this.Id == other.Id;
        }
        /// <summary>
        /// Captured once per instance at construction, so EventDateTime and EventLongData keep this
        /// culture even if Settings.CultureInfo() later returns another one.
        /// </summary>
        private readonly CultureInfo provider = Settings.CultureInfo();
    }
}
