/*
 * Option value linked to one product id and a set of product ids.
 */
namespace RalbeTra.Models
{
    public class ProductOptionItem
    {
        public string OptionValue { get; set; }

        public int ProductId { get; set; }

        public int[] ProductIds { get; set; }

        /// <summary>
        /// Returns OptionValue, so anything that displays this via ToString shows the option text.
        /// </summary>
        public override string ToString()
        {
            return OptionValue;
        }
    }
}
