/*
 * Holds string constants used as cache entry keys. Each value equals its constant's name, so all
 * seven keys are distinct.
 */
namespace RalbeTra.Services.Cache
{
    public static class CacheKeys
    {
        public const string DeviceTokenKey = "DeviceTokenKey";
        public const string UserKey = "UserKey";
        public const string ApiSettingsKey = "ApiSettingsKey";
        public const string CountryListKey = "CountryListKey";
        public const string ReviewedElectionProfileKey = "ReviewedElectionProfileKey";
        public const string ShowPostInfoKey = "ShowPostInfoKey";
        public const string InstitutionKey = "InstitutionKey";
    }
}
