/*
 * Basket sync request listing the basket item requests.
 */
namespace RalbeTra.Models
{
    public class SynchroniseBasketRequest
    {
        public BasketRequestItem[] Items { get; set; }
    }
}
