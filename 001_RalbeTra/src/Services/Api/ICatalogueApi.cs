/*
 * Refit endpoints for catalogues, their items and a single product. The dictionary arguments have
 * no path placeholder, so Refit sends them as query-string parameters.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Refit;
using RalbeTra.Models;

namespace RalbeTra.Services.Api
{
    public interface ICatalogueApi
    {
        [Get("/shop/catalogues")]
        Task<ApiResponse<IEnumerable<CatalogueListItemDto>>> GetCatalogues(Dictionary<string, string> dynamicParams);

        [Get("/shop/catalogues/{id}/items")]
        Task<ApiResponse<IEnumerable<Product>>> GetCatalogueItems([AliasAs("id")] int catalogueId, Dictionary<string, string> dynamicParams);

        [Get("/shop/catalogue/items/v2/{productId}")]
        Task<ApiResponse<CatalogueProductDto>> GetCatalogueItem(int productId);
    }
}
