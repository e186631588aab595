/*
 * Shares a title, text and link through the platform share sheet, turning a relative link into an
 * absolute one by putting the configured base URL in front of it.
 */
using System;
using System.Threading.Tasks;
using RalbeTra.Common;
using Xamarin.Essentials;

namespace RalbeTra.Services.Share
{
    public class ShareService : IShareService
    {
        public async Task ShareLink(string title, string share_Text, string url)
        {
            try
            {
                // A null or empty url is passed through as is; any other value not starting with
                // "http" (which also matches "https") is treated as a relative path.
                if (!string.IsNullOrEmpty(url) && !url.StartsWith("http"))
                {
                    url = Settings.BaseUrl + url; //map path
                }

                // Exceptions from the share request are caught and discarded, so callers never see
                // a failure.
                await Xamarin.Essentials.Share.RequestAsync(new ShareTextRequest
                {
                    Uri = url,
                    Text = share_Text,
                    Title = title
                });
            }
            catch (System.Exception)
            {
            }
        }
    }

}
