/*
 * Base for the checkout pages: it decides which step comes next and handles baskets that cost
 * nothing. ShowNextViewModel reloads the basket from the server and walks its status in a fixed
 * order: unmet requirements, then customisations, then agreements or next-of-kin details, and
 * finally checkout. The from flags let a page that has finished a step skip that step and the ones
 * before it. ProcessZeroValuePayment registers a payment with fixed "NoPayment" details and opens
 * the payment page flagged as zero-value, which then completes the payment without user input.
 */
using System;
using System.Threading.Tasks;
using Humanizer;
using RalbeTra.Common;
using RalbeTra.Ioc;
using RalbeTra.Models;
using RalbeTra.Services.Application;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Basket;
using RalbeTra.ViewModels.Base;

namespace RalbeTra.ViewModels
{
    public abstract class BasketNavigationViewModel : ViewModelBase
    {
        readonly IBasketService basketService;

        protected BasketNavigationViewModel(IBasketService basketService)
        {
            this.basketService = basketService;
        }

        public async Task ShowNextViewModel(bool fromCustomisation = false,
                                            bool fromAgreements = false,
                                            bool fromFulfilment = false)
        {
            IsBusy = true;

            try
            {
                // Forces a refresh so the status reflects answers the previous page just
                // submitted; if the response carries no basket, no page is opened.
                BasketResponse basketEntity = await basketService.LoadBasket(forceRefresh: true);

                if (basketEntity.Basket != null)
                {
                    BasketStatus basketStaus = basketEntity.Basket.Status;

                    // Unmet requirements block every later step whatever the from flags say; only
                    // the server's message is shown.
                    if (basketStaus.HasRequirements && !basketStaus.RequirementsMet)
                    {
                        await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(
                                            new Message { Text = basketStaus.Message });
                        // Each early return clears the busy flag itself, since it skips the reset
                        // at the end of the method.
                        IsBusy = false;

                        return;
                    }
                    else if (basketStaus.HasCustomisations && !fromCustomisation && !fromAgreements && !fromFulfilment)
                    {
                        await NavigationService.NavigateToAsync<BasketCustomisationViewModel>();
                        IsBusy = false;

                        return;
                    }
                    else if (basketStaus.HasSubmissions && !fromAgreements && !fromFulfilment)
                    {
                        BasketAgreement result = await basketService.LoadBasketAgreements().ConfigureAwait(false);

                        // A null agreements list counts as none and falls through to the
                        // next-of-kin check.
                        if (result.Agreements?.Count > 0)
                        {
                            await NavigationService.NavigateToAsync<BasketAgreementsViewModel>();
                        }
                        else if (result.EmergencyContactInfo != null)
                        {
                            await NavigationService.NavigateToAsync<BasketNextOfKinViewModel>();  //navigating to next of kin
                        }
                        else
                        {
                            // With nothing to show for submissions, the method calls itself with
                            // fromAgreements true, which skips both the customisation and
                            // submission branches and leads to checkout unless requirements are
                            // unmet.
                            await ShowNextViewModel(fromAgreements: true).ConfigureAwait(false);
                        }

                        IsBusy = false;

                        return;
                    }
                    else
                    {
                        await NavigationService.NavigateToAsync<BasketCheckoutViewModel>();
                    }
                }
            }
            catch (Exception ex)
            {
                await NavigationService
                        .NavigateToAsync<MessagePopupViewModel, Message>(
                        new Message
                        {
                            Text = AppResources.Checkout_ErrorUnknown,
                            IsSuccess = false
                        });

                IoCProvider.Resolve<IAnalyticsService>().TrackException(ex);
            }

            IsBusy = false;
        }

        internal async Task ProcessZeroValuePayment()
        {
            IsBusy = true;

            // The customer sent for a zero-value basket has fixed "NoPayment" fields, a UK country
            // code and SaveDetails off.
            var dataObject = new Customer
            {
                FirstName = "NoPayment",
                LastName = "NoPayment",
                SaveDetails = false,
                PaymentMethod = "NoPayment",
                BillingAddress = new BillingAddress
                {
                    Line1 = "NoPayment",
                    Line2 = string.Empty,
                    TownCity = "NoPayment",
                    Postcode = "NoPayment",
                    CountryCode = "UK",
                    StatusCode = string.Empty
                }
            };

            try
            {
                RegisterPaymentResponse result = await basketService.RegisterPayment(dataObject)
                                                                    .ConfigureAwait(false);
                if (result != null)
                {
                    // Only the transaction id is passed, so the payment page completes against it,
                    // and IsZeroPayment makes it do so as soon as the page appears.
                    var bundle = new ParameterPayment
                    {
                        TransactionId = result.TransactionId,
                        IsZeroPayment = true
                    };
                    await NavigationService.NavigateToAsync<BasketPaymentViewModel, ParameterPayment>(bundle);
                }
                else
                {
                    await NavigationService
                        .NavigateToAsync<MessagePopupViewModel, Message>(
                        new Message
                        {
                            Text = AppResources.Checkout_ErrorUnknown,
                            IsSuccess = false
                        });
                }
            }
            catch (Exception ex)
            {
                await NavigationService
                        .NavigateToAsync<MessagePopupViewModel, Message>(
                        new Message
                        {
                            Text = AppResources.Checkout_ErrorUnknown,
                            IsSuccess = false
                        });

                IoCProvider.Resolve<IAnalyticsService>().TrackException(ex);
            }
        }
    }
}
