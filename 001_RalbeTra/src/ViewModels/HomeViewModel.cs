/*
 * Builds the home screen from the application service's home content: one featured item and a
 * list, each mapped to a DTO. A featured item with a positive id is also placed first in the list.
 * Content reloads each time the view appears, and the refresh command forces a fresh fetch. A
 * selected item is routed by its runtime type to organisation, event, news or election screens,
 * and external events and news open in the in-app web view. InitialiseAsync registers for push
 * notifications and then sends the push id to the server. Exceptions from loading and push setup
 * are tracked, not raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Application;
using RalbeTra.Services.Member;
using RalbeTra.Services.PushNotifications;
using RalbeTra.ViewModels.Base;

namespace RalbeTra.ViewModels
{
    public class HomeViewModel : ViewModelBase
    {
        readonly IApplicationService applicationService;
        readonly IMemberService memberService;
        readonly IPushNotificationService pushNotificationService;
        readonly IAnalyticsService analyticsService;

        public HomeViewModel(IApplicationService applicationService, IMemberService memberService, IPushNotificationService pushNotificationService, IAnalyticsService analyticsService)
        {
            this.applicationService = applicationService;
            this.memberService = memberService;
            this.pushNotificationService = pushNotificationService;
            this.analyticsService = analyticsService;

            Content = new List<IHomeContent>();
            Title = AppResources.DefaultViewTitle;
            // The command is typed to IHomeContent, while the handler takes object and tests its
            // runtime type.
            ItemSelectedCommand = new AsyncCommand<IHomeContent>(ExecuteItemSelectedCommand);
            RefreshCommand = new AsyncCommand(Refresh);
        }
        IList<IHomeContent> content;
        IHomeContent featuredContent;
        bool hasFeaturedContent;
        string noContentLabel;

        public IList<IHomeContent> Content
        {
            get { return content; }
            set { SetProperty(ref content, value); }
        }

        public IHomeContent FeaturedContent
        {
            get { return featuredContent; }
            set { SetProperty(ref featuredContent, value); }
        }

        public bool HasFeaturedContent
        {
            get { return hasFeaturedContent; }
            set { SetProperty(ref hasFeaturedContent, value); }
        }

        public AsyncCommand<IHomeContent> ItemSelectedCommand { get; }

        public AsyncCommand RefreshCommand { get; }

        public string NoContentLabel
        {
            get { return noContentLabel; }
            set { SetProperty(ref noContentLabel, value); }
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // A load and a basket sync start on every appearance without being awaited, so the two
            // can run at the same time.
            ExecuteLoadCommand().SafeFireAndForget();
            SyncBasket().SafeFireAndForget();
        }

        public override async Task InitialiseAsync()
        {
            // Push setup runs here in InitialiseAsync rather than on each appearance.
            await StartPush().ConfigureAwait(false);
        }

        internal async Task ExecuteItemSelectedCommand(object item)
        {
            if (item == null)
            {
                return;
            }

            // The type tests are tried in order. An item that matches none of them does nothing.
            if (item is OrganisationListItemDto organisation)
            {
                var parameter = new ParameterId
                {
                    Id = organisation.Id
                };

                await NavigationService.NavigateToAsync<OrganisationDetailViewModel, ParameterId>(parameter);
            }
            else if (item is EventListItemDto eventItem)
            {
                // External events open their Url in the in-app web view. Others open the event
                // detail page by id.
                if (eventItem.IsExternal)
                {
                    var bundle = new ParameterString
                    {
                        ParameterValue = eventItem.Url
                    };

                    await NavigationService.NavigateToAsync<WebViewInternalViewModel, ParameterString>(bundle);
                }
                else
                {
                    var parameter = new ParameterId
                    {
                        Id = eventItem.Id
                    };

                    await NavigationService.NavigateToAsync<EventDetailViewModel, ParameterId>(parameter);
                }
            }
            else if (item is NewsListItemDto newsItem)
            {
                if (newsItem.IsExternal)
                {
                    var bundle = new ParameterString
                    {
                        ParameterValue = newsItem.Url
                    };

                    await NavigationService.NavigateToAsync<WebViewInternalViewModel, ParameterString>(bundle);
                }
                else
                {
                    var parameter = new ParameterId
                    {
                        Id = newsItem.Id
                    };

                    await NavigationService.NavigateToAsync<NewsArticleViewModel, ParameterId>(parameter);
                }
            }
            else if (item is ElectionListItemDto election)
            {
                var parameter = new ParameterId
                {
                    Id = election.Id
                };

                // The parameter is built first, so only the destination depends on the type. Any
                // type other than these two navigates nowhere.
                switch (election.Type)
                {
                    case Enumerations.ElectionType.Election:
                        await NavigationService.NavigateToAsync<ElectionPostViewModel, ParameterId>(parameter);
                        break;
                    case Enumerations.ElectionType.Referendum:
                        await NavigationService.NavigateToAsync<ReferendumViewModel, ParameterId>(parameter);
                        break;
                }
            }
        }

        internal async Task ExecuteLoadCommand(bool forceRefresh = false)
        {
            BusyMessage = AppResources.Waiting_General;
            NoContentLabel = AppResources.Waiting_General;

            try
            {
                // Settings are fetched without forcing a refresh before the home content. A
                // failure there skips the home fetch and goes to the catch.
                await applicationService.Settings(false).ConfigureAwait(false);
                var contents = await applicationService.Home(forceRefresh).ConfigureAwait(false);

                // A null Featured or null Items gives null here, and the lines below tolerate
                // both.
                var featured = contents.Featured?.MapToDto();
                var homeViewContent = contents.Items?.Select(item => item.MapToDto()).ToList();

                // An item counts as featured only with a positive id. With Id 0, it is not
                // inserted and HasFeaturedContent is false, yet FeaturedContent is still set to
                // it.
                if (featured != null && featured.Id > 0)
                {
                    featured.IsFeatured = true;
                    // The featured item then appears both as FeaturedContent and as the first list
                    // entry. When Items was null, there is no list to insert into.
                    homeViewContent?.Insert(0, featured);
                }

                FeaturedContent = featured;
                // The list becomes a new array, so Content changes instance on each successful
                // load.
                Content = homeViewContent?.ToArray();
                HasFeaturedContent = featured != null && featured.Id > 0;
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);
            }

            // This reads the field, so after a failure the label reflects the previous content. An
            // empty or null list shows General_NoContent.
            NoContentLabel = content?.Any() == true ? string.Empty : AppResources.General_NoContent;
            IsRefreshing = false;
            // IsBusy is not set in this method but is cleared here regardless.
            IsBusy = false;
        }

        async Task Refresh()
        {
            // IsRefreshing is raised before the forced load, and ExecuteLoadCommand clears it when
            // done.
            IsRefreshing = true;
            await ExecuteLoadCommand(true);
        }

        async Task StartPush()
        {
            try
            {
                // The push id is sent only after registration completes. A failure in registration
                // skips sending, and either failure is tracked.
                await pushNotificationService.RegisterForRemoteNotifications().ConfigureAwait(false);
                await memberService.SendPushIdToServer().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);
            }
        }
    }
}
