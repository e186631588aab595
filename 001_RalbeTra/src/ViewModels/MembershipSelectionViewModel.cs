using AsyncAwaitBestPractices.MVVM;
using Newtonsoft.Json;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services.Basket;
using RalbeTra.Services.Analytic;
using RalbeTra.ViewModels.Base;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using AsyncAwaitBestPractices;

namespace RalbeTra.ViewModels
{
    /// <summary>
    /// Screen for choosing a single membership from the list passed to Prepare and adding it to the
    /// basket, keeping the basket count in step with the server.
    /// </summary>
    public class MembershipSelectionViewModel : ViewModelBase<List<Models.Membership>>
    {
        readonly IBasketService basketService;
        readonly IAnalyticsService analyticsService;

        List<Models.Membership> memberships;

        public MembershipSelectionViewModel(IBasketService basketService, IAnalyticsService analyticsService)
        {
            this.basketService = basketService;
            this.analyticsService = analyticsService;

            Title = AppResources.Memberships;

            SelectMembershipCommand = new Command<Models.Membership>(SelectMembership);
            AddToBasketCommand = new AsyncCommand(ExecuteAddMembershipToBasketCommand, CanAddToBasket);
        }

        #region Commands
        public AsyncCommand AddToBasketCommand { get; }

        public Command<Models.Membership> SelectMembershipCommand { get; }
        #endregion

        #region Labels
        public string AddToBasketCommandLabel => @AppResources.Basket_AddToBasket;
        #endregion

        #region Properties
        public List<Models.Membership> Memberships
        {
            get => memberships;
            set => SetProperty(ref memberships, value);
        }
        #endregion

        #region Lifecycle Functions
        public override void Prepare(List<Models.Membership> memberships)
        {
            Memberships = memberships;
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // Runs without blocking the appearing view; failures go to the handler instead of
            // being lost.
            SyncBasket().SafeFireAndForget(ex => OnViewAppearingFireAndForgetException(ex));
        }
        #endregion

        #region Functions
        /// <summary>
        /// Need to return a Task rather than void for async comands to handle exceptions properly.
        /// </summary>
        internal async Task ExecuteAddMembershipToBasketCommand()
        {
            BusyMessage = AppResources.Waiting_General;
            IsBusy = true;

            try
            {
                // Cleared first so a failed add never leaves the previous run's true value.
                BasketItemsAdded = false;
                // Get the Basket
                var basketResponse = await basketService.LoadBasket(false).ConfigureAwait(false);

                // Convert our selected Memberships to their basket item representation
                var basketItems = Memberships.Where(p => p.Selected).Select(item => new BasketItem { Qty = 1, ProductId = item.Id }).ToList();

                // Add them to the items collection
                basketResponse.Basket?.Items.AddRange(basketItems);

                // Call the endpoint to synchronise the basket
                var response = await basketService.SynchroniseBasket(basketResponse.Basket).ConfigureAwait(false);

                // From here on, the server's synchronised basket is the source of truth for status
                // and counts.
                basketResponse = response;

                var message = basketResponse.Basket?.StatusMessage;

                // Check if  the basket is not ready for checkout. If so, show the basket status message 
                if (basketResponse.Basket?.Status?.IsReadyForCheckout != true)
                {
                    // Reaching checkout-ready is not an error, so the status message is shown as a
                    // success popup.
                    await NavigationService.NavigateToAsync<MessagePopupViewModel, RalbeTra.Models.Message>(new RalbeTra.Models.Message { Text = message, IsSuccess = true });
                }

                // A null basket or item list counts as empty: no items and a quantity of zero.
                BasketHasItems = basketResponse?.Basket?.Items?.Any() ?? false;
                // This counts basket lines, not the sum of quantities; two lines with Qty 1 and 3
                // give 2.
                BasketQuantity = basketResponse?.Basket?.Items?.Count() ?? 0;
                BasketItemsAdded = true;
            }
            catch (System.Exception ex)
            {
                // Something went wrong, lets display an error
                await NavigationService.NavigateToAsync<MessagePopupViewModel, RalbeTra.Models.Message>(new RalbeTra.Models.Message { Text = AppResources.BasketMessage_FailedToAdd, IsSuccess = false });
                analyticsService.TrackException(ex);
            }

            // Reached after both success and the handled error, so the busy indicator always
            // clears.
            IsBusy = false;
        }

        bool CanAddToBasket(object param)
        {
            // Returns false when Prepare has not supplied a list yet, so the button stays
            // disabled.
            return Memberships?.Any(p => p.Selected) ?? false;
        }

        /// <summary>
        /// Selecting a membership clears every other one, so at most one is selected; tapping the
        /// selected one again toggles it off.
        /// </summary>
        void SelectMembership(Models.Membership membership)
        {
            if (membership is {})
            {
                // Manually deselect all the other memberships, no easy way to use 2-way binding  when they are in nested collections
                Memberships.Where(m => m.Id != membership.Id).ToList().ForEach(m => m.Selected = false);

                membership.Selected = !membership.Selected;

                // Selection changes don't go through a property the command observes, so the add
                // button's enabled state has to be refreshed here.
                AddToBasketCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// A failed background basket sync is reported, not shown.
        /// </summary>
        void OnViewAppearingFireAndForgetException(System.Exception ex)
        {
            analyticsService.TrackException(ex);
        }
        #endregion
    }
}
