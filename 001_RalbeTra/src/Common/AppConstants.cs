/*
 * Holds the identifier string used for content deep links.
 */
namespace RalbeTra.Common
{
    public static class AppConstants
    {
        public const string ContentDeepLink = "ralbetra-content";
    }
}
