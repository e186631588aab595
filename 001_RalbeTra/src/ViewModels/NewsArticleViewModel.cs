/*
 * Loads one news article by the id it was initialised with and lets the user share its link.
 * InitialiseAsync stores the id and must run before ExecuteLoadCommand, which reads it. The loaded
 * article becomes Content, and ShareCommand reads Content's title and url.
 */
using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Content;
using RalbeTra.Services.Share;
using RalbeTra.ViewModels.Base;
using System;
using System.Threading.Tasks;

namespace RalbeTra.ViewModels
{
    public class NewsArticleViewModel : ViewModelBase<ParameterId>
    {
        private readonly IContentService contentService;
        private readonly IShareService shareTask;
        private readonly IAnalyticsService analyticsService;
        private NewsArticleDto content;
        private int parameterId;

        public NewsArticleViewModel(IContentService contentService,
            IShareService shareTask,
            IAnalyticsService analyticsService)
        {
            this.contentService = contentService;
            this.shareTask = shareTask;
            this.analyticsService = analyticsService;
            Title = AppResources.News_Title;
            ShareCommand = new AsyncCommand(ExecuteShareCommand);
        }

        public NewsArticleDto Content { get => content; set => SetProperty(ref content, value); }
        public AsyncCommand ShareCommand { get; }

        public override async Task InitialiseAsync(ParameterId parameter)
        {
            parameterId = parameter.Id;
            await ExecuteLoadCommand(false).ConfigureAwait(false);
        }

        internal async Task ExecuteLoadCommand(bool refresh)
        {
            BusyMessage = AppResources.Waiting_General;
            // A refresh shows the refresh indicator and a first load shows the busy overlay; the
            // flag is also passed on to the content service.
            if (refresh)
                IsRefreshing = true;
            else
                IsBusy = true;

            try
            {
                var eventContent = await contentService.NewsArticle(parameterId, refresh).ConfigureAwait(false);

                // A null result, or an article whose Id differs from the one requested (for
                // example, id 42 returning null), closes this page and shows an unknown-article
                // popup instead.
                if (parameterId == eventContent?.Id)
                {
                    Content = eventContent;
                }
                else
                {
                    await NavigationService.NavigateBackAsync();
                    await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message() { Text = AppResources.Unknown_Article_Id });
                }
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);
            }
            // Both indicators are cleared after the try/catch, so a failed load, which is only
            // tracked, also stops them.
            IsBusy = false;
            IsRefreshing = false;
        }

        /// <summary>
        /// Shares nothing until Content has loaded.
        /// </summary>
        internal async Task ExecuteShareCommand()
        {
            if (Content == null)
                return;

            await shareTask.ShareLink(Content.Title, AppResources.Share_Text, Content.Url);
        }
    }
}
