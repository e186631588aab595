/*
 * Shows what a product needs before it can go into the basket, lists the products that would meet
 * that need, and lets the user add one of them; the page returns a bool result. InitialiseAsync
 * remembers the requiring product and loads its requirements. AddToBasketCommand reloads the
 * basket, appends the chosen product with quantity one, synchronises the basket and acts on that
 * line's returned status. Ok closes with true, RequirementsNotMet reloads the qualifying list for
 * the remembered product, and any other status shows the server's message. Cancel closes with
 * false.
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
using RalbeTra.ViewModels.Base;

namespace RalbeTra.ViewModels
{
	public class BasketRequirementsViewModel : ViewModelBase<int, bool>
	{
		private readonly IBasketService basketService;

		private readonly IAnalyticsService analyticsService;

		private List<RequirementResponse> requirements;

		private string statusMessage;

		private List<Product> products;

		/// <summary>
		/// Product whose requirements are shown, set by InitialiseAsync; an add that still fails
		/// its requirements reloads the qualifying list for this id.
		/// </summary>
		private int requiringProductId;

		public AsyncCommand<int> AddToBasketCommand { get; }

		public AsyncCommand CancelCommand { get; }

		public string CancelCommandLabel => AppResources.Cancel;

		public string AddToBasketCommandLabel => AppResources.Basket_AddToBasket;

		public List<RequirementResponse> Requirements
		{
			get
			{
				return requirements;
			}
			set
			{
				SetProperty(ref requirements, value, "Requirements");
			}
		}

		public List<Product> Products
		{
			get
			{
				return products;
			}
			set
			{
				SetProperty(ref products, value, "Products");
			}
		}

		public string StatusMessage
		{
			get
			{
				return statusMessage;
			}
			set
			{
				SetProperty(ref statusMessage, value, "StatusMessage");
			}
		}

		public BasketRequirementsViewModel(IBasketService basketService, IAnalyticsService analyticsService)
		{
			this.basketService = basketService;
			this.analyticsService = analyticsService;
			CancelCommand = new AsyncCommand(ExecuteCancelCommand);
			AddToBasketCommand = new AsyncCommand<int>(ExecuteAddToBasketCommand);
		}

		public override async Task InitialiseAsync(int productId)
		{
			BusyMessage = AppResources.Waiting_General;
			IsBusy = true;
			requiringProductId = productId;
			try
			{
				ProductRequirementsResponse obj = await basketService.LoadProductRequirements(productId).ConfigureAwait(continueOnCapturedContext: false);
				Requirements = obj?.Requirements;
				// A missing response or list becomes an empty list rather than null, so Any()
				// below cannot fail and the status message is shown instead.
				Products = obj?.QualifyingProducts ?? new List<Product>();
				if (!Products.Any())
				{
					StatusMessage = obj?.StatusMessage;
				}
			}
			catch (Exception exception)
			{
				analyticsService.TrackException(exception);
			}
			// Cleared after the try, so a failed load still ends the busy state; the exception is
			// only tracked.
			IsBusy = false;
		}

		internal async Task ExecuteAddToBasketCommand(int productId)
		{
			BusyMessage = AppResources.Waiting_General;
			IsBusy = true;
			try
			{
				BasketResponse result = await basketService.LoadBasket(false).ConfigureAwait(continueOnCapturedContext: false);
				// Adds only when no basket line has this product yet; otherwise the user is told
				// it is already there and nothing is sent.
				if (result.Basket?.Items.FirstOrDefault((BasketItem p) => p.ProductId == productId) == null)
				{
					result.Basket?.Items.Add(new BasketItem
					{
						Qty = 1,
						ProductId = productId
					});
					// The whole basket, with the new line, is sent; this product's line in the
					// response carries the status that picks the branch below.
					BasketResponse BasketResponse = await basketService.SynchroniseBasket(result.Basket).ConfigureAwait(continueOnCapturedContext: false);
					BasketItem basketItem = BasketResponse.Basket.Items.FirstOrDefault((BasketItem i) => i.ProductId == productId);
					if (basketItem.Status == BasketStatusCode.Ok)
					{
						await SetResultAndClose(output: true);
					}
					else if (basketItem.Status == BasketStatusCode.RequirementsNotMet)
					{
						ProductRequirementsResponse productRequirementsResponse = await basketService.LoadProductRequirements(requiringProductId).ConfigureAwait(continueOnCapturedContext: false);
						// The list is reloaded for the original requiring product, not the one
						// just tried, so it shows the server's answer after this attempt.
						Products = productRequirementsResponse.QualifyingProducts;
					}
					else
					{
						await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message
						{
							Text = basketItem.StatusMessage
						});
					}
				}
				else
				{
					await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message
					{
						Text = AppResources.BasketMessage_AlreadyInBasket
					});
				}
			}
			catch (Exception exception)
			{
				analyticsService.TrackException(exception);
			}
			IsBusy = false;
		}

		internal async Task ExecuteCancelCommand()
		{
			// Closing with false tells the caller that nothing was added.
			await SetResultAndClose(output: false);
		}
	}
}
