namespace RalbeTra.Common
{
    /// <summary>
    /// Fixed values the app is built with: the default back-end, its key, the pinned certificate
    /// keys and the App Center keys.
    /// </summary>
    public static class Constants
    {
        public const string BaseUrl = "http://localhost:5080";

        public const string ApiKey = "ralbetra-app-key";

        /// <summary>
        /// Public keys of the certificates the HTTPS handler accepts; plain HTTP never asks.
        /// </summary>
        public static readonly string[] PUBLICKEYS = new string[0];

        public const string IosAppCenterKey = "ralbetra-ios";

        public const string AndroidAppCenterKey = "ralbetra-android";
    }
}
