/*
 * Adds one event to a calendar, given its title, start and end times, and location.
 */
using System;
using System.Threading.Tasks;
using Plugin.Calendars;
using Plugin.Calendars.Abstractions;

namespace RalbeTra.Services.Calendar
{
    public interface ICalendarService
    {
        Task AddEventToCalendar(string title, DateTime start, DateTime end, string location);
    }
}
