/*
 * Creates Refit clients for the main API and the configuration API. Each client is built on first
 * use through Lazy, and both share the singleton AuthenticatedHttpClientHandler and a Newtonsoft
 * serializer. The main client reads Settings.ApiBaseUrl and the API key when it is built, so
 * ChangeClient must be called after those settings change for Api to use them.
 */
using System;
using Refit;

namespace RalbeTra.Services.Api
{
    public class ApiService : IApiService
    {
        private readonly Lazy<IConfigApi> configApi;
        /// <summary>
        /// Not readonly because ChangeClient swaps in a new Lazy.
        /// </summary>
        private Lazy<IApi> api;
        private readonly RefitSettings settings;

        public ApiService()
        {
            settings = new RefitSettings(new NewtonsoftJsonContentSerializer());
            api = new Lazy<IApi>(CreateClient);
            configApi = new Lazy<IConfigApi>(CreateConfigClient);
        }

        public IApi Api => api.Value;

        public IConfigApi ConfigApi => configApi.Value;

        /// <summary>
        /// Builds the HttpClient at once from the current settings, with no fallback to the
        /// constant key; the Refit wrapper is created only on the next Api access.
        /// </summary>
        public void ChangeClient()
        {
            var client = new System.Net.Http.HttpClient(AuthenticatedHttpClientHandler.Instance)
            {
                BaseAddress = new Uri(Common.Settings.ApiBaseUrl), Timeout = TimeSpan.FromSeconds(30)
            };

            // Uses the per-institution key from settings.
            client.DefaultRequestHeaders.Add("Api-Key", Common.Settings.ApiKey);

            api = new Lazy<IApi>(() => RestService.For<IApi>(client, settings));
        }

        private IApi CreateClient()
        {
            var client = new System.Net.Http.HttpClient(AuthenticatedHttpClientHandler.Instance)
            {
                BaseAddress = new Uri(Common.Settings.ApiBaseUrl), Timeout = TimeSpan.FromSeconds(30)
            };

            // The constant key only while no institution is stored.
            var apiKey = string.IsNullOrEmpty(Common.Settings.ApiKey) ? Common.Constants.ApiKey : Common.Settings.ApiKey;
            client.DefaultRequestHeaders.Add("Api-Key", apiKey);

            return RestService.For<IApi>(client, settings);
        }

        /// <summary>
        /// Reads Settings.BaseUrl once, on first ConfigApi use, so later changes to it do not reach
        /// an existing client.
        /// </summary>
        private IConfigApi CreateConfigClient()
        {
            var client = new System.Net.Http.HttpClient(AuthenticatedHttpClientHandler.Instance)
            {
                BaseAddress = new Uri(Common.Settings.BaseUrl), Timeout = TimeSpan.FromSeconds(30)
            };

            client.DefaultRequestHeaders.Add("Api-Key", Common.Constants.ApiKey);

            return RestService.For<IConfigApi>(client, settings);
        }
    }
}
