/*
 * Wraps a Basket together with an IsSuccess flag, both plain settable values.
 */
namespace RalbeTra.Models
{
    public class BasketResponse
    {
        public Basket Basket { get; set; }

        public bool IsSuccess { get; set; }
    }
}
