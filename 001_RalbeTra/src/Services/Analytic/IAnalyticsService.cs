using System;
using System.Collections.Generic;

namespace RalbeTra.Services.Analytic
{
    /// <summary>
    /// Parameters for the named-event overload may be omitted or null.
    /// </summary>
    public interface IAnalyticsService
    {
        void Track(string eventName, Dictionary<string, string> parameters = null);

        void Track(Exception exception, string message);

        void Track(Exception exception, IDictionary<string, string> properties);

        /// <summary>
        /// Track the given error
        /// </summary>
        /// <param name="exception">The exception to track</param>
        void TrackException(Exception exception);
    }
}
