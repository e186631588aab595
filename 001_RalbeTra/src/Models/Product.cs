/*
 * Shop product with a price summary. PriceText formats the product's price as currency in the
 * culture from Settings.CultureInfo.
 */
using RalbeTra.Common;
using System.Globalization;

namespace RalbeTra.Models
{
    public class Product : ContentBase
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public PriceInfo PriceInfo { get; set; }

        public int ProductId { get; set; }

        public ProductType ProductType { get; set; }

        public bool IsFamilyItem { get; set; }

        public double Price { get; set; }

        public string PriceText
        {
            get
            {
                var culture = Settings.CultureInfo();

                // A missing PriceInfo becomes all zeros, so the text shows a zero price instead of
                // throwing.
                var priceInfo = PriceInfo ?? new PriceInfo();

                // Family items whose min and max differ show a range, such as 5 and 10 giving
                // "5.00 - 10.00" in the currency format. Otherwise a positive discount shows the
                // undiscounted price first: MaxPrice 8 with Discount 2 gives "10.00 8.00". Any
                // other case shows MaxPrice alone.
                return IsFamilyItem && priceInfo.MaxPrice != priceInfo.MinPrice
                    ? $"{priceInfo.MinPrice.ToString("C", culture)} - {priceInfo.MaxPrice.ToString("C", culture)}"
                    : priceInfo.Discount > 0 && priceInfo.Discount.HasValue
                        ? $"{(priceInfo.MaxPrice + priceInfo.Discount.Value).ToString("C", culture)} {priceInfo.MaxPrice.ToString("C", culture)}"
                        : $"{priceInfo.MaxPrice.ToString("C", culture)}";
            }
        }
    }
}
