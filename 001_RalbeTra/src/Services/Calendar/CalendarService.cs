/*
 * Adds an event to a device calendar after securing calendar permission on Android. Calendars are
 * listed through the Calendars plugin and kept only if they accept event edits. When more than one
 * qualifies, a popup asks the user to choose. The event is then written with a single reminder,
 * and the service navigates to a success message popup. When no editable calendar exists or the
 * user picks none, it returns without adding anything or showing a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalbeTra.Common;
using RalbeTra.Controls;
using RalbeTra.Models;
using RalbeTra.Services.Navigation;
using RalbeTra.ViewModels;
using Plugin.Calendars;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;

namespace RalbeTra.Services.Calendar
{
    public class CalendarService : ICalendarService
    {
        private readonly INavigationService navigationService;

        public CalendarService(INavigationService navigationService)
        {
            this.navigationService = navigationService;
        }

        public async Task AddEventToCalendar(string title, DateTime start, DateTime end, string location)
        {
            // Only Android goes through the explicit permission check. A denial throws a plain
            // Exception, so callers must catch it.
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                var calendarPermission = Ioc.IoCProvider.Resolve<ICalendarPermission>();

                var success = await calendarPermission.CheckAndRequest();

                if (!success)
                {
                    throw new Exception("User denied calendar permissions");
                }
            }

            var calendars = await CrossCalendars.Current.GetCalendarsAsync();

            var editableCalendars = calendars
                                    .Where(p => p.CanEditEvents)
                                    .ToList();

            if (editableCalendars.Count > 0)
            {
                Plugin.Calendars.Abstractions.Calendar calendar;

                // With exactly one editable calendar it is used directly and no popup is shown.
                if (editableCalendars.Count > 1)
                {
                    var customCalendars = editableCalendars.Select(p => new CustomCalendar(p)).ToList();

                    var page = new OptionSelectView("Choose calendar", customCalendars);

                    await PopupNavigation.Instance.PushAsync(page);

                    // Awaits the user's choice from the popup. A null result, or one that is not a
                    // CustomCalendar, leaves calendar null; the popup is popped in both cases
                    // before any event is written.
                    var result = await page.Result as CustomCalendar;
                    calendar = result?.Calendar;

                    await PopupNavigation.Instance.PopAsync();
                }
                else
                {
                    calendar = editableCalendars.FirstOrDefault();
                }

                if (calendar != null)
                {
                    // The single reminder is created with the plugin's default reminder values.
                    var calendarEvent = new Plugin.Calendars.Abstractions.CalendarEvent
                    {
                        Name = title,
                        Start = start,
                        End = end,
                        Location = location,
                        Reminders = new List<Plugin.Calendars.Abstractions.CalendarEventReminder> { new Plugin.Calendars.Abstractions.CalendarEventReminder() }
                    };

                    await CrossCalendars.Current.AddOrUpdateEventAsync(calendar, calendarEvent);

                    await navigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message
                    {
                        Text = AppResources.EventAdded,
                        IsSuccess = true
                    });
                }
            }
        }
    }
}
