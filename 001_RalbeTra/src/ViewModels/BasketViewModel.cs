/*
 * Basket page: loads the basket from the basket service, shows its lines and total, and lets the
 * user change quantities, remove lines, refresh and go to checkout. Each quantity change edits the
 * bound item and then sends a new basket built from every line with a quantity above zero, so a
 * line at zero is dropped by leaving it out. Every server response passes through BindBasket,
 * which replaces the lines, total and count shown and re-evaluates checkout. Selecting a line
 * whose requirements are not met opens the requirements popup, and the basket is refreshed when
 * that popup returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Common;
using RalbeTra.Enumerations;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Basket;

namespace RalbeTra.ViewModels
{
	public class BasketViewModel : BasketNavigationViewModel
	{
		private readonly IBasketService basketService;

		private readonly IAnalyticsService analyticsService;

		private List<BasketItem> basketItems;

		private double? total;

		public List<BasketItem> BasketItems
		{
			get
			{
				return basketItems;
			}
			set
			{
				SetProperty(ref basketItems, value, "BasketItems");
			}
		}

		public AsyncCommand CheckoutCommand { get; }

		public AsyncCommand<BasketItem> AddQuantityCommand { get; }

		public AsyncCommand<BasketItem> MinusQuantityCommand { get; }

		public AsyncCommand<BasketItem> RemoveItemCommand { get; }

		public AsyncCommand RefreshCommand { get; }

		public AsyncCommand<BasketItem> ItemSelectedCommand { get; }

		public double? Total
		{
			get
			{
				return total;
			}
			set
			{
				SetProperty(ref total, value, "Total");
			}
		}

		public BasketViewModel(IBasketService basketService, IAnalyticsService analyticsService)
			: base(basketService)
		{
			this.basketService = basketService;
			this.analyticsService = analyticsService;
			Title = AppResources.Basket;
			ItemSelectedCommand = new AsyncCommand<BasketItem>(ExecuteItemSelectedCommand);
			CheckoutCommand = new AsyncCommand(ExecuteCheckoutCommand, CanExecuteCheckoutCommand);
			RefreshCommand = new AsyncCommand(RefreshBasket);
			AddQuantityCommand = new AsyncCommand<BasketItem>(AddQuantity);
			MinusQuantityCommand = new AsyncCommand<BasketItem>(MinusQuantity);
			RemoveItemCommand = new AsyncCommand<BasketItem>(RemoveItem);
		}

		public override void Prepare()
		{
			// Busy is set before InitialiseAsync runs, so the page opens in the busy state.
			IsBusy = true;
		}

		public override async Task InitialiseAsync()
		{
			BusyMessage = AppResources.Waiting_General;
			await LoadBasket().ConfigureAwait(continueOnCapturedContext: false);
		}

		private async Task LoadBasket()
		{
			IsBusy = true;
			try
			{
				BasketResponse basketEntity = await basketService.LoadBasket(true).ConfigureAwait(continueOnCapturedContext: false);
				BindBasket(basketEntity);
			}
			catch (Exception exception)
			{
				analyticsService.TrackException(exception);
			}
			IsBusy = false;
		}

		private async Task SynchroniseBasketItems()
		{
			BusyMessage = AppResources.Waiting_General;
			IsBusy = true;
			try
			{
				// A new basket is built instead of sending BasketItems, copying only product id
				// and quantity; skipping lines at zero is how RemoveItem, and a minus down to
				// zero, remove a line.
				Basket basketRequst = new Basket();
				foreach (BasketItem item in BasketItems.Where((BasketItem basketItem) => basketItem.Qty > 0))
				{
					basketRequst.Items.Add(new BasketItem
					{
						ProductId = item.ProductId,
						Qty = item.Qty
					});
				}
				BasketResponse obj = await basketService.SynchroniseBasket(basketRequst);
				BindBasket(obj);
			}
			catch (Exception exception)
			{
				analyticsService.TrackException(exception);
			}
			IsBusy = false;
		}

		private bool CanExecuteCheckoutCommand(object param)
		{
			// A null BasketItems gives a null comparison, which is false, so checkout stays
			// disabled until a basket with at least one line has been bound.
			return BasketItems?.Count > 0;
		}

		private async Task ExecuteCheckoutCommand()
		{
			await ShowNextViewModel();
		}

		private async Task ExecuteItemSelectedCommand(BasketItem basketItem)
		{
			if (basketItem.Status == BasketStatusCode.RequirementsNotMet)
			{
				// The popup returns true only when it closed after a successful add; cancel
				// returns false and the basket is left as shown.
				if (await NavigationService.NavigateToAsync<BasketRequirementsViewModel, int, bool>(basketItem.ProductId, true))
				{
					await RefreshBasket();
				}
			}
		}

		private async Task MinusQuantity(BasketItem basketItem)
		{
			// Quantity stops at zero: 1 becomes 0 and the next sync leaves that line out; a null
			// item or a quantity already at 0 does nothing.
			if (basketItem != null && basketItem.Qty > 0)
			{
				basketItem.Qty--;
				basketItem.IsDirty = true;
				await SynchroniseBasketItems();
			}
		}

		private async Task AddQuantity(BasketItem basketItem)
		{
			basketItem.Qty++;
			basketItem.IsDirty = true;
			await SynchroniseBasketItems();
		}

		private async Task RemoveItem(BasketItem basketItem)
		{
			basketItem.Qty = 0;
			await SynchroniseBasketItems();
		}

		/// <summary>
		/// Shows the basket the server returned: its lines, total and item count. Checkout is
		/// re-checked because it depends on there being lines.
		/// </summary>
		private void BindBasket(BasketResponse basketResponse)
		{
			var basket = basketResponse?.Basket;
			BasketItems = basket?.Items ?? new List<BasketItem>();
			Total = basket?.Total;
			// With no basket, null > 0 is false and the quantity falls back to 0, so the badge and
			// the flag clear together.
			BasketHasItems = basket?.ItemCount > 0;
			BasketQuantity = basket?.ItemCount ?? 0;
			CheckoutCommand.RaiseCanExecuteChanged();
		}

		private async Task RefreshBasket()
		{
			BusyMessage = AppResources.Waiting_General;
			// This uses IsRefreshing rather than IsBusy, unlike LoadBasket and
			// SynchroniseBasketItems.
			IsRefreshing = true;
			try
			{
				BasketResponse basketEntity = await basketService.LoadBasket(true);
				BindBasket(basketEntity);
			}
			catch (Exception exception)
			{
				analyticsService.TrackException(exception);
			}
			IsRefreshing = false;
		}
	}
}
