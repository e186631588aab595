/*
 * Fetches catalogue lists, the items of one catalogue and a single product through the injected
 * API service. Each method returns the deserialized body on a success status, null on a 404, and
 * rethrows the API error for any other failure. Callers therefore see null for missing data and an
 * exception for everything else. Nothing is cached here.
 */
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Refit;
using RalbeTra.Models;
using RalbeTra.Services.Api;

namespace RalbeTra.Services.Catalogue
{
    public class CatalogueService : ICatalogueService
    {
        private readonly IApiService apiService;

        public CatalogueService(IApiService apiService)
        {
            this.apiService = apiService;
        }

        public async Task<IEnumerable<CatalogueListItemDto>> Catalogues(Dictionary<string, string> parameters = null, bool forceRefresh = false)
        {
            var apiContent = await apiService.Api.GetCatalogues(parameters).ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                return apiContent?.Content;
            }
            else
            {
                if (apiContent.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                throw apiContent.Error;
            }
        }

        /// <summary>
        /// catalogueId selects the catalogue, and parameters go with it unchanged. A catalogue that
        /// does not exist comes back as null through the 404 branch, not as an empty list.
        /// </summary>
        public async Task<IEnumerable<Product>> CatalogueItems(int catalogueId, Dictionary<string, string> parameters = null)
        {
            var apiContent = await apiService.Api.GetCatalogueItems(catalogueId, parameters).ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                return apiContent?.Content;
            }
            else
            {
                if (apiContent.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                throw apiContent.Error;
            }
        }

        /// <summary>
        /// Takes a product id rather than a catalogue id, and returns that product's details or
        /// null on a 404.
        /// </summary>
        public async Task<CatalogueProductDto> CatalogueItem(int productId)
        {
            var apiContent = await apiService.Api.GetCatalogueItem(productId).ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                return apiContent?.Content;
            }
            else
            {
                if (apiContent.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                throw apiContent.Error;
            }
        }
    }
}
