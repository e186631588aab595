/*
 * Shows a paged list of organisations. Prepare sets the title from the parameter and hands the
 * content service's Organisations method to the base class as its loader; selecting an item opens
 * the detail view for that organisation's id.
 */
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Content;
using RalbeTra.ViewModels.Base;
using System;
using System.Threading.Tasks;

namespace RalbeTra.ViewModels
{
    public class OrganisationsViewModel : InfiniteListViewModel<OrganisationListItemDto>
    {
        readonly IContentService contentService;

        public OrganisationsViewModel(IContentService contentService, IAnalyticsService analyticsService) : base(analyticsService)
        {
            this.contentService = contentService;
        }

        public override void Prepare(ParameterKey parameter)
        {
            Title = parameter.ViewTitle;
            // Assigned as a method group, not invoked here.
            LoadTask = this.contentService.Organisations;
        }

        /// <summary>
        /// Passes only the Id; the detail view model fetches everything else itself.
        /// </summary>
        internal override async Task ExecuteItemSelectedCommand(OrganisationListItemDto item)
        {
            var parameter = new ParameterId()
            {
                Id = item.Id,
            };
            await this.NavigationService.NavigateToAsync<OrganisationDetailViewModel, ParameterId>(parameter);
        }
    }
}
