// Stand-in for Plugin.Calendars.Abstractions: the calendar, event and reminder types and the ICalendars API.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.Calendars.Abstractions
{
    /// <summary>
    /// The plugin's ICalendars also reads and deletes events; this stub has only these two methods.
    /// </summary>
    public interface ICalendars
    {
        Task<IList<Calendar>> GetCalendarsAsync();

        Task AddOrUpdateEventAsync(Calendar calendar, CalendarEvent calendarEvent);
    }

    public class Calendar
    {
        public string Name { get; set; }

        public bool CanEditEvents { get; set; }

        public string ExternalID { get; set; }

        public override string ToString() => Name;
    }

    public class CalendarEvent
    {
        public string Name { get; set; }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        public string Location { get; set; }

        public IList<CalendarEventReminder> Reminders { get; set; }

        public string ExternalID { get; set; }
    }

    public class CalendarEventReminder
    {
        public TimeSpan TimeBefore { get; set; } = TimeSpan.FromMinutes(15);
    }
}
