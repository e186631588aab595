// Stand-in for Plugin.Calendars.CrossCalendars: the phone's calendars, kept in calendars.json in the phone's storage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Runtime;
using Newtonsoft.Json;
using Plugin.Calendars.Abstractions;

namespace Plugin.Calendars
{
    public static class CrossCalendars
    {
        static readonly ICalendars current = new PhoneCalendars();

        public static ICalendars Current => current;
    }

    /// <summary>One calendar on the phone with its events, as kept in calendars.json.</summary>
    class StoredCalendar
    {
        public string Name { get; set; }

        public bool CanEditEvents { get; set; }

        public string ExternalID { get; set; }

        public List<CalendarEvent> Events { get; set; } = new List<CalendarEvent>();
    }

    class PhoneCalendars : ICalendars
    {
        static readonly object gate = new object();

        static string FilePath => Path.Combine(Phone.DataDirectory, "calendars.json");

        public Task<IList<Calendar>> GetCalendarsAsync()
        {
            lock (gate)
            {
                IList<Calendar> calendars = Load()
                    .Select(p => new Calendar { Name = p.Name, CanEditEvents = p.CanEditEvents, ExternalID = p.ExternalID })
                    .ToList();
                return Task.FromResult(calendars);
            }
        }

        public Task AddOrUpdateEventAsync(Calendar calendar, CalendarEvent calendarEvent)
        {
            if (calendar == null)
                throw new ArgumentNullException(nameof(calendar));
            if (calendarEvent == null)
                throw new ArgumentNullException(nameof(calendarEvent));
            if (calendarEvent.End < calendarEvent.Start)
                throw new ArgumentException("The event ends before it starts.", nameof(calendarEvent));

            lock (gate)
            {
                var calendars = Load();
                var target = calendars.FirstOrDefault(p => p.ExternalID == calendar.ExternalID);
                if (target == null)
                    throw new ArgumentException($"There is no calendar '{calendar.Name}' on the phone.", nameof(calendar));
                if (!target.CanEditEvents || !calendar.CanEditEvents)
                    throw new ArgumentException($"The calendar '{target.Name}' is read-only.", nameof(calendar));

                // Unlike Plugin.Calendars, which updates the existing event when calendarEvent
                // already carries an ExternalID, this stub always gives it a new ID and adds
                // another event.
                calendarEvent.ExternalID = Guid.NewGuid().ToString();

                target.Events.Add(new CalendarEvent
                {
                    Name = calendarEvent.Name,
                    Start = calendarEvent.Start,
                    End = calendarEvent.End,
                    Location = calendarEvent.Location,
                    Reminders = calendarEvent.Reminders?
                        .Select(p => new CalendarEventReminder { TimeBefore = p.TimeBefore })
                        .ToList() ?? new List<CalendarEventReminder>(),
                    ExternalID = calendarEvent.ExternalID
                });
                Save(calendars);

                var location = string.IsNullOrEmpty(calendarEvent.Location) ? string.Empty : $" at {calendarEvent.Location}";
                Phone.Report($"calendar entry added: {calendarEvent.Name} {Period(calendarEvent.Start, calendarEvent.End)} in {target.Name}{location}");
            }
            return Task.CompletedTask;
        }

        // "2024-05-01 18:00-20:00", or both dates in full when the event spans days.
        static string Period(DateTime start, DateTime end)
        {
            const string full = "yyyy-MM-dd HH:mm";
            var endText = end.ToString(start.Date == end.Date ? "HH:mm" : full, System.Globalization.CultureInfo.InvariantCulture);
            return $"{start.ToString(full, System.Globalization.CultureInfo.InvariantCulture)}-{endText}";
        }

        // Before anything is saved the phone has the calendars it came with.
        static List<StoredCalendar> Load()
        {
            var path = FilePath;
            if (!File.Exists(path))
            {
                // Unlike the plugin, which reads the device's own calendars, this stub starts from
                // these three until calendars.json is written.
                return new List<StoredCalendar>
                {
                    new StoredCalendar { Name = "Personal", CanEditEvents = true, ExternalID = "1" },
                    new StoredCalendar { Name = "Work", CanEditEvents = true, ExternalID = "2" },
                    new StoredCalendar { Name = "Holidays", CanEditEvents = false, ExternalID = "3" }
                };
            }
            var calendars = JsonConvert.DeserializeObject<List<StoredCalendar>>(File.ReadAllText(path)) ?? new List<StoredCalendar>();
            foreach (var calendar in calendars)
                calendar.Events ??= new List<CalendarEvent>();
            return calendars;
        }

        static void Save(List<StoredCalendar> calendars)
        {
            var path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var temporary = path + ".tmp";
            File.WriteAllText(temporary, JsonConvert.SerializeObject(calendars, Formatting.Indented));
            File.Move(temporary, path, true);
        }
    }
}
