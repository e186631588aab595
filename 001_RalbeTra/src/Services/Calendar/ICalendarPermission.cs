/*
 * A single async method, CheckAndRequest, yields a bool about calendar permission.
 */
using System.Threading.Tasks;

namespace RalbeTra.Services.Calendar
{
    public interface ICalendarPermission
    {
        Task<bool> CheckAndRequest();
    }
}
