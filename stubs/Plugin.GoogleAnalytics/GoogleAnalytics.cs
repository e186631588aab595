// Stand-in for the Google Analytics plug-in: its tracker reports views and events to the phone's log.
using Android.Runtime;

namespace Plugin.GoogleAnalytics
{
    public class GoogleAnalytics
    {
        GoogleAnalytics()
        {
        }

        public static GoogleAnalytics Current { get; } = new GoogleAnalytics();

        public Tracker Tracker { get; } = new Tracker();
    }

    public class Tracker
    {
        internal Tracker()
        {
        }

        public void SendEvent(string category, string action)
        {
            Phone.Report($"analytics event: {category}: {action}");
        }

        public void SendView(string screenName)
        {
            Phone.Report($"analytics view: {screenName}");
        }
    }
}
