/*
 * Base for paged lists: a subclass supplies LoadTask in Prepare and handles item selection. Load
 * passes a shared parameter dictionary, carrying the search text and page number, to LoadTask,
 * appends each page's items and advances the page counter. An empty page sets ItemTreshold to -1
 * and nextPage to 0. Search, clear and refresh restart from page 1. IsBusy keeps loads from
 * overlapping, and a query changed during a load is rerun when it ends. Network and other failures
 * set NoContentLabel instead of being raised.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Refit;
using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.ViewModels.Base;
using Xamarin.Forms;

namespace RalbeTra.ViewModels
{
    public abstract class InfiniteListViewModel<TListType> : ViewModelBase<ParameterKey>
    {
        readonly IAnalyticsService analyticsService;
        /// <summary>
        /// Once a refresh sets this, it stays true and is passed to LoadTask for every later load
        /// in this instance.
        /// </summary>
        bool forceRefresh;
        string searchText;
        /// <summary>
        /// This is 1 while more pages may come. It becomes -1 once a page comes back empty, and
        /// returns to 1 whenever paging restarts.
        /// </summary>
        int itemTreshold;
        /// <summary>
        /// The dictionary is reused for every load, with its containsText and pageNumber entries
        /// overwritten each time.
        /// </summary>
        Dictionary<string, string> paramDictionary;

        protected InfiniteListViewModel(IAnalyticsService analyticsService)
        {
            this.analyticsService = analyticsService;

            ItemTreshold = 1;

            ClearSearchCommand = new AsyncCommand(ClearSearch);
            RefreshCommand = new AsyncCommand(RefreshItems);
            SearchItemsCommand = new AsyncCommand<string>(SearchItems);
            ShowHideSearchCommand = new Command(() => IsSearchVisible = !IsSearchVisible);
            Items = new ObservableRangeCollection<TListType>();
            ItemSelectedCommand = new AsyncCommand<TListType>(ExecuteItemSelectedCommand);
            ItemTresholdReachedCommand = new AsyncCommand(ItemsTresholdReached);
        }
        /// <summary>
        /// The page Load asks for next: 1 clears the list when results arrive, and 0 follows an
        /// empty page.
        /// </summary>
        int nextPage = 1;
        ObservableRangeCollection<TListType> items;
        string noContentLabel;

        bool isSearchVisible;

        public ObservableRangeCollection<TListType> Items
        {
            get { return items; }
            set { SetProperty(ref items, value); }
        }

        public int ItemTreshold
        {
            get { return itemTreshold; }
            set { SetProperty(ref itemTreshold, value); }
        }

        public bool IsSearchVisible
        {
            get { return isSearchVisible; }
            set { SetProperty(ref isSearchVisible, value, onChanged: OnIsSearchVisibleChanged); }
        }

        public AsyncCommand<TListType> ItemSelectedCommand { get; }

        public AsyncCommand ClearSearchCommand { get; }

        public AsyncCommand FetchItemsCommand { get; }

        /// <summary>
        /// LoadTask takes the parameter dictionary and the force-refresh flag, and returns one page
        /// of items. It must be set before InitialiseAsync calls Load.
        /// </summary>
        public Func<Dictionary<string, string>, bool, Task<IEnumerable<TListType>>> LoadTask { get; set; }

        public AsyncCommand RefreshCommand { get; }

        public AsyncCommand<string> SearchItemsCommand { get; }

        public Command ShowHideSearchCommand { get; }

        public AsyncCommand ItemTresholdReachedCommand { get; }

        public string NoContentLabel
        {
            get { return noContentLabel; }
            set { SetProperty(ref noContentLabel, value); }
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            SyncBasket().SafeFireAndForget();
        }

        public override async Task InitialiseAsync(ParameterKey navigationData)
        {
            // The navigation dictionary is used as is, so the paging keys are written into the
            // caller's dictionary. Without one, a new empty dictionary is used.
            paramDictionary = navigationData.Parameters ?? new Dictionary<string, string>();
            await Load();
        }

        internal abstract Task ExecuteItemSelectedCommand(TListType item);

        internal async Task ItemsTresholdReached()
        {
            await Load();
        }

        internal async Task Load()
        {
            // A call made while a load is running returns at once, so a threshold hit during a
            // load is dropped.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            // The search text is captured at the start so the end of the method can tell whether a
            // newer query arrived.
            var query = searchText;

            try
            {
                NoContentLabel = AppResources.Waiting_General;

                paramDictionary["containsText"] = searchText;
                // For example, after pages 1 and 2 have loaded, this sends "3".
                paramDictionary["pageNumber"] = nextPage.ToString();

                var items = await LoadTask(paramDictionary, forceRefresh);

                // The old list is cleared only after the first page arrives, so it stays visible
                // while the fetch runs.
                if (nextPage == 1)
                {
                    Items.Clear();
                }

                if (items == null || !items.Any())
                {
                    ItemTreshold = -1;
                    nextPage = 0;
                }
                else
                {
                    Items.AddRange(items, NotifyCollectionChangedAction.Add);
                    // A non-empty page moves the counter on. For example, a first page of 20 items
                    // leaves nextPage at 2.
                    nextPage++;
                }

                NoContentLabel = !Items.Any() ? AppResources.General_NoContent : string.Empty;
            }
            catch (ApiRequestException ex) when (ex.InnerException is HttpRequestException)
            {
                // Only an ApiRequestException wrapping an HttpRequestException gets the network
                // message. Anything else gets the default error text.
                NoContentLabel = AppResources.Network_Connection_Error;
                analyticsService?.TrackException(ex);
            }
            catch (Exception ex)
            {
                NoContentLabel = AppResources.DefaultError;
                analyticsService?.TrackException(ex);
            }
            finally
            {
                // Both indicators are cleared after success and after failure.
                IsBusy = false;
                IsRefreshing = false;
            }

            // A search entered while this page was loading starts over from its first page.
            if (query != searchText)
            {
                await SearchItems(searchText);
            }
        }

        async Task ClearSearch()
        {
            // Clearing drops the query and resets paging before loading page 1 without a search
            // filter.
            searchText = null;
            nextPage = 1;
            ItemTreshold = 1;

            await Load();
        }

        async Task RefreshItems()
        {
            // A refresh reloads from page 1, with or without search text.
            nextPage = 1;

            ItemTreshold = 1;
            // The refresh indicator is raised here, and Load clears it in its finally block.
            forceRefresh = true;
            IsRefreshing = true;

            await Load();
        }

        async Task SearchItems(string query)
        {
            // A new query always starts from page 1 so its results replace the old list. While a
            // page is loading, that load takes the query up when it ends.
            searchText = query;
            if (IsBusy)
            {
                return;
            }

            nextPage = 1;
            ItemTreshold = 1;

            await Load();
        }

        void OnIsSearchVisibleChanged()
        {
            if (!IsSearchVisible)
            {
                // The clear runs without being awaited when the search bar is hidden, so hiding
                // search also reloads the list without its filter.
                ClearSearchCommand.ExecuteAsync();
            }
        }
    }
}
