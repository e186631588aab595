/*
 * Wraps the remote basket and checkout endpoints of the injected API service and turns each HTTP
 * result into a return value or an exception. Most methods share one rule: a success status
 * returns the deserialized body, a 404 returns null, and any other failing status rethrows the
 * error the call carried. LoadBasket and SynchroniseBasket work differently. They wrap the basket
 * in a BasketResponse whose IsSuccess flag records a failure, read a basket from the error body,
 * and substitute an empty basket so the returned Basket is never null. No state is held between
 * calls beyond the API service reference.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Refit;
using RalbeTra.Models;
using RalbeTra.Services.Api;

namespace RalbeTra.Services.Basket
{
    public class BasketService : IBasketService
    {
        /// <summary>
        /// The only dependency; every method reaches the server through its Api member.
        /// </summary>
        private readonly IApiService apiService;

        public BasketService(IApiService apiService)
        {
            this.apiService = apiService;
        }

        /// <summary>
        /// Reports only whether the status was a success. A failing status yields false instead of
        /// an exception, unlike the other methods here.
        /// </summary>
        public async Task<bool> ClearBasket()
        {
            var apiContent = await apiService.Api.ClearBasket().ConfigureAwait(false);
            return apiContent.IsSuccessStatusCode;
        }

        /// <summary>
        /// paymentId is sent unchanged. On success the payment result body is returned; a 404
        /// returns null, and any other failing status rethrows. Callers must therefore handle both
        /// a null result and an exception.
        /// </summary>
        public async Task<CompletePaymentResponse> CompletePayment(string paymentId)
        {
            var apiContent = await apiService.Api.CompletePayment(paymentId).ConfigureAwait(false);

            if(apiContent.IsSuccessStatusCode)
            {
                return apiContent?.Content;
            }
            else
            {
                if (apiContent.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                throw apiContent.Error;
            }
        }
        
        public async Task<BasketResponse> LoadBasket(bool forceRefresh = false)
        {
            // IsSuccess is cleared only in the failure branch. A success status with an empty body
            // therefore still reports true, together with the empty basket added at the end.
            var basketResponse = new BasketResponse
            {
                // Assume a success
                IsSuccess = true
            };

            var apiContent = await apiService.Api.GetBasket().ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                basketResponse.Basket = apiContent?.Content;
            }
            else
            {
                // A send that failed (no connection) has no body to read.
                if (apiContent.Error is ApiRequestException)
                {
                    throw apiContent.Error;
                }

                // A failure that got a response is expected to carry a basket in its body. It is
                // deserialized so the caller receives that basket with IsSuccess false. If this
                // yields null, the check below supplies an empty basket.
                var content = await ((ApiException)apiContent.Error).GetContentAsAsync<Models.Basket>().ConfigureAwait(false);
                
                basketResponse.IsSuccess = false;
                basketResponse.Basket = content;
            }
            
            // Guarantees a non-null Basket on every returned response, whether a success body was
            // empty or the error body held no basket.
            if(basketResponse.Basket == null)
            {
                basketResponse.Basket = new Models.Basket();
            }

            return basketResponse;
        }
        
        /// <summary>
        /// Follows the shared rule. A null return corresponds to a 404 and is not an error; other
        /// failing statuses throw.
        /// </summary>
        public async Task<BasketAgreement> LoadBasketAgreements()
        {
            var apiContent = await apiService.Api.GetBasketSubmissionRequirements().ConfigureAwait(false);

            if(apiContent.IsSuccessStatusCode)
            {
                return apiContent?.Content;
            }
            else
            {
                if (apiContent.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                throw apiContent.Error;
            }
        }

        /// <summary>
        /// Follows the shared rule: the body on success, null on 404, and any other failing status
        /// rethrows.
        /// </summary>
        public async Task<BasketCustomisations> LoadBasketCustomisations()
        {
            var apiContent = await apiService.Api.GetBasketCustomisations().ConfigureAwait(false);

            if(apiContent.IsSuccessStatusCode)
            {
                return apiContent?.Content;
            }
            else
            {
                if (apiContent.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                throw apiContent.Error;
            }
        }

        /// <summary>
        /// Follows the shared rule: the fulfilment body on success, null on 404, and any other
        /// failing status rethrows.
        /// </summary>
        public async Task<BasketFulfilment> LoadBasketFulfilment()
        {
            var apiContent = await apiService.Api.GetBasketFulfilment().ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                return apiContent?.Content;
            }
            else
            {
                if (apiContent.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                throw apiContent.Error;
            }
        }
        
        /// <summary>
        /// productId is passed straight into the request. A 404 for that product comes back as null
        /// rather than as an exception.
        /// </summary>
        public async Task<ProductRequirementsResponse> LoadProductRequirements(int productId)
        {
            var apiContent = await apiService.Api.GetProductRequirements(productId).ConfigureAwait(false);

            if(apiContent.IsSuccessStatusCode)
            {
                return apiContent?.Content;
            }
            else
            {
                if (apiContent.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                throw apiContent.Error;
            }
        }

        /// <summary>
        /// The customer is sent as the request body. A 404 returns null, and other failing statuses
        /// rethrow.
        /// </summary>
        public async Task<RegisterPaymentResponse> RegisterPayment(Customer customer)
        {
            var apiContent = await apiService.Api.RegisterPayment(customer).ConfigureAwait(false);
            
            if(apiContent.IsSuccessStatusCode)
            {
                return apiContent?.Content;
            }
            else
            {
                if (apiContent.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                throw apiContent.Error;
            }
        }

        /// <summary>
        /// Posts the user's agreement and returns the submission status body. A 404 returns null,
        /// and other failing statuses rethrow.
        /// </summary>
        public async Task<SubmissionStatus> SubmitAgreements(BasketAgreement userAgreement)
        {
            var apiContent = await apiService.Api.PostBasketSubmissionAgreement(userAgreement).ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                return apiContent?.Content;
            }
            else
            {
                if (apiContent.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                throw apiContent.Error;
            }
        }

        /// <summary>
        /// Posts the answers and returns the server's result body. A 404 returns null, and other
        /// failing statuses rethrow.
        /// </summary>
        public async Task<BasketCustomisationResult> SubmitCustomisations(BasketCustomisations answersDto)
        {
            var apiContent = await apiService.Api.PostBasketCustomisations(answersDto).ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                return apiContent?.Content;
            }
            else
            {
                if (apiContent.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                throw apiContent.Error;
            }
        }

        /// <summary>
        /// Returns the response body the server sends back, not deliveryDto itself. A 404 returns
        /// null, and other failing statuses rethrow.
        /// </summary>
        public async Task<BasketFulfilment> SubmitDeliveryInformation(BasketFulfilment deliveryDto)
        {
            var apiContent = await apiService.Api.PostBasketDeliveryInformation(deliveryDto).ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                return apiContent?.Content;
            }
            else
            {
                if (apiContent.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                throw apiContent.Error;
            }
        }

        public async Task<BasketResponse> SynchroniseBasket(Models.Basket basket)
        {
            var basketResponse = new BasketResponse
            {
                // Assume a success
                IsSuccess = true
            };
            
            // Only ProductId and Qty of each item are sent; for example, an item with ProductId 7
            // and Qty 2 becomes one request item {ProductId 7, Qty 2}. basket and basket.Items
            // must be non-null, or Select throws before any request is made.
            var request = new SynchroniseBasketRequest
            {
                Items = basket.Items.Select(basketItem => new BasketRequestItem
                {
                    ProductId = basketItem.ProductId,
                    Qty = basketItem.Qty
                }).ToArray()
            };

            var apiContent = await apiService.Api.SynchroniseBasket(request).ConfigureAwait(false);

            // Api responded successfully

            if (apiContent.IsSuccessStatusCode)
            {
                basketResponse.Basket = apiContent?.Content;
            }
            else // There was a problem synchronising basket so flag it
            {
                // A 500 is rethrown before the send-failure check and the body read. Server errors
                // therefore surface as exceptions, not as a flagged basket.
                if (apiContent.StatusCode == HttpStatusCode.InternalServerError)
                {
                    throw apiContent.Error;
                }

                // A send that failed (no connection) has no body to read.
                if (apiContent.Error is ApiRequestException)
                {
                    throw apiContent.Error;
                }

                // Any other failing status, for example a 400 whose body describes a basket, is
                // read as a basket and returned with IsSuccess false.
                var content = await ((ApiException)apiContent.Error).GetContentAsAsync<Models.Basket>().ConfigureAwait(false);
                
                basketResponse.IsSuccess = false;
                basketResponse.Basket = content;
            }
            
            // If we're still in this state, we have an error and don't have a basket to send back 
            // so send back an empty basket object instead
            if(basketResponse.Basket == null)
            {
                basketResponse.Basket = new Models.Basket();
            }

            return basketResponse;
        }
    }
}
