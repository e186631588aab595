/*
 * Loads one organisation's details by id and exposes them to a page: the name as title, visibility
 * flags for each contact channel, news, events, committee members and the set of tabs.
 * InitialiseAsync stores the id and runs ExecuteLoadCommand. That method fetches the details and,
 * only when the returned record's Id matches the requested id, fetches news and events with one
 * shared filter and builds the tabs; on a mismatch it navigates back and shows a message. The
 * commands read the loaded Content to open membership selection, a share sheet, an email composer
 * or a web view, so they depend on a completed load.
 */
using AsyncAwaitBestPractices.MVVM;
using Newtonsoft.Json;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Content;
using RalbeTra.Services.Share;
using RalbeTra.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Tab = RalbeTra.Models.Tab;

namespace RalbeTra.ViewModels
{
    /// <summary>
    /// View model keyed by a ParameterId; the Id it carries is the organisation to load.
    /// </summary>
    public class OrganisationDetailViewModel :
        ViewModelBase<ParameterId>
    {
        readonly IContentService contentService;
        readonly IAnalyticsService analyticsService;
        readonly IShareService shareTask;
        /// <summary>
        /// Loaded organisation record; null until a load returns one.
        /// </summary>
        OrganisationDetailDto content;

        private bool hasMemberships;
        /// <summary>
        /// Placeholder tab, so TabItems holds one entry before the real tabs are built.
        /// </summary>
        Tab item;
        List<Tab> tabItems;
        /// <summary>
        /// Requested id, set by InitialiseAsync and checked against the loaded record's Id.
        /// </summary>
        int parameterId;
        private IEnumerable<EventListItemDto> events;
        private IEnumerable<NewsListItemDto> news;
        /// <summary>
        /// Channel flags start false, so their buttons stay hidden until loaded data supplies a
        /// non-empty value.
        /// </summary>
        private bool isFacebookVisible = false;
        private bool isWebsiteVisible = false;
        private bool isEmailVisible = false;
        private bool isTwitterVisible = false;
        private bool isInstagramVisible = false;
        private bool isYoutubeVisible = false;
        private List<CommitteeMember> committee;
        private string webContent;

        public OrganisationDetailViewModel(
            IContentService contentService,
            IAnalyticsService analyticsService,
            IShareService shareTask)
        {
            this.contentService = contentService;
            this.analyticsService = analyticsService;
            this.shareTask = shareTask;

            Title = AppResources.Soceity_Title;
            Item = new Tab();

            this.tabItems = new List<Tab>()
            {
                Item
            };

            // Each command wraps one of the internal Execute methods below.
            this.BuyNowCommand = new AsyncCommand(ExecuteByNowCommand);
            this.ItemSelectedCommand = new AsyncCommand<object>(ExecuteItemSelectedCommand);
            this.ShareCommand = new AsyncCommand(ExecuteShareCommand);
            this.ShowEmailCommand = new AsyncCommand(ExecuteShowEmailCommand);
            this.ShowFacebookCommand = new AsyncCommand(ExecuteShowFacebookCommand);
            this.ShowTwitterCommand = new AsyncCommand(ExecuteShowTwitterCommand);
            this.ShowInstagramCommand = new AsyncCommand(ExecuteShowInstagramCommand);
            this.ShowYoutubeCommand = new AsyncCommand(ExecuteShowYoutubeCommand);
            this.ShowWebsiteCommand = new AsyncCommand(ExecuteShowWebsiteCommand);
        }


        public List<Tab> TabItems
        {
            get => this.tabItems;
            set => SetProperty( ref this.tabItems, value);
        }

        public Tab Item
        {
            get => this.item;
            set => SetProperty(ref this.item, value);
        }

        public AsyncCommand BuyNowCommand { get; }

        public AsyncCommand<object> ItemSelectedCommand { get; }

        /// <summary>
        /// Read from resources on every access and never raises a change notification.
        /// </summary>
        public string BuyNowLabel
        {
            get => AppResources.Organistion_BuyNow;
        }

        public OrganisationDetailDto Content
        {
            get => content;
            set => SetProperty(ref content, value);
        }

        /// <summary>
        /// True only after a matching load whose memberships list is non-null and non-empty.
        /// </summary>
        public bool HasMemberships
        {
            get => hasMemberships;
            set => SetProperty(ref hasMemberships, value);
        }

        public AsyncCommand ShareCommand { get; }

        public AsyncCommand ShowEmailCommand { get; }

        public AsyncCommand ShowFacebookCommand { get; }

        public AsyncCommand ShowTwitterCommand { get; }

        public AsyncCommand ShowInstagramCommand { get; }

        public AsyncCommand ShowYoutubeCommand { get; }

        public AsyncCommand ShowWebsiteCommand { get; }

        public bool IsWebsiteVisible
        {
            get => isWebsiteVisible;
            set => SetProperty(ref isWebsiteVisible, value);
        }

        public bool IsEmailVisible
        {
            get => isEmailVisible;
            set => SetProperty(ref isEmailVisible, value);
        }

        public bool IsTwitterVisible
        {
            get => isTwitterVisible;
            set => SetProperty(ref isTwitterVisible, value);
        }

        public bool IsInstagramVisible
        {
            get => isInstagramVisible;
            set => SetProperty(ref isInstagramVisible, value);
        }

        public bool IsYoutubeVisible
        {
            get => isYoutubeVisible;
            set => SetProperty(ref isYoutubeVisible, value);
        }

        public bool IsFacebookVisible
        {
            get => isFacebookVisible;
            set => SetProperty(ref isFacebookVisible, value);
        }

        /// <summary>
        /// Passes refresh as true, so IsRefreshing is set rather than IsBusy. Because of
        /// ConfigureAwait(false), the code after the await may not resume on the caller's context.
        /// </summary>
        public override async Task InitialiseAsync(ParameterId parameter)
        {
            this.parameterId = parameter.Id;
            await ExecuteLoadCommand(true).ConfigureAwait(false);
        }

        /// <summary>
        /// Does nothing until Content is loaded and has at least one membership. Otherwise it hands
        /// the whole membership list to the selection view model.
        /// </summary>
        internal async Task ExecuteByNowCommand()
        {
            if (Content == null || !Content.Memberships.Any())
            {
                return;
            }
            await NavigationService.NavigateToAsync<MembershipSelectionViewModel, List<Membership>>(Content.Memberships);
        }

        /// <summary>
        /// The refresh argument picks which busy flag is raised and is passed on to every
        /// content-service call.
        /// </summary>
        internal async Task ExecuteLoadCommand(bool refresh)
        {
            BusyMessage = AppResources.Waiting_General;

            if (refresh)
                IsRefreshing = true;
            else
                IsBusy = true;

            try
            {
                this.Content = await contentService.OrganisationDetails(this.parameterId, refresh).ConfigureAwait(false);
                if (this.Content != null)
                {
                    this.Title = this.Content?.Name ?? null;
                    // Each flag is true only when its field is neither null nor empty. A
                    // TwitterName of "" therefore keeps the Twitter button hidden.
                    this.IsWebsiteVisible = !string.IsNullOrEmpty(this.Content.WebAddress);
                    this.IsEmailVisible = !string.IsNullOrEmpty(this.Content.EmailAddress);
                    this.IsFacebookVisible = !string.IsNullOrEmpty(this.Content.FacebookUrl);
                    this.IsTwitterVisible = !string.IsNullOrEmpty(this.Content.TwitterName);
                    this.IsInstagramVisible = !string.IsNullOrEmpty(this.Content.InstagramUsername);
                    this.IsYoutubeVisible = !string.IsNullOrEmpty(this.Content.YouTubeUrl);
                    
                    // Guards against the service returning a different organisation than
                    // requested. Lists and tabs are built only when the ids agree.
                    if (parameterId == this.Content?.Id)
                    {
                        //Get Events
                        var parameters = new Dictionary<string, string>() 
                            { { "includeChildOrganisations", "True" }, { "organisationId", this.parameterId.ToString() }, };  
                        // The same dictionary filters both events and news: child organisations
                        // are included and the id is sent as a string. The two calls run one after
                        // the other, events first.
                        var eventsList = await contentService.Events(parameters, refresh).ConfigureAwait(false);
                            
                        var newsList = await contentService.News(parameters, refresh).ConfigureAwait(false);

                        // Null results become empty lists so the Any() checks below can run on
                        // them.
                        this.Events = eventsList ?? new List<EventListItemDto>();
                        this.News = newsList ?? new List<NewsListItemDto>();
                        this.WebContent = this.Content.Content;

                        this.Committee = this.Content.CommitteeMembers ?? new List<CommitteeMember>();

                        // About (Id 1, selected) is always first. News (2), Events (3) and
                        // Committee (4) follow in that order, each only when it has items. For
                        // example, 0 news, 3 events and 2 committee members give About, Events,
                        // Committee with ids 1, 3, 4.
                        var tabs = new List<Tab>()
                        {
                            new Tab()
                            {
                                Title = "About",
                                Selected = true,
                                Id = 1,
                            }
                        };

                        if (this.News.Any())
                            tabs.Add(new Tab()
                            {
                                Title = "News",
                                Id = 2,
                            });
                        
                        if (this.Events.Any())
                            tabs.Add(new Tab()
                            {
                                Title = "Events",
                                Id = 3,
                            });
                        
                        // Tests the raw CommitteeMembers; a null list yields false, the same as an
                        // empty one.
                        if (this.Content?.CommitteeMembers?.Any() == true)
                            tabs.Add(new Tab()
                            {
                                Title = "Committee",
                                Id = 4,
                            });
                        // Replaces the placeholder list in one assignment.
                        this.TabItems = tabs;
                        this.HasMemberships = Content?.Memberships?.Any()== true;
                    }
                    else
                    {
                        // Leaves this page first, then shows the unknown-id message as a popup.
                        await this.NavigationService.NavigateBackAsync();
                        await this.NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message()
                        {
                            Text = AppResources.Unknown_Article_Id,
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Load errors are recorded and not rethrown. Properties set before the failure
                // keep their values.
                analyticsService.TrackException(ex);
            }

            // Both flags are cleared whichever one was raised, including after a caught exception.
            IsBusy = false;
            IsRefreshing = false;

        }

        internal async Task ExecuteShareCommand()
        {
             // Shares the organisation's web address, which may be empty since this command has no
             // visibility check; nothing is shared until the organisation has loaded.
             if (Content == null)
                 return;

             await shareTask.ShareLink(Content.Name, AppResources.Share_Text, Content.WebAddress);
        }

        /// <summary>
        /// Opens the platform email composer addressed to the organisation. Any exception from
        /// composing, such as no email support on the device, is only tracked.
        /// </summary>
        internal async Task ExecuteShowEmailCommand()
        {
            if (string.IsNullOrEmpty(content.EmailAddress)) 
                return;
             
            try
            {
                var message = new EmailMessage
                {
                    To = new List<string> { content.EmailAddress }
                };
                await Email.ComposeAsync(message);
            }
            catch (Exception e)
            {
                this.analyticsService.TrackException(e);
            }
        }

        /// <summary>
        /// The Facebook URL is passed to the web view exactly as stored.
        /// </summary>
        internal async Task ExecuteShowFacebookCommand()
        {
            if (string.IsNullOrEmpty(Content.FacebookUrl))
                return;

            var webAddress = new ParameterString()
            {
                ParameterValue = Content.FacebookUrl,
            };
            await this.NavigationService.NavigateToAsync<WebviewViewModel, ParameterString>(webAddress);
        }

        internal async Task ExecuteShowTwitterCommand()
        {
            if (string.IsNullOrEmpty(Content.TwitterName))
                return;

            var webAddress = new ParameterString();
            if (Content.TwitterName.StartsWith("/"))
            {
                webAddress.ParameterValue = "https://twitter.com" + Content.TwitterName;
            } 
            else
            {
                webAddress.ParameterValue = "https://twitter.com/" + Content.TwitterName;
            }

            await this.NavigationService.NavigateToAsync<WebviewViewModel, ParameterString>(webAddress);
        }

        internal async Task ExecuteShowInstagramCommand()
        {
            if (string.IsNullOrEmpty(Content.InstagramUsername))
                return;

            var webAddress = new ParameterString();
            if (Content.InstagramUsername.StartsWith("/"))
            {
                webAddress.ParameterValue = "https://instagram.com" + Content.InstagramUsername;
            }
            else
            {
                webAddress.ParameterValue = "https://instagram.com/" + Content.InstagramUsername;
            }

            await this.NavigationService.NavigateToAsync<WebviewViewModel, ParameterString>(webAddress);
        }

        internal async Task ExecuteShowYoutubeCommand()
        {
            // The YouTube URL is passed to the web view exactly as stored.
            if (string.IsNullOrEmpty(Content.YouTubeUrl))
                return;


            var webAddress = new ParameterString()
            {
                ParameterValue = Content.YouTubeUrl,
            };
            await this.NavigationService.NavigateToAsync<WebviewViewModel, ParameterString>(webAddress);
        }

        internal async Task ExecuteShowWebsiteCommand()
        {
            // Opens the website in the in-app web view only when an address is present.
            if (string.IsNullOrEmpty(content.WebAddress)) 
                return;

            var webAddress = new ParameterString()
            {
                ParameterValue = content.WebAddress,
            };
            await this.NavigationService.NavigateToAsync<WebviewViewModel, ParameterString>(webAddress);
        }

        /// <summary>
        /// Handles taps from both the news and events lists. A non-empty Url that does not start
        /// with "http" (for example "/events/5") opens the in-app detail page by the item's Id. Any
        /// other Url, including an absent one, goes to the web view. Items of other types are
        /// ignored.
        /// </summary>
        internal async Task ExecuteItemSelectedCommand(object item)
        {
            if (item is EventListItemDto eventListDto)
            {
                if (!string.IsNullOrEmpty(eventListDto.Url) && !eventListDto.Url.StartsWith("http"))
                {
                    var parameter = new ParameterId()
                    {
                        Id = eventListDto.Id,
                    };
                    await this.NavigationService.NavigateToAsync<EventDetailViewModel, ParameterId>(parameter);
                }
                else
                {
                    var bundle = new ParameterString
                    {
                        ParameterValue = eventListDto.Url,
                    };
                    await NavigationService.NavigateToAsync<WebviewViewModel, ParameterString>(bundle);
                }
            }
            else if (item is NewsListItemDto newsListDto)
            {
                if (!string.IsNullOrEmpty(newsListDto.Url) && !newsListDto.Url.StartsWith("http"))
                {
                    var parameter = new ParameterId()
                    {
                        Id = newsListDto.Id,
                    };
                    await this.NavigationService.NavigateToAsync<NewsArticleViewModel, ParameterId>(parameter);
                }
                else
                {
                    var bundle = new ParameterString
                    {
                        ParameterValue = newsListDto.Url,
                    };
                    await NavigationService.NavigateToAsync<WebviewViewModel, ParameterString>(bundle);
                }
            }
        }

        /// <summary>
        /// Copied from Content.Content during a matching load.
        /// </summary>
        public string WebContent
        {
            get => webContent;
            set => SetProperty(ref webContent, value);
        }

        /// <summary>
        /// Never null after a matching load, because a null list is replaced with an empty one.
        /// </summary>
        public List<CommitteeMember> Committee
        {
            get => committee;
            set => SetProperty(ref committee, value);
        }

        /// <summary>
        /// Set, along with Events, only when the loaded id matches the requested one.
        /// </summary>
        public IEnumerable<NewsListItemDto> News
        {
            get => news;
            set => SetProperty(ref news, value);
        }

        public IEnumerable<EventListItemDto> Events
        {
            get => events;
            set => SetProperty(ref events, value);
        }
    }
}
