/*
 * Wraps a Plugin.Calendars Calendar so that its text form is the calendar name.
 */
using Plugin.Calendars.Abstractions;

namespace RalbeTra.Models
{
    public class CustomCalendar
    {
        /// <summary>
        /// The Calendar is fixed here and cannot be replaced; ToString needs it non-null.
        /// </summary>
        public CustomCalendar(Calendar calendar)
        {
            Calendar = calendar;
        }

        public Calendar Calendar { get; }

        public override string ToString()
        {
            return Calendar.Name;
        }
    }
}
