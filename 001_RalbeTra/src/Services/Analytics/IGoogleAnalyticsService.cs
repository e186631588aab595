/*
 * Analytics contract for logging category/action events and named views.
 */
namespace RalbeTra.Services.Analytics
{
    public interface IGoogleAnalyticsService
    {
        void LogEvent(string category, string action);

        void LogView(string viewName);
    }
}
