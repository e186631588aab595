/*
 * Lists events with paging inherited from InfiniteListViewModel, and Prepare sets the title and
 * makes contentService.Events the page loader. A selected event opens its detail page by id when
 * its Url is internal, and opens WebviewViewModel with the Url otherwise.
 */
using System.Threading.Tasks;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Content;

namespace RalbeTra.ViewModels
{
    public class EventLocationServicesViewModel : InfiniteListViewModel<EventListItemDto>
    {
        readonly IContentService contentService;

        public EventLocationServicesViewModel(IContentService contentService, IAnalyticsService analyticsService) : base(analyticsService)
        {
            this.contentService = contentService;
        }

        public override void Prepare(ParameterKey parameter)
        {
            Title = parameter.ViewTitle;
            // LoadTask must be set here, before InitialiseAsync calls Load, which invokes it.
            LoadTask = contentService.Events;
        }

        internal override async Task ExecuteItemSelectedCommand(EventListItemDto item)
        {
            // A null or empty Url fails the first test, so it also goes to the web view branch
            // carrying that Url.
            if (!string.IsNullOrEmpty(item.Url) && !item.Url.StartsWith("http"))
            {
                var parameter = new ParameterId
                {
                    Id = item.Id
                };

                await NavigationService.NavigateToAsync<EventDetailViewModel, ParameterId>(parameter);
            }
            else
            {
                var bundle = new ParameterString
                {
                    ParameterValue = item.Url
                };

                await NavigationService.NavigateToAsync<WebviewViewModel, ParameterString>(bundle);
            }
        }
    }
}
