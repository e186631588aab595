/*
 * Groups a list of products with a list of product options; both lists start null.
 */
using System.Collections.Generic;

namespace RalbeTra.Models
{
    public class CatalogueProductDto
    {
        public List<ProductDto> Products { get; set; }

        public List<ProductOption> Options { get; set; }
    }
}
