/*
 * Shows the details of one event, fetched by the id that Prepare stores, and offers commands to
 * add the event to the device calendar, share its link and go on to ticket selection. Prepare must
 * run before InitialiseAsync, because the load reads ParameterId. A fetched event is kept only
 * when its id matches the one asked for. Otherwise the page goes back and a message popup opens.
 * When the event has tickets, their lowest and highest prices become a currency string for
 * display. Failures in loading and in adding to the calendar go to the analytics service instead
 * of being raised.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Calendar;
using RalbeTra.Services.Content;
using RalbeTra.Services.Share;
using RalbeTra.ViewModels.Base;

namespace RalbeTra.ViewModels
{
    public class EventDetailViewModel : ViewModelBase<ParameterId>
    {
        readonly IContentService contentService;
        readonly IShareService shareService;
        readonly ICalendarService calendarService;
        readonly IAnalyticsService analyticsService;

        public EventDetailViewModel(IContentService contentService, IShareService shareService, ICalendarService calendarService, IAnalyticsService analyticsService)
        {
            this.contentService = contentService;
            this.shareService = shareService;
            this.calendarService = calendarService;
            this.analyticsService = analyticsService;

            Title = AppResources.Event_Title;
            BuyNowCommand = new AsyncCommand(ExecuteBuyNowCommand);
            AddEventCommand = new AsyncCommand(ExecuteAddEventCommand);
            ShareCommand = new AsyncCommand(ExecuteShareCommand);
        }
        EventDetailDto content;
        string displayPriceRange;

        public AsyncCommand AddEventCommand { get; }

        public AsyncCommand BuyNowCommand { get; }

        public string BuyNowLabel => AppResources.Event_BuyNow;

        public EventDetailDto Content
        {
            get { return content; }
            set { SetProperty(ref content, value); }
        }

        public string DisplayPriceRange
        {
            get { return displayPriceRange; }
            set { SetProperty(ref displayPriceRange, value); }
        }

        public int ParameterId { get; set; }

        public AsyncCommand ShareCommand { get; }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // The basket sync is started without being awaited, so the page is not held up while
            // it runs.
            SyncBasket().SafeFireAndForget();
        }

        public override async Task InitialiseAsync(ParameterId parameter)
        {
            // A first load passes refresh as false, so it sets IsBusy rather than IsRefreshing.
            await ExecuteLoadCommand(false).ConfigureAwait(false);
        }

        public override void Prepare(ParameterId parameter)
        {
            // Only the id is stored here. The fetch that uses it happens later, in
            // InitialiseAsync.
            ParameterId = parameter.Id;
        }

        internal async Task ExecuteAddEventCommand()
        {
            IsBusy = true;

            // Any exception from reading Content or from the calendar service is tracked and not
            // shown, and IsBusy is cleared afterwards either way.
            try
            {
                var name = Content.Title;
                // A missing start falls back to now, and a missing end to one hour after the start,
                // so the calendar entry always has a start before its end.
                var start = Content.StartDate ?? DateTime.Now;
                var end = Content.EndDate ?? start.AddHours(1);
                var location = Content.Location?.Description;
                await calendarService.AddEventToCalendar(name, start, end, location).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);
            }

            IsBusy = false;
        }

        internal async Task ExecuteBuyNowCommand()
        {
            // Comparing with true turns a null Content into false, so navigation happens only when
            // a loaded event has at least one ticket.
            if (Content?.Tickets.Any() == true)
            {
                await NavigationService.NavigateToAsync<TicketSelectionViewModel, System.Collections.Generic.List<Ticket>>(Content.Tickets);
            }
        }

        internal async Task ExecuteLoadCommand(bool refresh)
        {
            // A refresh drives the IsRefreshing indicator and a first load drives IsBusy. Both
            // flags are cleared at the end whichever one was set.
            BusyMessage = AppResources.Waiting_General;

            if (refresh)
            {
                IsRefreshing = true;
            }
            else
            {
                IsBusy = true;
            }

            try
            {
                var item = await contentService.EventDetails(ParameterId, refresh).ConfigureAwait(false);

                // With item?.Id, a null result counts as a mismatch and takes the navigate-back
                // branch.
                if (ParameterId == item?.Id)
                {
                    // Both the HasTickets flag and a non-empty list are needed. Otherwise
                    // DisplayPriceRange keeps whatever value it had before.
                    if (item.HasTickets && item.Tickets.Any())
                    {
                        var lowestPrice = item.Tickets.Min(s => s.Price);
                        var maxPrice = item.Tickets.Max(s => s.Price);

                        var culture = Common.Settings.CultureInfo();

                        // For prices 10, 15 and 25, the min is 10 and the max is 25, giving two
                        // currency amounts such as "£10.00 - £25.00" under an en-GB culture. If
                        // every ticket costs 10, only "£10.00" is shown.
                        if (lowestPrice == maxPrice)
                        {
                            DisplayPriceRange = lowestPrice.ToString("C", culture);
                        }
                        else
                        {
                            DisplayPriceRange = string.Format(culture, "{0:C} - {1:C}", lowestPrice, maxPrice);
                        }
                    }

                    Content = item;
                }
                else
                {
                    // The page goes back first, and the popup then reports the unknown id on the
                    // page below.
                    await NavigationService.NavigateBackAsync();
                    await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message
                    {
                        Text = AppResources.Unknown_Article_Id
                    });
                }
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);
            }

            // These lines run after success and after a caught failure.
            IsBusy = false;
            IsRefreshing = false;
        }

        internal async Task ExecuteShareCommand()
        {
            // Sharing does nothing until an event has loaded.
            if (Content == null)
                return;

            await shareService.ShareLink(Content.Title, AppResources.Share_Text, Content.Url);
        }
    }
}
