/*
 * Completes a checkout payment and shows whether it succeeded. Prepare takes the payment
 * reference, URL, transaction id and zero-value flag from the parameter. CompletePayment asks the
 * basket service to complete the payment, either on command or, for a zero-value basket, as soon
 * as the view appears. Success clears the basket and Done then goes home; failure shows the
 * server's description and Done goes back.
 */
using System;
using System.Threading.Tasks;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Basket;
using RalbeTra.ViewModels.Base;

namespace RalbeTra.ViewModels
{
    public class BasketPaymentViewModel : ViewModelBase<ParameterPayment>
    {
        readonly IBasketService basketService;
        private readonly IAnalyticsService analyticsService;

        private string checkoutMessage;
        /// <summary>
        /// Set only by CompletePayment; it decides where Done navigates and whether the catch
        /// overwrites the result text.
        /// </summary>
        bool paymentWasSuccessful = false;
        private string icon;
        private string checkoutTitle;
        private bool isPaymentComplete;
        private string transactionId;
        private bool isZeroPayment;

        public BasketPaymentViewModel(IBasketService basketService,
                                      IAnalyticsService analyticsService)
        {
            Title = AppResources.Payment;

            CompletePaymentCommand = new AsyncCommand(CompletePayment);
            DoneCommand = new AsyncCommand(ExecuteDoneCommand);

            this.basketService = basketService;
            this.analyticsService = analyticsService;
        }

        public string CheckoutMessage
        {
            get => checkoutMessage;
            set => SetProperty(ref checkoutMessage, value);
        }

        public string CheckoutTitle
        {
            get => checkoutTitle;
            set => SetProperty(ref checkoutTitle, value);
        }

        public bool IsPaymentComplete
        {
            get =>      isPaymentComplete;
            set => SetProperty(ref isPaymentComplete, value);
        }

        public string Icon
        {
            get => icon;
            set => SetProperty( ref icon, value);
        }

        public AsyncCommand DoneCommand { get; }

        public string DoneCommandLabel => AppResources.Done;

        public string PaymentReference { get; set; }

        public string PaymentUrl { get; set; }

        public AsyncCommand CompletePaymentCommand { get; }

        public bool HasBackButton { get;private set; } = false;

        public override void Prepare(ParameterPayment parameter)
        {
            HasBackButton = true;

            // An empty URL leaves PaymentUrl unchanged; a non-empty one is normalised through Uri,
            // which throws on text that is not an absolute URI.
            if (!string.IsNullOrEmpty(parameter.PaymentUrl))
            {
                var u = new Uri(parameter.PaymentUrl);

                PaymentUrl = u.AbsoluteUri;
            }

            PaymentReference = parameter.PaymentReference;
            transactionId = parameter.TransactionId;
            isZeroPayment = parameter.IsZeroPayment;
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // A zero-value payment has nothing for the user to do, so completion starts without
            // waiting for the command.
            if (isZeroPayment)
            {
                CompletePayment().SafeFireAndForget();
            }
        }

        private async Task CompletePayment()
        {
            // The completion flags are set before the request, so they stay set whether it
            // succeeds, fails or throws.
            HasBackButton = false;
            IsPaymentComplete = true;
            IsBusy = true;

            try
            {
                // The payment reference is used when present; the zero-value path passes only a
                // transaction id, so that id is used instead.
                var id = !string.IsNullOrEmpty(PaymentReference) ? PaymentReference : transactionId;

                CompletePaymentResponse result = await basketService.CompletePayment(id).ConfigureAwait(false);

                if(result.Successful)
                {
                    CheckoutTitle = AppResources.Checkout_Success_Title;
                    CheckoutMessage = AppResources.Checkout_Success;
                    paymentWasSuccessful = true;
                    Icon = "Success.svg";

                    // The success flag is set before the basket is cleared, so if ClearBasket
                    // throws, the catch keeps the success text.
                    await basketService.ClearBasket();
                }
                else
                {
                    CheckoutTitle = AppResources.Checkout_Failed_Title;
                    // The server's status description follows the generic failure text after a
                    // blank line.
                    CheckoutMessage = AppResources.Checkout_Failed +"\n\n"+ result.StatusDescription;
                    Icon = "Failure.svg";
                    paymentWasSuccessful = false;
                }
            }
            catch (Exception ex)
            {
                // A completion that could not be checked is shown as not completed.
                if (!paymentWasSuccessful)
                {
                    CheckoutTitle = AppResources.Checkout_Failed_Title;
                    CheckoutMessage = AppResources.Checkout_Failed;
                    Icon = "Failure.svg";
                }

                analyticsService.TrackException(ex);
            }

            IsBusy = false;
        }

        /// <summary>
        /// After a success the user goes to home through menu navigation; otherwise the page goes
        /// back to the previous one.
        /// </summary>
        private async Task ExecuteDoneCommand()
        {
            if (paymentWasSuccessful)
            {
                await NavigationService.NavigateFromMenuToAsync<HomeViewModel>();
            }
            else
            {
                await NavigationService.NavigateBackAsync();
            }
        }
    }
}
