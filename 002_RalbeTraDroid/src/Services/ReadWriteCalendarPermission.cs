using Xamarin.Essentials;

namespace RalbeTra.Droid.Services
{
    /// <summary>
    /// Reading and writing the phone's calendars, asked for together.
    /// </summary>
    public class ReadWriteCalendarPermission : Permissions.BasePlatformPermission
    {
        public override (string androidPermission, bool isRuntime)[] RequiredPermissions => new[]
        {
            ("android.permission.READ_CALENDAR", true),
            ("android.permission.WRITE_CALENDAR", true)
        };
    }
}
