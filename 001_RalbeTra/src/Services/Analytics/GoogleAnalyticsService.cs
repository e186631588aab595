/*
 * Forwards event and screen-view logging to the Google Analytics plugin's current tracker, with no
 * buffering or error handling here.
 */
using Plugin.GoogleAnalytics;

#nullable disable

namespace RalbeTra.Services.Analytics
{
    public class GoogleAnalyticsService : IGoogleAnalyticsService
    {
        public void LogEvent(string category, string action)
        {
            GoogleAnalytics.Current.Tracker.SendEvent(category, action);
        }

        public void LogView(string viewName)
        {
            GoogleAnalytics.Current.Tracker.SendView(viewName);
        }
    }
}
