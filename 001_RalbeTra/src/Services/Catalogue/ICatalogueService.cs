/*
 * Reads product catalogues: a list filtered by optional parameters, the products of one catalogue,
 * and a single product by id. Only the catalogue list accepts forceRefresh.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RalbeTra.Models;
using RalbeTra.Services.Api;
using TinyIoC;

namespace RalbeTra.Services.Catalogue
{
    public interface ICatalogueService
    {
        Task<IEnumerable<CatalogueListItemDto>> Catalogues(Dictionary<string, string> parameters = null, bool forceRefresh = false);
        Task<IEnumerable<Product>> CatalogueItems(int catalogueId, Dictionary<string, string> parameters = null);
        Task<CatalogueProductDto> CatalogueItem(int productId);
    }
}
