/*
 * Reports whether the app holds calendar read/write permission, and prompts the user only when the
 * first check does not return Granted.
 */
using Xamarin.Essentials;
using System.Threading.Tasks;
using RalbeTra.Services.Calendar;

namespace RalbeTra.Droid.Services
{
    public class CalendarPermission : ICalendarPermission
    {
        public async Task<bool> CheckAndRequest()
        {
            var status = await Permissions.CheckStatusAsync<ReadWriteCalendarPermission>();

            if (status == PermissionStatus.Granted)
            {
                return true;
            }

            // Any other status, such as Denied or Unknown, leads to a request, and only that
            // request's result decides the answer.
            status = await Permissions.RequestAsync<ReadWriteCalendarPermission>();

            if (status == PermissionStatus.Granted)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
