/*
 * Lists the products of one catalogue item through the base infinite list and opens a product's
 * detail view when one is chosen. Prepare stores the item id and title and hands the base list
 * LoadCatalogueItems as its loader.
 */
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Catalogue;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RalbeTra.ViewModels
{
    public class ProductsViewModel : InfiniteListViewModel<Product>
    {
        private readonly ICatalogueService catalogueModel;
        private int catalogueItemId;

        public ProductsViewModel(ICatalogueService catalogueModel, IAnalyticsService analyticsService) : base(analyticsService) => this.catalogueModel = catalogueModel;

        public override void Prepare(ParameterKey parameter)
        {
            catalogueItemId = parameter.Id;
            Title = parameter.ViewTitle;
            LoadTask = LoadCatalogueItems;
        }

        internal override async Task ExecuteItemSelectedCommand(Product item)
        {
            ParameterKey parameter = new ParameterKey
            {
                Id = item.ProductId,
                ViewTitle = item.Name
            };

            // The product id and name become the detail view's id and title.
            await NavigationService.NavigateToAsync<ProductDetailViewModel, ParameterKey>(parameter);
        }

        private Task<IEnumerable<Product>> LoadCatalogueItems(Dictionary<string, string> arg1, bool arg2)
        {
            // The dictionary from the base list goes straight to the service; the bool is not
            // used.
            return catalogueModel.CatalogueItems(catalogueItemId, arg1);
        }
    }
}
