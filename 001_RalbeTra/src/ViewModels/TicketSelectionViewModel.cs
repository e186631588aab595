/*
 * Backs a ticket picker where users raise or lower per-ticket quantities and add the chosen
 * tickets to the basket. Prepare takes the tickets and zeroes each quantity. InitialiseAsync then
 * copies quantities from the stored basket onto matching tickets. The add command appends the
 * picked tickets to the basket, synchronises it through the basket service and reloads it to
 * refresh the count. Quantity changes re-evaluate whether adding is allowed, and failures go to
 * analytics and appear as a popup.
 */
using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Common;
using RalbeTra.Enumerations;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Basket;
using RalbeTra.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RalbeTra.ViewModels
{	
    public class TicketSelectionViewModel : ViewModelBase<List<Ticket>>
    {
        readonly IBasketService basketService;
        readonly IAnalyticsService analyticsService;
        List<Ticket> ticketDtos;

        public TicketSelectionViewModel(IBasketService basketService, IAnalyticsService analyticsService)
        {
            this.basketService = basketService;
            this.analyticsService = analyticsService;
            Title = AppResources.Tickets;
            AddQuantityCommand = new AsyncCommand<Ticket>(AddQuantity);
            MinusQuantityCommand = new Command<Ticket>(MinusQuantity);
            AddToBasketCommand = new AsyncCommand(ExecuteAddTicketToBasketCommand, CanAddToBasket);

        }

        public AsyncCommand<Ticket> AddQuantityCommand { get; }
        public Command<Ticket> MinusQuantityCommand { get; }
        public AsyncCommand AddToBasketCommand { get; }
        public string AddToBasketCommandLabel => AppResources.Basket_AddToBasket;

        public List<Ticket> Tickets
        {
            get => ticketDtos;
            set => SetProperty(ref ticketDtos, value);
        }
        

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // Started without awaiting, so the page appearing is not held up.
            SyncBasket().SafeFireAndForget();
        }

        /// <summary>
        /// Works on the Tickets list set by Prepare, not on its argument; if Tickets is null,
        /// nothing is matched. For a basket item with ProductId 7 and Qty 2, the ticket with Id 7
        /// gets Quantity 2.
        /// </summary>
        public override async Task InitialiseAsync(List<Ticket> tickets)
        {
            IsBusy = true;
            try
            {
                var basketEntity = await basketService.LoadBasket(true).ConfigureAwait(false);
                
                foreach (var itemInBasket in basketEntity?.Basket?.Items ?? Enumerable.Empty<BasketItem>())
                {
                    var ticket = Tickets?.FirstOrDefault(p => p.Id == itemInBasket.ProductId);
                    if (ticket != null)
                    {
                        ticket.Quantity = itemInBasket.Qty;
                    }
                }

            }
            catch (Exception ex)
            {
                // A failed load is only tracked; the tickets keep their quantities and busy is
                // cleared below.
                analyticsService.TrackException(ex);
            }
            IsBusy = false;
        }
        public override void Prepare(List<Ticket> tickets)
        {
            // The ticket objects themselves are changed, and ToList runs the lambda for each one,
            // so every ticket starts at zero before the basket is read.
            Tickets = tickets.Select(p =>
            {
                p.Quantity = 0;
                return p;
            }).ToList();
        }

        internal async Task ExecuteAddTicketToBasketCommand()
        {
            BusyMessage = AppResources.Waiting_General;
            IsBusy = true;
            try
            {
                var basketItemsAdded = false;
                BasketItemsAdded = false;

                //Create a dto entity and serialise to api
                var basketEntity = await basketService.LoadBasket(true).ConfigureAwait(false);
                // Only picked tickets go in; a ticket with Id 7 and Quantity 2 becomes a
                // BasketItem with ProductId 7 and Qty 2.
                var itemsToAdd = Tickets.Where(p => p.Quantity > 0).Select(item => new BasketItem
                {
                    Qty = item.Quantity,
                    ProductId = item.Id
                }).ToList();

                basketEntity.Basket?.Items.AddRange(itemsToAdd);

                basketItemsAdded = true;

                if (basketItemsAdded)
                {
                    var response = await basketService.SynchroniseBasket(basketEntity.Basket).ConfigureAwait(false);

                    //Show the result of the basket synchronisation
                    var outcome = response?.Basket?.Items?.Any(p => p.Status != BasketStatusCode.Ok);

                    // A null response or item list leaves outcome null, which counts as false. The
                    // popup shows only when at least one item's status is not Ok.
                    if (outcome.GetValueOrDefault())
                        await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message { Text = response.Basket?.StatusMessage, IsSuccess = false });
                    // Reloaded after synchronising so the count comes from the stored basket:
                    // ItemCount 3 gives BasketHasItems true and BasketQuantity 3, while a missing
                    // basket gives false and 0.
                    basketEntity = await basketService.LoadBasket(true).ConfigureAwait(false);
                    BasketHasItems = basketEntity?.Basket?.ItemCount > 0;
                    BasketQuantity = basketEntity?.Basket?.ItemCount ?? 0;
                    BasketItemsAdded = true;
                }
                else
                {
                    await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message { Text = AppResources.BasketMessage_FailedToAdd, IsSuccess = false });
                }

            }
            catch (Exception ex)
            {                
                analyticsService.TrackException(ex);
                await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message { Text = AppResources.BasketMessage_FailedToAdd, IsSuccess = false });
            }

            // Reached after both the success path and the catch path, so the busy state is cleared
            // either way.
            IsBusy = false;
        }

        async Task AddQuantity(Ticket ticket)
        {
            if (ticket != null)
            {
                // At the limit the user gets a popup and the count stays the same: with a limit of
                // 4, Quantity 3 goes to 4, but 4 stays 4. Tickets with no limit have no cap.
                if (ticket.PerPersonLimit.HasValue && ticket.Quantity == ticket.PerPersonLimit.GetValueOrDefault())
                {
                    await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message { Text = AppResources.TicketLimitReached, IsSuccess = false });
                    return;
                }

                ticket.Quantity++;
                // Makes the add command re-check CanAddToBasket, since the first non-zero quantity
                // is what enables it.
                AddToBasketCommand.RaiseCanExecuteChanged();
            }
        }

        void MinusQuantity(Ticket ticket)
        {
            // Quantity never drops below zero; a ticket at zero is left unchanged.
            if (ticket != null && ticket.Quantity > 0)
            {                
                ticket.Quantity--;
                AddToBasketCommand.RaiseCanExecuteChanged();
            }
        }

        bool CanAddToBasket(object arg)
        {
            // True only when at least one ticket has Quantity above zero; a null list gives false.
            return Tickets?.Any(p => p.Quantity > 0) == true;
        }
    }
}
