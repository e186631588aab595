/*
 * Lists events with paging inherited from InfiniteListViewModel, using contentService.Events as
 * the loader. Selection opens the event's detail page by id, or WebViewInternalViewModel with the
 * item's title and Url.
 */
using System.Threading.Tasks;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Content;

namespace RalbeTra.ViewModels
{
    public class EventsViewModel : InfiniteListViewModel<EventListItemDto>
    {
        readonly IContentService contentService;

        public EventsViewModel(IContentService contentService, IAnalyticsService analyticsService) : base(analyticsService)
        {
            this.contentService = contentService;
        }

        public override void Prepare(ParameterKey parameter)
        {
            Title = parameter.ViewTitle;
            // LoadTask is assigned before InitialiseAsync runs Load, which calls it for each page.
            LoadTask = contentService.Events;
        }

        internal override async Task ExecuteItemSelectedCommand(EventListItemDto item)
        {
            // An internal Url is one that is non-empty and does not start with "http". A null,
            // empty or "http" Url opens the in-app web view.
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
                    Title = item.Title,
                    ParameterValue = item.Url
                };

                await NavigationService.NavigateToAsync<WebViewInternalViewModel, ParameterString>(bundle);
            }
        }
    }
}
