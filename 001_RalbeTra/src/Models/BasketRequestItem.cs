/*
 * Pairs a product id with a requested quantity; neither value is checked here.
 */
namespace RalbeTra.Models
{
    public class BasketRequestItem
    {
        public int ProductId { get; set; }

        public int Qty { get; set; }
    }
}
