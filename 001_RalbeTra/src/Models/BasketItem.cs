/*
 * One basket line. UnitPrice is decimal while LineTotal is a nullable double, so arithmetic that
 * mixes them needs an explicit conversion.
 */
using RalbeTra.Enumerations;

namespace RalbeTra.Models
{
    public class BasketItem
    {
        public double? LineTotal { get; set; }

        public int ProductId { get; set; }

        public string ProductName { get; set; }

        public BasketItemType ProductType { get; set; }

        public int Qty { get; set; }

        public BasketStatusCode Status { get; set; }

        public string StatusMessage { get; set; }

        public decimal UnitPrice { get; set; }
        
        public bool IsDirty { get; set; }
    }
}
