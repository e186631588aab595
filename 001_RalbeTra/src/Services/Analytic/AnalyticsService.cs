/*
 * Sends analytics events and handled errors to App Center. Event parameters are cut to 64
 * characters each before sending, while error properties pass through unchanged.
 */
using System;
using System.Collections.Generic;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace RalbeTra.Services.Analytic
{
    public class AnalyticsService : IAnalyticsService
    {
        private const int MaxAppCenterStringLength = 64;

        public void Track(string eventName, Dictionary<string, string> parameters = null)
        {
            // A null dictionary becomes an empty one so TrimLongParameters can iterate it.
            parameters = parameters ?? new Dictionary<string, string>();
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent(eventName, TrimLongParameters(parameters));
        }

        public void Track(Exception exception, string message)
        {
            var exceptionProperties = new Dictionary<string, string> {["message"] = message};
            Crashes.TrackError(exception, exceptionProperties);
        }

        public void Track(Exception exception, IDictionary<string, string> properties)
        {
            Crashes.TrackError(exception, properties);
        }

        public void TrackException(Exception exception)
        {
            Crashes.TrackError(exception, null);
        }

        /// <summary>
        /// Builds a new dictionary rather than editing the caller's; if two keys share the same
        /// first 64 characters, Add throws ArgumentException.
        /// </summary>
        private Dictionary<string, string> TrimLongParameters(Dictionary<string, string> parameters)
        {
            var filteredProperties = new Dictionary<string, string>();
            foreach (var parameter in parameters)
            {
                filteredProperties.Add(TrimForAppCenter(parameter.Key), TrimForAppCenter(parameter.Value));
            }

            return filteredProperties;
        }

        /// <summary>
        /// Null stays null because the null-conditional comparison is false; a 70-character string
        /// keeps its first 64 characters.
        /// </summary>
        private string TrimForAppCenter(string text) => text?.Length > MaxAppCenterStringLength
            ? text.Substring(0, MaxAppCenterStringLength)
            : text;
    }
}
