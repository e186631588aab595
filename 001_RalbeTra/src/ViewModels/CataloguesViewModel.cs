/*
 * Lists catalogues through the infinite-list base, with the catalogue service as the loader, and
 * opens a catalogue's products when one is selected, passing its id and title on as the next
 * page's key and heading.
 */
using System;
using System.Threading.Tasks;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Catalogue;

namespace RalbeTra.ViewModels
{
	public class CataloguesViewModel : InfiniteListViewModel<CatalogueListItemDto>
	{
		private readonly ICatalogueService catalogueService;

		public CataloguesViewModel(ICatalogueService catalogueService, IAnalyticsService analyticsService)
			: base(analyticsService)
		{
			this.catalogueService = catalogueService;
		}

		public override void Prepare(ParameterKey parameter)
		{
			Title = parameter.ViewTitle;
			LoadTask = catalogueService.Catalogues;
		}

        internal override async Task ExecuteItemSelectedCommand(CatalogueListItemDto item)
		{
			// The catalogue title becomes the products page title.
			ParameterKey parameter = new ParameterKey
			{
				Id = item.Id,
				ViewTitle = item.Title
			};
			await NavigationService.NavigateToAsync<ProductsViewModel, ParameterKey>(parameter);
		}
	}
}
