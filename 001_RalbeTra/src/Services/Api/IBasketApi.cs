/*
 * Refit endpoints for the basket and checkout. They cover reading and synchronising the basket,
 * product requirements, fulfilment details, the submission agreement, customisations, payment
 * registration and status, and clearing the basket. For fulfilment, submission requirements and
 * customisations, each GET returns the model type that the matching POST sends back.
 */
using Refit;
using RalbeTra.Models;
using System.Net.Http;
using System.Threading.Tasks;

namespace RalbeTra.Services.Api
{
    [Headers("Accept: application/json")]
    public interface IBasketApi
    {
        [Get("/basket")]
        Task<ApiResponse<Models.Basket>> GetBasket();

        [Post("/basket")]
        Task<ApiResponse<Models.Basket>> SynchroniseBasket([Body]SynchroniseBasketRequest basket);

        /// <summary>
        /// {productId} is filled from the parameter of the same name.
        /// </summary>
        [Get("/basket/requirements/{productId}")]
        Task<ApiResponse<ProductRequirementsResponse>> GetProductRequirements(int productId);

        [Get("/basket/fulfilment")]
        Task<ApiResponse<BasketFulfilment>> GetBasketFulfilment();

        [Post("/basket/fulfilment")]
        Task<ApiResponse<BasketFulfilment>> PostBasketDeliveryInformation([Body] BasketFulfilment deliveryDto);

        /// <summary>
        /// A GET with the reference in the path: it reads payment status and sends no body.
        /// </summary>
        [Get("/payments/{paymentReference}/status")]
        Task<ApiResponse<CompletePaymentResponse>> CompletePayment(string paymentReference);

        [Get("/basket/submissionrequirements")]
        Task<ApiResponse<BasketAgreement>> GetBasketSubmissionRequirements();

        [Post("/basket/submissionrequirements")]
        Task<ApiResponse<SubmissionStatus>> PostBasketSubmissionAgreement([Body]BasketAgreement userAgreement);

        [Get("/basket/customisations")]
        Task<ApiResponse<BasketCustomisations>> GetBasketCustomisations();

        [Post("/basket/customisations")]
        Task<ApiResponse<BasketCustomisationResult>> PostBasketCustomisations([Body] BasketCustomisations answersDto);

        [Post("/payments/register")]
        Task<ApiResponse<RegisterPaymentResponse>> RegisterPayment([Body]Customer customer);

        /// <summary>
        /// Returns the raw HttpResponseMessage instead of an ApiResponse, so callers must check the
        /// status code themselves.
        /// </summary>
        [Delete("/basket")]
        Task<HttpResponseMessage> ClearBasket();
    }
}
