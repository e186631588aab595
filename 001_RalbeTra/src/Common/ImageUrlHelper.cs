/*
 * Builds absolute image URLs by prefixing Settings.BaseUrl. By default it drops any existing query
 * and appends fixed thumbnail resize parameters; null or empty input returns null.
 */
namespace RalbeTra.Common
{
    public static class ImageUrlHelper
    {
        public static string ConvertToFullUrl(string imageUrl, bool changeParams = true)
        {
            if (changeParams)
            {
                return !string.IsNullOrEmpty(imageUrl) ? Settings.BaseUrl + imageUrl.Split('?')[0] + "?thumbnail_width=720&thumbnail_height=10&resize_type=ResizeWidth" : null;
            }
            return !string.IsNullOrEmpty(imageUrl) ? Settings.BaseUrl + imageUrl : null;
        }
    }
}
