/*
 * Runs a basket checkout screen. On initialisation it loads the basket, and when the basket status
 * reports fulfilment it loads countries and fulfilment options, works out whether collection,
 * delivery or both are offered, and may submit a choice automatically. It then reads payment
 * methods from cached settings and the member's billing details, and splits the basket total into
 * a delivery part and a subtotal. User choices for fulfilment mode, collection point, delivery
 * option, payment method and addresses update the Selected flags on the option objects; fulfilment
 * changes are resubmitted to the basket service, which reloads the totals. The checkout command's
 * CanExecute check both gates the button and sets its label, and checkout either registers a
 * payment and opens the payment page or calls ProcessZeroValuePayment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AsyncAwaitBestPractices.MVVM;
using Refit;
using RalbeTra.Common;
using RalbeTra.Enumerations;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Application;
using RalbeTra.Services.Basket;
using RalbeTra.Services.Cache;
using RalbeTra.Services.Member;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RalbeTra.ViewModels
{
    public class BasketCheckoutViewModel : BasketNavigationViewModel
    {
        private readonly IApplicationService applicationService;
        private readonly IBasketService basketService;

        private readonly IMemberService memberService;
        private readonly ICache cache;
        private readonly IAnalyticsService analyticsService;

        public BasketCheckoutViewModel(
            IApplicationService applicationService,
            IBasketService basketService,
            IMemberService memberService,
            ICache cache,
            IAnalyticsService analyticsService) 
            : base(basketService)
        {
            this.applicationService = applicationService;
            this.basketService = basketService;

            this.memberService = memberService;
            this.cache = cache;
            this.analyticsService = analyticsService;
            
            Title = AppResources.Checkout_Title;
            EditDeliveryAddressCommand = new AsyncCommand(ExecuteEditDeliveryAddressCommand);
            EditBillingAddressCommand = new AsyncCommand(ExecuteEditBillingAddressCommand);
            SelectDeliveryCommand = new AsyncCommand<string>(ExecuteSelectDeliveryCommand);
            DeliveryOptionSelectedCommand = new AsyncCommand<AvailableDeliveryOption>(ExecuteDeliveryOptionSelected);
            CollectionOptionSelectedCommand = new AsyncCommand<AvailableCollectionOption>(ExecuteCollectionOptionSelected);
            PaymentSelectedCommand = new Command<PaymentMethod>(ExecutePaymentSelectedCommand);
            // Only CheckoutCommand gets a CanExecute predicate, so it is the only command whose
            // enablement this view model controls; RaiseCanExecuteCheckout makes the UI query it
            // again.
            CheckoutCommand = new AsyncCommand(ExecuteCheckoutCommand, CanExecuteCheckoutCommand);
        }

        public AsyncCommand EditDeliveryAddressCommand { get; }
        public AsyncCommand EditBillingAddressCommand { get; }
        public AsyncCommand<string> SelectDeliveryCommand { get; }
        public IAsyncCommand<AvailableDeliveryOption> DeliveryOptionSelectedCommand { get; }
        public IAsyncCommand<AvailableCollectionOption> CollectionOptionSelectedCommand { get; }
        public Command<PaymentMethod> PaymentSelectedCommand { get; }
        public AsyncCommand CheckoutCommand { get; }

        /// <summary>
        /// Set in LoadFulfilmentOptions to the first entry returned by Countries(false); an empty
        /// list makes First throw, and that method's catch logs it and skips the rest of its setup.
        /// </summary>
        public Country Country { get; private set; }

        private bool showCollection;

        private bool showDelivery;

        private string statusMessage;
        private List<AvailableCollectionOption> collectionOptions;

        /// <summary>
        /// Starts as the generic proceed text; CanExecuteCheckoutCommand and
        /// ExecutePaymentSelectedCommand overwrite it once payment state is known.
        /// </summary>
        private string checkoutCommandLabel = AppResources.Proceed_To_Checkout;
        

        public string CollectCommandTitle => AppResources.Fulfilment_Collect_Items;

        public string DeliverCommandTitle => AppResources.Fulfilment_Deliver_Items;

        public string CollectionInstructions => AppResources.Collection_Intro;

        public string CheckoutCommandLabel
        {
            get => checkoutCommandLabel;
            set => SetProperty(ref checkoutCommandLabel, value);
        }

        public bool ShowCollection
        {
            get => showCollection;
            set => SetProperty(ref showCollection, value);
        }

        public bool ShowDelivery
        {
            get => showDelivery;
            set => SetProperty(ref showDelivery, value);
        }

        /// <summary>
        /// Taken from the fulfilment response, or 0 when there is none, and copied into every
        /// fulfilment request and into DeliveryInformation before the address page opens.
        /// </summary>
        private long transactionId;
        /// <summary>
        /// Mode flags set by the RequiredOption switch or by ExecuteSelectDeliveryCommand;
        /// SubmitFulfilmentOption looks only at CollectionSelected to choose between a collection
        /// and a delivery request.
        /// </summary>
        private bool collectionSelected;
        private bool deliverySelected;
        private List<AvailableDeliveryOption> deliveryOptions;

        public bool CollectionSelected
        {
            get => collectionSelected;
            set => SetProperty(ref collectionSelected, value);
        }

        public bool DeliverySelected
        {
            get => deliverySelected;
            set => SetProperty(ref deliverySelected, value);
        }

        public string StatusMessage
        {
            get => statusMessage;
            set => SetProperty(ref statusMessage, value);
        }

        public List<AvailableCollectionOption> CollectionOptions
        {
            get => collectionOptions;
            set => SetProperty(ref collectionOptions, value);
        }

        public List<AvailableDeliveryOption> DeliveryOptions
        {
            get => deliveryOptions;
            set => SetProperty(ref deliveryOptions, value);
        }

        private DeliveryInformation deliveryInformation;
        private bool hasFulfilment;

        public DeliveryInformation DeliveryInformation
        {
            get => deliveryInformation;
            set => SetProperty(ref deliveryInformation, value);
        }

        /// <summary>
        /// Copied from the basket status; while false, CanExecuteCheckoutCommand skips every
        /// collection and delivery check.
        /// </summary>
        public bool HasFulfilment
        {
            get => hasFulfilment;
            set => SetProperty(ref hasFulfilment, value);
        }

        private bool hasPaymentOptions;
        private List<PaymentMethod> paymentMethods;

        /// <summary>
        /// True when the basket total is above zero; checkout then registers a payment, otherwise
        /// it takes the zero-value path, and the button label changes to match.
        /// </summary>
        public bool HasPaymentOptions
        {
            get => hasPaymentOptions;
            set => SetProperty(ref hasPaymentOptions, value);
        }

        public List<PaymentMethod> PaymentMethods
        {
            get => paymentMethods;
            set => SetProperty(ref paymentMethods, value);
        }

        private MemberDetails billingInformation;
        /// <summary>
        /// Nullable totals recomputed together in InitialiseAsync and SubmitFulfilmentOption,
        /// always as Total, DeliveryTotal from the shipping line, and SubTotal = Total -
        /// DeliveryTotal.
        /// </summary>
        private double? total;
        private double? deliveryTotal;
        private double? subTotal;

        public MemberDetails BillingInformation
        {
            get => billingInformation;
            set => SetProperty(ref billingInformation, value);
        }

        public double? Total
        {
            get => total;
            set => SetProperty(ref total, value);
        }

        public string TotalLabel => AppResources.Basket_Total;

        public double? DeliveryTotal
        {
            get => deliveryTotal;
            set => SetProperty(ref deliveryTotal, value);
        }

        public double? SubTotal
        {
            get => subTotal;
            set => SetProperty(ref subTotal, value);
        }

        /// <summary>
        /// Fulfilment options are loaded before payment and totals, so the flags that
        /// CanExecuteCheckoutCommand reads are in place when RaiseCanExecuteCheckout runs at the
        /// end.
        /// </summary>
        public override async Task InitialiseAsync()
        {
            IsBusy = true;
            
            // Get Basket
            var basket = await basketService
                .LoadBasket(true)
                .ConfigureAwait(false);
            // Basket and its Status are dereferenced directly here, unlike the null-conditional
            // reads further down.
            var status = basket.Basket.Status;
            HasFulfilment = status.HasFulfilment;
            if (status.HasFulfilment)
            {
                await LoadFulfilmentOptions().ConfigureAwait(false);
            }

            // Only a positive total switches payment options on; a zero total leaves the flag as
            // it already was, which is false unless a fulfilment submission set it.
            if (basket.Basket.Total > 0) HasPaymentOptions = true;
            await PaymentOptions();

            // The shipping charge is the first item whose product type code is S. For example, a
            // total of 25.00 with an S line of 4.50 gives DeliveryTotal 4.50, SubTotal 20.50 and
            // Total 25.00; with no S line, DeliveryTotal is 0 and SubTotal equals Total.
            var shippingItem = basket?.Basket?.Items?.FirstOrDefault(p => p.ProductType.Code == ProductTypeCode.S);
            DeliveryTotal = shippingItem?.LineTotal ?? 0;

            SubTotal = basket.Basket.Total - DeliveryTotal;
            Total = basket.Basket.Total;
            
            RaiseCanExecuteCheckout();
            IsBusy = false;
        }

        /// <summary>
        /// Payment methods come from ApiSettings in the cache and are null when no settings are
        /// cached; if the member lookup fails, the exception is logged and BillingInformation keeps
        /// its previous value.
        /// </summary>
        private async Task PaymentOptions()
        {
            var settings = cache.Get<ApiSettings>("ApiSettingsKey");
            PaymentMethods = settings?.PaymentMethods;

            try
            {
                var memberEntity = await memberService.GetMember().ConfigureAwait(false);
                BillingInformation = memberEntity;
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);
            }
        }

        /// <summary>
        /// RequiredOption maps as follows: 1 shows collection only and preselects it, 2 shows
        /// delivery only and preselects it, 3 shows both with neither preselected, and 4 only shows
        /// the response's status message. Null or any other value leaves the flags untouched.
        /// </summary>
        private async Task LoadFulfilmentOptions()
        {
            try
            {
                var countries = await applicationService.Countries(false).ConfigureAwait(false);
                var dto = await basketService.LoadBasketFulfilment().ConfigureAwait(false);
                Country = countries.First();

                transactionId = dto?.TransactionId ?? 0;
                int? option = dto?.Status?.RequiredOption;
                
                switch (option)
                {
                    case 1:
                        ShowCollection = true;
                        CollectionSelected = true;
                        ShowDelivery = false;
                        break;
                    case 2:
                        ShowCollection = false;
                        ShowDelivery = true;
                        DeliverySelected = true;
                        break;
                    case 3:
                        ShowCollection = true;
                        ShowDelivery = true;
                        break;
                    case 4:
                        StatusMessage = dto.StatusMessage;
                        break;
                }

                CollectionOptions = dto?.AvailableCollectionOptions;

                // The first delivery option is marked Selected before the list is published, so
                // CreateDeliveryDto can always find a selected ProductId when any option exists.
                var selectedShippingOption = dto?.AvailableDeliveryOptions?.FirstOrDefault();
                if (selectedShippingOption != null)
                {
                    selectedShippingOption.Selected = true;
                }

                DeliveryOptions = dto?.AvailableDeliveryOptions;
                DeliveryInformation = dto?.DeliveryInformation;

                // With exactly one collection point it is marked selected and submitted straight
                // away. SubmitFulfilmentOption builds a collection request only when
                // CollectionSelected is true, else a delivery request from the values set above.
                if (CollectionOptions?.Count == 1)
                {
                    var firstCollectionOption = CollectionOptions?.FirstOrDefault();
                    if (firstCollectionOption != null)
                    {
                        firstCollectionOption.Selected = true;
                    }

                    // Automatically select Collection
                    await SubmitFulfilmentOption().ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                // Any failure here, including one from the automatic submission's callers, is
                // logged, and the assignments after the failing step do not happen.
                analyticsService.TrackException(ex);
            }
        }

        /// <summary>
        /// Stamps the current transaction id onto DeliveryInformation, opens the delivery page with
        /// it, and waits for a BasketFulfilment result. A null result keeps the current details,
        /// but the option is resubmitted either way, so CreateDeliveryDto re-checks the address.
        /// </summary>
        private async Task ExecuteEditDeliveryAddressCommand()
        {
            IsBusy = true;
            
            try
            {
                DeliveryInformation.TransactionId = transactionId;
                var deliveryInformationDto = await NavigationService
                    .NavigateToAsync<BasketDeliveryInformationViewModel, DeliveryInformation, BasketFulfilment>(DeliveryInformation, true);

                if (deliveryInformationDto != null)
                {
                    DeliveryInformation = deliveryInformationDto.DeliveryInformation;
                }

                await SubmitFulfilmentOption().ConfigureAwait(false);
                RaiseCanExecuteCheckout();
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);
            }
           
            IsBusy = false;
        }

        /// <summary>
        /// Opens the billing page with the current member details and keeps what it returns unless
        /// that is null. There is no resubmission because billing does not affect fulfilment; only
        /// the checkout button is re-evaluated.
        /// </summary>
        private async Task ExecuteEditBillingAddressCommand()
        {
            IsBusy = true;

            var dto = await NavigationService.NavigateToAsync<BasketBillingViewModel, MemberDetails, MemberDetails>(BillingInformation, true);

            if (dto != null)
            {
                BillingInformation = dto;
            }

            RaiseCanExecuteCheckout();
            IsBusy = false;
        }

        /// <summary>
        /// SelectedOption 1 is collection, matching RequiredOption case 1. Only the Id of the
        /// selected point is sent; if none is selected, FirstOrDefault gives null, reading Id
        /// throws, and SubmitFulfilmentOption's catch logs it.
        /// </summary>
        private BasketFulfilment CreateCollectionDto()
        {
            return new BasketFulfilment
            {
                TransactionId = transactionId,
                SelectedOption = 1,
                SelectedCollectionOption = new AvailableCollectionOption
                {
                    Id = CollectionOptions.FirstOrDefault(p => p.Selected).Id
                }
            };
        }

        /// <summary>
        /// Returns null while no delivery address is set; SubmitFulfilmentOption then sends
        /// nothing. Otherwise it builds a request with SelectedOption 2, the full delivery details
        /// and the ProductId of the selected delivery option.
        /// </summary>
        private BasketFulfilment CreateDeliveryDto()
        {
            if (DeliveryInformation.Address == null) return null;

            return new BasketFulfilment
            {
                TransactionId = transactionId,
                SelectedOption = 2,
                DeliveryInformation = DeliveryInformation,
                SelectedDeliveryOption = new AvailableDeliveryOption
                {
                    ProductId = DeliveryOptions.FirstOrDefault(p => p.Selected).ProductId
                }
            };
        }

        /// <summary>
        /// The string "0" means collection and any other value means delivery. When only one choice
        /// exists it is submitted at once: a lone collection point is marked Selected here, and a
        /// lone delivery option is already marked Selected by LoadFulfilmentOptions.
        /// </summary>
        private async Task ExecuteSelectDeliveryCommand(string option)
        {
            if (option == "0")
            {
                CollectionSelected = true;
                DeliverySelected = false;

                if (CollectionOptions.Count == 1)
                {

                    var firstCollectionOption = CollectionOptions?.FirstOrDefault();
                    if (firstCollectionOption != null)
                    {
                        firstCollectionOption.Selected = true;
                    }

                    // Automatically select Collection
                    await SubmitFulfilmentOption().ConfigureAwait(false);
                }
            }
            else
            {
                CollectionSelected = false;
                DeliverySelected = true;

                if (DeliveryOptions.Count == 1)
                {
                    // Automatically select Delivery
                    await SubmitFulfilmentOption().ConfigureAwait(false);
                }
            }

            RaiseCanExecuteCheckout();
        }

        /// <summary>
        /// Builds the request for the current mode and submits it. Totals are reloaded only when
        /// the service returns a result; a null result leaves the previous totals in place. Unlike
        /// InitialiseAsync, this can also turn HasPaymentOptions off when the new total is zero.
        /// </summary>
        private async Task SubmitFulfilmentOption()
        {
            IsBusy = true;
            try
            {
                // When neither mode flag is set, as in RequiredOption 3 before the user chooses,
                // this builds a delivery request, which stays null until an address exists.
                var dto = CollectionSelected ? CreateCollectionDto() : CreateDeliveryDto();
                if (dto != null)
                {
                    var submitDeliveryInformation = await basketService.SubmitDeliveryInformation(dto).ConfigureAwait(false);

                    // Only update the details if fulfilment has been returned. Otherwise we wait for a valid option
                    if (submitDeliveryInformation != null)
                    {
                        var basket = await basketService.LoadBasket(true).ConfigureAwait(false);

                        var item = basket?.Basket?.Items?.FirstOrDefault(p => p.ProductType.Code == ProductTypeCode.S);
                        var total = basket.Basket.Total;
                        HasPaymentOptions = total > 0;
                        DeliveryTotal = item?.LineTotal ?? 0;

                        SubTotal = total - DeliveryTotal;

                        Total = basket.Basket.Total;
                    }
                }

                RaiseCanExecuteCheckout();
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);
            }

            IsBusy = false;
        }

        /// <summary>
        /// Starts true and any failed check sets it false; all checks still run, so the label is
        /// updated on every evaluation. For example, with fulfilment on, delivery chosen and no
        /// address, the result is false even when billing and payment are complete.
        /// </summary>
        private bool CanExecuteCheckoutCommand(object arg)
        {
            var result = true;
            
            if (HasFulfilment)
            {
                if (!CollectionSelected && !DeliverySelected)
                {
                    result = false;
                }

                if (CollectionSelected && CollectionOptions.All(c => !c.Selected))
                {
                    result = false; // Make sure collection details have been selected if collection has been chosen.
                }

                if (DeliverySelected && string.IsNullOrEmpty(this.DeliveryInformation.Address?.ToString()))
                {
                    result = false; // Make sure delivery details have been entered if delivery has been chosen.
                }
            }

            if (HasPaymentOptions)
            {
                if (string.IsNullOrEmpty(this.BillingInformation?.PostalAddress?.ToString()))
                {
                    result = false; // Make sure billing details have been entered.
                }

                // A null PaymentMethods list counts as nothing selected, through ?? true.
                if (PaymentMethods?.TrueForAll(p => !p.Selected) ?? true)
                {
                    result = false; // Make sure at least one payment method has been selected.
                }
                
                // Besides deciding enablement, this also sets the button label each time it is
                // evaluated: the chosen method's own pay-now text, or the generic text.
                CheckoutCommandLabel = PaymentMethods?.FirstOrDefault(p => p.Selected)?.PayNowText ?? AppResources.Proceed_To_Checkout;
            }
            else
            {
                // With no payment due, the button shows the complete-checkout text and only the
                // fulfilment checks apply.
                CheckoutCommandLabel = AppResources.Complete_Checkout;
            }
           
            return result;
        }

        /// <summary>
        /// Callers may resume on a background thread after ConfigureAwait(false), so the
        /// CanExecuteChanged notification is posted to the main thread. The UI's re-query then runs
        /// CanExecuteCheckoutCommand, which also refreshes the label.
        /// </summary>
        private void RaiseCanExecuteCheckout()
        {
            Device.BeginInvokeOnMainThread(() => CheckoutCommand.RaiseCanExecuteChanged());
        }

        /// <summary>
        /// Marks only the option equal (==) to the tapped one as Selected, then submits it, which
        /// recomputes delivery cost and totals.
        /// </summary>
        private async Task ExecuteDeliveryOptionSelected(AvailableDeliveryOption option)
        {
            foreach (var deliveryOption in DeliveryOptions)
            {
                deliveryOption.Selected = deliveryOption == option;
            }

            try
            {
                await SubmitFulfilmentOption().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);
            }
        }

        /// <summary>
        /// Marks only the tapped collection point as Selected, then submits it so
        /// CreateCollectionDto sends that point's Id.
        /// </summary>
        private async Task ExecuteCollectionOptionSelected(AvailableCollectionOption option)
        {
            foreach (var collectionOption in CollectionOptions)
            {
                collectionOption.Selected = collectionOption == option;
            }

            try
            {
                await SubmitFulfilmentOption().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);
            }
        }

        /// <summary>
        /// Marks only the tapped method as Selected. PaymentMethods must be non-null here, and a
        /// null paymentMethod throws when its PayNowText is read.
        /// </summary>
        private void ExecutePaymentSelectedCommand(PaymentMethod paymentMethod)
        {
            foreach (var method in PaymentMethods)
            {
                method.Selected = method == paymentMethod;
            }

            // The button label follows the chosen method's own pay-now text.
            CheckoutCommandLabel = paymentMethod.PayNowText;

            RaiseCanExecuteCheckout();
        }

        /// <summary>
        /// ApiException shows the server's reason phrase, or the generic text when there is none,
        /// and is not logged. Any other exception shows the generic error and is logged. In both
        /// cases IsBusy is cleared afterwards.
        /// </summary>
        private async Task ExecuteCheckoutCommand()
        {
            IsBusy = true;
            
            try
            {
                if (HasPaymentOptions)
                {
                    // ToPaymentDataObject runs inside the try, so a failure while building the
                    // customer, such as no selected payment method, reaches the generic error
                    // popup.
                    var result = await basketService.RegisterPayment(ToPaymentDataObject());
                    if (result != null)
                    {
                        var bundle = new ParameterPayment
                        {
                            PaymentUrl = result.PaymentUrl,
                            PaymentId = result.PaymentId,
                            PaymentReference = result.PaymentReference,
                            TransactionId = result.TransactionId
                        };

                        await NavigationService.NavigateToAsync<BasketPaymentViewModel, ParameterPayment>(bundle);
                    }
                    else
                    {
                        await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message
                        {
                            Text = AppResources.Checkout_ErrorUnknown,
                            IsSuccess = false
                        });
                        RaiseCanExecuteCheckout();
                    }
                }
                else
                {
                    await ProcessZeroValuePayment().ConfigureAwait(false);
                }
            }
            catch (ApiException apiException)
            {
                await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message
                {
                    Text = apiException.ReasonPhrase ?? AppResources.Checkout_ErrorUnknown,
                    IsSuccess = false
                });
            }
            catch (Exception ex)
            {
                await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message
                {
                    Text = AppResources.Checkout_ErrorUnknown,
                    IsSuccess = false
                });

                analyticsService.TrackException(ex);
            }

            IsBusy = false;
        }

        /// <summary>
        /// The town is the first non-empty value of address Line4, then Line3, then Line2; for
        /// example, an empty Line4 and a filled Line3 give Line3. Line1 is never used, and when all
        /// three are empty the town is an empty string.
        /// </summary>
        private Customer ToPaymentDataObject()
        {
            var town = string.Empty;

            if (!string.IsNullOrEmpty(this.BillingInformation?.PostalAddress?.Line4))
            {
                town = this.BillingInformation?.PostalAddress?.Line4;
            }
            else if (!string.IsNullOrEmpty(this.BillingInformation?.PostalAddress?.Line3))
            {
                town = this.BillingInformation?.PostalAddress?.Line3;
            }
            else if (!string.IsNullOrEmpty(this.BillingInformation?.PostalAddress?.Line2))
            {
                town = this.BillingInformation?.PostalAddress?.Line2;
            }

            // PaymentMethod sends the selected method's Name as a string; Line2 is also sent as
            // its own field even when it was used as the town, and StatusCode is always empty.
            return new Customer
            {
                FirstName = this.BillingInformation?.FirstName,
                LastName = this.BillingInformation?.LastName,
                SaveDetails = this.BillingInformation?.SaveDetails ?? false,
                PaymentMethod = this.PaymentMethods.FirstOrDefault(p => p.Selected).Name.ToString(),
                BillingAddress = new BillingAddress
                {
                    Line1 = this.BillingInformation?.PostalAddress?.Line1,
                    Line2 = this.BillingInformation?.PostalAddress?.Line2,
                    TownCity = town,
                    Postcode = this.BillingInformation?.PostalAddress?.Postcode,
                    CountryCode = this.BillingInformation?.PostalAddress?.CountryCode,
                    StateCode = this.BillingInformation?.PostalAddress?.StateCode,
                    StatusCode = string.Empty
                }
            };
        }
    }
}
