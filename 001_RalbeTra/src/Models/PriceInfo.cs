/*
 * Price range plus an optional discount, stored as floats.
 */
namespace RalbeTra.Models
{
    public class PriceInfo
    {
        public float MinPrice { get; set; }

        public float MaxPrice { get; set; }

        public float? Discount { get; set; }
    }
}
