/*
 * Image file name, default flag and URL, with a derived full URL.
 */
using RalbeTra.Common;

namespace RalbeTra.Models
{
    public class Image
    {
        public string Filename { get; set; }

        public bool IsDefault { get; set; }

        public string Url { get; set; }

        /// <summary>
        /// Uses the one-argument ConvertToFullUrl, unlike ContentBase and ElectionCandidate, which
        /// pass true.
        /// </summary>
        public string ImageFullUrl => ImageUrlHelper.ConvertToFullUrl(Url);
    }
}
