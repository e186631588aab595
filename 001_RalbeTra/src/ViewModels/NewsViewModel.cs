/*
 * Lists news items through InfiniteListViewModel and opens a tapped item either as an in-app
 * article or in the web view. Prepare sets the title from the ParameterKey sent by the menu and
 * hands contentService.News to the base class as its LoadTask.
 */
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Content;
using System.Threading.Tasks;

namespace RalbeTra.ViewModels
{
    public class NewsViewModel : InfiniteListViewModel<NewsListItemDto>
    {
        private readonly IContentService contentService;

        public NewsViewModel(
                IContentService contentService,
                IAnalyticsService analyticsService
            ) 
            : base (analyticsService)
        {
            this.contentService = contentService;
        }

        public override void Prepare(ParameterKey parameter)
        {
            Title = parameter.ViewTitle;
            LoadTask = contentService.News;
        }

        internal override async Task ExecuteItemSelectedCommand(NewsListItemDto item)
        {
            // A non-empty Url that doesn't start with "http", such as a relative path, opens the
            // article page by Id. An http or https Url, or an empty one, goes to the web view.
            if (!string.IsNullOrEmpty(item.Url) && !item.Url.StartsWith("http"))
            {
                var parameter = new ParameterId
                {
                    Id = item.Id
                };
                await NavigationService.NavigateToAsync<NewsArticleViewModel, ParameterId>(parameter);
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
