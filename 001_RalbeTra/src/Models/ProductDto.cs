/*
 * Product detail with prices, sale window, options and images.
 */
using System;
using System.Collections.Generic;

namespace RalbeTra.Models
{
    public class ProductDto
    {
        public double UnitPrice { get; set; }

        public double Discount { get; set; }

        public double ExtPrice { get; set; }

        public DateTime? OnSale { get; set; }

        public DateTime? OffSale { get; set; }

        public List<ProductOption> Options { get; set; }

        public List<Image> Images { get; set; }

        public int ProductId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public ProductType ProductType { get; set; }

        /// <summary>
        /// True only for a strictly positive Discount; zero or negative counts as no discount.
        /// </summary>
        public bool HasDiscount => Discount > 0;
    }
}
