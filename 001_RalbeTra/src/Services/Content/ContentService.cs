using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Refit;
using RalbeTra.Models;
using RalbeTra.Services.Api;
using RalbeTra.Services.Cache;
using Xamarin.Essentials;

namespace RalbeTra.Services.Content
{
    /// <summary>
    /// Content lookups that prefer the network and fall back to the cache only when offline.
    /// </summary>
    public class ContentService : IContentService
    {
        private readonly IApiService apiService;
        private readonly ICache cache;

        public ContentService(IApiService apiService, ICache cache)
        {
            this.apiService = apiService;
            this.cache = cache;
        }

        public async Task<EventDetailDto> EventDetails(int id, bool forceRefresh = false)
        {
            // 1. Try to serve from cache
            var cacheKey = "event" + id;
            // The cache is read only when there is no internet, the entry is unexpired and no
            // refresh is forced; when online the API is always called, and the cache only serves
            // as an offline copy.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet && !cache.IsExpired(cacheKey) && !forceRefresh)
            {
                return cache.Get<EventDetailDto>(cacheKey);
            }

            // 2. Request it from the API
            var apiContent = await apiService.Api.EventDetail(id).ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                var content = apiContent?.Content?.Item;

                // 3. We have a response so cache it for later and then continue
                if (content != null)
                {
                    // Cached for one day; a null item is not stored, so an empty response never
                    // overwrites an earlier good copy.
                    cache.Add(cacheKey, content, TimeSpan.FromDays(1));
                }

                return content;
            }
            else
            {
                // 4. If the request wasn't successful, but we got a .NET response back, then work it out.
                if (apiContent.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                // 5. An error has occurred that we couldn't handle with .NET response StatusCodes, so crash and let AppCenter do its thing.
                throw apiContent.Error;
            }
        }

        public async Task<IEnumerable<EventListItemDto>> Events(Dictionary<string, string> parameters = null, bool forceRefresh = false)
        {
            // 1. Try to serve from cache
            var cacheKey = "event" + string.Join(",", (parameters ?? new Dictionary<string, string>()).Select(kv => kv.Key + "=" + kv.Value).ToArray());
            if (Connectivity.NetworkAccess != NetworkAccess.Internet && !cache.IsExpired(cacheKey) && !forceRefresh)
            {
                return cache.Get<IEnumerable<EventListItemDto>>(cacheKey);
            }

            // 2. Request it from the API
            var apiContent = await apiService.Api.Events(parameters).ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                var content = apiContent?.Content?.Items;

                // 3. We have a response so cache it for later and then continue
                if (content != null)
                {
                    cache.Add(cacheKey, content, TimeSpan.FromDays(1));
                }

                return content;
            }
            else
            {
                // 4. If the request wasn't successful, but we got a .NET response back, then work it out.
                if (apiContent.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                // 5. An error has occurred that we couldn't handle with .NET response StatusCodes, so crash and let AppCenter do its thing.
                throw apiContent.Error;
            }
        }

        /// <summary>
        /// News lists have no 404 branch, so any failure throws, unlike the other list calls here.
        /// </summary>
        public async Task<IEnumerable<NewsListItemDto>> News(Dictionary<string, string> parameters = null, bool forceRefresh = false)
        {
            // 1. Try to serve from cache
            var cacheKey = "news" + string.Join(",", (parameters ?? new Dictionary<string, string>()).Select(kv => kv.Key + "=" + kv.Value).ToArray());
            if (Connectivity.NetworkAccess != NetworkAccess.Internet && !cache.IsExpired(cacheKey) && !forceRefresh)
            {
                return cache.Get<IEnumerable<NewsListItemDto>>(cacheKey);
            }

            // 2. Request it from the API
            var apiContent = await apiService.Api.News(parameters).ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                var content = apiContent?.Content?.Items;

                if (content != null)
                {
                    // 3. We have a response so cache it for later and then continue
                    cache.Add(cacheKey, content, TimeSpan.FromDays(1));
                }

                return content;
            }
            else
            {
                // 4. An error has occurred that we couldn't handle with .NET response StatusCodes, so crash and let AppCenter do its thing.
                throw apiContent.Error;
            }
        }

        public async Task<NewsArticleDto> NewsArticle(int id, bool forceRefresh = false)
        {
            // 1. Try to serve from cache
            var cacheKey = "news" + id;
            if (Connectivity.NetworkAccess != NetworkAccess.Internet && !cache.IsExpired(cacheKey) && !forceRefresh)
            {
                return cache.Get<NewsArticleDto>(cacheKey);
            }

            // 2. Request it from the API
            var apiContent = await apiService.Api.NewsArticle(id).ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                var content = apiContent?.Content?.Item;

                // 3. We have a response so cache it for later and then continue
                if (content != null)
                {
                    cache.Add(cacheKey, content, TimeSpan.FromDays(1));
                }

                return content;
            }
            else
            {
                // 4. If the request wasn't successful, but we got a .NET response back, then work it out.
                if (apiContent.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                // 5. An error has occurred that we couldn't handle with .NET response StatusCodes, so crash and let AppCenter do its thing.
                throw apiContent.Error;
            }
        }

        public async Task<OrganisationDetailDto> OrganisationDetails(int id, bool forceRefresh = false)
        {
            // 1. Try to serve from cache
            var cacheKey = "organisation" + id;
            if (Connectivity.NetworkAccess != NetworkAccess.Internet && !cache.IsExpired(cacheKey) && !forceRefresh)
            {
                return cache.Get<OrganisationDetailDto>(cacheKey);
            }

            // 2. Request it from the API
            var apiContent = await apiService.Api.OrganisationDetail(id).ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                var content = apiContent?.Content?.Item;

                // 3. We have a response so cache it for later and then continue
                if (content != null)
                {
                    cache.Add(cacheKey, content, TimeSpan.FromDays(1));
                }

                return content;
            }
            else
            {
                // 4. If the request wasn't successful, but we got a .NET response back, then work it out.
                if (apiContent.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                // 5. An error has occurred that we couldn't handle with .NET response StatusCodes, so crash and let AppCenter do its thing.
                throw apiContent.Error;
            }
        }

        public async Task<IEnumerable<OrganisationListItemDto>> Organisations(Dictionary<string, string> parameters = null, bool forceRefresh = false)
        {
            // 1. Try to serve from cache
            var cacheKey = "organisations" + string.Join(",", (parameters ?? new Dictionary<string, string>()).Select(kv => kv.Key + "=" + kv.Value).ToArray());
            // This check ignores forceRefresh, so when offline a cached organisation list is
            // returned even when a refresh was asked for.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet && !cache.IsExpired(cacheKey))
            {
                return cache.Get<IEnumerable<OrganisationListItemDto>>(cacheKey);
            }

            // 2. Request it from the API
            var apiContent = await apiService.Api.Organisations(parameters).ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                var content = apiContent?.Content?.Items;

                // 3. We have a response so cache it for later and then continue
                if (content != null)
                {
                    cache.Add(cacheKey, content, TimeSpan.FromDays(1));
                }

                return content;
            }
            else
            {
                // 4. If the request wasn't successful, but we got a .NET response back, then work it out.
                if (apiContent.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                // 5. An error has occurred that we couldn't handle with .NET response StatusCodes, so crash and let AppCenter do its thing.
                throw apiContent.Error;
            }
        }
    }
}
