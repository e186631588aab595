// Stand-in for the App Center SDK: Start, Analytics.TrackEvent and Crashes.TrackError report to the phone's log.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;

namespace Microsoft.AppCenter
{
    /// <summary>
    /// Start ignores appSecret and services and only writes a line through Phone.Report, whereas
    /// the App Center SDK uses the secret to connect and starts each listed service.
    /// </summary>
    public static class AppCenter
    {
        static readonly object gate = new object();
        static bool started;

        /// <summary>Starts once per process; later calls are ignored, as the SDK does.</summary>
        public static void Start(string appSecret, params Type[] services)
        {
            lock (gate)
            {
                if (started)
                    return;
                started = true;
            }
            Phone.Report("app center started");
        }

        internal static string Describe(IDictionary<string, string> properties)
        {
            if (properties == null || properties.Count == 0)
                return string.Empty;
            return " " + string.Join(" ", properties.Select(p => $"{p.Key}={p.Value}"));
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            Phone.Report($"analytics: {name}{AppCenter.Describe(properties)}");
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            if (exception == null)
                return;
            Phone.Report($"crash: {exception.GetType().Name}: {exception.Message}{AppCenter.Describe(properties)}");
        }
    }
}
