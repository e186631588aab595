/*
 * Describes basket and checkout operations. These cover loading, synchronising and clearing the
 * basket; reading and submitting agreements, customisations and delivery details; checking a
 * product's requirements; and registering, then completing, a payment.
 */
using System.Net.Http;
using System.Threading.Tasks;
using MonkeyCache;
using Newtonsoft.Json;
using RalbeTra.Models;
using RalbeTra.Services.Api;
using RalbeTra.Services.Cache;
using TinyIoC;

namespace RalbeTra.Services.Basket
{
    public interface IBasketService
    {
        Task<bool> ClearBasket();
        Task<CompletePaymentResponse> CompletePayment(string paymentId);
        Task<BasketResponse> LoadBasket(bool forceRefresh = false);
        Task<BasketAgreement> LoadBasketAgreements();
        Task<BasketCustomisations> LoadBasketCustomisations();
        Task<BasketFulfilment> LoadBasketFulfilment();
        Task<ProductRequirementsResponse> LoadProductRequirements(int productId);
        /// <summary>
        /// RegisterPayment takes the Customer, whereas CompletePayment identifies the payment only
        /// by its string paymentId.
        /// </summary>
        Task<RegisterPaymentResponse> RegisterPayment(Customer customer);
        Task<SubmissionStatus> SubmitAgreements(BasketAgreement userAgreement);
        Task<BasketCustomisationResult> SubmitCustomisations(BasketCustomisations answersDto);
        Task<BasketFulfilment> SubmitDeliveryInformation(BasketFulfilment deliveryDto);
        /// <summary>
        /// SynchroniseBasket takes the caller's Models.Basket and returns a BasketResponse, the
        /// same type that LoadBasket yields.
        /// </summary>
        Task<BasketResponse> SynchroniseBasket(Models.Basket userBasket);
    }
}
