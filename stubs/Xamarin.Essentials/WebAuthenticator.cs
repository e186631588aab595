// Stand-in for Xamarin.Essentials.WebAuthenticator: loads the sign-in page and follows its redirects to the callback.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Runtime;

namespace Xamarin.Essentials
{
    public class WebAuthenticatorResult
    {
        public WebAuthenticatorResult(IDictionary<string, string> properties)
        {
            Properties = new Dictionary<string, string>(properties);
        }

        public Dictionary<string, string> Properties { get; }
    }

    public static class WebAuthenticator
    {
        const int MaxRedirects = 10;

        /// <summary>
        /// Opens url in the phone's browser: GETs it and follows Location redirects until one points at the
        /// callback's scheme, whose query and fragment become the result. If the pages never redirect there the
        /// user can only close the browser: TaskCanceledException.
        /// </summary>
        public static async Task<WebAuthenticatorResult> AuthenticateAsync(Uri url, Uri callbackUrl)
        {
            if (url == null)
                throw new ArgumentNullException(nameof(url));
            if (callbackUrl == null)
                throw new ArgumentNullException(nameof(callbackUrl));

            Phone.Report($"opened {url.AbsoluteUri}");
            if (!Phone.NetworkOn)
                throw new TaskCanceledException("The sign-in page could not load without a network and was closed.");

            var callbackPrefix = callbackUrl.Scheme + ":";
            using var handler = new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() };
            using var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(30) };

            var current = url;
            // Only HTTP Location redirects are followed: the first request plus at most ten more.
            // Any page that is not a redirect, such as a sign-in form, ends in
            // TaskCanceledException here, whereas Xamarin.Essentials shows it in a browser and
            // waits for the user.
            for (var hop = 0; hop <= MaxRedirects; hop++)
            {
                string location;
                try
                {
                    using var response = await client.GetAsync(current).ConfigureAwait(false);
                    var code = (int)response.StatusCode;
                    if (code < 300 || code >= 400 || !response.Headers.NonValidated.TryGetValues("Location", out var locations))
                        break;
                    location = locations.FirstOrDefault() ?? string.Empty;
                }
                catch (HttpRequestException ex)
                {
                    throw new TaskCanceledException("The sign-in page failed to load and was closed.", ex);
                }

                if (location.StartsWith(callbackPrefix, StringComparison.OrdinalIgnoreCase))
                    return new WebAuthenticatorResult(ParseProperties(location));

                if (!Uri.TryCreate(current, location, out var next))
                    break;
                current = next;
            }

            throw new TaskCanceledException("The sign-in page did not return to the app and was closed.");
        }

        static Dictionary<string, string> ParseProperties(string callback)
        {
            var properties = new Dictionary<string, string>();
            var hash = callback.IndexOf('#');
            var fragment = hash >= 0 ? callback.Substring(hash + 1) : string.Empty;
            var beforeHash = hash >= 0 ? callback.Substring(0, hash) : callback;
            var question = beforeHash.IndexOf('?');
            var query = question >= 0 ? beforeHash.Substring(question + 1) : string.Empty;

            foreach (var part in (query + "&" + fragment).Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var equals = part.IndexOf('=');
                var key = Decode(equals >= 0 ? part.Substring(0, equals) : part);
                var value = equals >= 0 ? Decode(part.Substring(equals + 1)) : string.Empty;
                if (key.Length > 0)
                    properties[key] = value;
            }
            return properties;
        }

        static string Decode(string text) => Uri.UnescapeDataString(text.Replace('+', ' '));
    }
}
